/*
 * Formats a whole amount with a thousands suffix, choosing one of eight suffixes by powers of
 * 1000; prettyCurrencyLong does the same with a long exponent.
 */
using UnityEngine;
using System;

public class moneyConvert : MonoBehaviour
{
	private static readonly string[] suffixes =
	{"", "K", "M", "B", "T", "AA", "BB", "CC"};

	public static string prettyCurrency(long cash)
	{
		int mag;
		if (cash == 0) {
			mag = 0;
		} else {
			// The integer part of the base-10 logarithm, divided by 3, gives the group: 3145 has
			// log 3.49, so mag is 1, divider is 1000 and the result is "3.1K". 333 stays "333"
			// with no decimals.
			mag = (int)Math.Log10 (cash) / 3;
		}
		double divider = Math.Pow(10, mag*3);
		// 999.95 and up would round to "1000.0" of this unit, so the next unit is used.
		if (cash / divider >= 999.95) {
			mag++;
			divider *= 1000;
		}

		if (cash < 1000) {
			return (cash / divider).ToString () + suffixes [mag];
		} else {
			return (cash / divider).ToString ("F1") + suffixes [mag];
		}


	}

	public static string prettyCurrencyLong(long cash){
		long mag;
		if (cash == 0) {
			mag = 0;
		}else{
			mag = (long)Math.Log10 (cash) / 3;
		}
		double divider = Math.Pow(10, mag*3);
		if (cash / divider >= 999.95) {
			mag++;
			divider *= 1000;
		}

		if(cash < 1000){
			return (cash / divider) + suffixes[mag];
		}else{
			return (cash / divider).ToString ("F1") + suffixes [mag];

		}
	}

	//test code for border cases
	private static void Main()
	{
		System.Console.WriteLine (prettyCurrency (  0));
		System.Console.WriteLine (prettyCurrency (333));
		System.Console.WriteLine (prettyCurrency (3145));
		System.Console.WriteLine (prettyCurrency (314512455));
		System.Console.WriteLine (prettyCurrency (31451242545));
	}
}
