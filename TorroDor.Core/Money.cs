/*
 * Converts lira amounts to whole kuruş and formats kuruş for Turkish display.
 */
using System.Globalization;

namespace TorroDor.Core;

public static class Money
{
    public static string Format(long cents) =>
        (cents / 100m).ToString("N2", CultureInfo.GetCultureInfo("tr-TR")) + " ₺";

    /// <summary>
    /// Halves round away from zero, so 1.005 becomes 101.
    /// </summary>
    public static long FromDecimal(decimal value) =>
        (long)Math.Round(value * 100m, MidpointRounding.AwayFromZero);
}
