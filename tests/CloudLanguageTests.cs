/*
 * Checks saving to and loading from the Play Games cloud, and the language chosen by transNum,
 * through the in-game buttons. The constructor clears the test saves, and Dispose calls
 * SignOutForTest(false) to undo the refused sign-in that one test sets with true, so each test
 * starts with no cloud save. The results are read from the UILogText labels into which the game
 * writes its cloud callbacks.
 */
using System;
using GooglePlayGames;
using UnityEngine;
using Xunit;

// Cloud save and language in play.
public class CloudLanguageTests : IDisposable
{
    public CloudLanguageTests()
    {
        PlayGamesPlatform.ClearSavesForTest();
    }

    public void Dispose()
    {
        PlayGamesPlatform.SignOutForTest(false);
    }

    /// <summary>
    /// Rich starts with 500 gold and 100 diamonds, plus the unit and trade counts under which
    /// trading 100 diamonds pays 600 gold.
    /// </summary>
    static readonly string[] Rich = { "transNum=2", "tutorialScreenNum=2", "goldcost=500", "diacost=100", "saveNewUnitNum=3", "diaTogoldCount=2" };

    [Fact]
    public void SavedGoldComesBackFromTheCloud()
    {
        Game.ToGame(Rich);
        Assert.Equal("Authenticate : Successed ", Game.Text("UILogText01"));
        Player.Press("PauseGame");
        Player.Press("OnSaveCloud");
        Assert.Equal("OnRecvForSaveProcess : Success", Game.Text("UILogText02"));
        Assert.Equal("OnRecvForSaveResult : Success", Game.Text("UILogText03"));
        Player.Press("ResumeGame");

        Player.Press("CashShopOpen");
        // The trade raises gold to 500 + 600 = 1100, so the 500 after loading shows that the cloud
        // save replaced local gold.
        Player.Press("Dia100ToGold");
        Assert.Equal(1100, PlayerPrefs.GetInt("goldcost"));

        Player.Press("CashShopClose");
        Player.Press("PauseGame");
        Player.Press("OpenSavedGame");
        Assert.Equal("OnRecvSavedGameUI : SavedGameSelected", Game.Text("UILogText01"));
        Assert.Equal("OnRecvBinaryData : Success", Game.Text("UILogText05"));
        Assert.Equal("Cloud data received : End ", Game.Text("UILogText06"));
        Assert.Equal(500, PlayerPrefs.GetInt("goldcost"));
    }

    [Fact]
    public void WithSignInRefusedSaveAndLoadSayNotLoggedIn()
    {
        Game.ToGame(Rich);
        Player.Press("PauseGame");
        Player.Press("OnSaveCloud");

        // The refused sign-in takes effect only on the relaunch, which 3.1 seconds lets finish.
        PlayGamesPlatform.SignOutForTest(true);
        Game.Relaunch();
        Player.Wait(3.1f);
        Assert.Equal("Authenticate : Failed Sign-in failed", Game.Text("UILogText01"));
        Player.Press("PauseGame");
        Player.Press("OnSaveCloud");
        Assert.Equal("Not LoggedIn.", Game.Text("UILogText02"));
        Player.Press("OpenSavedGame");
        Assert.Equal("LoadGame : Not LoggedIn. ", Game.Text("UILogText04"));
    }

    [Fact]
    public void LoadWithNoSaveMadeChangesNothing()
    {
        Game.ToGame(Rich);
        Player.Press("PauseGame");
        Player.Press("OpenSavedGame");
        // With no save made, the picker reports the UI closed and no data is handled.
        Assert.Equal("OnRecvSavedGameUI : UserClosedUI", Game.Text("UILogText01"));
        Assert.Equal("", Game.Text("UILogText06"));
        Assert.Equal(500, PlayerPrefs.GetInt("goldcost"));

        // Loading opens the save file; a new one is empty and gives nothing to load.
        PlatformManager.Cloud.LoadGame();
        Assert.Equal("OnRecvBinaryData : Success", Game.Text("UILogText05"));
        Assert.Equal("", Game.Text("UILogText06"));
        Assert.Equal(500, PlayerPrefs.GetInt("goldcost"));
    }

    [Fact]
    public void LabelsAndThePrincessSpeakTheSavedLanguage()
    {
        string[][] languages =
        {
            new[] { "1", "자동 소환 OFF", "도전 가능!", "왜 나만 괴롭히는거야 ㅜ." },
            new[] { "2", "Auto Summon OFF", "Ready!", "Why is everyone bothering me:(" },
            new[] { "3", "自動召喚 OFF", "挑戦できます!", "なぜ私だけ苦しめるだろう。 (To T)" }
        };
        foreach (string[] language in languages)
        {
            // Defended is cloned so that putting the language into its first entry leaves the
            // shared array unchanged for other tests.
            string[] prefs = (string[])Game.Defended.Clone();
            prefs[0] = "transNum=" + language[0];
            Game.ToGame(prefs);
            Player.Wait(1.1f);
            Assert.Equal(language[1], Game.Text("AutoSummonText"));
            Assert.Equal(language[2], Game.Text("Boss01Text"));

            PrincessFSM princess = GameObject.FindWithTag("Princess").GetComponent<PrincessFSM>();
            Assert.Equal(language[3], princess.Script[0]);
            // 99 seconds gives the princess time to speak, and whatever line she shows must come
            // from the chosen language's script.
            Player.Wait(99f);
            string line = Array.Find(Player.Show().Split('\n'), l => l.StartsWith("text dialogue(Clone)/dialogueText: "));
            Assert.NotNull(line);
            Assert.Contains(line.Substring("text dialogue(Clone)/dialogueText: ".Length), princess.Script);
        }
    }
}
