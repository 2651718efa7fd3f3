/*
 * Holds video and ad UI references; its one method, PlayFobiaAd, asks the shared AdManager
 * instance to show a rewarded ad.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;


public class videoAd : MonoBehaviour
{
    public RawImage rawImage;
    public VideoPlayer videoPlayer;
    public Image videoLong;
    float fullTime = 26;
    float spentTime = 26;
    public GameObject adFirst;
    public GameObject adSecond;


    bool videoStart;
    public void PlayFobiaAd()
    {

        AdManager.adManager.ShowRewardedAd();
    }
}
