/*
 * Pays money for the time the app spent closed or in the background. Pausing or quitting stores
 * the current ticks in PlayerPrefs. On a later launch or resume, Update waits some frames, then
 * OfflineView turns the elapsed seconds into a plain amount and an ad-doubled amount and shows the
 * popup. Closing the popup adds the plain amount, while a completed rewarded video adds the
 * doubled one.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class offline : MonoBehaviour
{
	private string offlineMoney = "333";
	private string offlineMoneyAd = "666";
	public int coinsPerMinute = 10;
	public GameObject offlinePopup;
	public Text getMoneyBonus;
	public Text getMoneyAd;
	public Text getMoneyAdDisable;

	public GameObject adButton;
	public GameObject adButtonDisable;

	private long lastShutdownTime;
	private ulong lastCloseGame;
	private int BonusTimer;

	private bool isPaused;
	private bool viewBonus;
	private bool viewAd;


    void Start()
    {
		// The bonus check is skipped on the very first launch, when "gameOPen" has not yet been
		// set to 1.
		if (PlayerPrefs.GetInt ("gameOPen") > 0) {
			viewBonus = true; 
		}
		PlayerPrefs.SetInt ("gameOPen", 1);
		Firebase.Analytics.FirebaseAnalytics.LogEvent("game_start_event");
    }

    // Update is called once per frame
    void Update()
    {
		if (viewBonus) {
			BonusTimer++;
			// BonusTimer is never reset, so the 26-frame delay applies only to the first check;
			// later resumes show the popup on the next frame.
			if (BonusTimer > 25) {
				OfflineView();
				viewBonus = false;
			}
		}

		if (AdManager.adManager.AdLoad) {
			adButton.SetActive (true);
			adButtonDisable.SetActive (false);
		} else {
			adButton.SetActive (false);
			adButtonDisable.SetActive (true);
		}
		// Pays only when the closed ad also reported a reward; a skipped video just clears the
		// wait.
		if (viewAd) {
			if (AdManager.adManager.AdClosed) {
				AdManager.adManager.AdClosed = false;
				viewAd = false;
				if (AdManager.adManager.AdReward) {
					AdManager.adManager.AdReward = false;
					GetMoneyForAd ();
				}
			}

			}
    }

	private void OnApplicationFocus(bool hasFocus)
	{
		isPaused = !hasFocus;
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		isPaused = pauseStatus;
		if (pauseStatus) {
			Debug.Log ("Paused");
			// PlayerPrefs stores only int, float and string values, so the 64-bit tick count is
			// saved as a string.
			lastCloseGame = (ulong)DateTime.Now.Ticks;
			PlayerPrefs.SetString ("lastCloseGame", lastCloseGame.ToString ());
		} else {
			Debug.Log ("resumed");
			viewBonus = true;
		}
	}

	private void OnApplicationQuit()
	{
		Debug.Log("Application ending after " + Time.time + " seconds");
		lastCloseGame = (ulong)DateTime.Now.Ticks;
		PlayerPrefs.SetString ("lastCloseGame", lastCloseGame.ToString ());
	}

	void OfflineView(){
		lastCloseGame = ulong.Parse(PlayerPrefs.GetString ("lastCloseGame"));
		// Ticks are 100-nanosecond units, so dividing by TicksPerSecond gives whole seconds away.
		ulong secondsAway = ((ulong)(DateTime.Now.Ticks  - (long)lastCloseGame)) / TimeSpan.TicksPerSecond;
		Debug.Log ("Last Game open " + Time.fixedTime);
		// Nothing is shown under 600 seconds away, and anything beyond 18000 seconds is capped
		// there. Example: capacity 50 and boxValue 20 give 10 per second, so one hour away pays
		// 36000, or 72000 with the ad, before the bonus is added.
		if (secondsAway > 600) {
			if (secondsAway < 18000) {
				long coinsPerSecond = (long)(0.01 * gameController.capacity * gameController.boxValue);
				offlineMoney = StringMath.Multiply (secondsAway + "", coinsPerSecond + "");
				offlineMoneyAd = StringMath.Multiply (secondsAway + "", (coinsPerSecond * 2) + "");

				offlineMoney = StringMath.AddBonus (offlineMoney, gameController.bonus);
				offlineMoneyAd = StringMath.AddBonus (offlineMoneyAd, gameController.bonus);
			} else {
				long coinsPerSecond = (long)(0.01 * gameController.capacity * gameController.boxValue);
				offlineMoney = StringMath.Multiply (18000 + "", coinsPerSecond + "");
				offlineMoneyAd = StringMath.Multiply (18000 + "", (coinsPerSecond * 2) + "");
				offlineMoney = StringMath.AddBonus (offlineMoney, gameController.bonus);
				offlineMoneyAd = StringMath.AddBonus (offlineMoneyAd, gameController.bonus);
			}



			getMoneyBonus.text= ConvertMoney.Money(offlineMoney) +"";
			getMoneyAd.text= ConvertMoney.Money(offlineMoneyAd) +"";
			getMoneyAdDisable.text= ConvertMoney.Money(offlineMoneyAd) +"";
			offlinePopup.SetActive (true);
		}
	}

	public void ClosePopUp(){
		offlinePopup.SetActive (false);
		gameController.Money=StringMath.Add(gameController.Money,offlineMoney);
		PlayerPrefs.SetString ("Money", gameController.Money);
	}

	public void ShowAd(){
		AdManager.adManager.ShowRewardedAd();
		viewAd = true;

	}
	void GetMoneyForAd(){
		offlinePopup.SetActive (false);
		gameController.Money = StringMath.Add (gameController.Money, offlineMoneyAd);
		PlayerPrefs.SetString ("Money", gameController.Money);
	}
}
