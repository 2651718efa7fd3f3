using System;
using UnityEngine;

/// <summary>
/// Shared game state on the object named "Canvas": money, the game level and its experience, the
/// tube's load and the stars' bonus. Reads the saved state back at start, sells each truck load and
/// raises the game level.
/// </summary>
public class gameController : MonoBehaviour
{
    public static string Money = "0";
    public static int gameLevelNumber = 1;
    public static int allBoxNumbers = 0;
    public static long maxLevel = 100;
    public static long countLevel = 0;
    public static int tubeLevel = 1;
    public static int capacity = 10;
    public static string tubePrice = "100";
    public static float loadSpeed = 8f;
    public static int boxValue = 1;
    public static int levelView = 0;
    public static int stars = 0;
    public static int bonus = 0;
    // Bonus percent added by one star.
    public static int exp = 10;
    public static int expCount;
    public static bool haptic = true;
    public static int helpOne;

    void Start()
    {
        // Where nothing is saved yet, the start value stays.
        Money = PlayerPrefs.GetString("Money", Money);
        gameLevelNumber = PlayerPrefs.GetInt("gameLevelNumber", gameLevelNumber);
        tubeLevel = PlayerPrefs.GetInt("tubeLevel", tubeLevel);
        boxValue = PlayerPrefs.GetInt("boxValue", boxValue);
        loadSpeed = PlayerPrefs.GetFloat("loadSpeed", loadSpeed);
        tubePrice = PlayerPrefs.GetString("tubePrice", tubePrice);
        capacity = PlayerPrefs.GetInt("capacity", capacity);
        levelView = PlayerPrefs.GetInt("levelView", levelView);
        stars = PlayerPrefs.GetInt("stars", stars);
        bonus = PlayerPrefs.GetInt("bonus", bonus);
        maxLevel = GetLong("maxLevel", maxLevel);
        countLevel = GetLong("countLevel", countLevel);
    }

    void Update()
    {
        // Experience from level-ups, tube upgrades and swiping fills the game level; a full level
        // raises the game level and pays the level reward.
        if (expCount > 0)
        {
            countLevel += expCount;
            expCount = 0;
            if (countLevel >= maxLevel)
            {
                gameLevelNumber++;
                countLevel = 0;
                Money = StringMath.Add(Money, levelUp.paidMoney + "");
                PlayerPrefs.SetInt("gameLevelNumber", gameLevelNumber);
                PlayerPrefs.SetString("Money", Money);
            }
            SetLong("countLevel", countLevel);
        }
    }

    // Called by the truck's arrival: it takes up to capacity boxes from the stock and sells them.
    public void trackArrive()
    {
        int load = Math.Min(capacity, countController.boxes);
        countController.boxes -= load;
        Money = StringMath.Add(Money, StringMath.AddBonus((long)load * boxValue + "", bonus));
        PlayerPrefs.SetString("Money", Money);
    }

    public void MusicOff()
    {
        AudioListener.pause = true;
    }

    public void MusicOn()
    {
        AudioListener.pause = false;
    }

    // PlayerPrefs has no long, so it is kept as a string.
    public static void SetLong(string key, long value)
    {
        PlayerPrefs.SetString(key, value.ToString());
    }

    public static long GetLong(string key, long defaultValue)
    {
        return long.Parse(PlayerPrefs.GetString(key, defaultValue.ToString()));
    }
}
