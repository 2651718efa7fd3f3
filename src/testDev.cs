/*
 * Performs schoolbook long division on decimal digit strings, storing the integer quotient as a
 * string in a field and logging each step; Start runs it once on 961 divided by 4.
 */
using UnityEngine;

public class testDev : MonoBehaviour
{
    /// <summary>
    /// Holds the quotient from the latest Divide call as a decimal string; the remainder is not
    /// kept.
    /// </summary>
    string result;
    void Start()
    {
        Divide("961", "4");
    }

    /// <summary>
    /// Early returns cover null input, string-equal operands, a divisor of "1" and a shorter
    /// dividend; because equality is by string, "04" and "4" take the general path.
    /// </summary>
    public void Divide(string dividend, string divisor)
    {
        if (dividend == null || divisor == null)
        {
            result = "0";
            return;
        }
        else if (dividend == divisor)
        {
            result = "1";
            return;
        }
        else if (divisor == "1")
        {
            result = dividend;
            return;
        }
        else if (dividend.Length < divisor.Length)
        {
            result = "0";
            return;
        }
        int nextIndex = divisor.Length;

        int startIndex = nextIndex-1;
        int quotientDigit, product, remainder;
        string passes="";
        result = "";
        // The first partial value takes as many leading digits as the divisor has, so the loop
        // runs dividend length minus divisor length plus one times.
        string partial = dividend.Substring(0, nextIndex);
        for (int i = startIndex; i < dividend.Length; i++)
        {
            Debug.Log(" sA "+ partial+"; numLong " + nextIndex);
            passes += i;
            // Partial and divisor are parsed as int, so both must fit in int range.
            quotientDigit = int.Parse(partial) / int.Parse(divisor);
            result += quotientDigit;
            product = quotientDigit * int.Parse(divisor);
            remainder = int.Parse(partial) - product;
            // Brings down the next digit after the remainder. For 961/4: 9/4 gives 2 remainder 1,
            // so the next partial value is "16". The final pass has no digit left to bring down
            // when the dividend is no longer than the divisor.
            if (nextIndex < dividend.Length)
            {
                partial = remainder + (dividend[nextIndex].ToString());
            }
            if (nextIndex+1 < dividend.Length)
            {
                nextIndex += 1;
            }
            Debug.Log("numRes " + quotientDigit +"; numR2 " + product + "; numR3 " + remainder + "; result " + result);
        }
        // Passes where the partial was below the divisor add leading zeros: 12/4 builds "03",
        // trimmed to "3".
        result = result.TrimStart(new char[] { '0' });
        // An all-zero quotient trims to empty, so it is restored to "0".
        if (result == "")
        {
            result = "0";
        }
        Debug.Log("devide test " + result + " res " + passes);
    }
}
