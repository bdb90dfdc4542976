using System.Globalization;

/// <summary>
/// Writes an amount with an SI prefix and at most two decimals: 12.5 -> "12.5", 1500 -> "1.5k",
/// 2500000 -> "2.5M".
/// </summary>
public static class SIPrefix
{
    static string[] prefixes = { "", "k", "M", "G", "T", "P", "E", "Z", "Y" };

    public static string GetClicks(double clicks)
    {
        int step = 0;
        while (System.Math.Abs(clicks) >= 1000 && step < prefixes.Length - 1)
        {
            clicks /= 1000;
            step++;
        }
        return clicks.ToString("0.##", CultureInfo.InvariantCulture) + prefixes[step];
    }
}
