/*
 * Shortens a digit string for display by its length alone, without parsing its value. The length
 * picks a suffix band of three lengths, and within that band it picks how many leading digits go
 * before the point. The next two digits follow the point, and any digits after them are dropped,
 * not rounded.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shortens a non-negative integer string to up to three digits (more past CC), two decimals and a
/// suffix every three digits, for example "1234567" becomes "1.23M".
/// </summary>
public static class ConvertMoney
{
    /// <summary>
    /// Each band has the same shape: for length L in a band that starts at S, L - S + 1 digits go
    /// before the point. So "1234567" (band M, from 7) gives "1.23M", and "123456789" gives
    /// "123.45M". A null num throws at num.Length because nothing checks it first.
    /// </summary>
    public static string Money(string num)
    {
        string numConvert = "";
        int numberLength = num.Length;
        // Bands are tested from the longest down, so each length reaches exactly one branch. Each
        // inner test repeats the outer lower bound, so the last else-if in a band holds whenever
        // the band is entered.
        if (numberLength >= 22)
        {
            // Traced: 25 digits keep 25 - 21 = 4 digits in front, so "1234567890123456789012345"
            // gives "1234.56CC"; 24 digits keep 3, like the other bands.
            if (numberLength >= 24)
            {
                // CC is the last suffix, so from 24 digits all leading digits stay in front of it.
                numConvert = num.Substring(0, numberLength - 21) + "." + num.Substring(numberLength - 21, 2) + "CC";
            }
            else if (numberLength >= 23)
            {
                numConvert = num.Substring(0, 2) + "." + num.Substring(2, 2) + "CC";
            }
            else if (numberLength >= 22)
            {
                numConvert = num.Substring(0, 1) + "." + num.Substring(1, 2) + "CC";
            }
        }
        else if (numberLength >= 19)
        {
            if (numberLength >= 21)
            {
                numConvert = num.Substring(0, 3) + "." + num.Substring(3, 2) + "BB";
            }
            else if (numberLength >= 20)
            {
                numConvert = num.Substring(0, 2) + "." + num.Substring(2, 2) + "BB";
            }
            else if (numberLength >= 19)
            {
                numConvert = num.Substring(0, 1) + "." + num.Substring(1, 2) + "BB";
            }
        }
        else if (numberLength >= 16)
        {
            if (numberLength >= 18)
            {
                numConvert = num.Substring(0, 3) + "." + num.Substring(3, 2) + "AA";
            }
            else if (numberLength >= 17)
            {
                numConvert = num.Substring(0, 2) + "." + num.Substring(2, 2) + "AA";
            }
            else if (numberLength >= 16)
            {
                numConvert = num.Substring(0, 1) + "." + num.Substring(1, 2) + "AA";
            }
        }
        else if (numberLength >= 13)
        {
            if (numberLength >= 15)
            {
                numConvert = num.Substring(0, 3) + "." + num.Substring(3, 2) + "T";
            }
            else if (numberLength >= 14)
            {
                numConvert = num.Substring(0, 2) + "." + num.Substring(2, 2) + "T";
            }
            else if (numberLength >= 13)
            {
                numConvert = num.Substring(0, 1) + "." + num.Substring(1, 2) + "T";
            }
        }
        else if (numberLength >= 10)
        {
            if (numberLength >= 12)
            {
                numConvert = num.Substring(0, 3) + "." + num.Substring(3, 2) + "B";
            }
            else if (numberLength >= 11)
            {
                numConvert = num.Substring(0, 2) + "." + num.Substring(2, 2) + "B";
            }
            else if (numberLength >= 10)
            {
                numConvert = num.Substring(0, 1) + "." + num.Substring(1, 2) + "B";
            }
        }
        else if (numberLength >= 7)
        {
            if (numberLength >= 9)
            {
                numConvert = num.Substring(0, 3) + "." + num.Substring(3, 2) + "M";
            }
            else if (numberLength >= 8)
            {
                numConvert = num.Substring(0, 2) + "." + num.Substring(2, 2) + "M";
            }
            else if (numberLength >= 7)
            {
                numConvert = num.Substring(0, 1) + "." + num.Substring(1, 2) + "M";
            }
        }
        else if (numberLength >= 4)
        {
            // Lengths four to six end in K; "1239" gives "1.23K" because the fourth digit is cut
            // off, not rounded up.
            if (numberLength >= 6)
            {
                numConvert = num.Substring(0, 3) + "." + num.Substring(3, 2) + "K";
            }
            else if (numberLength >= 5)
            {
                numConvert = num.Substring(0, 2) + "." + num.Substring(2, 2) + "K";
            }
            else if (numberLength >= 4)
            {
                numConvert = num.Substring(0, 1) + "." + num.Substring(1, 2) + "K";
            }
        }
        else
        {
            // Lengths 0 to 3, the empty string included, come back unchanged, with no suffix or
            // decimals.
            numConvert = num;
        }

        // The empty starting value is never returned for input of four or more characters, since
        // every such length lands in one branch that assigns numConvert.
        return numConvert;
    }
}
