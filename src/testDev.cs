using UnityEngine;

public class testDev : MonoBehaviour
{
    string result;
    void Start()
    {
        Divide("961", "4");
    }

    public void Divide(string numbX, string numbY)
    {
        if (numbX == null || numbY == null)
        {
            result = "0";
            return;
        }
        else if (numbX == numbY)
        {
            result = "1";
            return;
        }
        else if (numbY == "1")
        {
            result = numbX;
            return;
        }
        else if (numbX.Length < numbY.Length)
        {
            result = "0";
            return;
        }
        int numLong = numbY.Length;

        int ohchiDu_i = numLong-1;
        int numRes, numR2, numR3;
        string sqA="";
        result = "";
        string sokaSA = numbX.Substring(0, numLong);
        for (int i = ohchiDu_i; i < numbX.Length; i++)
        {
            Debug.Log(" sA "+ sokaSA+"; numLong " + numLong);
            sqA += i;
            numRes = int.Parse(sokaSA) / int.Parse(numbY);
            result += numRes;
            numR2 = numRes * int.Parse(numbY);
            numR3 = int.Parse(sokaSA) - numR2;
            // Brings down the next digit after the remainder. For 961/4: 9/4 gives 2 remainder 1,
            // so the next partial value is "16". The final pass has no digit left to bring down
            // when the dividend is no longer than the divisor.
            if (numLong < numbX.Length)
            {
                sokaSA = numR3 + (numbX[numLong].ToString());
            }
            if (numLong+1 < numbX.Length)
            {
                numLong += 1;
            }
            Debug.Log("numRes " + numRes +"; numR2 " + numR2 + "; numR3 " + numR3 + "; result " + result);
        }
        // A partial value below the divisor gives a leading zero digit, e.g. 12/4 builds "03".
        result = result.TrimStart(new char[] { '0' });
        if (result == "")
        {
            result = "0";
        }
        Debug.Log("devide test " + result + " res " + sqA);
    }
}
