/*
 * Each frame copies static values, which other code fills before opening the popup, into the
 * level-up window's labels, cost text and sprite, then chooses one of three buy buttons. Costs and
 * money are decimal strings compared through StringMath. levelUpButton hands the purchase to the
 * countController of the matching level object.
 */
using UnityEngine;
using UnityEngine.UI;

public class levelUpWindow : MonoBehaviour
{
    public Text sorters;
    public Text sortersUpdate;
	public static int sortersView;
	public static int sortersUpdatView;

	public Text speed;
	public Text speedUpdate;
	public static int speedView;
	public static int speedUpdatView;

	public Text boxes;
	public Text boxesUpdte;
	public static int boxesView;
	public static int boxesUpdatView;

	public GameObject levelUpPopup;

	public GameObject buyButton;
	public GameObject buyButtonDisable;
	public GameObject buyButtonDisableMax;

	public Text updateCost;
	public Text updateCosDisable;
	public static string levelUpCost;

	public static int levelName;
	public static int levelNumb;
	public static string stageName;
	public static string sortersName;

	//new
	public Text Name;
	public Text Sorters;
	public Image sortersPic;
	public static string sorterPicName;


    void Start()
    {

        
    }

    // Update is called once per frame
    void Update()
    {
        sorters.text = sortersView +"";
		sortersUpdate.text="+ "+ sortersUpdatView +"";

		speed.text = speedView+"%";
		speedUpdate.text="+ "+ speedUpdatView +"%";

		boxes.text = boxesView +"";
		boxesUpdte.text="+ "+ boxesUpdatView + "";
		updateCost.text =  ConvertMoney.Money(levelUpCost) + "";
		updateCosDisable.text =  ConvertMoney.Money(levelUpCost) + "";
		Name.text = stageName +"";
		Sorters.text = sortersName+"";

		sortersPic.GetComponent<Image> ().sprite = Resources.Load (sorterPicName, typeof(Sprite)) as Sprite;
		// From levelNumb 80 only the max-level button is shown; below it the disabled button
		// replaces the buy button whenever StringMath.isBigger reports the cost as greater than
		// gameController.Money.
		if (levelNumb < 80) {
			buyButtonDisableMax.SetActive (false);
			if (StringMath.isBigger (levelUpCost + "", gameController.Money)) {
				buyButton.SetActive (false);
				buyButtonDisable.SetActive (true);
			} else {
				buyButton.SetActive (true);
				buyButtonDisable.SetActive (false);
			}
		} else {
			buyButtonDisableMax.SetActive (true);
			buyButton.SetActive (false);
			buyButtonDisable.SetActive (false);
		}
    }
public void levelUpButton(){
		// The target is found by name, so levelName 3 looks up "level03"; expCount is raised after
		// the upgrade call.
		GameObject.Find ("level0" + levelName).GetComponent<countController> ().levelUpdateButton ();

		gameController.expCount++;
}

	public void closePopup(){
		levelUpPopup.SetActive (false);
	}
}
