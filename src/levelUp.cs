/*
 * Shows either the ad button or its disabled copy, depending on whether AdManager reports an ad
 * loaded. Each frame it also writes paidMoney and twice that amount into three labels, formatted
 * by moneyConvert.prettyCurrency.
 */
using UnityEngine;
using UnityEngine.UI;

public class levelUp : MonoBehaviour
{
    public static int money = 100;
	public static long paidMoney = 100;
	public Text getMoney;
	public Text getMoneyAd;
	public Text getMoneyAdDisable;
	public static long paidMoneyAd;

	public GameObject adButton;
	public GameObject adButtonDisable;

	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		if (AdManager.adManager.AdLoad) {
			adButton.SetActive (true);
			adButtonDisable.SetActive (false);
		} else {
			adButton.SetActive (false);
			adButtonDisable.SetActive (true);
		}

		// Kept at double paidMoney on every frame.
		paidMoneyAd = paidMoney * 2;
		getMoney.text=moneyConvert.prettyCurrency(paidMoney) + "";
		getMoneyAd.text=moneyConvert.prettyCurrency(paidMoneyAd)+"";
		getMoneyAdDisable.text=moneyConvert.prettyCurrency(paidMoneyAd)+"";
	}
}
