using System;
using System.Globalization;

public static class NumberFormat
{
    static readonly string[] suffixes = { "K", "M", "B", "T", "Qa", "Qi", "Sx", "Sp", "Oc", "No", "Dc" };

    /// <summary>
    /// Whole numbers below 1000; above, e.g. 1337 gives "1.33K" and 2500000 gives "2.5M". Decimals
    /// are truncated, not rounded.
    /// </summary>
    public static string FormatNumber(double _value)
    {
        if (_value < 0)
        {
            string abs = FormatNumber(-_value);
            return abs == "0" ? abs : "-" + abs;
        }

        // n is the suffix count: 1 for K, 2 for M and so on, capped at the last suffix.
        int n = 0;
        double limit = 1000;
        while (n < suffixes.Length && _value >= limit)
        {
            n++;
            limit *= 1000;
        }

        if (n == 0)
            return Math.Floor(_value).ToString("0", CultureInfo.InvariantCulture);

        // Divides the whole number by 1000^n / 100, so 1150 with K gives 115 hundredths exactly.
        double divisor = 10;
        for (int i = 1; i < n; i++)
            divisor *= 1000;
        double hundredths = Math.Floor(Math.Floor(_value) / divisor);

        return (hundredths / 100).ToString("0.##", CultureInfo.InvariantCulture) + suffixes[n - 1];
    }

    /// <summary>
    /// "hh:mm:ss"; hours keep counting past a day, so 90000 gives "25:00:00".
    /// </summary>
    public static string FormatTime(double _seconds)
    {
        // Also catches NaN.
        if (!(_seconds > 0))
            _seconds = 0;

        long total = (long)Math.Floor(_seconds);
        long hours = total / 3600;
        long minutes = total % 3600 / 60;
        long seconds = total % 60;

        return string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
    }
}
