using System.Globalization;

public class MathUtil
{
    /// <summary>
    /// An amount with thousands separators: 1234567 gives "1,234,567".
    /// </summary>
    public static string GetGoldString(long _value)
    {
        return _value.ToString("#,##0", CultureInfo.InvariantCulture);
    }

    public static string GetGoldText(long _value)
    {
        return GetGoldString(_value);
    }
}
