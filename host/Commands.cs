/*
 * Sets up a run folder, then drives the game from text commands, one per line, and reports results
 * back on Engine.Out. Launch must run first: it copies the Assets, builds the scene and runs one
 * frame. After that, each Run call parses one line and acts through Input, GUI or the found
 * object's components. Most commands then advance exactly one frame so their effect is applied.
 * Show reads an object's components back as a single line of text.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start's part of the engine: it copies the game's Assets into the run folder, builds the
/// scene and runs frames, and carries out the commands a player gives, one a line.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Copies Assets into the run folder (files already there are kept, so saves stay), starts the
    /// engine with the scene and runs its first frame.
    /// </summary>
    public static void Launch(string runFolder)
    {
        string source = Path.Combine(AppContext.BaseDirectory, "Assets");
        // Files already at the target are skipped, so a reused run folder keeps any files written
        // there earlier, such as saves.
        foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(runFolder, "Assets", Path.GetRelativePath(source, file));
            if (File.Exists(target)) continue;
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
        Engine.Start(runFolder, SceneBuilder.Build);
        Engine.Frame();
    }

    /// <summary>
    /// Flushing after every line lets a reader of the output see each reply while the command
    /// stream is still running.
    /// </summary>
    private static void Print(string line) { Engine.Out.WriteLine(line); Engine.Out.Flush(); }

    /// <summary>
    /// Parsing uses the invariant culture, so "0.5" means one half under any locale; bad text
    /// throws FormatException, which Run catches.
    /// </summary>
    private static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>Carries out one command line; unknown commands and names are reported.</summary>
    public static void Run(string line)
    {
        // Splits off only the command word. For "slider Volume 0.5", words is ["slider", "Volume
        // 0.5"] and args becomes ["Volume", "0.5"].
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with "#" do nothing and run no frame.
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        string arg = words.Length > 1 ? words[1].Trim() : "";
        string[] args = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words[0])
            {
                // wait and frames advance time themselves, so they return and skip the extra frame
                // at the end.
                case "wait": Engine.RunSeconds(Number(arg)); return;
                case "frames": Engine.RunFrames(int.Parse(arg)); return;
                case "key": Input.PressKey(Key(arg)); break;
                case "hold": Input.HoldKey(Key(arg)); break;
                case "release": Input.ReleaseKey(Key(arg)); break;
                case "click": Click(arg); break;
                // If no active object has that name, Find has already printed that, and nothing is
                // set.
                case "slider": Find(args[0])?.GetComponent<Slider>().value = Number(args[1]); break;
                case "toggle": Find(args[0])?.GetComponent<Toggle>().isOn = args[1] == "on"; break;
                case "tap":
                    // A frame runs between the move and the click, so the pointer is already at
                    // the new place when the click happens.
                    Input.MoveMouse(Number(args[0]), Number(args[1]));
                    Engine.Frame();
                    Input.Click();
                    break;
                case "type": GUI.Type(arg); break;
                case "scroll": Input.Scroll(Number(arg)); break;
                case "tilt": Input.acceleration = new Vector3(Number(arg), 0, 0); break;
                case "show": Show(arg); return;
                case "quit": Application.Quit(); return;
                default: Print("unknown command: " + words[0]); return;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is NullReferenceException)
        {
            Print("can't do: " + line + " (" + e.Message + ")");
            return;
        }
        // Only commands that break out of the switch reach this frame; show, quit, wait, frames
        // and unknown words return earlier.
        Engine.Frame();
    }

    /// <summary>
    /// Names match without regard to case, so "space" works; an unknown name throws
    /// ArgumentException.
    /// </summary>
    private static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

    /// <summary>The active object of that name, or null after reporting it.</summary>
    private static GameObject Find(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) Print("no active object " + name);
        return go;
    }

    /// <summary>
    /// The game's own Button is pressed and released on itself; another button calls its onClick
    /// when it can be clicked.
    /// </summary>
    private static void Click(string name)
    {
        GameObject go = Find(name);
        if (go == null) return;
        Button own = go.GetComponent<Button>();
        UnityEngine.UI.Button button = go.GetComponent<UnityEngine.UI.Button>();
        // The game's own Button is checked first, so it gets its press scaling and PushUpAction,
        // which tests enabled and interactable itself.
        if (own != null)
        {
            own.PushDownAction();
            own.PushUpAction(true);
        }
        else if (button != null && button.enabled && button.interactable) button.onClick.Invoke();
        else Print(name + " can't be clicked");
    }

    /// <summary>Prints what the screen shows of an object: its state, position and values.</summary>
    public static void Show(string name)
    {
        // GameObject.Find returns only active objects, so Engine.FindLive is tried next; this lets
        // inactive objects be shown too.
        GameObject go = GameObject.Find(name) ?? Engine.FindLive(name);
        if (go == null) { Print("no object " + name); return; }
        string s = name + ": " + (go.activeInHierarchy ? "active" : "inactive") + " at " + go.transform.position;
        Menu menu = go.GetComponent<Menu>();
        if (menu != null) s += menu.IsOpen ? " open" : " closed";
        Text text = go.GetComponent<Text>();
        if (text != null) s += " text \"" + text.text + "\"";
        TextMesh mesh = go.GetComponent<TextMesh>();
        if (mesh != null) s += " text \"" + mesh.text + "\"";
        SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
        Image image = go.GetComponent<Image>();
        // The SpriteRenderer's sprite takes precedence; the Image's sprite is used only when there
        // is no SpriteRenderer.
        Sprite art = sprite != null ? sprite.sprite : image != null ? image.sprite : null;
        if (art != null) s += " sprite " + art.name;
        Slider slider = go.GetComponent<Slider>();
        if (slider != null) s += " value " + slider.value.ToString(CultureInfo.InvariantCulture);
        Toggle toggle = go.GetComponent<Toggle>();
        if (toggle != null) s += toggle.isOn ? " on" : " off";
        // The fill is printed with at most two decimals: 0.333 prints as "0.33" and 1 as "1".
        if (image != null) s += (image.enabled ? " shown" : " hidden") + " fill " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) + " color " + image.color;
        UnityEngine.UI.Button button = go.GetComponent<UnityEngine.UI.Button>();
        if (button != null) s += button.interactable && button.enabled ? " clickable" : " not clickable";
        ButtonActive looks = go.GetComponent<ButtonActive>();
        if (looks != null) s += looks.IsActive ? " on sale" : " bought";
        Animator animator = go.GetComponent<Animator>();
        if (animator != null && animator.CurrentState != "") s += " playing " + animator.CurrentState;
        CanvasRenderer shade = go.GetComponent<CanvasRenderer>();
        // An object that has both a CanvasRenderer and a CanvasGroup gets two alpha entries, in
        // that order.
        if (shade != null) s += " alpha " + shade.GetAlpha().ToString(CultureInfo.InvariantCulture);
        CanvasGroup group = go.GetComponent<CanvasGroup>();
        if (group != null) s += " alpha " + group.alpha.ToString(CultureInfo.InvariantCulture);
        Print(s);
    }
}
