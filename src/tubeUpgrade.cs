/*
 * Runs the tube upgrade panel. Each frame, Update copies the tube price, box value, load speed and
 * capacity from gameController into the texts, and swaps the buy button for its disabled twin
 * while the price exceeds the money. upgradeBuy spends the price, raises the level and the stats,
 * then recomputes the increments for the next purchase. These increments are static, are written
 * to PlayerPrefs after each purchase, and Start reads them back only once a purchase has been
 * saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class tubeUpgrade : MonoBehaviour
{


    //tub upgrade values

    public static int boxValueAdd = 1;
    /// <summary>
    /// Static, so every instance shares them; these first values apply until a saved purchase
    /// exists.
    /// </summary>
    public static int speedProcent = 100;
    public static int nextCapacity = 2;
    /// <summary>
    /// Kept as a string because prices go through StringMath arithmetic.
    /// </summary>
    public static string priceAdd = "50";
    [Header("Tube")]
    public GameObject tubeUpgradeWindow;
    public GameObject updateButton;
    public GameObject updateButtonDisable;
    public GameObject tubUpdateArrow;
    public Text boxValueView;
    public Text boxAdd;
    public Text loadSpeedText;
    public Text loadSpeedTextAdd;
    public Text capacityView;
    public Text capacityAdd;

    private int prevCapacity;
    public Text priceActive;
    public Text priceDisable;
    public int saveOne;

    void Start()
    {
        // A missing key reads as 0, and upgradeBuy stores 5, so this check passes only after at
        // least one purchase has been saved.
        saveOne = PlayerPrefs.GetInt("saveOneTube");
        if (saveOne > 1)
        {
            GameLoad();
        }


    }
    void Update()
    {
        priceActive.text = "" + ConvertMoney.Money(gameController.tubePrice);
        priceDisable.text = "" + ConvertMoney.Money(gameController.tubePrice);


        boxValueView.text = "" + gameController.boxValue;
        boxAdd.text = "+" + boxValueAdd;

        loadSpeedText.text = "" + speedProcent;
        capacityView.text = "" + ConvertMoney.Money("" + gameController.capacity);
        capacityAdd.text = "+" + nextCapacity;

        // Matches the level-50 limit in upgradeBuy, after which the load speed no longer improves.
        if (gameController.tubeLevel > 50)
        {
            loadSpeedTextAdd.text = "+ 0%";

        }
        else
        {
            loadSpeedTextAdd.text = "+ 2%";
        }

        // The buy button is shown as disabled while the price is bigger than the money held.
        if (StringMath.isBigger(gameController.tubePrice, gameController.Money))
        {
            updateButton.SetActive(false);
            updateButtonDisable.SetActive(true);

        }

        else
        {
            updateButton.SetActive(true);
            updateButtonDisable.SetActive(false);
        }

    }

    public void upgradeOpen()
    {
        if (gameController.haptic)
        {
            MoreMountains.NiceVibrations.MMVibrationManager.Haptic(MoreMountains.NiceVibrations.HapticTypes.LightImpact);
        }

        tubeUpgradeWindow.SetActive(true);
    }

    public void upgradeClose()
    {
        tubeUpgradeWindow.SetActive(false);
    }

    public void upgradeBuy()
    {
        gameController.Money = StringMath.Sub(gameController.Money, gameController.tubePrice);
        // The level is raised before the branches below, so they all see the new level.
        gameController.tubeLevel++;
        gameController.tubePrice = StringMath.Add(gameController.tubePrice, priceAdd);

        if (gameController.tubeLevel < 5)
        {
            // tubePrice already includes the old priceAdd, so priceAdd becomes the price just
            // paid; for example, a price of 50 with priceAdd 50 gives a price of 100 and priceAdd
            // 50.
            priceAdd = StringMath.Sub(gameController.tubePrice, priceAdd);
        }

        else if (gameController.tubeLevel > 30)
        {
            // Above level 30 the next price step is a quarter of the new price; levels 5 to 30 use
            // half.
            priceAdd = StringMath.Divide(gameController.tubePrice, "4");
        }

        else
        {
            priceAdd = StringMath.Divide(gameController.tubePrice, "2");
        }

        gameController.boxValue += boxValueAdd;
        // This works out to tubeLevel minus the old boxValueAdd; for example, level 4 with
        // boxValueAdd 3 gives 1.
        boxValueAdd = boxValueAdd + (gameController.tubeLevel - (boxValueAdd + boxValueAdd));

        if (gameController.tubeLevel < 51)
        {
            // Only purchases that reach levels 1 to 50 cut loadSpeed by 0.16 and add 2 percent.
            gameController.loadSpeed = gameController.loadSpeed - 0.16f;
            speedProcent += 2;
        }



        gameController.capacity += nextCapacity;

        if (gameController.tubeLevel < 5)
        {
            nextCapacity += gameController.tubeLevel;
        }

        else if (gameController.tubeLevel >= 5 && gameController.tubeLevel < 15)
        {
            // nextCapacity / 2 is integer division, so the rounding gets an already truncated
            // value; for example, 11 at level 6 gives 5 + 6 = 11.
            nextCapacity = Mathf.RoundToInt(nextCapacity / 2) + gameController.tubeLevel;
        }

        else
        {
            nextCapacity += gameController.tubeLevel;
        }

        if (gameController.haptic)
        {
            MoreMountains.NiceVibrations.MMVibrationManager.Haptic(MoreMountains.NiceVibrations.HapticTypes.LightImpact);
        }

        tubUpdateArrow.SetActive(false);
        // Any value above 1 makes Start reload the saved increments.
        saveOne = 5;
        tubeUpgradeSave();
        gameController.expCount++;
    }


    void tubeUpgradeSave()
    {
        PlayerPrefs.SetString("Money", gameController.Money);
        PlayerPrefs.SetInt("tubeLevel", gameController.tubeLevel);
        PlayerPrefs.SetInt("boxValue", gameController.boxValue);
        PlayerPrefs.SetInt("boxValueAdd", boxValueAdd);
        PlayerPrefs.SetFloat("loadSpeed", gameController.loadSpeed);
        PlayerPrefs.SetInt("speedProcent", speedProcent);
        PlayerPrefs.SetString("tubePrice", gameController.tubePrice);
        PlayerPrefs.SetString("priceAdd", priceAdd);
        PlayerPrefs.SetInt("capacity", gameController.capacity);
        PlayerPrefs.SetInt("nextCapacity", nextCapacity);
        PlayerPrefs.SetInt("saveOneTube", saveOne);

    }


    /// <summary>
    /// Restores only the four static increments written by tubeUpgradeSave.
    /// </summary>
    private void GameLoad()
    {

        boxValueAdd = PlayerPrefs.GetInt("boxValueAdd");

        speedProcent = PlayerPrefs.GetInt("speedProcent");

        priceAdd = PlayerPrefs.GetString("priceAdd");

        nextCapacity = PlayerPrefs.GetInt("nextCapacity");

    }


}
