// подсветка больших символов, те же поля что у MessageHightLightSymbols
public class MessageHightLightBigSymbols : MessageHightLightSymbols
{
	public MessageHightLightBigSymbols(JSON json) : base(json)
	{
	}
}
