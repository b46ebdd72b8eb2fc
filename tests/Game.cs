using System.IO;
using UnityEngine;
using UnityEngine.UI;

// Launches the player's own scenes on a save made of the given PlayerPrefs lines.
static class Game
{
    public static string prefsPath;

    public static void Launch(params string[] prefs)
    {
        prefsPath = Path.GetTempFileName();
        File.WriteAllLines(prefsPath, prefs);
        Relaunch();
    }

    public static void Relaunch()
    {
        UnityEngine.Random.InitState(1);
        PlayerLoop.exceptions = 0;
        Player.Start(prefsPath);
    }

    // With a saved language the Game scene loads at 3 s.
    public static void ToGame(params string[] prefs)
    {
        Launch(prefs);
        Player.Wait(3.1f);
    }

    public static GameObject Find(string path) { return Player.Find(path); }

    public static bool Shown(string path) { return Find(path) != null && Find(path).activeInHierarchy; }

    public static string Text(string path) { return Find(path).GetComponent<Text>().text; }

    public static bool Enabled(string path) { return Find(path).GetComponent<Button>().interactable; }

    public static int Count(string name)
    {
        int count = 0;
        foreach (GameObject go in PlayerLoop.SceneObjects) if (go.name == name && go.activeInHierarchy) count++;
        return count;
    }

    // Steps until the condition holds, at most the given seconds; true if it did.
    public static bool WaitFor(System.Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds / PlayerLoop.StepSeconds; i++)
        {
            if (condition()) return true;
            Player.Wait(PlayerLoop.StepSeconds);
        }
        return condition();
    }

    public static readonly string[] English = { "transNum=2", "tutorialScreenNum=2" };

    // Eight demons of number 5 that hold the early stages.
    public static readonly string[] Defended =
    {
        "transNum=2", "tutorialScreenNum=2", "curcount=8",
        "data0=5", "data1=5", "data2=5", "data3=5", "data4=5", "data5=5", "data6=5", "data7=5"
    };
}
