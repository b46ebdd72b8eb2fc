/*
 * Runs the game without a screen, driven by text commands read from standard input. Main reads its
 * option pairs and calls Start, which clears the quit flag and time scale, registers the scene
 * builders and loads "Awake". It then passes each input line to Run until a scene asks to quit,
 * input ends or "quit" arrives, and it saves PlayerPrefs in all three cases. Time moves only
 * through Wait or PlayerLoop.Step, so the game advances only when a command asks for it. Press and
 * Show find objects in PlayerLoop.SceneObjects.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the Unity player's part: registers the scenes, loads "Awake", runs the loop and takes one
/// command a line: wait SECONDS, press NAME, drag X1 Y1 X2 Y2, key escape, show, quit.
/// </summary>
public static class Player
{
    public static int Main(string[] args)
    {
        string prefs = null;
        // Arguments are read in pairs, so a lone trailing word is ignored: "--seed 7 --prefs" sets
        // the seed and never reads "--prefs". Any other flag prints usage and ends with exit code
        // 2, and a seed that is not an integer makes int.Parse throw.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--prefs") prefs = args[i + 1];
            else if (args[i] == "--seed") UnityEngine.Random.InitState(int.Parse(args[i + 1]));
            else
            {
                Console.Error.WriteLine("usage: player [--prefs FILE] [--seed N]");
                return 2;
            }
        }
        Start(prefs);
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            if (!Run(line)) break;
        }
        PlayerPrefs.Save();
        return 0;
    }

    /// <summary>
    /// The quit flag and time scale are static, so they are reset here to keep state from an
    /// earlier session. Scenes must be registered before LoadScene can build "Awake".
    /// </summary>
    public static void Start(string prefs)
    {
        PlayerPrefs.Open(prefs);
        Application.quitRequested = false;
        Time.timeScale = 1f;
        Scenes.Register();
        PlayerLoop.LoadScene("Awake");
    }

    // Returns false on quit.
    public static bool Run(string line)
    {
        // A blank line does nothing. Extra words are ignored, and missing ones throw: "drag 1 2"
        // indexes words[3], which is out of range.
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        switch (words[0])
        {
            case "wait":
                Wait(Number(words[1]));
                break;
            case "press":
                Console.WriteLine(Press(words[1]));
                break;
            case "drag":
                Drag(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4]));
                break;
            case "key":
                // Any key name other than escape still advances one step.
                if (words[1] == "escape") Input.PressKey(KeyCode.Escape);
                Wait(PlayerLoop.StepSeconds);
                break;
            case "show":
                Console.Write(Show());
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
        return true;
    }

    static float Number(string word)
    {
        // The invariant culture makes "0.5" parse the same way in every locale.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    public static void Wait(float seconds)
    {
        // Rounds to the nearest whole number of steps, with at least one. A wait of 0 runs one
        // step. Math.Round rounds halves to even, so 2.5 step lengths gives 2 steps. The loop also
        // stops early once a quit is requested.
        int steps = Math.Max(1, (int)Math.Round(seconds / PlayerLoop.StepSeconds));
        for (int i = 0; i < steps && !Application.quitRequested; i++) PlayerLoop.Step();
    }

    // A button by name, or a path of names and child indexes such as QuestScroll/3/thisButton.
    public static GameObject Find(string path)
    {
        string[] parts = path.Split('/');
        GameObject found = null;
        // The first root match wins, except that an active object replaces an earlier inactive one
        // with the same name.
        foreach (GameObject go in PlayerLoop.SceneObjects)
        {
            if (go.name == parts[0] && (found == null || (go.activeInHierarchy && !found.activeInHierarchy))) found = go;
        }
        for (int i = 1; i < parts.Length && found != null; i++)
        {
            Transform parent = found.transform;
            found = null;
            int index;
            // A numeric part is always read as a child index, so a child whose name is all digits
            // can only be reached by its index. An index past the last child gives null.
            if (int.TryParse(parts[i], out index))
            {
                if (index < parent.childCount) found = parent.GetChild(index).gameObject;
                continue;
            }
            foreach (Transform child in parent)
            {
                // Takes the first child with that name, whether it is active or not.
                if (child.gameObject.name == parts[i]) { found = child.gameObject; break; }
            }
        }
        return found;
    }

    public static string Press(string path)
    {
        GameObject go = Find(path);
        Button button = go == null ? null : go.GetComponent<Button>();
        if (button == null) return "no button " + path;
        // Checked at the moment of the click, after the step's Update has refreshed the buttons.
        string answer = "pressed " + path;
        // The answer variable is captured by the callback, and Press returns it only after Step
        // returns.
        PlayerLoop.Step(() =>
        {
            if (!go.activeInHierarchy) answer = path + " is inactive";
            else if (!button.interactable) answer = path + " is not interactable";
            else button.onClick.Invoke();
        });
        return answer;
    }

    // Press at the first point, move to the second, release: a step each.
    public static void Drag(float x1, float y1, float x2, float y2)
    {
        // The press, the move and the release each last one step, so a drag spans three steps.
        Input.mousePosition = new Vector3(x1, y1, 0f);
        Input.mouseButton = true;
        Wait(PlayerLoop.StepSeconds);
        Input.mousePosition = new Vector3(x2, y2, 0f);
        Wait(PlayerLoop.StepSeconds);
        Input.mouseButton = false;
        Wait(PlayerLoop.StepSeconds);
    }

    static string PathOf(GameObject go)
    {
        Transform parent = go.transform.parent;
        // Builds the path from names only, root first. Siblings that share a name get the same
        // path, and Find resolves that path to the first of them.
        return parent == null ? go.name : PathOf(parent.gameObject) + "/" + go.name;
    }

    // Every active Text, Button and sprite object.
    public static string Show()
    {
        StringBuilder text = new StringBuilder();
        text.AppendLine("-- " + PlayerLoop.activeScene + " at " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s");
        foreach (GameObject go in PlayerLoop.SceneObjects)
        {
            // One object can add up to three lines: text, button and sprite.
            if (!go.activeInHierarchy) continue;
            Text label = go.GetComponent<Text>();
            if (label != null) text.AppendLine("text " + PathOf(go) + ": " + label.text);
            Button button = go.GetComponent<Button>();
            if (button != null) text.AppendLine("button " + PathOf(go) + (button.interactable ? "" : " (disabled)"));
            if (go.GetComponent<SpriteRenderer>() != null) text.AppendLine("sprite " + PathOf(go) + " at " + go.transform.position);
        }
        return text.ToString();
    }
}
