/*
 * Resets a run to its starting values. ReLoad first writes the defaults into static fields on
 * gameController, levelUp, tubeUpgrade and engineBuy, and asks the levels component on "topLevel"
 * to reset. It then stores those values in PlayerPrefs and finally raises the static prestige
 * counter that countController polls. The fields must be set before the saves, because SaveNew and
 * tubeUpgradeSave read most values back from them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class Restart : MonoBehaviour
{
    /// <summary>
    /// Resets since launch; it is not stored, so it starts at 0 each run, and countController
    /// reacts only to its changes.
    /// </summary>
    public static int prestige;

    public void ReLoad()
    {
        ShowNew();
        GameObject.Find("topLevel").GetComponent<levels>().LevelReset();
        SaveNew();
        tubeUpgradeSave();
        // Counted after the saves so that each countController reloads its values from the fresh data.
        prestige++;
        DebugView();
    }

    /// <summary>
    /// levelView 0 reopens countController.Update's check, which sets a line back to level 1 when
    /// levelView is below its levelName.
    /// </summary>
    void ShowNew()
    {
        gameController.Money = "0";
        gameController.gameLevelNumber = 1;
        levelUp.paidMoney = 100;
        gameController.allBoxNumbers = 0;
        gameController.maxLevel = 100;
        gameController.countLevel = 0;

        gameController.tubeLevel = 1;
        gameController.capacity = 10;
        gameController.tubePrice = "100";
        gameController.loadSpeed = 8f;
        gameController.boxValue = 1;

        tubeUpgrade.speedProcent = 100;
        tubeUpgrade.priceAdd = "50";
        tubeUpgrade.nextCapacity = 2;
        tubeUpgrade.boxValueAdd = 1;

        engineBuy.priceNumb = 20;
        gameController.levelView = 0;
    }

    /// <summary>
    /// enginePrice, maxLevel and countLevel go through gameController.SetLong; countController and
    /// engineBuy read enginePrice back through gameController.GetLong.
    /// </summary>
    void SaveNew()
    {
        PlayerPrefs.SetString("Money", "0");
        PlayerPrefs.SetInt("gameLevelNumber", 1);
        gameController.SetLong("enginePrice", engineBuy.priceNumb);
        gameController.SetLong("maxLevel", gameController.maxLevel);
        gameController.SetLong("countLevel", gameController.countLevel);
        PlayerPrefs.SetInt("levelView", gameController.levelView);
    }

    void tubeUpgradeSave()
    {
        PlayerPrefs.SetInt("tubeLevel", gameController.tubeLevel);
        PlayerPrefs.SetInt("boxValue", gameController.boxValue);
        PlayerPrefs.SetInt("boxValueAdd", tubeUpgrade.boxValueAdd);
        PlayerPrefs.SetFloat("loadSpeed", gameController.loadSpeed);
        PlayerPrefs.SetInt("speedProcent", tubeUpgrade.speedProcent);
        PlayerPrefs.SetString("tubePrice", gameController.tubePrice);
        PlayerPrefs.SetString("priceAdd", tubeUpgrade.priceAdd);
        PlayerPrefs.SetInt("capacity", gameController.capacity);
        PlayerPrefs.SetInt("nextCapacity", tubeUpgrade.nextCapacity);
    }

    /// <summary>
    /// Reads tubeLevel back from storage and logs it; after tubeUpgradeSave it should be 1.
    /// </summary>
    void DebugView()
    {
        int tubeLevelSave = PlayerPrefs.GetInt("tubeLevel");
        Debug.Log("tubeLevel reboot " + tubeLevelSave);
    }
}
