// The host's commands: time, touches on UIToolkit buttons, swipes, mouse and touch input at a
// screen point or at an object, and the listing of what is on screen.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Host
{
    /// <summary>
    /// Parses every number a command takes and formats every number it prints, so a command such as
    /// "wait 0.5" reads and prints the same on any machine.
    /// </summary>
    static readonly CultureInfo inv = CultureInfo.InvariantCulture;

    /// <summary>Starts afresh at the scene; prefsFile null keeps PlayerPrefs in memory.</summary>
    public static void Start(string scene, string prefsFile)
    {
        // The reset comes before Open, so the scene loads on top of the fresh PlayerPrefs.
        EngineHost.Reset(prefsFile);
        Open(scene);
    }

    /// <summary>Loads the scene and runs its first frame.</summary>
    public static void Open(string scene)
    {
        // Setting the current culture too makes the scripts' own parsing and formatting use '.',
        // as does the Vector3 text that PrintScreen writes for the player.
        CultureInfo.CurrentCulture = inv;
        // The scene table is cleared and rebuilt on every open, before the scene is looked up by
        // name.
        Scenes.Register();
        EngineHost.LoadScene(scene);
        EngineHost.Step();
    }

    /// <summary>
    /// Splits the line on spaces and tabs, dropping empty words. Blank lines and lines starting
    /// with # do nothing. arg is "" when the command has no argument, and an unknown command prints
    /// an error line instead of throwing.
    /// </summary>
    public static void Do(string line)
    {
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "wait": EngineHost.Run(float.Parse(arg, inv)); break;
            case "tap": Touch(words, true, true); break;
            case "press": Touch(words, true, false); break;
            case "release": Touch(words, false, true); break;
            case "swipe":
                // Every live detector is swiped, through a copy of the list. Any argument other
                // than "left" swipes right, so "swipe up" swipes right.
                foreach (UISwipeDetector d in UISwipeDetector.all.ToArray())
                    d.swipe(arg == "left" ? SwipeDirection.left : SwipeDirection.right);
                EngineHost.Step();
                break;
            case "click": Click(Point(words), 1); break;
            case "doubleclick": Click(Point(words), 2); break;
            case "touch": TouchAt(Point(words)); break;
            case "drag": Drag(float.Parse(arg, inv), float.Parse(words[2], inv)); break;
            case "screen": PrintScreen(); break;
            case "prefs": foreach (string p in EngineHost.Prefs()) EngineHost.output(p); break;
            default: EngineHost.output("error unknown command " + words[0]); break;
        }
    }

    /// <summary>IMAGE, or IMAGE N: the Nth visible button showing it, in the order screen lists them.</summary>
    static void Touch(string[] words, bool down, bool up)
    {
        // With a third word N counted from 1, the Nth visible button showing the image is taken in
        // creation order, the order screen lists them. If fewer match, ElementAtOrDefault gives
        // null and the error below is printed. Without N, find takes the topmost button.
        string image = words.Length > 1 ? words[1] : "";
        UIButton b = words.Length > 2
            ? UIObject.all.OfType<UIButton>().Where(o => o.visible && o.image == image).ElementAtOrDefault(int.Parse(words[2], inv) - 1)
            : UIButton.find(image);
        if (b == null)
        {
            EngineHost.output("error no visible button " + image);
            return;
        }
        // Each half runs on its own frame: tap does both, press only down, release only up.
        if (down)
        {
            b.touchDown();
            EngineHost.Step();
        }
        if (up)
        {
            b.touchUp(true);
            EngineHost.Step();
        }
    }

    /// <summary>X Y as numbers, or the name of an object, taken at its screen point.</summary>
    static Vector3 Point(string[] words)
    {
        float x, y;
        // Both words must parse as numbers. Otherwise words[1] is taken as an object name, so
        // "click 100 abc" looks for an object named "100".
        if (words.Length > 2 && float.TryParse(words[1], NumberStyles.Float, inv, out x) && float.TryParse(words[2], NumberStyles.Float, inv, out y))
            return new Vector3(x, y, 0);
        GameObject go = GameObject.Find(words[1]);
        if (go == null)
        {
            EngineHost.output("error no object " + words[1]);
            // After the error the command still runs, at a point off the screen.
            return new Vector3(-1, -1, 0);
        }
        return Camera.main.WorldToScreenPoint(go.transform.position);
    }

    static void Click(Vector3 p, int times)
    {
        // One frame down, then one frame up for each click, so a double click is four frames.
        for (int i = 0; i < times; i++)
        {
            EngineHost.SetMouse(p, true);
            EngineHost.Step();
            EngineHost.SetMouse(p, false);
            EngineHost.Step();
        }
    }

    static void TouchAt(Vector3 p)
    {
        // Began and Ended land on separate frames. The last call leaves no touches, so later
        // frames see none.
        EngineHost.SetTouches(new UnityEngine.Touch { position = p, phase = TouchPhase.Began });
        EngineHost.Step();
        EngineHost.SetTouches(new UnityEngine.Touch { position = p, phase = TouchPhase.Ended });
        EngineHost.Step();
        EngineHost.SetTouches();
    }

    /// <summary>Holds the mouse down where it is and moves it by DX DY over ten frames.</summary>
    static void Drag(float dx, float dy)
    {
        // Starts from wherever the last mouse command left the mouse. The 11 held frames step a
        // tenth of the way each: for a DX of 100 the x offsets are 0, 10, ... 100. The release
        // comes on a 12th frame at the end point.
        Vector3 start = Input.mousePosition;
        for (int i = 0; i <= 10; i++)
        {
            EngineHost.SetMouse(start + new Vector3(dx, dy, 0) * (i / 10f), true);
            EngineHost.Step();
        }
        EngineHost.SetMouse(start + new Vector3(dx, dy, 0), false);
        EngineHost.Step();
    }

    static void PrintScreen()
    {
        // Prints, in this order: the scene, the visible buttons and non-empty texts, the fade, the
        // player and each casualty's distance from the foot.
        EngineHost.output("scene " + EngineHost.sceneName);
        foreach (UIObject o in UIObject.all.ToArray())
        {
            if (!o.visible) continue;
            UIButton b = o as UIButton;
            UITextInstance t = o as UITextInstance;
            if (b != null)
                EngineHost.output("button " + b.image + (Math.Abs(b.scale.x - 1) > 0.001f ? " scale " + b.scale.x.ToString("0.##", inv) : ""));
            else if (t != null && !string.IsNullOrEmpty(t.text))
                EngineHost.output("text " + t.text.Replace("\n", "\\n"));
        }
        if (iTween.cameraFadeAlpha.HasValue) EngineHost.output("fade " + iTween.cameraFadeAlpha.Value.ToString("0.##", inv));
        GameObject player = GameObject.FindWithTag("Player"), foot = GameObject.FindWithTag("Foot"), casualties = GameObject.Find("Casualties");
        if (player != null) EngineHost.output("player " + player.transform.position);
        // Casualties are listed only when both the Foot object and the Casualties object exist.
        if (foot != null && casualties != null)
            foreach (CasualtyBehaviour c in casualties.GetComponentsInChildren<CasualtyBehaviour>())
                EngineHost.output("casualty " + c.name + " " + Vector3.Distance(c.transform.position, foot.transform.position).ToString("0.0", inv));
    }
}
