/*
 * Drives the running game through the scripted Player and Game helpers to check the boss fight,
 * from opening it on the field to returning there. LoadBoss and StartBoss carry every fight test
 * from the field, through boss 1's dialogue, into the arena, starting from the preference entries
 * each test passes. AssertFieldBack checks the state that every way of ending a fight must
 * restore. In between, tests drag demons or the princess, press named buttons and wait set numbers
 * of seconds, then check shown screens, texts, object counts and the BossManager and
 * UpgradeManager singletons.
 */
using System;
using UnityEngine;
using Xunit;

// Bosses.
public class BossTests
{
    /// <summary>
    /// The tests read a null result as no boss in the arena, either not yet arrived or already
    /// destroyed.
    /// </summary>
    static GameObject Boss() { return Game.Find("Boss1(Clone)"); }

    // Opens the boss screen once the waves run, starts boss 1 and steps through its three lines.
    static void LoadBoss(params string[] prefs)
    {
        // Callers pass transNum, tutorialScreenNum and a StageLevel so that the field starts past
        // its tutorials and the boss screen can be opened.
        Game.ToGame(prefs);
        Player.Wait(5f);
        Player.Press("BossScreenOpen");
        // Press returns a string for the outcome; "pressed Boss01Event" shows the button took the
        // click, where a disabled one answers "is not interactable".
        Assert.Equal("pressed Boss01Event", Player.Press("Boss01Event"));
        Assert.True(BossManager.instance.bossing);
        Assert.Contains("dialogue(Clone)/dialogueText: Who goes there?", Player.Show());
        Player.Press("BossScriptEvent_b");
        Assert.Contains("dialogue(Clone)/dialogueText: I am the boss of this land.", Player.Show());
        // The second and third b presses finish the dialogue; after the last one the loading
        // screen replaces the field UI.
        Player.Press("BossScriptEvent_b");
        Player.Press("BossScriptEvent_b");
        Assert.True(Game.Shown("BossLoadingScreen"));
        Assert.False(Game.Shown("MainGameUI"));
    }

    /// <summary>
    /// Two seconds past LoadBoss the loading screen has given way to the boss UI, so tests begin in
    /// the arena with the tutorial still up unless its showing count is spent.
    /// </summary>
    static void StartBoss(params string[] prefs)
    {
        LoadBoss(prefs);
        Player.Wait(2f);
        Assert.True(Game.Shown("BossGameUI"));
    }

    /// <summary>
    /// Every end of a fight must give this state: the field UI back, the boss UI gone, bossing
    /// cleared, the princess at (0, -4.5, 0), and wave enemies spawning again within ten seconds.
    /// </summary>
    static void AssertFieldBack()
    {
        Assert.True(Game.Shown("MainGameUI"));
        Assert.False(Game.Shown("BossGameUI"));
        Assert.False(BossManager.instance.bossing);
        Assert.Equal(new Vector3(0f, -4.5f, 0f), GameObject.FindWithTag("Princess").transform.position);
        Assert.True(Game.WaitFor(() => Game.Count("Enemy(Clone)") > 0, 10f));
    }

    [Fact]
    public void DemonsDefeatTheBossForItsDiamonds()
    {
        // curcount, data0 and data1 place two demons before the fight, so there are units to drag
        // onto the boss.
        StartBoss("transNum=2", "tutorialScreenNum=2", "StageLevel=50", "curcount=2", "data0=5", "data1=5");
        Assert.True(Game.Shown("BossTutorialScreen"));
        Player.Press("BossTutorialScreenClose");
        Vector3 boss = Boss().transform.position;
        Assert.Equal(new Vector3(0f, 3f, 0f), boss);

        // Each demon is dropped one unit below the boss, two units apart from x = -1; with the
        // boss at (0, 3) the two spots are (-1, 2) and (1, 2).
        GameObject[] demons = GameObject.FindGameObjectsWithTag("Unit");
        for (int i = 0; i < demons.Length; i++)
        {
            Vector3 at = demons[i].transform.position;
            Player.Drag(at.x, at.y, boss.x - 1f + 2f * i, boss.y - 1f);
        }
        // Moves the princess from her arena start at (0, -1.8) to the centre, which the next line
        // checks.
        Player.Drag(0f, -1.8f, 0f, 0f);
        Assert.Equal(new Vector3(0f, 0f, 0f), GameObject.FindWithTag("Princess").transform.position);
        BossParams param = Boss().GetComponent<BossParams>();
        // The meteor is used only after the demons have hurt the boss.
        Assert.True(Game.WaitFor(() => param.curHp < param.maxHp, 10f));
        Assert.NotNull(Boss());
        // One press destroys the boss at once, leaves exactly one meteor effect and opens the
        // result screen with 100 diamonds.
        Player.Press("MeteorSoloAni");
        Assert.Null(Boss());
        Assert.Equal(1, Game.Count("MeteorEffect(Clone)"));
        Assert.True(Game.Shown("BossResultScreen"));
        Assert.Equal("100", Game.Text("BossResultDiaText"));

        // The gift press credits the 100 diamonds, the six a presses step through the closing
        // lines, and 2.1 seconds lets the return to the field finish.
        Player.Press("BossDiaGift");
        Assert.Equal(100, UpgradeManager.instance.diacost);
        for (int i = 0; i < 6; i++) Assert.Equal("pressed BossScriptEvent_a", Player.Press("BossScriptEvent_a"));
        Player.Wait(2.1f);
        AssertFieldBack();
        Assert.Equal(0, PlayerLoop.exceptions);
    }

    [Fact]
    public void APrincessLostInTheFightOrBossOutEndsItWithNoReward()
    {
        StartBoss("transNum=2", "tutorialScreenNum=2", "StageLevel=50");
        Player.Press("BossTutorialScreenClose");
        PlayerParams princess = GameObject.FindWithTag("Princess").GetComponent<PlayerParams>();
        // With no demons placed, dragging the princess to (0, 1.5) brings her within the boss's
        // reach alone, so she falls within thirty seconds.
        Player.Drag(0f, -1.8f, 0f, 1.5f);
        Assert.True(Game.WaitFor(() => princess.isDead, 30f));
        Player.Wait(0.1f);
        Assert.Null(Boss());
        Assert.Contains("dialogue(Clone)/dialogueText: I guess it was still unreasonable.", Player.Show());
        // 4.6 seconds lets the losing line and the return to the field run out.
        Player.Wait(4.6f);
        AssertFieldBack();
        // A loss heals the princess to full HP and pays no diamonds.
        Assert.Equal(princess.maxHp, princess.curHp);
        Assert.Equal(0, UpgradeManager.instance.diacost);

        // A second fight in the same test shows that the loss left the game able to start a boss
        // again; BossOut then leaves it at once.
        StartBoss("transNum=2", "tutorialScreenNum=2", "StageLevel=50");
        Player.Press("BossTutorialScreenClose");
        Player.Press("BossOut");
        Player.Wait(2.1f);
        AssertFieldBack();
        Assert.Null(Boss());
        Assert.Equal(0, UpgradeManager.instance.diacost);
    }

    // The tutorial closed while the arena loads brings one boss, which walks up to the princess
    // standing still and attacks her.
    [Fact]
    public void OneBossComesAndWalksUpToThePrincess()
    {
        LoadBoss("transNum=2", "tutorialScreenNum=2", "StageLevel=50");
        Player.Press("BossTutorialScreenClose");
        // 3.1 seconds covers the loading screen and the boss's arrival, after which exactly one
        // boss exists.
        Player.Wait(3.1f);
        Assert.Equal(1, Game.Count("Boss1(Clone)"));
        BossFSM boss = Boss().GetComponent<BossFSM>();
        Assert.True(Game.WaitFor(() => boss.currentState == BossFSM.State.Attack, 5f));
    }

    [Fact]
    public void ABossOpensFromItsStageOnceItsSavedCooldownIsOver()
    {
        // curseconds01=100 saves 100 seconds still to run for boss 1, so two seconds in, its
        // button is disabled; boss 2's stays disabled throughout.
        Game.ToGame("transNum=2", "tutorialScreenNum=2", "StageLevel=99", "curseconds01=100");
        Player.Wait(2f);
        Player.Press("BossScreenOpen");
        Assert.False(Game.Enabled("Boss01Event"));
        Assert.False(Game.Enabled("Boss02Event"));
        // The second press closes the screen, and 2 + 98 seconds reach the saved 100, when the
        // label reads Ready! and the button is enabled.
        Player.Press("BossScreenOpen");
        Player.Wait(98f);
        Assert.Equal("Ready!", Game.Text("Boss01Text"));
        Player.Press("BossScreenOpen");
        Assert.True(Game.Enabled("Boss01Event"));
        Assert.False(Game.Enabled("Boss02Event"));
    }

    [Fact]
    public void TheBossTutorialIsSkippedAfterThreeShowings()
    {
        // BossTutorialScreenOnNUM=3 counts three showings as done, so no tutorial appears, and the
        // boss arrives about a second later with no close press.
        StartBoss("transNum=2", "tutorialScreenNum=2", "StageLevel=50", "BossTutorialScreenOnNUM=3");
        Assert.False(Game.Shown("BossTutorialScreen"));
        Assert.Null(Boss());
        Player.Wait(1f);
        Assert.NotNull(Boss());
    }

    // A wave enemy already due walks into the arena, where the boss meteor's click throws: the
    // player logs it, counts it and goes on reading commands.
    [Fact]
    public void AClickThatThrowsIsLoggedAndThePlayerGoesOn()
    {
        Game.Launch("transNum=2", "tutorialScreenNum=2", "StageLevel=50", "BossTutorialScreenOnNUM=3");
        string[] lines = { "wait 4.5", "press BossScreenOpen", "press Boss01Event", "press BossScriptEvent_b", "press BossScriptEvent_b", "press BossScriptEvent_b", "wait 3.1" };
        foreach (string line in lines) Player.Run(line);
        // Run still returns true for the command whose click throws; the exception count records
        // the throw instead.
        Assert.True(Player.Run("press MeteorSoloAni"));
        Assert.Equal(1, PlayerLoop.exceptions);
        Player.Run("wait 1");
        // The fight is still on a second later, so the thrown click did not end it.
        Assert.True(BossManager.instance.bossing);
    }

    [Fact]
    public void NoAutoFeatureAndNoIncomeDuringTheFight()
    {
        // Auto summon is on with a 3 second interval, yet during 40 seconds of fighting neither
        // the demon count nor gold moves.
        StartBoss("transNum=2", "tutorialScreenNum=2", "StageLevel=50", "AutoOnOffSummon=1", "AutosecSummon=3", "curcount=1", "data0=3");
        int demons = GameObject.FindGameObjectsWithTag("Unit").Length;
        Player.Wait(40f);
        Assert.Equal(demons, GameObject.FindGameObjectsWithTag("Unit").Length);
        Assert.Equal(0, UpgradeManager.instance.goldcost);

        Player.Press("BossOut");
        // After BossOut the auto summon adds a demon within 5 seconds, and gold arrives within 36.
        Assert.True(Game.WaitFor(() => GameObject.FindGameObjectsWithTag("Unit").Length > demons, 5f));
        Assert.True(Game.WaitFor(() => UpgradeManager.instance.goldcost > 0, 36f));
    }
}
