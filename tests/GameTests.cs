/*
 * Drives the game through the same Scene and typed commands as the example and checks the printed
 * lines, labels, shown objects and static state that result. Start makes each run look like a
 * fresh process: it points the saved game at this test's own temporary file, resets every mutable
 * static of the game and engine assemblies to its recorded first value, then builds the Scene.
 * Calling Start again within one test, after a quit, plays the next launch, which reads what the
 * previous one saved. The helpers look objects up by name, either shown only or hidden too, and
 * capture console output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Each test starts the game as the example does, in a fresh process state.</summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// GetTempFileName creates the file empty, so the first read finds it and loads no keys. xUnit
    /// makes a fresh instance per test, so each test has its own file, which Dispose deletes.
    /// </summary>
    string prefs = Path.GetTempFileName();
    Scene scene;

    /// <summary>
    /// Filled by the first Start that finds it null and reused by every later one.
    /// </summary>
    static List<(FieldInfo field, object value)> firstValues;

    // A new start of the program: every static back to its first value (collections and objects
    // anew), then the example's scene, reading the PlayerPrefs file this test keeps.
    void Start()
    {
        // Set first, so the file PlayerPrefs reads and writes from here on is this test's own.
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        // Takes every static field that is neither const nor readonly from all types in the
        // assemblies holding gameController and GameObject. Open generic types are skipped, since
        // their statics cannot be read. Each value is recorded as it stands at that moment.
        firstValues ??= new[] { typeof(gameController), typeof(GameObject) }.SelectMany(t => t.Assembly.GetTypes())
            .Where(t => !t.ContainsGenericParameters)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToList();
        // Strings and value types go back as recorded. Arrays come back as shallow copies, so a
        // test writing into one leaves the record unchanged. Any other object is replaced by a new
        // instance from its parameterless constructor, public or not, so lists and dictionaries
        // such as the scene list start empty whatever they held.
        foreach (var (field, value) in firstValues)
            field.SetValue(null, value is null || value is string || value.GetType().IsValueType ? value
                : value is Array array ? array.Clone() : Activator.CreateInstance(value.GetType(), true));
        // Built last, after the reset, so its objects fill the emptied scene list.
        scene = new Scene();
    }

    public void Dispose() => File.Delete(prefs);

    // Runs the commands as typed and returns what the program printed.
    string Run(params string[] commands) => Printed(() => Array.ForEach(commands, scene.Run));

    /// <summary>
    /// Output is captured only while the action runs, and the console is restored even if the
    /// action throws.
    /// </summary>
    static string Printed(Action action)
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>
    /// Gives null for hidden objects, since Find sees only shown ones; this is how tests check
    /// whether popups and lines are open.
    /// </summary>
    static GameObject Shown(string name) => GameObject.Find(name);

    /// <summary>
    /// Includes hidden objects and matches on the object's name, so it reaches Fill's placeholders
    /// such as adTest.adLoad; First throws if nothing matches.
    /// </summary>
    static T Get<T>(string name) where T : Component =>
        Object.FindObjectsOfType<T>(true).First(c => c.gameObject.name == name);

    static string Label(string name) => Get<Text>(name).text;

    /// <summary>
    /// Stores the close time as .NET ticks, secondsAgo before now: 3600 seconds is 36,000,000,000
    /// ticks back. The int is multiplied by a long, so the product is computed in 64 bits.
    /// </summary>
    static void SavedClose(int secondsAgo) =>
        PlayerPrefs.SetString("lastCloseGame", (DateTime.Now.Ticks - secondsAgo * TimeSpan.TicksPerSecond).ToString());

    [Fact]
    public void StartInitialisesAdsAndLogsTheStartEvent()
    {
        Start();
        // After 30 frames the ad-load label still reads No; after a further 300 it reads Yes.
        string output = Run("wait 1");
        Assert.Contains("MobileAds initialised", output);
        Assert.Contains("Analytics event game_start_event", output);
        Assert.True(AppLovin.IsIncentInterstitialReady());
        Assert.Equal("No", Label("adTest.adLoad"));
        Run("wait 10");
        Assert.Equal("Yes", Label("adTest.adLoad"));
    }

    [Fact]
    public void BoxesRideTheBeltsAndAreCountedIntoTheStock()
    {
        Start();
        // swipe 0 2 runs 60 frames with the touch and one without, and wait 1 adds 30 more. The
        // sorters' Animator speed is compared to two decimal places.
        Run("swipe 0 2", "wait 1");
        Assert.Equal(4, countController.boxes);
        Assert.Equal("1", Label("level00.countText"));
        Assert.True(Object.FindObjectsOfType<beltLineMove>().Length > 1);
        Assert.True(Object.FindObjectsOfType<beltLineMoveRight>().Length > 1);
        Assert.NotEqual(0, Shown("roller00").transform.localRotation.eulerAngles.z);
        Assert.Equal(1.88f, Get<Animator>("level00.sortersOne").speed, 2);
    }

    [Fact]
    public void SwipeSpeedsTheLineUpAndEarnsExperience()
    {
        Start();
        Run("swipe 0 2");
        Assert.Equal(299, levels.moveSpeed[0]);
        Assert.True(gameController.countLevel > 0);
        Run("wait 10");
        Assert.Equal(0, levels.moveSpeed[0]);
    }

    [Fact]
    public void TruckSellsTheStockedBoxes()
    {
        Start();
        // Five seconds of swiping and three of waiting, 241 frames in all, give exactly one sale:
        // 10 money, and ten fewer boxes than all produced.
        Run("swipe 0 5", "wait 3");
        Assert.Equal("10", gameController.Money);
        Assert.Equal(gameController.allBoxNumbers - 10, countController.boxes);
    }

    [Fact]
    public void TruckTakesAtMostItsCapacityAndPaysTheStarBonus()
    {
        Start();
        // Of the 25 boxes set directly the truck takes 10, leaving 15, and with two stars
        // collected it pays 12 rather than 10.
        Run("StarGet GetStar", "StarGet GetStar");
        countController.boxes = 25;
        Run("wait 8");
        Assert.Equal("12", gameController.Money);
        Assert.Equal(15, countController.boxes);
    }

    [Fact]
    public void LineLevelUpWindowShowsAndBuysTheNextLevel()
    {
        Start();
        // Money is the static string the game reads. levelUpdateShow must come first, since the
        // window's button is only reachable while the window is shown.
        gameController.Money = "1000";
        Run("level00 levelUpdateShow", "wait 0.1");
        Assert.Equal("10", Label("levelUpWindow.updateCost"));
        Assert.Equal("STAGE 1", Label("levelUpWindow.Name"));
        Run("levelUpWindow levelUpButton");
        Assert.Equal(60, levels.moveSpeed[0]);
        Run("wait 0.1");
        // The purchase costs the 10 shown before it, so 1000 - 10 = 990, and the window then shows
        // 20 for the next level.
        Assert.Equal("990", gameController.Money);
        Assert.Equal("20", Label("levelUpWindow.updateCost"));
        Assert.Equal("2", Label("levelUpWindow.boxes"));
        Assert.Equal("LEVEL 2", Label("level00.buttonLevelText"));
    }

    [Fact]
    public void LineLevelCostAndSpeedFollowTheLevelUpToTheCap()
    {
        Start();
        gameController.Money = "100000";
        // After two purchases the line is at level 3 and the cost reads 30, ten per level. The
        // fourth press reaches level 4, and the loop's 24 presses take it to 28, hence 280.
        Run("wait 0.1", "level00 levelUpdateShow", "levelUpWindow levelUpButton", "levelUpWindow levelUpButton");
        Assert.Equal("30", levelUpWindow.levelUpCost);
        Assert.Equal(70, levels.moveSpeed[0]);
        Assert.Equal(0, levels.SpeedBox[0]);
        Run("level00 engineButtonBuy", "engineBuy engineButtonBuy", "level00 levelUpdateShow", "levelUpWindow levelUpButton");
        Assert.Equal(80, levels.SpeedBox[0]);
        for (int level = 5; level <= 28; level++)
            Run("levelUpWindow levelUpButton");
        Assert.Equal("280", levelUpWindow.levelUpCost);
        Assert.Equal(300, levels.moveSpeed[0]);
        Assert.Equal(300, levels.SpeedBox[0]);
        Assert.Equal(225, levelUpWindow.speedView);
    }

    [Fact]
    public void EngineIsBoughtFromItsPopupAndRunsTheLine()
    {
        Start();
        // 20 pays exactly for the first engine, leaving 0. The 30 billion then covers stages 2 to
        // 9 and eight more engines, after which the engine price reads 20.0B.
        gameController.Money = "20";
        Run("level00 engineButtonBuy");
        Assert.NotNull(Shown("engineBuy.enginePopup"));
        Run("engineBuy engineButtonBuy");
        Assert.Null(Shown("engineBuy.enginePopup"));
        Assert.Equal("0", gameController.Money);
        Assert.Equal(200, engineBuy.priceNumb);
        Run("wait 15");
        Assert.Equal(50, levels.moveSpeed[0]);
        Assert.True(countController.boxes > 0);
        gameController.Money = "30000000000";
        for (int stage = 2; stage <= 9; stage++)
            Run("topLevel buyLevel0" + stage);
        Run("wait 0.1");
        for (int line = 1; line <= 8; line++)
            Run("level0" + line + " engineButtonBuy", "engineBuy engineButtonBuy");
        Run("wait 0.1");
        Assert.Equal("20.0B", Label("engineBuy.price"));
    }

    [Fact]
    public void TubeUpgradeOpensBuysAndCloses()
    {
        Start();
        gameController.Money = "1000";
        Run("tubeUpgrade upgradeOpen");
        Assert.NotNull(Shown("tubeUpgrade.tubeUpgradeWindow"));
        Run("tubeUpgrade upgradeBuy", "wait 0.1");
        Assert.Equal("900", gameController.Money);
        Assert.Equal("150", Label("tubeUpgrade.priceActive"));
        Assert.Equal("12", Label("tubeUpgrade.capacityView"));
        Assert.Equal("2", Label("tubeUpgrade.boxValueView"));
        Assert.Equal(7.84f, gameController.loadSpeed, 3);
        Run("tubeUpgrade upgradeClose");
        Assert.Null(Shown("tubeUpgrade.tubeUpgradeWindow"));
    }

    [Fact]
    public void TubePriceAndCapacityStepsChangeWithTheLevel()
    {
        Start();
        gameController.Money = "1000000000000";
        // The tuples pin price, price step, capacity and capacity step after three and then four
        // purchases. The later checks compare against values read back from the game: the capacity
        // step grows by 15 on the purchase from level 14, and the price step goes from half to a
        // quarter of the price after level 30.
        Run("tubeUpgrade upgradeBuy", "tubeUpgrade upgradeBuy", "tubeUpgrade upgradeBuy");
        Assert.Equal(("400", "250", 23, 11), (gameController.tubePrice, tubeUpgrade.priceAdd, gameController.capacity, tubeUpgrade.nextCapacity));
        Run("tubeUpgrade upgradeBuy");
        Assert.Equal(("650", "325", 34, 10), (gameController.tubePrice, tubeUpgrade.priceAdd, gameController.capacity, tubeUpgrade.nextCapacity));
        while (gameController.tubeLevel < 14)
            Run("tubeUpgrade upgradeBuy");
        int next = tubeUpgrade.nextCapacity;
        Run("tubeUpgrade upgradeBuy");
        Assert.Equal(next + 15, tubeUpgrade.nextCapacity);
        while (gameController.tubeLevel < 30)
            Run("tubeUpgrade upgradeBuy");
        Assert.Equal(StringMath.Divide(gameController.tubePrice, "2"), tubeUpgrade.priceAdd);
        Run("tubeUpgrade upgradeBuy");
        Assert.Equal(StringMath.Divide(gameController.tubePrice, "4"), tubeUpgrade.priceAdd);
    }

    [Fact]
    public void StagesTwoToNineAreBoughtWithTheStarPopupEventAndAd()
    {
        Start();
        // The wait lets an ad load first. 22,222,222,222 less the asserted 222 leaves
        // 22,222,222,000 spent on stages 2 to 9, which matches 2000 for stage 2 and ten times as
        // much for each stage after it.
        Run("wait 10");
        gameController.Money = "22222222222";
        string output = Run("topLevel buyLevel02");
        Assert.Contains("AppLovin rewarded interstitial shown", output);
        Assert.Contains("App event unlocked_unit [productionUnit, 2]", output);
        Assert.Contains("shown: topLevel.starPopUp", output);
        for (int stage = 3; stage <= 9; stage++)
            Run("topLevel buyLevel0" + stage);
        Run("wait 0.1");
        for (int line = 1; line <= 8; line++)
            Assert.NotNull(Shown("level0" + line));
        Assert.Equal("222", gameController.Money);
        Assert.False(AdManager.adManager.AdClosed || AdManager.adManager.AdReward);
    }

    [Fact]
    public void StageStaysLockedWithoutEnoughMoney()
    {
        Start();
        // 1999 is too little for stage 2, so neither the line nor the money changes.
        gameController.Money = "1999";
        Run("topLevel buyLevel02", "wait 0.1");
        Assert.Null(Shown("level01"));
        Assert.Equal("1999", gameController.Money);
    }

    [Fact]
    public void TwoRewardedAdsUnlockAStage()
    {
        Start();
        // One rewarded ad is not enough; the second one opens level02, the third line.
        Run("wait 0.1", "topLevel LevelOpenAd 2", "wait 0.1");
        Assert.Null(Shown("level02"));
        Run("topLevel LevelOpenAd 2", "wait 0.1");
        Assert.NotNull(Shown("level02"));
    }

    [Fact]
    public void AdClosedWithoutItsRewardCountsNothing()
    {
        Start();
        // The ad panel's button takes the reward back before the stage sees the ad close.
        Run("wait 0.1", "topLevel LevelOpenAd 2", "adTest ButtonReward", "wait 0.1", "topLevel LevelOpenAd 2", "wait 0.1");
        Assert.Null(Shown("level02"));
    }

    [Fact]
    public void StarsRaiseTheBonusAndShowTheStage()
    {
        Start();
        // Each star adds 10 to the bonus, so 2 stars give 20 and 8 give 80, and the stage
        // description changes with the star count.
        Run("StarGet GetStar", "StarGet GetStar", "wait 0.1");
        Assert.Equal((2, 20), (gameController.stars, gameController.bonus));
        Assert.Equal("MUMMY", Label("StarGet.stageDes"));
        Assert.Equal("MUMMY", Get<Image>("StarGet.sortersPic").sprite.name);
        for (int star = 3; star <= 8; star++)
            Run("StarGet GetStar");
        Run("wait 0.1");
        Assert.Equal((8, 80, "MONKEY"), (gameController.stars, gameController.bonus, Label("StarGet.stageDes")));
    }

    [Fact]
    public void OfflineEarningsAreOfferedAtTheNextStart()
    {
        Start();
        Run("wait 0.1", "quit");
        // Written after the quit, so these values replace whatever quit saved and are what the
        // second Start reads. A close one hour back gives an offer of 18000, shown as 18.00K and
        // paid when the popup closes.
        PlayerPrefs.SetInt("capacity", 10);
        PlayerPrefs.SetInt("boxValue", 50);
        SavedClose(3600);
        Start();
        Run("wait 1");
        Assert.NotNull(Shown("offline.offlinePopup"));
        Assert.Equal("18.00K", Label("offline.getMoneyBonus"));
        Run("offline ClosePopUp");
        Assert.Null(Shown("offline.offlinePopup"));
        Assert.Equal("18000", gameController.Money);
    }

    [Fact]
    public void OfflinePayoutNeedsTenMinutesStopsAtFiveHoursAndDoublesByAd()
    {
        Start();
        PlayerPrefs.SetInt("capacity", 10);
        PlayerPrefs.SetInt("boxValue", 50);
        PlayerPrefs.SetInt("bonus", 10);
        Run("wait 0.1", "quit");
        // 590 seconds, just under ten minutes, gives no popup at start. The close time stored
        // between pause and resume, ten hours back, is what resume measures from, and the ad pays
        // twice the plain amount.
        SavedClose(590);
        Start();
        Run("wait 1");
        Assert.Null(Shown("offline.offlinePopup"));
        Run("pause");
        SavedClose(36000);
        Run("resume", "wait 0.1");
        Assert.Equal("99.00K", Label("offline.getMoneyBonus"));
        Assert.Equal("198.00K", Label("offline.getMoneyAd"));
        Run("offline ShowAd", "wait 0.1");
        Assert.Null(Shown("offline.offlinePopup"));
        Assert.Equal("198000", gameController.Money);
    }

    [Fact]
    public void ExperienceRaisesTheGameLevelAndPaysTheReward()
    {
        Start();
        // 25 seconds of swiping, 751 frames, reach game level 2, which is saved at once. The money
        // is the level reward of 100 plus the sales, that is, all boxes produced less those still
        // in stock.
        Run("swipe 0 25");
        Assert.Equal(2, gameController.gameLevelNumber);
        Assert.Equal(2, PlayerPrefs.GetInt("gameLevelNumber"));
        Assert.Equal(100 + gameController.allBoxNumbers - countController.boxes + "", gameController.Money);
        Assert.Equal("100", Label("levelUp.getMoney"));
    }

    [Fact]
    public void PrestigeRestartResetsTheRunForThisAndTheNextStart()
    {
        Start();
        gameController.Money = "100000";
        // Everything bought before ReLoad is gone afterwards and stays gone after a quit and a new
        // Start, so the reset is saved as well.
        Run("wait 0.1", "level00 engineButtonBuy", "engineBuy engineButtonBuy", "tubeUpgrade upgradeBuy", "topLevel buyLevel02",
            "level00 levelUpdateShow", "levelUpWindow levelUpButton", "wait 0.1", "Restart ReLoad", "wait 0.1");
        Assert.Equal(("0", 1, 10, 20), (gameController.Money, gameController.tubeLevel, gameController.capacity, engineBuy.priceNumb));
        Assert.Null(Shown("level01"));
        Assert.Equal("LEVEL 1", Label("level00.buttonLevelText"));
        Run("quit");
        Start();
        Run("wait 0.1");
        Assert.Equal((0f, 0f), (levels.SpeedBox[0], levels.moveSpeed[0]));
        Assert.Null(Shown("level01"));
        Assert.Equal("0", gameController.Money);
    }

    [Fact]
    public void PrestigeAlsoResetsTheCostOfALineHiddenByIt()
    {
        Start();
        gameController.Money = "100000";
        // After the prestige, two ads open level01 again, and its level-up arrow already shows at
        // 150 money.
        Run("wait 0.1", "topLevel buyLevel02", "wait 0.1", "level01 levelUpdateShow", "levelUpWindow levelUpButton", "Restart ReLoad",
            "wait 0.1", "topLevel LevelOpenAd 1", "wait 0.1", "topLevel LevelOpenAd 1", "wait 0.1");
        gameController.Money = "150";
        Run("wait 0.1");
        Assert.NotNull(Shown("level01.arrowUpdate"));
    }

    [Fact]
    public void RewardedVideoAdRewardsAndTheAdPanelShowsIt()
    {
        Start();
        Run("wait 0.1");
        // The rewarded video leaves the audio unpaused and sets the ad panel's reward label to
        // Yes; the panel's button then clears it.
        string output = Run("videoAd PlayFobiaAd", "wait 0.1");
        Assert.Contains("Rewarded video ad shown", output);
        Assert.Equal("Yes", Label("adTest.adReward"));
        Assert.NotNull(Shown("adTest.buttonRew"));
        Assert.False(AudioListener.pause);
        Run("adTest ButtonReward", "wait 0.1");
        Assert.Equal("No", Label("adTest.adReward"));
    }

    [Fact]
    public void MoneyConvertPrintsItsBorderCases()
    {
        // moneyConvert has a non-public static Main that prints one value per line; the lines are
        // joined again with spaces.
        string output = Printed(() => typeof(moneyConvert).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null));
        Assert.Equal("0 333 3.1K 314.5M 31.5B", string.Join(" ", output.Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries)));
    }

    [Fact]
    public void MoneyTextShortensAtEachSuffix()
    {
        // Each case uses a prefix of one digit string. Four digits, 1234, give 1.23K and six
        // digits, 123456, give 123.45K, so extra digits are cut off, not rounded, and every three
        // more digits move to the next suffix.
        const string digits = "123456789012345678901234";
        foreach (var (length, text) in new[] { (3, "123"), (4, "1.23K"), (6, "123.45K"), (7, "1.23M"), (9, "123.45M"),
                     (10, "1.23B"), (12, "123.45B"), (13, "1.23T"), (15, "123.45T"), (16, "1.23AA"), (18, "123.45AA"),
                     (19, "1.23BB"), (21, "123.45BB"), (22, "1.23CC"), (24, "123.45CC") })
            Assert.Equal(text, ConvertMoney.Money(digits.Substring(0, length)));
        Assert.Equal(("999", "1.0K"), (moneyConvert.prettyCurrency(999), moneyConvert.prettyCurrency(1000)));
        Assert.Equal(("999", "1.0K"), (moneyConvert.prettyCurrencyLong(999), moneyConvert.prettyCurrencyLong(1000)));
    }

    [Fact]
    public void TestDevLongDivisionRunsAtStart()
    {
        Start();
        // The division message appears during the first short wait, so one wait is enough. 9 by 4
        // gives 2 and 3 by 4 gives 0, and the last call only has to finish without an exception.
        Assert.Contains("devide test 240", Run("wait 0.1"));
        var dev = Get<testDev>("testDev");
        Assert.Contains("devide test 2 res", Printed(() => dev.Divide("9", "4")));
        Assert.Contains("devide test 0 res", Printed(() => dev.Divide("3", "4")));
        dev.Divide("3", "40");
    }

    [Fact]
    public void ProgressIsSavedAndReadBackAtTheNextStart()
    {
        Start();
        gameController.Money = "3000";
        // Spending from 3000 leaves 870, which matches 20 for the engine, 100 for the tube, 2000
        // for stage 2 and 10 for the line level. After the quit, the second Start reads all of it
        // back from the prefs file.
        Run("wait 0.1", "level00 engineButtonBuy", "engineBuy engineButtonBuy", "tubeUpgrade upgradeBuy", "StarGet GetStar",
            "topLevel buyLevel02", "level00 levelUpdateShow", "levelUpWindow levelUpButton", "quit");
        Assert.Equal("870", gameController.Money);
        Start();
        Run("wait 0.1");
        Assert.Equal(("870", 2, 1, 10, 200), (gameController.Money, gameController.tubeLevel, gameController.stars, gameController.bonus, engineBuy.priceNumb));
        Assert.Equal(60, levels.SpeedBox[0]);
        Assert.NotNull(Shown("level01"));
        Assert.Equal("LEVEL 2", Label("level00.buttonLevelText"));
    }
}
