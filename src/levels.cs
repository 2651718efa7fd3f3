/*
 * Controls the nine production stages on the level map: which are unlocked, how each locked slot
 * is shown, and the two ways to unlock one. Start restores unlock flags and per-stage speed and
 * engine arrays from PlayerPrefs. Update uses gameController.gameLevelNumber to pick, for each
 * locked slot, placeholder text, a two-video ad panel or a buy button, and polls AdManager flags
 * to finish ad flows. A purchase spends money kept as a decimal string, saves the flag, logs a
 * Facebook event and shows an ad; the video path unlocks after two rewarded views.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.NiceVibrations;

public class levels : MonoBehaviour {
	//Levels open count
	private int[] levelsOpen = new int[9];
	//SorterStart Speed
	public static float moveSpeedMove = 50f;
	/// <summary>
	/// SpeedBox, moveSpeed, boxProduction and levelEngine are static with ten slots, one per stage
	/// index, and tryMove reads moveSpeed and boxProduction directly by its levelName.
	/// </summary>
	public static float[] SpeedBox = new float[10];
	//Engine Speed
	public static float moveSpeedMove02 = 50f;
	public static float[] moveSpeed = new float[10];
	public static int[] boxProduction = new int[10];
	public static int[] levelEngine = new int[10];
	//LevelOpen
	public GameObject[] gameLevels = new GameObject[9];
	/// <summary>
	/// Paired with gameLevels by index; an unlock shows the gameLevels entry and hides this one,
	/// and LevelReset does the reverse.
	/// </summary>
	public GameObject[] gameLevelsEmpty = new GameObject[9];

	//level map star
	public static int saveOneLevels;
	/// <summary>
	/// Shown after an unlock when gameController.stars is below the new stage's index, e.g. opening
	/// stage 04 (index 3) with 2 stars.
	/// </summary>
	public GameObject starPopUp;
	//levelOpenAd
	public GameObject[] levelAdOpen = new GameObject[8];
	/// <summary>
	/// Labels for the ad-unlock panels of stages 02 to 09; in both ad arrays entry 0 is stage 02
	/// and entry 7 is stage 09.
	/// </summary>
	public Text[] levelAdOpenText = new Text[8];
	private bool Rewarded;
	private bool levelOpenVideo;
	/// <summary>
	/// One counter shared by every ad panel: each shows the same "n/2" progress, and it returns to
	/// 0 once a stage opens.
	/// </summary>
	private int levelOpenAdCount;
	/// <summary>
	/// Index into gameLevels of the stage being unlocked by video, stored by LevelOpenAd and used
	/// by LevelAdOpenDone.
	/// </summary>
	private int Stage;
	void Start() {
		// Stage 01 counts as open by default; when saved data exists the loop below reloads slot 0
		// from PlayerPrefs as well.
		levelsOpen[0] = 1;
		saveOneLevels = PlayerPrefs.GetInt ("saveOneLevels");
		// Saved arrays are restored only when saveOneLevels is above 1; otherwise the static
		// defaults and the scene's own active states stand.
		if (saveOneLevels > 1) {

			//engine
			for (int i = 0; i < levelEngine.Length; i++) {
				levelEngine [i] = PlayerPrefs.GetInt ("levelEngine" + i);
			}


			//start
			for (int i = 0; i < SpeedBox.Length; i++) {
				SpeedBox[i] = PlayerPrefs.GetFloat("boxSpeed" + i);
			}

			for (int i = 0; i < moveSpeed.Length; i++) {
				moveSpeed[i] = PlayerPrefs.GetFloat("moveSpeed" + i);
			}


		

			//levels
			for (int i = 0; i < levelsOpen.Length; i++) {
				levelsOpen[i] = PlayerPrefs.GetInt("levelsOpen" + i);
				// Only open stages are switched here; a stored 0 leaves the slot as the scene
				// placed it.
				if (levelsOpen[i] > 0) {
					gameLevels[i].SetActive(true);
					gameLevelsEmpty[i].SetActive(false);
				}
			}

		
		
		}
	}

	[Header ("Level 02")]
	public GameObject emptyText02;
	public GameObject emptyBuy02;
	[Header ("Level 03")]
	public GameObject emptyText03;
	public GameObject emptyBuy03;
	[Header ("Level 04")]
	public GameObject emptyText04;
	public GameObject emptyBuy04;
	[Header ("Level 05")]
	public GameObject emptyText05;
	public GameObject emptyBuy05;
	[Header ("Level 06")]
	public GameObject emptyText06;
	public GameObject emptyBuy06;
	[Header ("Level 07")]
	public GameObject emptyText07;
	public GameObject emptyBuy07;
	[Header ("Level 08")]
	public GameObject emptyText08;
	public GameObject emptyBuy08;
	[Header ("Level 09")]
	public GameObject emptyText09;
	public GameObject emptyBuy09;

	/// <summary>
	/// Each locked stage n from 02 to 09 follows one pattern: the buy button from gameLevelNumber
	/// 5*(n-1), the ad panel for the two levels before that, and the placeholder text below those.
	/// For stage 02 that is buy from 5, ad at 3 and 4, and text at 2 or less; for stage 09 it is
	/// buy from 40 and ad at 38 and 39.
	/// </summary>
	void Update() {

		//ad open
		if (gameController.gameLevelNumber >= 5) {
			emptyText02.SetActive (false);
			emptyBuy02.SetActive (true);
			levelAdOpen[0].SetActive(false);
		} else if (gameController.gameLevelNumber >= 3) {
			levelAdOpen[0].SetActive (true);
			emptyText02.SetActive (false);
			emptyBuy02.SetActive (false);
			levelAdOpenText[0].text = "" + levelOpenAdCount + "/2";
		} else {
			emptyText02.SetActive (true);
			emptyBuy02.SetActive (false);
			levelAdOpen[0].SetActive(false);
		}

		//ad open
		if (gameController.gameLevelNumber >= 10) {
			emptyText03.SetActive (false);
			emptyBuy03.SetActive (true);
			levelAdOpen[1].SetActive(false);
		} else if (gameController.gameLevelNumber >= 8) {
			levelAdOpen[1].SetActive (true);
			emptyText03.SetActive (false);
			emptyBuy03.SetActive (false);
			levelAdOpenText[1].text = "" + levelOpenAdCount + "/2";
		} else {
			emptyText03.SetActive (true);
			emptyBuy03.SetActive (false);
			levelAdOpen[1].SetActive(false);
		}

		//ad open
		if (gameController.gameLevelNumber >= 15) {
			emptyText04.SetActive (false);
			emptyBuy04.SetActive (true);
			levelAdOpen[2].SetActive(false);
		} else if (gameController.gameLevelNumber >= 13) {
			levelAdOpen[2].SetActive (true);
			emptyText04.SetActive (false);
			emptyBuy04.SetActive (false);
			levelAdOpenText[2].text = "" + levelOpenAdCount + "/2";
		} else {
			emptyText04.SetActive (true);
			emptyBuy04.SetActive (false);
			levelAdOpen[2].SetActive(false);
		}

		//ad open
		if (gameController.gameLevelNumber >= 20) {
			emptyText05.SetActive (false);
			emptyBuy05.SetActive (true);
			levelAdOpen[3].SetActive(false);
		} else if (gameController.gameLevelNumber >= 18) {
			levelAdOpen[3].SetActive (true);
			emptyText05.SetActive (false);
			emptyBuy05.SetActive (false);
			levelAdOpenText[3].text = "" + levelOpenAdCount + "/2";
		} else {
			emptyText05.SetActive (true);
			emptyBuy05.SetActive (false);
			levelAdOpen[3].SetActive(false);
		}

		//ad open
		if (gameController.gameLevelNumber >= 25) {
			emptyText06.SetActive (false);
			emptyBuy06.SetActive (true);
			levelAdOpen[4].SetActive(false);
		} else if (gameController.gameLevelNumber >= 23) {
			levelAdOpen[4].SetActive (true);
			emptyText06.SetActive (false);
			emptyBuy06.SetActive (false);
			levelAdOpenText[4].text = "" + levelOpenAdCount + "/2";
		} else {
			emptyText06.SetActive (true);
			emptyBuy06.SetActive (false);
			levelAdOpen[4].SetActive(false);
		}

		//ad open
		if (gameController.gameLevelNumber >= 30) {
			emptyText07.SetActive (false);
			emptyBuy07.SetActive (true);
			levelAdOpen[5].SetActive(false);
		} else if (gameController.gameLevelNumber >= 28) {
			levelAdOpen[5].SetActive (true);
			emptyText07.SetActive (false);
			emptyBuy07.SetActive (false);
			levelAdOpenText[5].text = "" + levelOpenAdCount + "/2";
		} else {
			emptyText07.SetActive (true);
			emptyBuy07.SetActive (false);
			levelAdOpen[5].SetActive(false);
		}

		//ad open
		if (gameController.gameLevelNumber >= 35) {
			emptyText08.SetActive (false);
			emptyBuy08.SetActive (true);
			levelAdOpen[6].SetActive(false);
		} else if (gameController.gameLevelNumber >= 33) {
			levelAdOpen[6].SetActive (true);
			emptyText08.SetActive (false);
			emptyBuy08.SetActive (false);
			levelAdOpenText[6].text = "" + levelOpenAdCount + "/2";
		} else {
			emptyText08.SetActive (true);
			emptyBuy08.SetActive (false);
			levelAdOpen[6].SetActive(false);
		}

		//ad open
		if (gameController.gameLevelNumber >= 40) {
			emptyText09.SetActive (false);
			emptyBuy09.SetActive (true);
			levelAdOpen[7].SetActive(false);
		} else if (gameController.gameLevelNumber >= 38) {
			levelAdOpen[7].SetActive (true);
			emptyText09.SetActive (false);
			emptyBuy09.SetActive (false);
			levelAdOpenText[7].text = "" + levelOpenAdCount + "/2";
		} else {
			emptyText09.SetActive (true);
			emptyBuy09.SetActive (false);
			levelAdOpen[7].SetActive(false);
		}

		// After the ad shown by LevelAd closes, its reward and closed flags are cleared so a later
		// check of AdClosed or AdReward does not see this ad; no reward is paid for it.
		if (Rewarded) {
			if (AdManager.adManager.AdClosed) {
				AdManager.adManager.AdReward = false;
				AdManager.adManager.AdClosed = false;
				Rewarded = false;
			}
		}


		// Runs once the rewarded video from LevelOpenAd closes; the view counts only if AdReward
		// is set, and the second counted view unlocks Stage and restarts the count.
		if (levelOpenVideo) {
			if (AdManager.adManager.AdClosed) {
				levelOpenVideo = false;
				AdManager.adManager.AdClosed = false;
				if (AdManager.adManager.AdReward) {
					AdManager.adManager.AdReward = false;
					levelOpenAdCount += 1;
					if (levelOpenAdCount >= 2) {
						levelOpenAdCount = 0;
						LevelAdOpenDone();
					}
				}
			}
		}
	}

	//LevelOpenPopup
	public void buyLevel02(){
		// Each buyLevelNN has this shape: the price is 2000 times ten to the power of NN minus 2,
		// so 2000 here and 20000000000 for stage 09. Stage NN uses array index NN-1, logs NN and
		// checks stars against NN-1, and nothing happens when money is short.
		if (StringMath.isBiggerEqual (gameController.Money, 2000.ToString ())) {
			gameLevels [1].SetActive (true);
			gameLevelsEmpty [1].SetActive (false);
			// Saved at once so Start reopens the stage on the next launch.
			levelsOpen [1] = 1;
			PlayerPrefs.SetInt ("levelsOpen" + 1, levelsOpen [1]);
			if(gameController.haptic){
				MMVibrationManager.Haptic(HapticTypes.MediumImpact);
			}
			LogUnlocked_unitEvent(2);

			// Money is a decimal string, so the price goes through StringMath rather than numeric
			// subtraction; it is taken after the unlock is saved.
			gameController.Money =StringMath.Sub(gameController.Money,2000.ToString());
			LevelAd ();
			if (gameController.stars < 1) {
				starPopUp.SetActive (true);
			}
		}
	}
	public void buyLevel03(){
		if (StringMath.isBiggerEqual (gameController.Money, 20000.ToString ())) {
			gameLevels [2].SetActive (true);
			gameLevelsEmpty [2].SetActive (false);
			levelsOpen [2] = 1;
			PlayerPrefs.SetInt ("levelsOpen" + 2, levelsOpen [2]);
			if(gameController.haptic){
				MMVibrationManager.Haptic(HapticTypes.MediumImpact);
			}
			LogUnlocked_unitEvent(3);
			gameController.Money =StringMath.Sub(gameController.Money,20000.ToString());
			LevelAd ();
			if (gameController.stars < 2) {
				starPopUp.SetActive (true);
			}
		}
	}
	public void buyLevel04(){
		if (StringMath.isBiggerEqual (gameController.Money, 200000.ToString ())) {
			gameLevels [3].SetActive (true);
			gameLevelsEmpty [3].SetActive (false);
			levelsOpen [3] = 1;
			PlayerPrefs.SetInt ("levelsOpen" + 3, levelsOpen [3]);
			if(gameController.haptic){
				MMVibrationManager.Haptic(HapticTypes.MediumImpact);
			}
			LogUnlocked_unitEvent(4);
			gameController.Money =StringMath.Sub(gameController.Money,200000.ToString());
			LevelAd ();
			if (gameController.stars < 3) {
				starPopUp.SetActive (true);
			}
		}
	}


	public void buyLevel05(){
		if (StringMath.isBiggerEqual (gameController.Money, 2000000.ToString ())) {
			gameLevels [4].SetActive (true);
			gameLevelsEmpty [4].SetActive (false);
			levelsOpen [4] = 1;
			PlayerPrefs.SetInt ("levelsOpen" + 4, levelsOpen [4]);
			if(gameController.haptic){
				MMVibrationManager.Haptic(HapticTypes.MediumImpact);
			}
			LogUnlocked_unitEvent(5);
			gameController.Money =StringMath.Sub(gameController.Money,2000000.ToString());
			LevelAd ();
			if (gameController.stars < 4) {
				starPopUp.SetActive (true);
			}
		}
	}
	public void buyLevel06(){
		if (StringMath.isBiggerEqual (gameController.Money, 20000000.ToString ())) {
			gameLevels [5].SetActive (true);
			gameLevelsEmpty [5].SetActive (false);
			levelsOpen [5] = 1;
			PlayerPrefs.SetInt ("levelsOpen" + 5, levelsOpen [5]);
			if(gameController.haptic){
				MMVibrationManager.Haptic(HapticTypes.MediumImpact);
			}
			LogUnlocked_unitEvent(6);
			gameController.Money =StringMath.Sub(gameController.Money,20000000.ToString());
			LevelAd ();
			if (gameController.stars < 5) {
				starPopUp.SetActive (true);
			}
		}
	}

	public void buyLevel07(){
		if (StringMath.isBiggerEqual (gameController.Money, 200000000.ToString ())) {
			gameLevels [6].SetActive (true);
			gameLevelsEmpty [6].SetActive (false);
			levelsOpen [6] = 1;
			PlayerPrefs.SetInt ("levelsOpen" + 6, levelsOpen [6]);
			if(gameController.haptic){
				MMVibrationManager.Haptic(HapticTypes.MediumImpact);
			}
			LogUnlocked_unitEvent(7);
			gameController.Money =StringMath.Sub(gameController.Money,200000000.ToString());
			LevelAd ();
			if (gameController.stars < 6) {
				starPopUp.SetActive (true);
			}
		}
	}
	public void buyLevel08(){
		if (StringMath.isBiggerEqual (gameController.Money, 2000000000.ToString ())) {
			gameLevels [7].SetActive (true);
			gameLevelsEmpty [7].SetActive (false);
			levelsOpen [7] = 1;
			PlayerPrefs.SetInt ("levelsOpen" + 7, levelsOpen [7]);
			if(gameController.haptic){
				MMVibrationManager.Haptic(HapticTypes.MediumImpact);
			}
			LogUnlocked_unitEvent(8);
			gameController.Money =StringMath.Sub(gameController.Money,2000000000.ToString());
			LevelAd ();
			if (gameController.stars < 7) {
				starPopUp.SetActive (true);
			}
		}
	}
	public void buyLevel09(){
		// This price is beyond int range, so the literal is a long; StringMath receives its string
		// form.
		if (StringMath.isBiggerEqual (gameController.Money, 20000000000.ToString ())) {
			gameLevels [8].SetActive (true);
			gameLevelsEmpty [8].SetActive (false);
			levelsOpen [8] = 1;
			PlayerPrefs.SetInt ("levelsOpen" + 8, levelsOpen [8]);
			if(gameController.haptic){
				MMVibrationManager.Haptic(HapticTypes.MediumImpact);
			}
			LogUnlocked_unitEvent(9);
			gameController.Money =StringMath.Sub(gameController.Money,20000000000.ToString());
			LevelAd ();
			if (gameController.stars < 8) {
				starPopUp.SetActive (true);
			}
		}
	}

	//FB UNLOCKED UNIT EVENT
	public void LogUnlocked_unitEvent(int productionUnit)
	{
		var tutParams = new Dictionary<string, object>();
		tutParams["productionUnit"] = productionUnit;
		// Sends an "unlocked_unit" event through the Facebook SDK with no value to sum and the
		// stage number, 2 to 9, as productionUnit.
		Facebook.Unity.FB.LogAppEvent ("unlocked_unit",null,tutParams);
	}

	//Level Open Ad
    public void LevelAd()
    {
		// Rewarded marks the ad so Update can clear AdManager's flags when it closes; with no ad
		// loaded the purchase goes on without one.
		if (AdManager.adManager.AdLoad) {
			Rewarded = true;
			AdManager.adManager.AppLovinAdShow();
		}
    }

	public void LevelOpenAd(int stageNumber)
	{


		// ShowRewardedAd is called whether or not AdManager reports a loaded ad, and
		// levelOpenVideo is set either way, so Update then waits for AdClosed.
		if (AdManager.adManager.AdLoad) {
			AdManager.adManager.ShowRewardedAd ();
		} else {
			AdManager.adManager.ShowRewardedAd ();
		}
		levelOpenVideo = true;
		// stageNumber is the gameLevels index, not the stage label: 1 opens stage 02.
		Stage = stageNumber;
	}


	void LevelAdOpenDone(){
		// Mirrors a purchase without spending money or showing the follow-up ad; the star check
		// uses the index, so Stage 3 shows the popup below 3 stars.
		gameLevels [Stage].SetActive (true);
		gameLevelsEmpty [Stage].SetActive (false);
		levelsOpen [Stage] = 1;
		PlayerPrefs.SetInt ("levelsOpen" + Stage, levelsOpen [Stage]);
		LogUnlocked_unitEvent(Stage+1);
		if (gameController.stars < Stage) {
			starPopUp.SetActive (true);
		}
	}
	//Reset
	public void LevelReset(){
		// Index 0 is skipped, so stage 01 stays open; every other slot is closed, saved as 0 and
		// shown as its placeholder.
		for (int i = 0; i < levelsOpen.Length; i++) {
			if (i > 0) {
				levelsOpen [i] = 0;
				PlayerPrefs.SetInt ("levelsOpen" + i, levelsOpen [i]);
				gameLevels [i].SetActive (false);
				gameLevelsEmpty [i].SetActive (true);
			}
		}
		for (int i = 0; i < levelEngine.Length; i++) {
			levelEngine [i] = 0;
			PlayerPrefs.SetInt ("levelEngine" + i, levelEngine [i]);
			// Each engine level is saved as 0 while the "levelNumb" key for the same index is set
			// back to 1.
			PlayerPrefs.SetInt ("levelNumb" + i, 1);
		}

		// Speeds are zeroed in memory and in PlayerPrefs; saveOneLevels is left as is, so Start
		// loads these zeros on the next launch.
		for (int i = 0; i < SpeedBox.Length; i++) {
			SpeedBox [i] = 0f;
			PlayerPrefs.SetFloat ("boxSpeed" + i, SpeedBox [i]);
		}

		for (int i = 0; i < moveSpeed.Length; i++) {
			moveSpeed [i] = 0f;
			PlayerPrefs.SetFloat ("moveSpeed" + i, moveSpeed [i]);
		}

	}
}
