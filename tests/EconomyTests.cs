/*
 * Checks the shop, collection, quest, event unit, ad and purchase flows by pressing their buttons
 * in the running game, then reading gold, diamonds and quest counts from the UpgradeManager and
 * QuestManager singletons and from PlayerPrefs. The constructor and Dispose both set the next ad
 * to finish and store payments to fail, so each test begins with the same fake ad and store
 * whatever the last test changed. Quest(index) reads one quest's curcount, with 7 rising on ad
 * bonuses and 8 on paid chests.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// Upgrades, collection, quests, event units, ad bonuses, purchases, diamonds to gold and spawn speed.
public class EconomyTests : IDisposable
{
    public EconomyTests()
    {
        Advertisement.nextResult = ShowResult.Finished;
        Store.SetPaidForTest(false);
    }

    public void Dispose()
    {
        Advertisement.nextResult = ShowResult.Finished;
        Store.SetPaidForTest(false);
    }

    static int Gold() { return UpgradeManager.instance.goldcost; }

    static int Dia() { return UpgradeManager.instance.diacost; }

    static int Quest(int index) { return QuestManager.instance.List[index].curcount; }

    // Picks the event unit up and drops it where it stands.
    static void Drop(GameObject unit)
    {
        Vector3 at = unit.transform.position;
        Player.Drag(at.x, at.y, at.x, at.y);
    }

    /// <summary>
    /// Polls up to 600 seconds for the unit's clone; the lambda stores each lookup in found, so the
    /// object the last check saw is the one returned.
    /// </summary>
    static GameObject WaitForEventUnit(string name)
    {
        GameObject found = null;
        Assert.True(Game.WaitFor(() => (found = Game.Find(name + "(Clone)")) != null, 600f));
        return found;
    }

    [Fact]
    public void UpgradesTakeTheirPriceRaiseTheLevelAndAreSaved()
    {
        // The new-item marker on the shop button clears when the shop opens and shows again a tick
        // later.
        Game.ToGame("transNum=2", "tutorialScreenNum=2", "goldcost=1000", "diacost=10");
        Assert.True(Game.Shown("ShopScreenNew"));
        Player.Press("ShopOpen");
        Assert.False(Game.Shown("ShopScreenNew"));

        // Each first upgrade takes its own price: 10 gold for MP, 20 for MP cooldown, 10 each for
        // recovery and princess HP, and 1 diamond for summon, giving 990, 970, 960, 950 and 9.
        Player.Press("MpLevelUP");
        Assert.Equal(990, Gold());
        Assert.Equal(1, PlayerPrefs.GetInt("MPLevel"));
        Assert.Equal("2", Game.Text("MPLevelText"));
        Player.Wait(0.1f);
        Assert.True(Game.Shown("ShopScreenNew"));
        Player.Press("MpCoolLevelUP");
        Assert.Equal(970, Gold());
        Assert.Equal(1, PlayerPrefs.GetInt("MPCoolLevel"));
        Player.Press("RecoveryLevelUP");
        Assert.Equal(960, Gold());
        Assert.Equal(1, PlayerPrefs.GetInt("RecoveryLevel"));
        Player.Press("PrincessHPUp");
        Assert.Equal(950, Gold());
        Assert.Equal(1, PlayerPrefs.GetInt("princessUpLevel"));
        Assert.Equal(800, GameObject.FindWithTag("Princess").GetComponent<PlayerParams>().maxHp);
        Assert.Equal("800", Game.Text("PrinHPText"));
        Player.Press("UnitSummonLevelUp");
        Assert.Equal(9, Dia());
        Assert.Equal(1, PlayerPrefs.GetInt("SummonLevel"));

        // A tick later the upgrades show as 120 max MP and 75 recovery, and quest 2 has counted
        // all five.
        Player.Wait(0.1f);
        Assert.Equal(120f, UnitCreate.instance.maxMp);
        Assert.Equal("75", Game.Text("PrinHPRe"));
        Assert.Equal(5, Quest(2));
    }

    [Fact]
    public void UpgradesAreRefusedWhenNotAffordable()
    {
        Game.ToGame("transNum=2", "tutorialScreenNum=2", "goldcost=9", "MPLevel=1");
        Player.Press("ShopOpen");
        // With 9 gold both buttons refuse the click, and calling the handlers directly also
        // changes nothing, so the methods check the price themselves.
        Assert.Equal("MpLevelUP is not interactable", Player.Press("MpLevelUP"));
        Assert.Equal("UnitSummonLevelUp is not interactable", Player.Press("UnitSummonLevelUp"));
        UnitCreate.instance.MpLevelUP();
        UpgradeManager.instance.UnitSummonLevelUp();
        Assert.Equal(9, Gold());
        Assert.Equal(1, PlayerPrefs.GetInt("MPLevel"));
        Assert.Equal(0, UpgradeManager.instance.SummonLevel);
    }

    [Fact]
    public void CollectionLevelsRaiseThePlacedDemonsAndLockHigherEntries()
    {
        // The demons placed at collection level 1 start with 84 max HP.
        Game.ToGame("transNum=2", "tutorialScreenNum=2", "goldcost=1000", "saveNewUnitNum=1", "curcount=2", "data0=2", "data1=2");
        PlayerParams demon = GameObject.FindGameObjectsWithTag("Unit")[0].GetComponent<PlayerParams>();
        Assert.Equal(84, demon.maxHp);
        Player.Press("CollOpen");
        Assert.Equal("60", Game.Text("CollectionScroll/1/cost"));
        // Entry 1 costs 60 gold (1000 to 940), saves level 2 under CollCount2, lifts the placed
        // demon to 92 HP and 8 pluscost, and counts once for quest 3.
        Assert.Equal("pressed CollectionScroll/1/thisButton", Player.Press("CollectionScroll/1/thisButton"));
        Assert.Equal(940, Gold());
        Assert.Equal(2, PlayerPrefs.GetInt("CollCount2"));
        Assert.Equal("2", Game.Text("CollectionScroll/1/levelCount"));
        Assert.Equal(92, demon.maxHp);
        Assert.Equal(8, demon.pluscost);
        Assert.Equal(1, Quest(3));

        // Entry 2 lies past saveNewUnitNum=1, so its icon is blacked out and its button refused.
        Assert.Equal(0f, Game.Find("CollectionScroll/2/icon").GetComponent<Image>().color.r);
        Assert.Equal("CollectionScroll/2/thisButton is not interactable", Player.Press("CollectionScroll/2/thisButton"));
    }

    [Fact]
    public void QuestsCountAndPayTheirDiamonds()
    {
        // QuestCount1=10 makes quest 0 claimable; four seconds of play already count 4 for
        // QuestCount7 and 1 for QuestCount5.
        Game.ToGame("transNum=2", "tutorialScreenNum=2", "QuestCount1=10");
        Player.Wait(4f);
        Assert.Equal(4, PlayerPrefs.GetInt("QuestCount7"));
        Assert.Equal(1, PlayerPrefs.GetInt("QuestCount5"));
        Assert.True(Game.Shown("QuestScreenNew"));
        Assert.True(Game.Enabled("QuestScroll/0/thisButton"));
        Assert.False(Game.Enabled("QuestScroll/1/thisButton"));

        Player.Press("QuestOpen");
        Player.Press("QuestScroll/0/thisButton");
        // Claiming pays 10 diamonds and spends the 10 saved counts.
        Assert.Equal(10, Dia());
        Assert.Equal(0, PlayerPrefs.GetInt("QuestCount1"));
        // A second press right after is refused at the moment of the click.
        Assert.Equal("QuestScroll/0/thisButton is not interactable", Player.Press("QuestScroll/0/thisButton"));
        Assert.Equal(10, Dia());
    }

    [Fact]
    public void QuestProgressStopsAtThreeClaims()
    {
        // 45 saved counts show as 30; three claims at 10 diamonds each pay 30, then the button is
        // refused.
        Game.ToGame("transNum=2", "tutorialScreenNum=2", "QuestCount1=45");
        Assert.Equal(30, Quest(0));
        for (int i = 0; i < 3; i++)
        {
            Player.Press("QuestScroll/0/thisButton");
            Player.Wait(0.1f);
        }
        Assert.Equal(30, Dia());
        Assert.Equal("QuestScroll/0/thisButton is not interactable", Player.Press("QuestScroll/0/thisButton"));
    }

    [Fact]
    public void EventUnitsPayWhenDropped()
    {
        Game.ToGame(Game.Defended);
        GameObject chest = WaitForEventUnit("MimicChest");
        Drop(chest);
        Assert.True(Game.Shown("chestScreen"));
        // The chest counts once, when it pays and goes, however often it is dropped.
        Drop(chest);
        Assert.Equal(0, Quest(8));
        // The plain bonus pays 10 diamonds; the ad bonus below pays 30 and also counts as a
        // watched ad for quest 7.
        Player.Press("nomalEventDiaBonusButton");
        Assert.Equal(10, Dia());
        Assert.Equal(1, Quest(8));
        Assert.True(chest == null);

        chest = WaitForEventUnit("MimicChest");
        Drop(chest);
        Player.Press("AdEventDiaBonusNumButton");
        Assert.Equal(10 + 30, Dia());
        Assert.Equal(1, Quest(7));
        Assert.Equal(2, Quest(8));
        Assert.True(chest == null);

        // With saveNewUnitNum raised to 4 the gold demon can appear among the event units.
        UnitCreate.instance.saveNewUnitNum = 4;
        GameObject goldDemon = WaitForEventUnit("GoldDemon");
        Assert.True(Game.Shown("helldonText"));
        Player.Wait(0.3f);
        Assert.Contains(Game.Text("GoldDemon(Clone)/dialogueplus/dialogueText"), new[] { "Gold for you!", "Catch me!", "Shiny!" });
        int gold = Gold();
        Drop(goldDemon);
        // Dropping the gold demon pays 160 gold, and it leaves by itself within 17 seconds.
        Assert.Equal(gold + 160, Gold());
        Player.Wait(17f);
        Assert.True(goldDemon == null);
    }

    [Fact]
    public void AdBonusesPayAfterTheAdAndWaitBeforeTheNext()
    {
        Game.ToGame("transNum=2", "tutorialScreenNum=2");
        Player.Wait(3.1f);
        Player.Press("CashShopOpen");
        Player.Press("AdEventgoldBonusNumButton");
        // The gold ad pays 720; a second later the timers read 299 and 304, so the two waits start
        // at 300 and 305 seconds.
        Assert.Equal(720, Gold());
        Assert.Equal(1, Quest(7));
        Player.Press("AdEventSummonBonusNumButton");
        Assert.Equal(2, Quest(7));
        Player.Wait(1f);
        Assert.True(UnitCreate.instance.bonusTime);
        Assert.Equal("299 s left", Game.Text("goldBonusTimeText"));
        Assert.Equal("304 s left", Game.Text("ADSummonBonusTimeText"));

        // Across a relaunch the waits are kept, and each button stays off until its remaining time
        // passes.
        Game.Relaunch();
        Player.Wait(3.1f);
        Player.Press("CashShopOpen");
        Assert.False(Game.Enabled("AdEventgoldBonusNumButton"));
        Assert.True(Game.WaitFor(() => Game.Enabled("AdEventgoldBonusNumButton"), 300f));
        Assert.Equal("Ready again!", Game.Text("goldBonusTimeText"));
        Assert.False(Game.Enabled("AdEventSummonBonusNumButton"));
        Assert.True(Game.WaitFor(() => Game.Enabled("AdEventSummonBonusNumButton"), 6f));
    }

    [Fact]
    public void ASkippedAdPaysNothing()
    {
        Game.ToGame("transNum=2", "tutorialScreenNum=2");
        Advertisement.nextResult = ShowResult.Skipped;
        Player.Press("CashShopOpen");
        Player.Press("AdEventgoldBonusNumButton");
        Player.Press("AdEventSummonBonusNumButton");
        Assert.Equal(0, Gold());
        Assert.False(UnitCreate.instance.bonusTime);
        Assert.Equal(0, Quest(7));
    }

    [Fact]
    public void PurchasesAreGrantedOnlyWhenPaid()
    {
        Game.ToGame("transNum=2", "tutorialScreenNum=2");
        Player.Wait(3.1f);
        Player.Press("CashShopOpen");
        foreach (string product in new[] { "OneChancePurchasing", "Dia110", "Dia1000", "Dia4000" }) Player.Press(product);
        // While payments fail, no product grants anything: diamonds stay 0 and slots 14.
        Assert.Equal(0, Dia());
        Assert.Equal(14, UnitCreate.instance.slotCount);

        Store.SetPaidForTest(true);
        // Once paid, the one-time pack gives 100 diamonds, 4 slots and the ad skip, then locks;
        // adding 110, 2 × 1000 and 2 × 4000 gives 210, 2210 and 10210, with two slots per pair.
        Player.Press("OneChancePurchasing");
        Assert.Equal(100, Dia());
        Assert.Equal(18, UnitCreate.instance.slotCount);
        Assert.True(EventUnitManager.instance.AdSkip);
        Player.Wait(0.1f);
        Assert.Equal("OneChancePurchasing is not interactable", Player.Press("OneChancePurchasing"));
        Player.Press("Dia110");
        Assert.Equal(210, Dia());
        Player.Press("Dia1000");
        Player.Press("Dia1000");
        Assert.Equal(2210, Dia());
        Assert.Equal(20, UnitCreate.instance.slotCount);
        Player.Press("Dia4000");
        Player.Press("Dia4000");
        Assert.Equal(10210, Dia());
        Assert.Equal(22, UnitCreate.instance.slotCount);

        // With the ad skip the bonus comes at once, with no ad.
        int shown = Advertisement.shown;
        Player.Press("AdEventgoldBonusNumButton");
        Assert.Equal(720, Gold());
        Assert.Equal(shown, Advertisement.shown);

        // After a relaunch the pack stays locked and the 22 slots are kept.
        Game.Relaunch();
        Player.Wait(3.1f);
        Player.Press("CashShopOpen");
        Assert.False(Game.Enabled("OneChancePurchasing"));
        Assert.Equal(22, UnitCreate.instance.slotCount);
    }

    [Fact]
    public void HundredDiamondsBuyGold()
    {
        // With these counts the trade is worth 600 gold; it spends all 100 diamonds and is then
        // refused.
        Game.ToGame("transNum=2", "tutorialScreenNum=2", "diacost=100", "saveNewUnitNum=3", "diaTogoldCount=2");
        Player.Press("CashShopOpen");
        Assert.Equal("600", Game.Text("DiaGoldbtnText"));
        Player.Press("Dia100ToGold");
        Assert.Equal(600, Gold());
        Assert.Equal(0, Dia());
        Player.Wait(0.1f);
        Assert.Equal("Dia100ToGold is not interactable", Player.Press("Dia100ToGold"));
    }

    [Fact]
    public void SpawnSpeedBoostsCostDiamondsAndEndAfter301Seconds()
    {
        Game.ToGame("transNum=2", "tutorialScreenNum=2", "diacost=30");
        // Speed2x sets the spawn factor to 0.5 and Speed8x to 0.125; together they spend 10 of the
        // 30 diamonds.
        Player.Press("Speed2x");
        Assert.Equal(0.5f, EnemyCreate.instance.sponSpeed);
        Player.Press("Speed8x");
        Assert.Equal(0.125f, EnemyCreate.instance.sponSpeed);
        Assert.Equal(20, Dia());
        Assert.True(Game.Shown("speedBonusTime"));
        Assert.Equal("8x", Game.Text("speedText"));
        Player.Wait(1f);
        Assert.Equal("300", Game.Text("Speed8XTimeINGameText"));
        Assert.False(Game.Enabled("Speed16x"));

        // After 1 + 299 seconds the factor still holds; 1.1 seconds more passes the 301st second,
        // resets it to 1 and hides the timer, and Speed16x then takes the last 20 diamonds.
        Player.Wait(299f);
        Assert.Equal(0.125f, EnemyCreate.instance.sponSpeed);
        Player.Wait(1.1f);
        Assert.Equal(1f, EnemyCreate.instance.sponSpeed);
        Assert.False(Game.Shown("speedBonusTime"));
        Player.Press("Speed16x");
        Assert.Equal(0, Dia());
        Player.Wait(0.1f);
        Assert.Equal("Speed8x is not interactable", Player.Press("Speed8x"));
    }
}
