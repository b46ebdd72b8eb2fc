/*
 * Drives the player's scenes end to end through the Game helpers. Each test launches a save built
 * from PlayerPrefs lines, advances time with Player.Wait or Game.WaitFor, presses named buttons,
 * then checks shown objects, texts, prefs, counts and the active scene. The checks made after
 * Game.Relaunch expect what was saved before it to carry over, because Relaunch starts again on
 * the same prefs file.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Language choice, tutorial, waves and stages, screens and settings.
public class StartTests
{
    [Fact]
    public void FirstLaunchShowsLogoThenPickerAndLoadsGameInTheChosenLanguage()
    {
        // With no lines the save holds no language, so the picker is expected.
        Game.Launch();
        // The logo shows at 1 s and is gone by 2.5 s. The illustration then shows, and the picker
        // only appears between 2.5 s and 3.1 s.
        Player.Wait(1f);
        Assert.True(Game.Shown("rogo"));
        Player.Wait(1.5f);
        Assert.False(Game.Shown("rogo"));
        Assert.True(Game.Shown("illust"));
        Assert.False(Game.Shown("language_Selection"));
        Player.Wait(0.6f);
        Assert.True(Game.Shown("language_Selection"));

        // Press returns "pressed" plus the button name, which confirms the button was found.
        // Choosing Japanese stores transNum 3 and switches the notice text at once.
        Assert.Equal("pressed transNumJpn", Player.Press("transNumJpn"));
        Assert.Equal(3, PlayerPrefs.GetInt("transNum"));
        Assert.Equal("アプリを削除すると、 セーブデータが消去されます。", Game.Text("STText01_Title02"));
        // At 1.9 s after the choice the Awake scene is still active, and by 2.0 s it is Game.
        Player.Wait(1.9f);
        Assert.Equal("Awake", PlayerLoop.activeScene);
        Player.Wait(0.1f);
        Assert.Equal("Game", PlayerLoop.activeScene);
        Assert.Equal(0, PlayerLoop.exceptions);
    }

    [Fact]
    public void SavedLanguageSkipsThePickerAndLoadsGameAtThreeSeconds()
    {
        // A saved transNum of 1 gives the Korean notice and no picker. Game loads between 2.9 s
        // and 3.1 s, which is why ToGame waits 3.1 s.
        Game.Launch("transNum=1");
        Player.Wait(2.9f);
        Assert.False(Game.Shown("language_Selection"));
        Assert.Equal("앱 삭제시 세이브 데이터가 지워집니다.", Game.Text("STText01_Title02"));
        Player.Wait(0.2f);
        Assert.Equal("Game", PlayerLoop.activeScene);
    }

    [Fact]
    public void TutorialStartsTheWavesAndTheFirstSummonEndsIt()
    {
        // No tutorialScreenNum is saved, so the tutorial opens, and while it stays open no enemy
        // spawns for 10 s.
        Game.ToGame("transNum=2");
        Assert.True(Game.Shown("tutorialScreen"));
        Player.Wait(10f);
        Assert.Equal(0, Game.Count("Enemy(Clone)"));

        Player.Press("tutorialScreenClose");
        Player.Wait(0.5f);
        Assert.Contains("Humans will be coming soon", Player.Show());
        Player.Wait(1.6f);
        Assert.True(Game.Shown("dialogue_guide"));
        Assert.True(Game.WaitFor(() => Game.Count("Enemy(Clone)") > 0, 7f));

        // The first summon stores tutorialScreenNum 2, the same value the English and Defended
        // saves preload to skip the tutorial.
        Assert.Equal("pressed RandomUnitCreate", Player.Press("RandomUnitCreate"));
        Assert.Equal(2, PlayerPrefs.GetInt("tutorialScreenNum"));
        Player.Wait(1f);
        Assert.Contains("She is too small a kid ....", Player.Show());

        Game.Relaunch();
        Player.Wait(3.1f);
        Assert.False(Game.Shown("tutorialScreen"));
        Assert.True(Game.WaitFor(() => Game.Count("Enemy(Clone)") > 0, 7f));
    }

    /// <summary>
    /// Polls until `until` holds, failing if it takes longer than the given seconds, and returns
    /// each distinct enemy seen. An enemy still at maxHp 0 is skipped before seen.Add, so it is
    /// checked on a later step once its Start has run.
    /// </summary>
    static HashSet<GameObject> Spawned(System.Func<bool> until, float seconds)
    {
        HashSet<GameObject> seen = new HashSet<GameObject>();
        Assert.True(Game.WaitFor(() =>
        {
            if (until()) return true;
            foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
            {
                // Once its Start has run, every enemy stands at the spawn line with full HP, the
                // doubled HP of wave 10 too.
                MonsterParams param = enemy.GetComponent<MonsterParams>();
                if (param.maxHp == 0 || !seen.Add(enemy)) continue;
                // The spawn line is y = 4, within 0.2.
                Assert.True(Mathf.Abs(enemy.transform.position.y - 4f) < 0.2f);
                Assert.Equal(param.maxHp, param.curHp);
            }
            return false;
        }, seconds));
        return seen;
    }

    [Fact]
    public void WavesSpawnFifteenThenThirtyFastOnesAndTheStageRises()
    {
        Game.ToGame(Game.Defended);
        // Wave 1 spawns exactly 15 enemies before S_StageLevel reaches 2.
        Assert.Equal(15, Spawned(() => GameManager.instance.S_StageLevel == 2, 60f).Count);
        Assert.True(Game.WaitFor(() => GameManager.instance.S_StageLevel == 9, 400f));
        Assert.True(Game.WaitFor(() => Game.Shown("message01"), 25f));

        Assert.True(Game.WaitFor(() => GameManager.instance.S_StageLevel == 10, 60f));
        // After wave 10, exactly 30 enemies spawn before StageLevel reaches 2, and every one is a
        // FastEnemy.
        HashSet<GameObject> fast = Spawned(() => GameManager.instance.StageLevel == 2, 60f);
        Assert.Equal(30, fast.Count);
        Assert.All(fast, enemy => Assert.Equal("FastEnemy(Clone)", enemy.name));
        Assert.Equal("2", Game.Text("StageLevelText"));
        Assert.Equal(2, PlayerPrefs.GetInt("StageLevel"));
        Assert.Equal(0, PlayerLoop.exceptions);
    }

    [Fact]
    public void StageRules()
    {
        // Stage Stop keeps the stage from rising after wave 10.
        Game.ToGame(Game.Defended);
        Player.Press("Speed4x");
        Player.Press("StageStopScreenOpen");
        Player.Press("StageStop");
        Assert.True(Game.WaitFor(() => GameManager.instance.S_StageLevel == 10, 200f));
        // With Stage Stop on, S_StageLevel goes from 10 back to 1 while StageLevel and its pref
        // stay at 1.
        Assert.True(Game.WaitFor(() => GameManager.instance.S_StageLevel == 1, 60f));
        Assert.Equal(1, GameManager.instance.StageLevel);
        Assert.Equal(1, PlayerPrefs.GetInt("StageLevel"));

        // Stage 100 adds one summon slot, once.
        Game.ToGame("transNum=2", "tutorialScreenNum=2", "StageLevel=100");
        Player.Wait(3.1f);
        // A save at stage 100 gives 15 slots, and after a relaunch the count is still 15.
        Assert.Equal(15, UnitCreate.instance.slotCount);
        Assert.True(Game.Shown("message02"));
        Game.Relaunch();
        Player.Wait(6.2f);
        Assert.Equal(15, UnitCreate.instance.slotCount);
    }

    [Fact]
    public void ScreensToggleAndSettingsAreKept()
    {
        Game.ToGame(Game.Defended);
        Player.Press("ShopOpen");
        Assert.True(Game.Shown("ShopScreen"));
        Player.Press("CollOpen");
        Assert.False(Game.Shown("ShopScreen"));
        Assert.True(Game.Shown("CollScreen"));
        Assert.True(UIControl.instance.screenOpen);

        // No dragging while a screen is open.
        Vector3 demon = UnitCreate.instance.SaveUnits[0].transform.position;
        // Drags from the first demon's position to (3, 3). While a screen is open the demon must
        // not move.
        Player.Drag(demon.x, demon.y, 3f, 3f);
        Assert.Equal(demon, UnitCreate.instance.SaveUnits[0].transform.position);
        Player.Press("CollOpen");
        Assert.False(Game.Shown("CollScreen"));
        Player.Drag(demon.x, demon.y, 3f, 3f);
        Assert.Equal(new Vector3(3f, 3f, 0f), UnitCreate.instance.SaveUnits[0].transform.position);

        // Pause stops time.
        Player.Press("PauseGame");
        // While paused, neither Time.time nor the mana text changes over 5 s.
        float paused = Time.time;
        string mana = Game.Text("curMpText");
        Player.Wait(5f);
        Assert.Equal(paused, Time.time);
        Assert.Equal(mana, Game.Text("curMpText"));
        // Muting is checked again after the relaunch through the bgmSound AudioSource.
        Player.Press("volumecontrolMute");
        Assert.Equal("OFF", Game.Text("SoundOnOff"));
        Player.Press("ResumeGame");
        Assert.False(Game.Shown("pauseMenu"));

        Player.Press("ReviewScreenOpen");
        Player.Press("ReviewGo");
        // ReviewGo hides the review button, and it stays hidden after the relaunch.
        Assert.False(Game.Shown("ReviewScreenOpen"));

        Player.Run("key escape");
        Assert.True(Game.Shown("Quit"));
        Player.Press("QuitGame");
        Assert.True(Application.quitRequested);

        Game.Relaunch();
        Player.Wait(3.1f);
        Assert.False(Game.Shown("ReviewScreenOpen"));
        Assert.True(Game.Find("bgmSound").GetComponent<AudioSource>().mute);
        Player.Press("PauseGame");
        // OpenAwake returns to the Awake scene. With the language saved, Game loads again within
        // 3.1 s.
        Player.Press("OpenAwake");
        Assert.Equal("Awake", PlayerLoop.activeScene);
        Player.Wait(3.1f);
        Assert.Equal("Game", PlayerLoop.activeScene);
    }
}
