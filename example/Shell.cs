// The host's input: runs frames and turns typed commands into taps, presses, toggles, swipes and
// application messages; `show` prints what the screen holds, each element with its PATH.
using System;
using System.Linq;
using System.Threading;
using Cybevex.Clicker;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Shell
{
    /// <summary>
    /// Each frame advances game time by 0.05 s, so "wait 1" runs 20 frames.
    /// </summary>
    public const float FrameTime = 0.05f;
    /// <summary>
    /// Set by pause and cleared by resume. While it is set, no command runs a frame.
    /// </summary>
    static bool paused;

    public static void Start()
    {
        paused = false;
        Host.LoadScene("Loader");
        // Ten frames, half a second of game time, run after the Loader scene loads and before the
        // first prompt.
        for (int i = 0; i < 10; i++) Host.Frame(FrameTime);
    }

    public static void Quit() => Host.Send("OnApplicationQuit");

    // Runs one command and, when it did something, one frame; false once the command is quit.
    public static bool Run(string line)
    {
        // At most two parts, so the argument keeps its inner spaces; for example, "swipe
        // Canvas/TapArea up" gives the argument "Canvas/TapArea up".
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        string argument = words.Length > 1 ? words[1].Trim() : "";
        bool acted = true;
        try
        {
            switch (words[0])
            {
                case "quit": return false;
                case "show": Show(); return true;
                // A bad number throws FormatException, which the catch prints. Because acted stays
                // true, a frame still runs after any caught error.
                case "wait": Wait(double.Parse(argument)); return true;
                // Pause returns before the frame step. Resume falls through and runs one frame.
                case "pause": paused = true; Host.Send("OnApplicationPause", true); return true;
                case "resume": paused = false; Host.Send("OnApplicationPause", false); break;
                case "tap": acted = Press("Canvas/TapArea"); break;
                case "press": acted = Press(argument); break;
                case "toggle": acted = Toggle(argument); break;
                case "swipe": acted = Swipe(argument); break;
                default: Console.WriteLine("Unknown command: " + words[0]); return true;
            }
        }
        catch (Exception e) { Console.WriteLine("Error: " + e); }
        if (acted && !paused) Host.Frame(FrameTime);
        return true;
    }

    // Runs frames for that much game time; while paused no frames run and the time just passes.
    static void Wait(double seconds)
    {
        // Unpaused, whole frames are run until t reaches the total, so zero or a negative time
        // runs none.
        if (paused) Thread.Sleep(TimeSpan.FromSeconds(seconds));
        else for (double t = 0; t < seconds; t += FrameTime) Host.Frame(FrameTime);
    }

    static Transform[] Roots() => Resources.FindObjectsOfTypeAll<Transform>().Where(t => t.parent == null).ToArray();

    static string Path(Transform t)
    {
        // Root objects count as siblings of one another.
        Transform[] siblings = t.parent == null ? Roots() : Enumerable.Range(0, t.parent.childCount).Select(t.parent.GetChild).ToArray();
        // Only earlier siblings with the same name are counted. The first "List" stays "List", and
        // a second one under the same parent becomes "List[1]".
        int same = siblings.TakeWhile(s => s != t).Count(s => s.name == t.name);
        string name = same > 0 ? $"{t.name}[{same}]" : t.name;
        return t.parent == null ? name : Path(t.parent) + "/" + name;
    }

    /// <summary>
    /// Every Transform's path is built and compared, so each lookup walks the whole hierarchy.
    /// </summary>
    public static GameObject Find(string path) =>
        Resources.FindObjectsOfTypeAll<Transform>().FirstOrDefault(t => Path(t) == path)?.gameObject;

    static T Find<T>(string path)
    {
        GameObject found = Find(path);
        // An object that is inactive in its hierarchy counts as not shown, even if its own flag is
        // on.
        if (found == null || !found.activeInHierarchy) Console.WriteLine("Nothing shown at " + path);
        else if (found.GetComponent<T>() == null) Console.WriteLine($"No {typeof(T).Name} at {path}");
        else return found.GetComponent<T>();
        return default;
    }

    static bool Press(string path)
    {
        Button button = Find<Button>(path);
        if (button == null) return false;
        if (!button.interactable) { Console.WriteLine(path + " is not interactable"); return false; }
        // The pointer-down handlers get an empty event before the click, so components such as
        // OnPress see the press.
        foreach (IPointerDownHandler handler in button.GetComponents<IPointerDownHandler>()) handler.OnPointerDown(new PointerEventData());
        button.onClick.Invoke();
        return true;
    }

    static bool Toggle(string path)
    {
        Toggle toggle = Find<Toggle>(path);
        if (toggle == null) return false;
        if (!toggle.interactable) { Console.WriteLine(path + " is not interactable"); return false; }
        toggle.isOn = !toggle.isOn;
        return true;
    }

    // A drag from the middle of the screen half its height up or down, sent where a drag handler is.
    static bool Swipe(string argument)
    {
        // The last space separates the path from the direction. A word without a space finds no
        // target.
        int space = argument.LastIndexOf(' ');
        Transform target = space < 0 ? null : Find<Transform>(argument.Substring(0, space));
        while (target != null && target.GetComponent<IEndDragHandler>() == null) target = target.parent;
        if (target == null) { Console.WriteLine("Nothing there takes a swipe"); return false; }
        // Any word other than one ending in "down" swipes up. With a screen 1920 high, the drag
        // ends at (0, 960) or (0, -960).
        float distance = (argument.EndsWith("down") ? -1 : 1) * Screen.height / 2f;
        var data = new PointerEventData { pressPosition = new Vector2(0, 0), position = new Vector2(0, distance) };
        foreach (IBeginDragHandler handler in target.GetComponents<IBeginDragHandler>()) handler.OnBeginDrag(data);
        foreach (IEndDragHandler handler in target.GetComponents<IEndDragHandler>()) handler.OnEndDrag(data);
        return true;
    }

    static void Show()
    {
        if (Main.gameState != null)
            Console.WriteLine($"currency: {Utils.AbbreviateNumber(Main.gameState.currency)} ({Main.gameState.currency:0.##})  gems: {Main.gameState.gems}");
        foreach (Transform root in Roots()) Show(root);
    }

    static void Show(Transform t)
    {
        // An object whose own flag is off hides its whole subtree.
        if (!t.gameObject.activeSelf) return;
        string path = Path(t);
        foreach (Component c in t.GetComponents<Component>())
        {
            // The colour is printed only when it is not white, which exposes grey labels such as
            // those of inactive tabs.
            if (c is Text text) Console.WriteLine($"{path}  \"{text.text}\"" + (text.color.Equals(Color.white) ? "" : $" {text.color}"));
            if (c is Button button) Console.WriteLine($"{path}  [button{(button.interactable ? "" : ", not interactable")}]");
            if (c is Toggle toggle) Console.WriteLine($"{path}  [toggle {(toggle.isOn ? "on" : "off")}]");
            if (c is Slider slider) Console.WriteLine($"{path}  [slider {slider.value:0.00}]");
            // Images without a sprite are not listed.
            if (c is Image image && image.sprite) Console.WriteLine($"{path}  [image {image.sprite.name}]");
        }
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i));
    }
}
