// ответ bonus/info: таймеры бонуса и приз дневного бонуса
public class MessageBonusInfo : EventMessage
{
	public int bonusTimer; // секунд до бонуса
	public int dailyBonusTimer; // секунд до дневного бонуса
	public int dailyBonus_id; // сектор колеса 1..6
	public ECurrencyType dailyBonus_type;
	public int dailyBonus_count;

	/// <summary>
	/// {"bonus":{"time_left"},"daily_bonus":{"time_left","id","type","count"}}
	/// </summary>
	public MessageBonusInfo(JSON json)
	{
		JSON bonus = json.ToJSON("bonus");
		bonusTimer = bonus.ToInt("time_left");

		JSON daily = json.ToJSON("daily_bonus");
		dailyBonusTimer = daily.ToInt("time_left");
		dailyBonus_id = daily.ToInt("id");
		dailyBonus_type = (ECurrencyType)daily.ToInt("type");
		dailyBonus_count = daily.ToInt("count");
	}
}
