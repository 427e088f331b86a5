/// <summary>
/// Prize data for the bonus wheel: sector id, currency type and amount.
/// </summary>
public class WheelPrize
{
    public int id;
    public ECurrencyType prizeType;
    public int count;
}
