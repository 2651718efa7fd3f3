/*
 * Runs the engine purchase popup for whichever line last set levelName and levelNumb. Update
 * refreshes the price labels and swaps the buy button for its disabled twin whenever the price
 * exceeds Money. engineButtonBuy pays, raises the shared price, gives the line an engine with a
 * speed taken from its level, and saves all of it.
 */
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.NiceVibrations;

public class engineBuy : MonoBehaviour
{
    public GameObject enginePopup;
    public GameObject buttonBuy;
    public GameObject buttonBuyDisable;
    public Text price;
    public Text priceDisable;
    public static int levelName;
    public static int levelNumb;
    /// <summary>
    /// One price shared by all lines, starting at 20; Restart sets it back to 20.
    /// </summary>
    public static long priceNumb = 20;
    public int saveOneEngine;

    private void Start()
    {
        // A value above 1 means a purchase was saved, since engineButtonBuy stores 5; until then
        // the price stays 20.
        saveOneEngine = PlayerPrefs.GetInt("saveOneEngine");
        if (saveOneEngine > 1)
        {
            priceNumb = gameController.GetLong("enginePrice", PlayerPrefs.GetInt("enginePrice"));
        }
    }
    private void Update()
    {
        price.text = moneyConvert.prettyCurrency(priceNumb) + "";
        priceDisable.text = moneyConvert.prettyCurrency(priceNumb) + "";
        // The button is disabled only when the price is bigger than Money, so an exact match can
        // be bought.
        if (StringMath.isBigger(priceNumb+"", gameController.Money) == true)
        {
            buttonBuy.SetActive(false);
            buttonBuyDisable.SetActive(true);
        }
        else
        {
            buttonBuy.SetActive(true);
            buttonBuyDisable.SetActive(false);
        }
    }

    public void closePopup()
    {
        enginePopup.SetActive(false);
    }

    /// <summary>
    /// Money drops by the old price before the price grows. The line then sets moveSpeed to its
    /// level times 10 plus 40 (90 at level 5) and sets SpeedBox equal to it, so countController's
    /// slowdown settles at that speed.
    /// </summary>
    public void engineButtonBuy()
    {
        //minus money
        gameController.Money = StringMath.Sub(gameController.Money, priceNumb + "");
        // Each purchase multiplies the shared price by ten, 20, 200, 2000 and so on, past the int
        // range from the ninth purchase, so it is a long, saved as a string.
        priceNumb *= 10;
        //активация
        levels.levelEngine[levelName] = 1;
        //скорость перемещения
        levels.moveSpeed[levelName] = (levelNumb * 10) + 30 + 10;
        //скорость коробок
        levels.SpeedBox[levelName] = levels.moveSpeed[levelName];
        //close popup
        saveOneEngine = 5;
        // 5 flags the levels data as saved, matching the other saveOne flags.
        levels.saveOneLevels = 5;
        enginePopup.SetActive(false);
        //save
        gameController.SetLong("enginePrice", priceNumb);
        PlayerPrefs.SetInt("saveOneEngine", saveOneEngine);
        PlayerPrefs.SetInt("saveOneLevels", levels.saveOneLevels);
        PlayerPrefs.SetString("Money", gameController.Money);
        PlayerPrefs.SetInt("levelEngine" + levelName, levels.levelEngine[levelName]);
        PlayerPrefs.SetFloat("moveSpeed" + levelName, levels.moveSpeed[levelName]);
        PlayerPrefs.SetFloat("boxSpeed" + levelName, levels.SpeedBox[levelName]);
        PlayerPrefs.SetInt("helpOne", 10);
        if (gameController.haptic == true)
        {
            MMVibrationManager.Haptic(HapticTypes.LightImpact, false);
        }
    }
}
