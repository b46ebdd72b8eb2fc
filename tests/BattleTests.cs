/*
 * Xunit facts that play the game: each starts a session with Game.ToGame, mostly with name=value
 * settings, then drives it by pressing named buttons, dragging between world points and waiting,
 * and checks tagged objects, clone names, UI texts and the managers' fields. Demons are found by
 * the Unit tag and named by their number, so the clone of demon 3 is "3(Clone)". Game.Relaunch
 * followed by a few seconds of waiting checks what carries over to the next launch. Where a fact
 * checks PlayerLoop.exceptions, it must still be 0, because every exception thrown by a script
 * message, coroutine or click is counted there.
 */
using System;
using UnityEngine;
using Xunit;

// Combat, mana and summon, merge, select and sell, income, recovery, meteor, auto features and the
// princess's death.
public class BattleTests
{
    /// <summary>
    /// Throws a NullReferenceException when no active object carries the Princess tag, since
    /// FindWithTag then gives null.
    /// </summary>
    static PlayerParams Princess() { return GameObject.FindWithTag("Princess").GetComponent<PlayerParams>(); }

    /// <summary>
    /// Only active objects are returned, in the scene's creation order, so Units()[0] is the
    /// earliest demon still on the field.
    /// </summary>
    static GameObject[] Units() { return GameObject.FindGameObjectsWithTag("Unit"); }

    /// <summary>
    /// Matches the "(Clone)" suffix that Instantiate adds to names, so Unit("3") finds "3(Clone)".
    /// It gives null when there is none and the first match when there are several.
    /// </summary>
    static GameObject Unit(string name) { return Array.Find(Units(), u => u.name == name + "(Clone)"); }

    static int Gold() { return UpgradeManager.instance.goldcost; }

    // Releasing a drag on a demon selects it.
    static void Select(GameObject unit)
    {
        Vector3 at = unit.transform.position;
        Player.Drag(at.x, at.y, at.x, at.y);
    }

    static void DragOnto(GameObject from, GameObject to)
    {
        Player.Drag(from.transform.position.x, from.transform.position.y, to.transform.position.x, to.transform.position.y);
        // The 0.1 s wait lets the drop's results settle before a test looks, for example at the
        // merge check, where both dragged demons must already compare equal to null.
        Player.Wait(0.1f);
    }

    [Fact]
    public void EnemiesHitThePrincessAndADemonFightsBackDiesAndReturns()
    {
        Game.ToGame(Game.English);
        PlayerParams princess = Princess();
        // Enemies must reach and hurt the princess within 30 s of play, and the HP bar's x scale
        // must then fall below 1.
        Assert.True(Game.WaitFor(() => princess.curHp < princess.maxHp, 30f));
        Assert.True(princess.hpBar.rectTransform.localScale.x < 1f);

        Player.Press("RandomUnitCreate");
        UnitFSM demon = Units()[0].GetComponent<UnitFSM>();
        // An enemy counts as fighting the demon once its EnemyFSM.player points at the demon's
        // transform.
        Assert.True(Game.WaitFor(() => Array.Exists(GameObject.FindGameObjectsWithTag("Enemy"), e => e.GetComponent<EnemyFSM>().player == demon.transform), 10f));
        int kills = QuestManager.instance.List[1].curcount;
        // Quest List[1] serves as the kill count here: it must rise above the value read just
        // before.
        Assert.True(Game.WaitFor(() => QuestManager.instance.List[1].curcount > kills, 10f));
        // Killed enemies must no longer be found under the Enemy tag, which lists only active
        // objects.
        Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("Enemy"), e => e.GetComponent<MonsterParams>().isDead);

        Assert.True(Game.WaitFor(() => demon.dead, 60f));
        // A dead demon is tinted with a red of 51/255. Twenty seconds later it must be alive
        // again, at full colour and full HP.
        Assert.Equal(51 / 255f, demon.GetComponent<SpriteRenderer>().color.r);
        Player.Wait(20f);
        Assert.False(demon.dead);
        Assert.Equal(1f, demon.GetComponent<SpriteRenderer>().color.r);
        Assert.Equal(demon.GetComponent<PlayerParams>().maxHp, demon.GetComponent<PlayerParams>().curHp);
        Assert.Equal(0, PlayerLoop.exceptions);
    }

    [Fact]
    public void ManaPaysForSummonsAndDemonsComeBackOnTheNextLaunch()
    {
        Game.ToGame("transNum=2", "tutorialScreenNum=2", "SummonLevel=3");
        Player.Wait(1f);
        Assert.Equal(10f, UnitCreate.instance.curMp, 0);
        Assert.True(Game.WaitFor(() => Game.Enabled("RandomUnitCreate"), 3f));
        // The summon button turns interactable with 26 mana, and one press takes all of it,
        // leaving 0.
        Assert.Equal(26f, UnitCreate.instance.curMp, 0);
        Player.Press("RandomUnitCreate");
        Assert.Equal(0f, UnitCreate.instance.curMp, 0);
        Assert.Single(Units());
        // Vector3Near accepts positions less than 0.05 apart.
        Assert.Equal(new Vector3(0f, -2.5f, 0f), Units()[0].transform.position, new Vector3Near());

        Player.Wait(10f);
        // The value is compared exactly after 10 s, so mana is expected to stop at 100.
        Assert.Equal(100f, UnitCreate.instance.curMp);
        while (!Game.Shown("NewUnitScreen"))
        {
            // Every press in the loop must succeed. The 3 s waits between presses let mana build
            // up again, until a new demon number opens NewUnitScreen.
            Assert.Equal("pressed RandomUnitCreate", Player.Press("RandomUnitCreate"));
            Player.Wait(3f);
        }
        Assert.Equal(UnitCreate.instance.saveNewUnitNum + 10, UpgradeManager.instance.diacost);
        Assert.InRange(UnitCreate.instance.saveNewUnitNum, 1, 3);

        // Protection is saved with the next change of the field.
        Select(Units()[0]);
        Player.Press("UnitSellOpen");
        Player.Press("UnitProtect");
        Player.Press("NewUnitClose");
        Player.Press("RandomUnitCreate");
        Player.Wait(0.1f);
        int placed = Units().Length;
        Game.Relaunch();
        // The 3.3 s wait gives the relaunched game time to place the saved demons before they are
        // counted.
        Player.Wait(3.3f);
        Assert.Equal(placed, Units().Length);
        Assert.Single(Units(), u => u.GetComponent<UnitFSM>().SelectProtect);
    }

    [Fact]
    public void SummonNeedsTheManaAndAFreeSlot()
    {
        Game.ToGame("transNum=2", "tutorialScreenNum=2", "slotCount=3", "curcount=2", "data0=1", "data1=1");
        // Player.Press returns a text for the outcome. Right after launch the button is not yet
        // interactable.
        Assert.Equal("RandomUnitCreate is not interactable", Player.Press("RandomUnitCreate"));
        Assert.True(Game.WaitFor(() => Game.Enabled("RandomUnitCreate"), 3f));
        Player.Press("RandomUnitCreate");
        Player.Wait(0.5f);
        Assert.Equal(3, Units().Length);
        Assert.False(Game.Enabled("RandomUnitCreate"));
        Assert.True(Game.Shown("summmonInfo"));
        // With three demons in three slots the button stays disabled, and the summmonInfo panel
        // gives the reason.
        Assert.Equal("The summon slots are full!", Game.Text("summmonInfoText"));
    }

    // During the summon bonus the range stops at the last demon.
    [Fact]
    public void TheSummonBonusReachesTheLastDemonAndNoFurther()
    {
        Game.ToGame("transNum=2", "tutorialScreenNum=2", "SummonLevel=8", "MPCoolLevel=39", "slotCount=70");
        Player.Press("CashShopOpen");
        Player.Press("AdEventSummonBonusNumButton");
        Player.Press("CashShopClose");
        Player.Wait(1f);
        // Thirty presses, one second apart, must each place a demon, and a demon 10 must be among
        // them.
        for (int i = 0; i < 30; i++)
        {
            Player.Press("RandomUnitCreate");
            Player.Wait(1f);
        }
        Assert.Equal(30, Units().Length);
        Assert.NotNull(Unit("10"));
        Assert.Equal(0, PlayerLoop.exceptions);
    }

    [Fact]
    public void TwoEqualDemonsMergeIntoTheNext()
    {
        Game.ToGame("transNum=2", "tutorialScreenNum=2", "curcount=2", "data0=2", "data1=2");
        GameObject a = Units()[0], b = Units()[1];
        Vector3 at = b.transform.position;
        DragOnto(a, b);
        // After the merge both originals must compare equal to null, which is how destroyed
        // objects behave.
        Assert.True(a == null && b == null);
        // The merged demon 3 appears where the drop target stood. The merge pays 20 gold and
        // counts once in quest List[0].
        Assert.Equal(at, Unit("3").transform.position);
        Assert.Equal(20, Gold());
        Assert.Contains("plusGolds(Clone)/Text: +20", Player.Show());
        Assert.Equal(1, QuestManager.instance.List[0].curcount);

        // A dragged demon stays inside the field; the princess moves only in a boss fight.
        GameObject demon = Unit("3");
        Player.Drag(at.x, at.y, 10f, -10f);
        // A drag far past the field's corner ends clamped at (3.4, -5.53).
        Assert.Equal(new Vector3(3.4f, -5.53f, 0f), demon.transform.position);
        // A drag starting at the princess's spot must leave her at (0, -4.5) outside a boss fight.
        Player.Drag(0f, -4.5f, 0f, 0f);
        Assert.Equal(new Vector3(0f, -4.5f, 0f), Princess().transform.position);
    }

    [Fact]
    public void ProtectedAndLastDemonsNeverMerge()
    {
        // Demons 0 and 1 are both 3, but databool1 is set. Demons 2 and 3 are both 10.
        Game.ToGame("transNum=2", "tutorialScreenNum=2", "curcount=4", "data0=3", "data1=3", "databool1=1", "data2=10", "data3=10");
        Player.Wait(0.2f);
        DragOnto(Units()[0], Units()[1]);
        DragOnto(Units()[2], Units()[3]);
        // Neither drag merges, so four demons remain and the merge count stays 0.
        Assert.Equal(4, Units().Length);
        Assert.Equal(0, QuestManager.instance.List[0].curcount);
    }

    [Fact]
    public void SelectedDemonsAreSoldOrProtected()
    {
        Game.ToGame("transNum=2", "tutorialScreenNum=2", "saveNewUnitNum=9", "curcount=2", "data0=2", "data1=9");
        Player.Wait(0.2f);
        Select(Unit("2"));
        Assert.True(Unit("2").GetComponent<UnitFSM>().Select);
        // Twenty seconds without input clear the selection.
        Player.Wait(20f);
        Assert.False(Unit("2").GetComponent<UnitFSM>().Select);

        // Far below the best demon: sold at once for n * n * mixcostLevel / 10.
        Select(Unit("2"));
        Player.Press("UnitSellOpen");
        Assert.Equal("+2", Game.Text("UnitSellGoldText"));
        Player.Press("UnitSellRecheck");
        Assert.Null(Unit("2"));
        Assert.Equal(2, Gold());

        Select(Unit("9"));
        Player.Press("UnitSellOpen");
        Player.Press("UnitProtect");
        Assert.True(Game.Shown("9(Clone)/SelectStar"));
        Player.Press("UnitUnProtect");
        Assert.False(Game.Shown("9(Clone)/SelectStar"));
        Player.Press("UnitSellRecheck");
        // Demon 9 is the best number itself, so the recheck opens the sellinfo panel and does not
        // sell.
        Assert.True(Game.Shown("sellinfo"));
        Assert.NotNull(Unit("9"));
        Player.Press("UnitSell");
        Assert.Null(Unit("9"));
        // Selling demon 9 adds 40 to the 2 gold from demon 2.
        Assert.Equal(2 + 40, Gold());

        // With every demon sold, none comes back on the next launch.
        Player.Wait(0.1f);
        Game.Relaunch();
        Player.Wait(3.3f);
        Assert.Empty(Units());
    }

    [Fact]
    public void SellAsksToConfirmFromSixBelowTheBest()
    {
        Game.ToGame("transNum=2", "tutorialScreenNum=2", "saveNewUnitNum=9", "curcount=1", "data0=3");
        Player.Wait(0.2f);
        // 9 − 3 = 6, the smallest gap that still asks for confirmation. In the previous fact,
        // demon 2, 7 below, sold at once.
        Select(Unit("3"));
        Player.Press("UnitSellOpen");
        Player.Press("UnitSellRecheck");
        Assert.True(Game.Shown("sellinfo"));
        Assert.NotNull(Unit("3"));
    }

    [Fact]
    public void DemonsPayTheirCollectionIncome()
    {
        Game.ToGame("transNum=2", "tutorialScreenNum=2", "curcount=1", "data0=3");
        // Demon 3 pays every 30 + 2 * 3 = 36 s, the first time too.
        Player.Wait(35.5f);
        // At 35.5 s nothing has been paid yet. The first 6 gold must arrive within the next
        // second, and the second payment, 36 s later, brings the total to 12.
        Assert.Equal(0, Gold());
        Assert.True(Game.WaitFor(() => Gold() == 6, 1f));
        Assert.Contains("plusGolds(Clone)/Text: +6", Player.Show());
        Assert.True(Game.WaitFor(() => Gold() == 12, 37f));
    }

    [Fact]
    public void RecoveryHealsDemonsAndFiveTimesThatForThePrincess()
    {
        Game.ToGame("transNum=2", "tutorialScreenNum=2", "curcount=2", "data0=1", "data1=1");
        Player.Wait(10f);
        foreach (GameObject unit in Units()) unit.GetComponent<PlayerParams>().curHp = 5;
        Princess().curHp = 30;
        Player.Press("RecoverySkill");
        Assert.Equal(50f, UnitCreate.instance.curMp, 0);
        // Each demon gains 10 HP, from 5 to 15, and the princess five times that, from 30 to 80.
        // The press leaves 50 mana.
        Assert.All(Units(), u => Assert.Equal(15, u.GetComponent<PlayerParams>().curHp));
        Assert.Equal(80, Princess().curHp);
    }

    [Fact]
    public void MeteorsHitEveryEnemyAndTheButtonComesBack()
    {
        Game.ToGame("transNum=2", "tutorialScreenNum=2", "princessUpLevel=20");
        Assert.True(Game.WaitFor(() => Game.Enabled("MeteorSkill"), 102f));
        Vector3 camera = Camera.main.transform.localPosition;
        Player.Press("MeteorSkill");
        Assert.False(Game.Enabled("MeteorSkill"));
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        Assert.NotEmpty(enemies);
        Player.Wait(0.2f);
        // Within 0.2 s every enemy present at the press must have lost 2 HP from 11.
        Assert.All(enemies, e => Assert.Equal(11 - 2, e.GetComponent<MonsterParams>().curHp));
        Player.Wait(0.5f);
        // The camera must be shaking 0.7 s after the press and back at its old local position 0.1
        // s after meteorCount reaches 0.
        Assert.NotEqual(camera, Camera.main.transform.localPosition);
        Assert.True(Game.WaitFor(() => UnitCreate.instance.meteorCount == 0, 30f));
        Player.Wait(0.1f);
        Assert.Equal(camera, Camera.main.transform.localPosition);
        Assert.True(Game.WaitFor(() => Game.Enabled("MeteorSkill"), 102f));
    }

    /// <summary>
    /// Fourteen demons: one 1, two 2s, three each of 3, 4 and 5, and two 6s, with 9 as the best
    /// number.
    /// </summary>
    static readonly string[] FullSlots =
    {
        "transNum=2", "tutorialScreenNum=2", "saveNewUnitNum=9", "curcount=14",
        "data0=1", "data1=2", "data2=2", "data3=3", "data4=3", "data5=3", "data6=4",
        "data7=4", "data8=4", "data9=5", "data10=5", "data11=5", "data12=6", "data13=6"
    };

    [Fact]
    public void SwitchedOnAutoFeaturesRunEveryIntervalAndStaySwitched()
    {
        Game.ToGame(FullSlots);
        Player.Press("AutoSellOnOff");
        Player.Press("AutoMixOnOff");
        Assert.Equal("Auto Sell ON", Game.Text("AutoSellText"));
        Assert.True(Game.Shown("AutoSellSec"));
        // Auto sell removes the single demon 1 within 11 s, leaving 13. Auto mix then merges one
        // pair within 16 s, leaving 12.
        Assert.True(Game.WaitFor(() => Unit("1") == null, 11f));
        Assert.Equal(13, Units().Length);
        Assert.True(Game.WaitFor(() => QuestManager.instance.List[0].curcount == 1, 16f));
        Assert.Equal(12, Units().Length);

        Player.Press("AutoSummonOnOff");
        Player.Press("AutoRecoveryOnOff");
        Assert.True(Game.WaitFor(() => Units().Length == 13, 11f));
        Princess().curHp = 10;
        // Auto summon must bring the field back to 13 demons, and auto recovery must raise the
        // princess's HP set to 10.
        Assert.True(Game.WaitFor(() => Princess().curHp > 10, 21f));

        Game.Relaunch();
        Player.Wait(3.1f);
        Assert.Equal("Auto Sell ON", Game.Text("AutoSellText"));
        Assert.Equal("Auto Summon ON", Game.Text("AutoSummonText"));
    }

    [Fact]
    public void AutoSellWaitsForFullSlotsAndTakesTheLowestDemon()
    {
        Game.ToGame("transNum=2", "tutorialScreenNum=2", "saveNewUnitNum=9", "curcount=2", "data0=4", "data1=2");
        Player.Press("AutoSellOnOff");
        Player.Wait(21f);
        // With only two demons the slots are not full, so 21 s of auto sell remove nothing.
        Assert.Equal(2, Units().Length);

        Game.ToGame(FullSlots);
        Player.Press("AutoSellOnOff");
        Assert.True(Game.WaitFor(() => Units().Length == 13, 11f));
        Assert.Null(Unit("1"));
        // Only the one demon 1 is sold. Both 2s stay.
        Assert.Equal(2, Array.FindAll(Units(), u => u.name == "2(Clone)").Length);
    }

    [Fact]
    public void PrincessDeathClearsTheFieldAndRestartsFromStageOne()
    {
        Game.ToGame("transNum=2", "tutorialScreenNum=2", "StageLevel=5");
        PrincessFSM princess = Princess().GetComponent<PrincessFSM>();
        Assert.True(Game.WaitFor(() => princess.dead, 60f));
        Player.Wait(0.1f);
        Assert.True(Game.Shown("PrincessDeadScreen"));
        // Enemies are cleared at the princess's death and none come during the countdown.
        Assert.Equal(0, Game.Count("Enemy(Clone)"));
        Player.Wait(10f);
        Assert.Equal(0, Game.Count("Enemy(Clone)"));
        // About 10 s after death the countdown reads 290. This agrees with the checks below, where
        // the game is still at stage 5 after 299 s and back at stage 1 after 4 s more.
        Assert.Equal("290", Game.Text("DeadwaitSec"));

        Player.Press("RestartGame1Stage");
        Assert.False(Game.Shown("PrincessDeadScreen"));
        Player.Wait(3.1f);
        Assert.False(princess.dead);
        Assert.Equal(Princess().maxHp, Princess().curHp);
        Assert.Equal(1, GameManager.instance.StageLevel);
        // A restart brings the princess back at full HP, at stage 1, with one enemy.
        Assert.Equal(1, Game.Count("Enemy(Clone)"));

        // Left alone, the countdown restarts from stage 1 at 0.
        GameManager.instance.StageLevel = 5;
        Assert.True(Game.WaitFor(() => princess.dead, 120f));
        Player.Wait(299f);
        Assert.Equal(5, GameManager.instance.StageLevel);
        Player.Wait(4f);
        Assert.False(Game.Shown("PrincessDeadScreen"));
        Assert.False(princess.dead);
        Assert.Equal(1, GameManager.instance.StageLevel);
    }

    [Fact]
    public void RestartFromTheCurrentStageCostsOneDiamond()
    {
        Game.ToGame("transNum=2", "tutorialScreenNum=2", "StageLevel=5", "diacost=1");
        PrincessFSM princess = Princess().GetComponent<PrincessFSM>();
        Assert.True(Game.WaitFor(() => princess.dead, 60f));
        Player.Press("RestartGameCurStage");
        // The restart at the current stage takes the single diamond and keeps StageLevel at 5.
        Assert.Equal(0, UpgradeManager.instance.diacost);
        Player.Wait(3.1f);
        Assert.False(princess.dead);
        Assert.Equal(5, GameManager.instance.StageLevel);
        Assert.Equal(1, GameManager.instance.S_StageLevel);

        Assert.True(Game.WaitFor(() => princess.dead, 60f));
        Player.Wait(0.1f);
        // With no diamonds left the button is not interactable, and the princess stays dead.
        Assert.Equal("RestartGameCurStage is not interactable", Player.Press("RestartGameCurStage"));
        Assert.True(princess.dead);
    }
}

/// <summary>
/// Two vectors match when they are less than 0.05 apart.
/// </summary>
class Vector3Near : System.Collections.Generic.IEqualityComparer<Vector3>
{
    public bool Equals(Vector3 a, Vector3 b) { return Vector3.Distance(a, b) < 0.05f; }
    /// <summary>
    /// The constant hash puts every vector in one bucket, so only Equals decides; a tolerance
    /// cannot be hashed consistently.
    /// </summary>
    public int GetHashCode(Vector3 v) { return 0; }
}
