using System.Numerics;

/// <summary>
/// Arithmetic on the whole non-negative numbers that money and prices are kept as: decimal digit
/// strings, often past the range of long.
/// </summary>
public static class StringMath
{
    public static string Add(string a, string b)
    {
        return (BigInteger.Parse(a) + BigInteger.Parse(b)).ToString();
    }

    public static string Sub(string a, string b)
    {
        return (BigInteger.Parse(a) - BigInteger.Parse(b)).ToString();
    }

    public static string Multiply(string a, string b)
    {
        return (BigInteger.Parse(a) * BigInteger.Parse(b)).ToString();
    }

    // Whole quotient, as the long division in testDev gives it.
    public static string Divide(string a, string b)
    {
        return (BigInteger.Parse(a) / BigInteger.Parse(b)).ToString();
    }

    // Adds bonus percent of value, rounded down.
    public static string AddBonus(string value, int bonus)
    {
        BigInteger v = BigInteger.Parse(value);
        return (v + v * bonus / 100).ToString();
    }

    public static bool isBigger(string a, string b)
    {
        return BigInteger.Parse(a) > BigInteger.Parse(b);
    }

    public static bool isBiggerEqual(string a, string b)
    {
        return BigInteger.Parse(a) >= BigInteger.Parse(b);
    }
}
