/*
 * Unit tests that check StringMath's arithmetic and comparisons on decimal digit strings, using a
 * 30-digit value well past the range of long. Results are compared as exact strings.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StringMathTests
{
    const string Big = "123456789012345678901234567890";

    [Fact]
    public void ArithmeticWorksPastTheRangeOfLong()
    {
        Assert.Equal("123456789012345678901234567891", StringMath.Add(Big, "1"));
        Assert.Equal("123456789012345678901234567880", StringMath.Sub(Big, "10"));
        Assert.Equal("0", StringMath.Sub(Big, Big));
        Assert.Equal("246913578024691357802469135780", StringMath.Multiply(Big, "2"));
        Assert.Equal("1000000000000000000000", StringMath.Multiply("1000000000000", "1000000000"));
    }

    [Fact]
    public void DivideGivesTheWholeQuotientForLongDivisors()
    {
        // 961 / 4 is 240.25, so the expected 240 shows that the fraction is dropped.
        Assert.Equal("240", StringMath.Divide("961", "4"));
        Assert.Equal("40", StringMath.Divide("1000", "25"));
        Assert.Equal("1", StringMath.Divide(Big, Big));
        // The remainder 2345678901 is smaller than the divisor, so the quotient is exactly ten to
        // the tenth.
        Assert.Equal("10000000000", StringMath.Divide("123456789012345678901", "12345678901"));
    }

    [Fact]
    public void AddBonusAddsWholePercent()
    {
        Assert.Equal("110", StringMath.AddBonus("100", 10));
        // A 20% bonus on 9 is 1.8, and it adds only 1.
        Assert.Equal("10", StringMath.AddBonus("9", 20));
        Assert.Equal("5", StringMath.AddBonus("5", 0));
        Assert.Equal("246913578024691357802469135780", StringMath.AddBonus(Big, 100));
    }

    [Fact]
    public void ComparisonsTellStrictFromEqual()
    {
        Assert.True(StringMath.isBigger(Big, "99999999999999999999"));
        Assert.False(StringMath.isBigger("99999999999999999999", Big));
        // isBigger is strict, so equal values give false.
        Assert.False(StringMath.isBigger(Big, Big));
        Assert.True(StringMath.isBiggerEqual(Big, Big));
        Assert.False(StringMath.isBiggerEqual("1999", "2000"));
    }
}
