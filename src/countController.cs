/*
 * Drives one production line, identified by levelName, which indexes the shared static arrays in
 * levels and suffixes this line's PlayerPrefs keys. Each frame, Update pushes the line's level
 * into levels and the UI, and shows the upgrade arrow when Money covers the cost. It also enables
 * one to four sorters by level and lets a left swipe raise moveSpeed, which otherwise sinks back
 * to SpeedBox; SortersSpeed turns that speed into animation speed. levelUpdateButton buys and
 * saves a level, levelUpdateShow fills levelUpWindow's static fields before opening it, and
 * engineButtonBuy hands the line to engineBuy's static fields. Stored values load in Start once
 * the line has been saved, and again after each Restart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System;
using MoreMountains.NiceVibrations;

public class countController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject countText;
    public GameObject tube;
    public GameObject tubeHole;
    public static int boxes;
    public GameObject tubeTop;
    /// <summary>
    /// Index into the levels arrays and saveOneCount, which has 10 slots, so it must lie from 0 to
    /// 9.
    /// </summary>
    public int levelName;

    [Header("Boxes")]
    public GameObject[] objects;
    public GameObject boxInPlace;
    public GameObject boxParent;
    GameObject box;

    [Header("Level")]
    public GameObject arrowUpdate;
    /// <summary>
    /// Cost of the first level as a decimal string; the cost to leave level n is updateCost times
    /// n, so "100" at level 3 gives "300".
    /// </summary>
    public string updateCost;
    private int levelNumb = 1;
    public Text buttonLevelText;
    private int sortersNumber = 1;
    private string updatePaid;
    public GameObject levelUpWindowView;
    public GameObject enginePopup;
    public GameObject engineOn;
    public GameObject engineOff;
    public GameObject sortersOne;
    public GameObject sortersTwo;
    public GameObject sortersThree;
    public GameObject sortersFour;
    public GameObject scannerOne;
    public GameObject scannerFour;
    public string stageName;
    public string sortersName;
    public string sortersPicName;
    int view;
    public int boxProduction;
    /// <summary>
    /// Only the slot at levelName is used. It holds the stored "saveOneCount" flag, which is 0 when
    /// missing and which levelUpdateButton sets to 5.
    /// </summary>
    private int[] saveOneCount = new int[10];

    [Header("Swipe")]
    GameObject scrollPanel;
    bool touch;
    bool speedUp;
    Vector2 direction;
    float sorterPlayCount;
    /// <summary>
    /// Engine price used only for the help finger; it stays 0 until helpShow reads it.
    /// </summary>
    private long priceNumb;
    bool helpView;
    public GameObject helpFinger;
    /// <summary>
    /// Time spent in leftward swipe frames; each 0.2 s of it adds one to gameController.expCount.
    /// </summary>
    float expTime;
    int prestigeSeen;

    void Start()
    {
        // The next box prefab is always chosen in advance, here and again after each boxIn.
        view = UnityEngine.Random.Range(0, objects.Length);
        box = objects[view];
        // Starts as the level-1 cost; LoadCount replaces it with the stored cost if this line was
        // saved before.
        updatePaid = updateCost;
        scrollPanel = GameObject.FindGameObjectWithTag("Scroll");
        saveOneCount[levelName] = PlayerPrefs.GetInt("saveOneCount" + levelName);
        if (saveOneCount[levelName] > 1)
        {
            LoadCount();
        }
        StartCoroutine(helpShow());
    }
    private void Update()
    {
        // A line above levelView counts as newly shown: its level goes to 1, levelView moves up to
        // it, and both are saved.
        if (gameController.levelView < levelName)
        {
            levelNumb = 1;
            gameController.levelView = levelName;
            PlayerPrefs.SetInt("levelNumb" + levelName, levelNumb);
            PlayerPrefs.SetInt("levelView", gameController.levelView);
        }
        // Written every frame, so at level 4 with boxProduction 5 the line yields 20 per delivery.
        levels.boxProduction[levelName] = levelNumb * boxProduction;
        buttonLevelText.text = "LEVEL " + levelNumb;
        // The arrow shows only while Money is at least the next level's cost and the line is below
        // level 80.
        if (StringMath.isBiggerEqual(gameController.Money, updatePaid) && levelNumb < 80)
        {
            arrowUpdate.SetActive(true);
        }
        else
        {
            arrowUpdate.SetActive(false);
        }
        // Sorters unlock at levels 3, 10 and 20, giving 2, 3 and 4; sortersOne is not switched
        // here.
        if (levelNumb >= 20)
        {
            sortersTwo.SetActive(true);
            sortersThree.SetActive(true);
            sortersFour.SetActive(true);
            sortersNumber = 4;
        }
        else if (levelNumb >= 10)
        {
            sortersTwo.SetActive(true);
            sortersThree.SetActive(true);
            sortersFour.SetActive(false);
            sortersNumber = 3;
        }
        else if (levelNumb >= 3)
        {
            sortersTwo.SetActive(true);
            sortersThree.SetActive(false);
            sortersFour.SetActive(false);
            sortersNumber = 2;
        }
        else
        {
            sortersTwo.SetActive(false);
            sortersThree.SetActive(false);
            sortersFour.SetActive(false);
            sortersNumber = 1;
        }
        //engine shift
        if (levels.levelEngine[levelName] > 0)
        {
            engineOn.SetActive(true);
            engineOff.SetActive(false);
        }
        else
        {
            engineOn.SetActive(false);
            engineOff.SetActive(true);
        }
        // The finger points at the engine button only after helpShow has run, while the line has
        // no engine and Money covers the price.
        if (levels.levelEngine[levelName] < 1 && StringMath.isBiggerEqual(gameController.Money, priceNumb + "") && helpView == true)
        {
            helpFinger.SetActive(true);
        }
        else
        {
            helpFinger.SetActive(false);
        }

        SortersSpeed();

        //swipe
        if (touch == true)
        {
            // A left swipe is a moved touch whose normalized delta has x below -0.9. While it
            // lasts, the scroll view is disabled so the swipe does not also scroll the panel.
            if (Input.touchCount > 0)
            {
                if (Input.touches[0].phase == TouchPhase.Moved)
                {
                    direction = Input.touches[0].deltaPosition.normalized;
                    if (direction.x < -0.9f)
                    {
                        speedUp = true;
                        scrollPanel.GetComponent<ScrollRect>().enabled = false;
                        expTime += Time.deltaTime;
                        if (expTime > 0.2f)
                        {
                            expTime = 0f;
                            gameController.expCount++;
                        }
                    }
                }
            }
            else
            {
                // Lifting every finger while still over the line ends the speed-up; OnPointerExit
                // ends it when the pointer leaves.
                speedUp = false;
            }
        }
        // While speedUp holds, speed rises by 10 per frame until it reaches 300. Otherwise it
        // falls by 1 per frame to SpeedBox, which is 0 for a line without an engine.
        if (speedUp == true)
        {
            if (levels.moveSpeed[levelName] < 300f)
            {
                levels.moveSpeed[levelName] = levels.moveSpeed[levelName] + 10f;
            }
        }
        else
        {
            if (levels.moveSpeed[levelName] > levels.SpeedBox[levelName])
            {
                levels.moveSpeed[levelName] = levels.moveSpeed[levelName] - 1f;
            }
        }
        // Restart.ReLoad counts each prestige. Each line reloads its stored level and cost once per
        // prestige, in its first frame after it, even if it was hidden at the time.
        if (Restart.prestige != prestigeSeen)
        {
            LoadCount();
            prestigeSeen = Restart.prestige;
            // The level loaded above sets the cost, so the cost always equals updateCost times
            // levelNumb after a reset.
            updatePaid = StringMath.Multiply(updateCost, "" + levelNumb);
        }
    }

    public void countShow()
    {
        // Shows the line's yield per delivery and starts the tube animations; tubeTopPlay triggers
        // the top 0.3 s later.
        countText.GetComponent<Text>().text = moneyConvert.prettyCurrency(levels.boxProduction[levelName]) + "";
        countText.GetComponent<Animator>().SetTrigger("count");
        tube.GetComponent<Animator>().SetTrigger("boxIn");
        tubeHole.GetComponent<Animator>().SetTrigger("boxIn");
        StartCoroutine(tubeTopPlay());
    }
    public void boxIn()
    {
        // Assigning transform.parent keeps the world scale, so the local scale is set back to 1
        // under boxParent.
        GameObject g = Instantiate(box, boxInPlace.transform.position, Quaternion.identity);
        g.transform.parent = boxParent.transform;
        g.transform.localScale = new Vector3(1, 1, 1);
        view = UnityEngine.Random.Range(0, objects.Length);
        box = objects[view];
    }
    IEnumerator tubeTopPlay()
    {
        yield return new WaitForSeconds(0.3f);
        tubeTop.GetComponent<Animator>().SetTrigger("boxIn");
    }
    IEnumerator helpShow()
    {
        yield return new WaitForSeconds(5f);
        helpView = true;
        // Read once, five seconds in, so later engine purchases do not update it here. A value
        // below 1, as when nothing is saved, becomes the starting price of 20.
        priceNumb = gameController.GetLong("enginePrice", PlayerPrefs.GetInt("enginePrice"));
        if (priceNumb < 1)
        {
            priceNumb = 20;
        }
    }

    public void SortersPlay()
    {
        scannerOne.GetComponent<Animator>().SetTrigger("scan");
        scannerFour.GetComponent<Animator>().SetTrigger("scan");
    }
    public void SortersSpeed()
    {
        float spd;
        // Maps speed linearly to animation speed: 50 gives 1, 300 gives 2, and 0 gives 0.8.
        spd = ((levels.moveSpeed[levelName] - 50f) / 250f) + 1;
        sortersOne.GetComponent<Animator>().speed = spd;
        sortersTwo.GetComponent<Animator>().speed = spd;
        sortersThree.GetComponent<Animator>().speed = spd;
        sortersFour.GetComponent<Animator>().speed = spd;
        scannerOne.GetComponent<Animator>().speed = spd;
        scannerFour.GetComponent<Animator>().speed = spd;
    }
    public void levelUpdateButton()
    {
        // Money first drops by the current cost, and then the next cost is taken from the new
        // level. With updateCost "100", going from level 2 to 3 costs "200" and the next cost
        // becomes "300".
        gameController.Money = StringMath.Sub(gameController.Money, updatePaid);
        //upgrade level
        levelNumb++;
        updatePaid = StringMath.Multiply(updateCost, "" + levelNumb);
        arrowUpdate.SetActive(false);
        levelUpWindow.levelNumb = levelNumb;
        //levelSpeed
        if (levelNumb < 27)
        {
            // Speed is the level times 10 plus 40, so level 5 gives 90; from level 27, where this
            // would exceed 300, speed is 300.
            levels.moveSpeed[levelName] = (levelNumb * 10) + 30 + 10;
        }
        else
        {
            levels.moveSpeed[levelName] = 300;
        }
        // SpeedBox, the speed that moveSpeed settles back to, follows the same formula only when
        // the line has an engine; otherwise it is 0.
        if (levels.levelEngine[levelName] > 0)
        {
            if (levelNumb < 27)
            {
                levels.SpeedBox[levelName] = (levelNumb * 10) + 30 + 10;
            }
            else
            {
                levels.SpeedBox[levelName] = 300;
            }
        }
        else
        {
            levels.SpeedBox[levelName] = 0;
        }
        //update window
        levelUpWindow.levelUpCost = updatePaid;
        levelUpWindow.boxesView = levelNumb * boxProduction;
        // Update recounts sortersNumber only in the next frame, so the level just reached adds its
        // sorter here.
        levelUpWindow.sortersView = sortersNumber + (levelNumb == 3 || levelNumb == 10 || levelNumb == 20 ? 1 : 0);
        // Levels 2, 9 and 19 sit one step before a sorter unlock, so the window shows one more
        // sorter for the next purchase.
        if (levelNumb == 2 || levelNumb == 9 || levelNumb == 19)
        {
            levelUpWindow.sortersUpdatView = 1;
        }
        else
        {
            levelUpWindow.sortersUpdatView = 0;
        }
        // The shown speed is 100 plus 5 per level above 1, so level 4 shows 115; from level 20 on
        // it shows 225 with no further gain.
        if (levelNumb < 20)
        {
            levelUpWindow.speedView = (levelNumb * 5) - 5 + 100;
            levelUpWindow.speedUpdatView = 5;
        }
        else
        {
            levelUpWindow.speedView = 225;
            levelUpWindow.speedUpdatView = 0;
        }
        //updateSave
        PlayerPrefs.SetString("Money", gameController.Money);
        PlayerPrefs.SetFloat("moveSpeed" + levelName, levels.moveSpeed[levelName]);
        PlayerPrefs.SetFloat("boxSpeed" + levelName, levels.SpeedBox[levelName]);
        PlayerPrefs.SetInt("levelNumb" + levelName, levelNumb);
        PlayerPrefs.SetString("updatePaid" + levelName, updatePaid);
        // 5 marks the line as saved, so the next Start, which checks for a value above 1, loads
        // it.
        PlayerPrefs.SetInt("saveOneCount" + levelName, 5);
        if (gameController.haptic == true)
        {
            MMVibrationManager.Haptic(HapticTypes.LightImpact, false);
        }
    }

    public void levelUpdateShow()
    {
        // The cost is recomputed from updateCost and the level before the window copies it.
        updatePaid = StringMath.Multiply(updateCost, "" + levelNumb);
        levelUpWindow.sortersView = sortersNumber;
        if (levelNumb == 2 || levelNumb == 9 || levelNumb == 19)
        {
            levelUpWindow.sortersUpdatView = 1;
        }
        else
        {
            levelUpWindow.sortersUpdatView = 0;
        }
        if (levelNumb < 20)
        {
            levelUpWindow.speedView = (levelNumb * 5) - 5 + 100;
            levelUpWindow.speedUpdatView = 5;
        }
        else
        {
            levelUpWindow.speedView = 225;
            levelUpWindow.speedUpdatView = 0;
        }
        levelUpWindow.boxesView = (levelNumb * boxProduction);
        levelUpWindow.boxesUpdatView = boxProduction;
        levelUpWindow.levelUpCost = updatePaid;
        levelUpWindow.levelName = levelName;
        levelUpWindow.stageName = stageName;
        levelUpWindow.sortersName = sortersName;
        levelUpWindow.sorterPicName = sortersPicName;
        levelUpWindow.levelNumb = levelNumb;
        levelUpWindowView.SetActive(true);
        if (gameController.haptic == true)
        {
            MMVibrationManager.Haptic(HapticTypes.LightImpact, false);
        }
    }

    //открывает меню с покупкой двигателя
    public void engineButtonBuy()
    {
        enginePopup.SetActive(true);
        // The popup acts on whichever line opened it last, through these static fields.
        engineBuy.levelName = levelName;
        engineBuy.levelNumb = levelNumb;
        gameController.helpOne = 7;
        if (gameController.haptic == true)
        {
            MMVibrationManager.Haptic(HapticTypes.LightImpact, false);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        touch = true;
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        touch = false;
        speedUp = false;
        // Leaving the line ends any swipe and gives scrolling back to the panel.
        scrollPanel.GetComponent<ScrollRect>().enabled = true;
    }

    private void LoadCount()
    {
        // Overwrites the level and the cost with the values stored under this line's keys.
        levelNumb = PlayerPrefs.GetInt("levelNumb" + levelName);
        updatePaid = PlayerPrefs.GetString("updatePaid" + levelName);
    }
}
