/*
 * Pins Money's kuruş conventions: formatting, and decimal-to-kuruş conversion that rounds half
 * away from zero.
 */
using TorroDor.Core;
using Xunit;

namespace TorroDor.Tests;

public class MoneyTests
{
    [Fact]
    public void FormatsLiraAndRoundsKurusHalfAwayFromZero()
    {
        Assert.Equal("1.234,50 ₺", Money.Format(123450));

        Assert.Equal(1235, Money.FromDecimal(12.345m));
        Assert.Equal(-1235, Money.FromDecimal(-12.345m));
        // This is the largest convertible amount, long.MaxValue kuruş; one more kuruş overflows.
        Assert.Equal(long.MaxValue, Money.FromDecimal(92233720368547758.07m));
        Assert.Throws<OverflowException>(() => Money.FromDecimal(92233720368547758.08m));
    }
}
