// The start: does Unity's part for the game's scripts, on the engine stand-in in stubs/. It creates
// the scene's objects in code, runs their frames, fires the truck's animation event and delivers
// typed button presses and swipes, one command a line (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Keeps what lasts between commands. truckTime counts game time toward the next truck event. shown
/// and labels remember each object's active flag and each Text's string as of the last Report, so
/// Report prints only what changed.
/// </summary>
public class Scene
{
    /// <summary>
    /// One frame of game time. Wait turns seconds into whole frames, so wait 1 runs 30 frames, wait
    /// 0.1 runs 3 and wait 0.01 runs none.
    /// </summary>
    const float FrameTime = 1f / 30;
    double truckTime;
    /// <summary>
    /// Not readonly: Report swaps in a fresh map each time, so destroyed objects drop out of it.
    /// </summary>
    Dictionary<GameObject, bool> shown = new Dictionary<GameObject, bool>();
    readonly Dictionary<Text, string> labels = new Dictionary<Text, string>();

    /// <summary>
    /// Reads commands until end of input or a line quit, which the loop does not run. Either way
    /// quit runs exactly once afterwards, so OnApplicationQuit always reaches the scripts.
    /// </summary>
    public static void Main()
    {
        var scene = new Scene();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            scene.Run(line);
        scene.Run("quit");
    }

    public Scene()
    {
        Add<AdManager>("AdManager");
        Add<ApplovinListener>("ApplovinListener");
        Add<gameController>("Canvas");
        Add<ScrollRect>("Scroll").gameObject.tag = "Scroll";
        var top = Add<levels>("topLevel");
        Add<trackExport>("truck");
        var engine = Add<engineBuy>("engineBuy");
        // The level-up window sits on its own popup, so it runs only while shown.
        var window = Add<levelUpWindow>("levelUpWindow");
        // The popup is the window's own object, so hiding it hides the window component too. While
        // hidden it gets no Update, and Find cannot reach it until game code shows it.
        window.levelUpPopup = window.gameObject;
        window.gameObject.SetActive(false);
        // Each is named after its type, which is the name commands and tests use, as in StarGet
        // GetStar. Their empty fields are filled later with the rest.
        foreach (var type in new[] { typeof(offline), typeof(tubeUpgrade), typeof(levelUp), typeof(StarGet),
                                     typeof(Restart), typeof(videoAd), typeof(adTest), typeof(testDev) })
            new GameObject(type.Name).AddComponent(type);
        // Filled before the loop because each line copies engine.enginePopup; without this the
        // lines would copy null.
        Fill(engine);
        // Line i is named level0i and sits 200 units below the one before. For i = 2 the cost is
        // "1000" and the production is 100, and the labels read STAGE 3 and SORTERS 3.
        for (int i = 0; i < 9; i++)
        {
            var line = Add<countController>("level0" + i);
            line.transform.position = new Vector3(0, -200 * i, 0);
            line.levelName = i;
            line.updateCost = (long)Math.Pow(10, i + 1) + "";
            line.boxProduction = (int)Math.Pow(10, i);
            line.stageName = "STAGE " + (i + 1);
            line.sortersName = "SORTERS " + (i + 1);
            line.sortersPicName = "sorters" + i;
            line.enginePopup = engine.enginePopup;
            line.levelUpWindowView = window.gameObject;
            // Boxes enter at x 250 and ride left; a belt segment enters at 250 (right: -250).
            line.boxParent = Child("boxes0" + i, line, 0);
            line.boxInPlace = Child("boxInPlace0" + i, line, 250);
            var box = GameObject.Prefab("box").AddComponent<tryMove>();
            box.levelName = i;
            line.objects = new[] { box.gameObject };
            // The box prefab stays out of the scene. One clone is placed at boxInPlace's world
            // position (250, -200i), and reparenting keeps that spot, so it ends at local x 250
            // under boxParent.
            Object.Instantiate(box.gameObject, line.boxInPlace.transform.position, Quaternion.identity).transform.parent = line.boxParent.transform;
            Child("firstBox0" + i, line.boxParent.transform, 150).AddComponent<boxFirst>().levelName = i;
            Belt(GameObject.Prefab("segment").AddComponent<beltLineMove>(), "belt0" + i, line, 250);
            Belt(GameObject.Prefab("segment").AddComponent<beltLineMoveRight>(), "beltRight0" + i, line, -250);
            Child("roller0" + i, line, 0).AddComponent<beltCircle>().levelName = i;
            top.gameLevels[i] = line.gameObject;
        }
        // Finds every behaviour in the scene list, hidden ones included. The prefabs were taken
        // out of that list, so their fields stay as set above. Fill leaves fields that are already
        // set alone, so the wiring above survives.
        foreach (var c in Object.FindObjectsOfType<MonoBehaviour>(true))
            Fill(c);
        for (int i = 1; i < 9; i++)
            top.gameLevels[i].SetActive(false);
        Report();
    }

    static T Add<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

    // A belt of segments under the object named name: the first one in place, each with the
    // segment prefab that it clones next (beltLineMove and beltLineMoveRight have the same fields).
    static void Belt(dynamic segment, string name, countController line, float x)
    {
        segment.levelName = line.levelName;
        segment.boxParent = Child(name, line, 0).name;
        segment.boxInPlace = Child(name + "InPlace", line, x);
        segment.postBox = segment.gameObject;
        GameObject first = Object.Instantiate(segment.gameObject, segment.boxInPlace.transform.position, Quaternion.identity);
        first.transform.parent = GameObject.Find(name).transform;
    }

    /// <summary>
    /// The parent is set before the local position, so x is relative to the parent: a child at 250
    /// under level03 lands at world (250, -600).
    /// </summary>
    static GameObject Child(string name, Component parent, float x)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = new Vector3(x, 0, 0);
        return child;
    }

    // Gives each unset public object field a blank, hidden placeholder named after owner and field.
    static void Fill(Component owner)
    {
        // Only public instance fields count whose type is GameObject or a class derived from
        // Component; for arrays the element type is tested. A field typed exactly Component is
        // skipped, as are all other types.
        foreach (var f in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            var type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            if (type != typeof(GameObject) && !type.IsSubclassOf(typeof(Component)))
                continue;
            // The placeholder's name, owner.field, is how the tests find it, for example
            // adTest.adLoad. Array slots add their index to it.
            var name = owner.name + "." + f.Name;
            if (f.FieldType.IsArray)
            {
                var array = (Array)f.GetValue(owner);
                // Slots already holding an object keep it; only null slots get a placeholder.
                for (int k = 0; k < array.Length; k++)
                    array.SetValue(array.GetValue(k) ?? Blank(name + k, type), k);
            }
            else if (f.GetValue(owner) == null)
                f.SetValue(owner, Blank(name, type));
        }
    }

    /// <summary>
    /// Every placeholder carries a Text, an Image and an Animator and starts hidden, so Find misses
    /// it until game code shows it. A GameObject field gets the object itself. A component field
    /// gets the matching component already there, or else a new one whose Awake runs as it is
    /// added. A Transform field gets the object's own RectTransform.
    /// </summary>
    static object Blank(string name, Type type)
    {
        var blank = new GameObject(name);
        blank.SetActive(false);
        foreach (var t in new[] { typeof(Text), typeof(Image), typeof(Animator) })
            blank.AddComponent(t);
        return type == typeof(GameObject) ? blank : blank.GetComponent(type) ?? blank.AddComponent(type);
    }

    /// <summary>Runs one command: wait S, swipe N S, pause, resume, quit, or OBJECT METHOD [N].</summary>
    public void Run(string command)
    {
        // Runs of spaces are ignored, and a blank line does nothing and prints no report.
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        try
        {
            // A bad number gives FormatException, and a missing argument, as in a bare wait, gives
            // IndexOutOfRangeException. Both print a notice, any other exception goes on up, and
            // Report runs after a command either way.
            Do(words);
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("Not a command: " + command);
        }
        Report();
    }

    void Do(string[] words)
    {
        // Fractions parse with the invariant culture, so 0.1 works whatever the machine's locale.
        if (words[0] == "wait")
            Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
        else if (words[0] == "swipe")
            Swipe(int.Parse(words[1]), float.Parse(words[2], CultureInfo.InvariantCulture));
        else if (words[0] == "pause")
        {
            // Pause and resume send the focus message first and the pause message second, each
            // only to behaviours on shown objects.
            MonoBehaviour.SendToAll("OnApplicationFocus", false);
            MonoBehaviour.SendToAll("OnApplicationPause", true);
        }
        else if (words[0] == "resume")
        {
            MonoBehaviour.SendToAll("OnApplicationFocus", true);
            MonoBehaviour.SendToAll("OnApplicationPause", false);
        }
        else if (words[0] == "quit")
            MonoBehaviour.SendToAll("OnApplicationQuit");
        else if (GameObject.Find(words[0]) is GameObject target && words.Length > 1)
            target.SendMessage(words[1], words.Length > 2 ? int.Parse(words[2]) : null);
        else
            Console.WriteLine("No shown object " + words[0] + " (or no method given)");
    }

    void Wait(float seconds)
    {
        for (int frame = 0; frame < Math.Round(seconds / FrameTime); frame++)
        {
            MonoBehaviour.RunFrame(FrameTime);
            // Stands in for the truck's animation clip, whose event arrives every loadSpeed seconds.
            truckTime += FrameTime;
            // The timer restarts at zero rather than keeping the overshoot, so each event needs a
            // whole number of frames that together reach loadSpeed.
            if (truckTime >= gameController.loadSpeed)
            {
                truckTime = 0;
                GameObject.Find("truck").SendMessage("trackMove");
            }
        }
    }

    void Swipe(int line, float seconds)
    {
        // Only shown lines respond; hidden lines and numbers past 8 print a notice instead.
        var handler = GameObject.Find("level0" + line)?.GetComponent<countController>();
        if (handler == null)
        {
            Console.WriteLine("No shown line " + line);
            return;
        }
        handler.OnPointerEnter(new PointerEventData());
        // The handler sees a leftward 20-unit Moved touch on every frame of the wait, so swipe 0 2
        // gives 60 such frames. Touches are then cleared for one more frame, so the release is
        // seen before the pointer leaves.
        Input.touches = new[] { new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(-20, 0) } };
        Wait(seconds);
        Input.touches = new Touch[0];
        Wait(FrameTime);
        handler.OnPointerExit(new PointerEventData());
    }

    // Prints each label whose text changed and each object shown or hidden, then a status line.
    void Report()
    {
        // An object new since the last Report prints no shown or hidden line, and a label seen for
        // the first time is stored without being printed; only later changes are reported. Only
        // the first Text on each object is read.
        var now = new Dictionary<GameObject, bool>();
        foreach (var go in Object.FindObjectsOfType<GameObject>(true))
        {
            if (shown.TryGetValue(go, out bool was) && was != go.activeSelf)
                Console.WriteLine((go.activeSelf ? "shown: " : "hidden: ") + go.name);
            now[go] = go.activeSelf;
            var text = go.GetComponent<Text>();
            if (text != null && labels.TryGetValue(text, out string old) && old != text.text)
                Console.WriteLine(go.name + ": " + text.text);
            if (text != null)
                labels[text] = text.text;
        }
        shown = now;
        Console.WriteLine("money " + gameController.Money + " | boxes " + countController.boxes + " | level " +
                          gameController.gameLevelNumber + " | stars " + gameController.stars);
    }
}
