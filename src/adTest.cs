/*
 * Shows AdManager's AdLoad and AdReward flags on screen each frame as Yes or No, and shows a
 * button only while a reward is pending. Pressing the button clears AdReward, which hides it on
 * the next frame.
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class adTest : MonoBehaviour {

    public Text adLoad;
    public Text adReward;
    public GameObject buttonRew;


    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void Update () {
        if (AdManager.adManager.AdLoad)
        {
            adLoad.text = "Yes";
        }
        else
        {
            adLoad.text = "No";
        }

        if (AdManager.adManager.AdReward)
        {
            adReward.text = "Yes";
            buttonRew.SetActive(true);
        }
        else
        {
            adReward.text = "No";
            buttonRew.SetActive(false);
        }
    }

    public void ButtonReward ()
    {
        AdManager.adManager.AdReward = false;
    }
}
