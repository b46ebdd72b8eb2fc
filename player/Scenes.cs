/*
 * Builds both scenes in code. Register names the two layers and hands the builders to PlayerLoop.
 * BuildAwake and BuildGame create one root object per manager component, hook buttons to its
 * public methods through Btn, set its data fields, and turn units, enemies, bosses, effects and
 * list entries into templates with PlayerLoop.MakePrefab. Fill skips any field that already holds
 * a value, so a component's fields must be assigned before Fill runs on it. For that reason the
 * game scene's Fill calls come after all of its explicit wiring.
 */
using System;
using System.Reflection;
using SampleClassLibrary;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the two scenes, "Awake" and "Game", from the project's own components with plain data and
/// blank art. Every Text, Image, Button, GameObject or Transform field a scene leaves empty gets a
/// blank placeholder named after the field; GameObject placeholders start inactive.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These layer numbers are given to the bodies of ordinary enemies and bosses, and Register
    /// attaches the names.
    /// </summary>
    public const int EnemyLayer = 8;
    public const int BossLayer = 9;

    /// <summary>
    /// The builders only run when PlayerLoop loads a scene, so this must come before the first
    /// LoadScene, as Player.Start does.
    /// </summary>
    public static void Register()
    {
        LayerMask.SetLayerName(EnemyLayer, "Enemy");
        LayerMask.SetLayerName(BossLayer, "Boss");
        PlayerLoop.RegisterScene("Awake", BuildAwake);
        PlayerLoop.RegisterScene("Game", BuildGame);
    }

    /// <summary>
    /// The active flag is applied after parenting. A parent of null leaves the object at the root.
    /// </summary>
    static GameObject Obj(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    static Text Txt(string name, Transform parent)
    {
        return Obj(name, parent).AddComponent<Text>();
    }

    // Wired as a scene's onClick does.
    static Button Btn(string name, Transform parent, UnityAction onClick)
    {
        // The listener is the method passed in, so pressing the button calls that component method
        // directly.
        Button button = Obj(name, parent).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// Looks only at public instance fields whose reference is null. Fields of value types are
    /// never null, and fields of types other than the five below stay null. For example, an empty
    /// Text field named "title" becomes a new child "title" with a Text component under the parent.
    /// </summary>
    static void Fill(Component component, Transform parent)
    {
        foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (!ReferenceEquals(field.GetValue(component), null)) continue;
            Type type = field.FieldType;
            // GameObject fields get an inactive Panel with a SpriteRenderer. Transform fields get
            // an active empty object.
            if (type == typeof(GameObject)) field.SetValue(component, Panel(field.Name, parent));
            else if (type == typeof(Transform)) field.SetValue(component, Obj(field.Name, parent).transform);
            else if (type == typeof(Text) || type == typeof(Image) || type == typeof(Button)) field.SetValue(component, Obj(field.Name, parent).AddComponent(type));
        }
    }

    static T Manager<T>(string name) where T : Component
    {
        return Obj(name, null).AddComponent<T>();
    }

    // Blank art that starts inactive.
    static GameObject Panel(string name, Transform parent)
    {
        GameObject go = Obj(name, parent, false);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    /// <summary>
    /// Builds a table with one entry for each of 40 levels, numbered from 0. For example, Table(i
    /// =&gt; 10 + 5 * i) gives 10, 15, ... up to 205 at index 39.
    /// </summary>
    static int[] Table(Func<int, int> value)
    {
        int[] table = new int[40];
        for (int i = 0; i < table.Length; i++) table[i] = value(i);
        return table;
    }

    static float[] FloatTable(Func<int, float> value)
    {
        float[] table = new float[40];
        for (int i = 0; i < table.Length; i++) table[i] = value(i);
        return table;
    }

    // An effect that removes itself after a second.
    static GameObject Effect(string name, bool withText = false)
    {
        // Effects are root objects. The value returned is the template from MakePrefab, which is
        // what the scene's fields hold.
        GameObject go = Obj(name, null);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<SelfDestroy>();
        if (withText) Txt("Text", go.transform);
        return PlayerLoop.MakePrefab(go);
    }

    static GameObject Dialogue()
    {
        GameObject go = Obj("dialogue", null);
        // A dialogue template whose TextReceive writes to its own child Text.
        go.AddComponent<TextReceive>().dialogueText = Txt("dialogueText", go.transform);
        return PlayerLoop.MakePrefab(go);
    }

    /// <summary>
    /// Sets up a body: it sets the tag and layer, then adds a sprite, a circle collider of the
    /// given radius, a rigidbody and an animator. Only when attackEvent is given does the animator
    /// get a single state event, which pairs the "Attack" state with that method name and interval.
    /// </summary>
    static void Body(GameObject go, string tag, int layer, float radius, string attackEvent, float interval)
    {
        go.tag = tag;
        go.layer = layer;
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<CircleCollider2D>().radius = radius;
        go.AddComponent<Rigidbody2D>();
        Animator animator = go.AddComponent<Animator>();
        if (attackEvent != null) animator.stateEvents = new[] { new Animator.StateEvent { state = "Attack", method = attackEvent, interval = interval } };
    }

    /// <summary>
    /// Finds the fields by name through reflection, so the component must have public fields called
    /// hpBar and HpTurnoff. If either is missing, GetField returns null and SetValue throws. The
    /// bar starts inactive, with the image as its child.
    /// </summary>
    static void HpBar(Component charactor)
    {
        GameObject bar = Obj("HpTurnoff", charactor.transform, false);
        Image hpBar = Obj("hpBar", bar.transform).AddComponent<Image>();
        FieldInfo[] fields = { charactor.GetType().GetField("hpBar"), charactor.GetType().GetField("HpTurnoff") };
        fields[0].SetValue(charactor, hpBar);
        fields[1].SetValue(charactor, bar);
    }

    /// <summary>
    /// A demon's object name, unitname and unitNum all come from its number. Of its three child
    /// markers, only SelectStar gets a sprite.
    /// </summary>
    static GameObject Demon(int unitNum, GameObject attEffect)
    {
        GameObject go = Obj(unitNum.ToString(), null);
        Body(go, "Unit", 0, 0.5f, "AttackCalculate", 1f);
        go.AddComponent<UnitAni>();
        PlayerParams param = go.AddComponent<PlayerParams>();
        param.unitname = unitNum.ToString();
        param.unitNum = unitNum;
        HpBar(param);
        UnitFSM fsm = go.AddComponent<UnitFSM>();
        fsm.UnitNum = unitNum;
        fsm.attEffect = attEffect;
        fsm.DeadEffect = Obj("DeadEffect", go.transform);
        fsm.SelectCircle = Obj("SelectCircle", go.transform);
        fsm.SelectStar = Obj("SelectStar", go.transform);
        fsm.SelectStar.AddComponent<SpriteRenderer>();
        return PlayerLoop.MakePrefab(go);
    }

    /// <summary>
    /// Enemies share the attack and death effect templates passed in, and they use the Enemy layer.
    /// </summary>
    static GameObject Enemy(string name, GameObject attEffect, GameObject deadEffect)
    {
        GameObject go = Obj(name, null);
        Body(go, "Enemy", EnemyLayer, 0.5f, "AttackCalculate", 1f);
        go.AddComponent<EnemyAni>();
        HpBar(go.AddComponent<MonsterParams>());
        EnemyFSM fsm = go.AddComponent<EnemyFSM>();
        fsm.attEffect = attEffect;
        fsm.DeadEffect = deadEffect;
        return PlayerLoop.MakePrefab(go);
    }

    /// <summary>
    /// Bosses use a larger collider of radius 1 and an attack interval of 1.5. Fill runs after the
    /// effects are set, so only the FSM's other empty fields get placeholders under the boss.
    /// </summary>
    static GameObject Boss(int level, GameObject attEffect, GameObject deadEffect)
    {
        GameObject go = Obj("Boss" + level, null);
        Body(go, "Enemy", BossLayer, 1f, "AttackCalculate", 1.5f);
        go.AddComponent<EnemyAni>();
        BossParams param = go.AddComponent<BossParams>();
        param.BossLevel = level;
        HpBar(param);
        BossFSM fsm = go.AddComponent<BossFSM>();
        fsm.attEffect = attEffect;
        fsm.DeadEffect = deadEffect;
        Fill(fsm, go.transform);
        return PlayerLoop.MakePrefab(go);
    }

    /// <summary>
    /// Event units get no attack event. Their dialogue child starts inactive, and Fill then adds
    /// placeholders for the FSM's remaining fields under the unit.
    /// </summary>
    static GameObject EventUnit(string name, int eventUnitNum, string[] script)
    {
        GameObject go = Obj(name, null);
        Body(go, "EventUnit", 0, 0.5f, null, 0f);
        EventUnitFSM fsm = go.AddComponent<EventUnitFSM>();
        fsm.EventUnitNum = eventUnitNum;
        fsm.Script = script;
        GameObject dialogueplus = Obj("dialogueplus", go.transform, false);
        dialogueplus.AddComponent<TextReceive>().dialogueText = Txt("dialogueText", dialogueplus.transform);
        fsm.dialogueplus = dialogueplus;
        Fill(fsm, go.transform);
        return PlayerLoop.MakePrefab(go);
    }

    // A collection or quest entry: thisButton is its first button.
    static GameObject ItemButton()
    {
        // Fill places every placeholder of the Item under the entry, which gives paths such as
        // "QuestScroll/3/thisButton" something to find.
        GameObject go = Obj("Item", null);
        Item item = go.AddComponent<Item>();
        Fill(item, go.transform);
        return PlayerLoop.MakePrefab(go);
    }

    /// <summary>
    /// The language panel starts inactive, and its three buttons call Loading's language methods.
    /// Fill with a null parent puts Loading's other placeholders at the root.
    /// </summary>
    static void BuildAwake()
    {
        Loading loading = Manager<Loading>("Loading");
        GameObject selection = Panel("language_Selection", null);
        Btn("transNumKor", selection.transform, loading.transNumKor);
        Btn("transNumEng", selection.transform, loading.transNumEng);
        Btn("transNumJpn", selection.transform, loading.transNumJpn);
        loading.language_Selection = selection;
        Fill(loading, null);
    }

    /// <summary>
    /// All managers are created first, so the buttons and lambdas below can refer to them. The Fill
    /// calls at the end run only after every explicit field is set.
    /// </summary>
    static void BuildGame()
    {
        GameObject camera = Obj("Main Camera", null);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraShake>();
        Obj("BGMain", null).tag = "MainBG";

        TextManager textManager = Manager<TextManager>("TextManager");
        AutoUpgrade autoUpgrade = Manager<AutoUpgrade>("AutoUpgrade");
        // Intervals in seconds for the four automatic features: summon 10, recovery 20, mix 15 and
        // sell 10.
        autoUpgrade.AutoSummonSec = 10;
        autoUpgrade.AutoRecoverySec = 20;
        autoUpgrade.AutoMixSec = 15;
        autoUpgrade.AutoSellSec = 10;
        ADManager adManager = Manager<ADManager>("ADManager");
        GameManager gameManager = Manager<GameManager>("GameManager");
        UIControl ui = Manager<UIControl>("UIControl");
        UnitCreate unitCreate = Manager<UnitCreate>("UnitCreate");
        EnemyCreate enemyCreate = Manager<EnemyCreate>("EnemyCreate");
        UpgradeManager upgrade = Manager<UpgradeManager>("UpgradeManager");
        CollectionUp collection = Manager<CollectionUp>("CollectionUp");
        QuestManager quest = Manager<QuestManager>("QuestManager");
        EventUnitManager eventUnits = Manager<EventUnitManager>("EventUnitManager");
        BossManager boss = Manager<BossManager>("BossManager");
        boss.transform.position = new Vector3(0f, 1f, 0f);
        SoundManager sound = Manager<SoundManager>("SoundManager");
        Manager<DragAndDrop>("DragAndDrop");

        GameObject attEffect = Effect("attEffect");
        GameObject deadEffect = Effect("DeadEffect");
        GameObject plusGolds = Effect("plusGolds", true);
        GameObject dialogue = Dialogue();

        // The field, where the scripts switch between the main and the boss screens.
        Transform mainUI = Obj("MainGameUI", null).transform;
        // The main field starts active and the boss field inactive.
        Transform bossUI = Obj("BossGameUI", null, false).transform;
        boss.MainGameUI = mainUI.gameObject;
        boss.BossGameUI = bossUI.gameObject;

        // Units and enemies.
        unitCreate.Unit = new GameObject[10];
        // Unit[i] holds the demon numbered i + 1, so Unit[0] is demon "1".
        for (int i = 0; i < 10; i++) unitCreate.Unit[i] = Demon(i + 1, attEffect);
        GameObject princess = Obj("Princess", null);
        // The princess has a slightly larger collider and no attack event. Her unitname is "0",
        // which keeps her apart from demons 1 to 10.
        Body(princess, "Princess", 0, 0.6f, null, 0f);
        princess.AddComponent<UnitAni>();
        PlayerParams princessParams = princess.AddComponent<PlayerParams>();
        princessParams.unitname = "0";
        HpBar(princessParams);
        PrincessFSM princessFSM = princess.AddComponent<PrincessFSM>();
        princessFSM.attEffect = attEffect;
        princessFSM.DeadEffect = Obj("DeadEffect", princess.transform);
        // The princess stands at y -4.5, and new units appear at y -2.5.
        unitCreate.princessUnit = PlayerLoop.MakePrefab(princess);
        unitCreate.princessUnitPos = Obj("princessUnitPos", null).transform;
        unitCreate.princessUnitPos.position = new Vector3(0f, -4.5f, 0f);
        unitCreate.UnitSummonPos = Obj("UnitSummonPos", null).transform;
        unitCreate.UnitSummonPos.position = new Vector3(0f, -2.5f, 0f);

        enemyCreate.enemy = new[] { Enemy("Enemy", attEffect, deadEffect) };
        enemyCreate.fastEnemy = new[] { Enemy("FastEnemy", attEffect, deadEffect) };
        enemyCreate.spawnTransform = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            enemyCreate.spawnTransform[i] = Obj("spawnTransform" + i, null).transform;
            // Spawn points sit at x -2, 0 and 2, all at y 4.
            enemyCreate.spawnTransform[i].position = new Vector3(-2f + 2f * i, 4f, 0f);
        }
        enemyCreate.sponSpeed = 1f;
        // An inactive panel under the main field. The text for the 8x speed bonus is later placed
        // inside it.
        enemyCreate.speedBonusTime = Panel("speedBonusTime", mainUI);

        // Mana, summon and upgrade tables.
        unitCreate.MPLevelList = Table(i => i + 1);
        unitCreate.RecoveryLevelList = Table(i => i + 1);
        unitCreate.RecoveryList = Table(i => 10 + 5 * i);
        unitCreate.maxMpList = FloatTable(i => 100 + 20 * i);
        unitCreate.summonMpList = FloatTable(i => 20 + 2 * i);
        unitCreate.recoveryMpList = new float[] { 50f };
        unitCreate.coolTime = FloatTable(i => 10 + i);
        unitCreate.costLevel = 10;
        unitCreate.mixcostLevel = 5;
        unitCreate.RecoveryEffect = Effect("RecoveryEffect");
        unitCreate.MeteorEffect = Effect("MeteorEffect");
        unitCreate.summonEffect = Effect("summonEffect");
        unitCreate.summonDeadEffect = Effect("summonDeadEffect");
        unitCreate.plusGolds = plusGolds;
        unitCreate.plusDia = Effect("plusDia", true);
        unitCreate.dialogue = dialogue;
        upgrade.costLevel = 10;
        upgrade.DiaUpAni = Effect("DiaUpAni", true);

        // Field buttons.
        unitCreate.unitCreateButton = Btn("RandomUnitCreate", mainUI, unitCreate.RandomUnitCreate);
        // The automatic summon button calls the same method as the manual one.
        unitCreate.autounitCreateButton = Btn("autounitCreateButton", mainUI, unitCreate.RandomUnitCreate);
        unitCreate.RecoveryButton = Btn("RecoverySkill", mainUI, unitCreate.RecoverySkill);
        unitCreate.MeteorEffectButton = Btn("MeteorSkill", mainUI, unitCreate.MeteorSkill);
        unitCreate.AutounitSellButton = Btn("UnitAutoSellinit", mainUI, unitCreate.UnitAutoSellinit);
        Btn("AutoSummonOnOff", mainUI, autoUpgrade.AutoSummonOnOff);
        Btn("AutoRecoveryOnOff", mainUI, autoUpgrade.AutoRecoveryOnOff);
        Btn("AutoMixOnOff", mainUI, autoUpgrade.AutoMixOnOff);
        Btn("AutoSellOnOff", mainUI, autoUpgrade.AutoSellOnOff);
        Btn("Speed1x", mainUI, enemyCreate.Speed1x);
        Btn("Speed2x", mainUI, enemyCreate.Speed2x);
        Btn("Speed4x", mainUI, enemyCreate.Speed4x);
        eventUnits.Speed8XButton = Btn("Speed8x", mainUI, enemyCreate.Speed8x);
        eventUnits.Speed16XButton = Btn("Speed16x", mainUI, enemyCreate.Speed16x);
        Btn("ShopOpen", mainUI, ui.ShopOpen);
        Btn("CollOpen", mainUI, ui.CollOpen);
        Btn("QuestOpen", mainUI, ui.QuestOpen);
        Btn("CashShopOpen", mainUI, ui.CashShopOpen);
        Btn("PauseGame", mainUI, ui.PauseGame);
        Btn("BossScreenOpen", mainUI, ui.BossScreenOpen);
        Btn("UnitSellOpen", mainUI, ui.UnitSellOpen);
        ui.StageStopIcon = Btn("StageStopScreenOpen", mainUI, ui.StageStopScreenOpen);
        // The stage stop icon gets an Image as well as its Button.
        ui.StageStopIcon.gameObject.AddComponent<Image>();
        ui.ReviewScreenIcon = Btn("ReviewScreenOpen", mainUI, ui.ReviewScreenOpen).gameObject;

        // Screens, each with its buttons.
        GameObject shop = Panel("ShopScreen", mainUI);
        ui.ShopScreen = shop;
        unitCreate.MPLevelbtn = Btn("MpLevelUP", shop.transform, unitCreate.MpLevelUP);
        unitCreate.MPCoolLevelbtn = Btn("MpCoolLevelUP", shop.transform, unitCreate.MpCoolLevelUP);
        unitCreate.RecoveryLevelbtn = Btn("RecoveryLevelUP", shop.transform, unitCreate.RecoveryLevelUP);
        upgrade.princessHPLevelbtn = Btn("PrincessHPUp", shop.transform, upgrade.PrincessHPUp);
        upgrade.unitSummonLevelbtn = Btn("UnitSummonLevelUp", shop.transform, upgrade.UnitSummonLevelUp);
        Btn("ShopClose", shop.transform, ui.ShopClose);
        // Runs after the two shop buttons are assigned, so only the upgrade manager's other empty
        // fields get placeholders under the main field.
        Fill(upgrade, mainUI);

        GameObject coll = Panel("CollScreen", mainUI);
        ui.CollScreen = coll;
        Btn("CollClose", coll.transform, ui.CollClose);
        // The scroll is a root object rather than a child of the screen.
        collection.scroll = Obj("CollectionScroll", null);
        collection.button = ItemButton();
        collection.List = new CollectionUp.CollectionUpList[10];
        for (int i = 0; i < 10; i++)
        {
            // Entries are named "1" to "10", the same numbers the demon templates use.
            collection.List[i] = new CollectionUp.CollectionUpList { unitname = (i + 1).ToString(), unitnameScript = "Demon " + (i + 1), unitDescription = "Demon number " + (i + 1) };
        }

        GameObject questScreen = Panel("QuestScreen", mainUI);
        ui.QuestScreen = questScreen;
        Btn("QuestClose", questScreen.transform, ui.QuestClose);
        quest.scroll = Obj("QuestScroll", null);
        quest.button = ItemButton();
        quest.CostPlus = "+";
        // Three parallel arrays sized by questNames. A shorter counts or costs array would throw
        // inside the loop. For example, entry 7, "Play seconds", has count 600 and cost 10.
        string[] questNames = { "Mix demons", "Kill enemies", "Upgrade", "Buy collection levels", "Clear waves", "Lose the princess", "Play seconds", "Watch ads", "Open mimic chests" };
        int[] questCounts = { 10, 100, 5, 3, 10, 1, 600, 1, 1 };
        int[] questCosts = { 10, 10, 10, 10, 10, 5, 10, 5, 5 };
        quest.List = new QuestManager.QuestManagerList[questNames.Length];
        for (int i = 0; i < questNames.Length; i++)
        {
            quest.List[i] = new QuestManager.QuestManagerList { unitname = (i + 1).ToString(), unitnameScript = questNames[i], QuestDescription = questNames[i], count = questCounts[i], cost = questCosts[i] };
        }

        GameObject cash = Panel("CashShopScreen", mainUI);
        ui.CashShopScreen = cash;
        // Cash products go through Store.Purchase, which calls the grant only when paid is set.
        // The ad and exchange buttons below call the event manager directly.
        eventUnits.OnchanceButton = Btn("OneChancePurchasing", cash.transform, () => Store.Purchase("OneChancePurchasing", eventUnits.OneChancePurchasing));
        Btn("Dia110", cash.transform, () => Store.Purchase("Dia110", eventUnits.Dia110));
        Btn("Dia1000", cash.transform, () => Store.Purchase("Dia1000", eventUnits.Dia1000));
        Btn("Dia4000", cash.transform, () => Store.Purchase("Dia4000", eventUnits.Dia4000));
        eventUnits.goldBonusButton = Btn("AdEventgoldBonusNumButton", cash.transform, eventUnits.AdEventgoldBonusNumButton);
        eventUnits.SummonBonusTimeButton = Btn("AdEventSummonBonusNumButton", cash.transform, eventUnits.AdEventSummonBonusNumButton);
        eventUnits.DiaGoldbtn = Btn("Dia100ToGold", cash.transform, eventUnits.Dia100ToGold);
        Btn("CashShopClose", cash.transform, ui.CashShopClose);
        eventUnits.EventUnitSummonTime = 60;
        eventUnits.aDSummonBonusTime = 60;
        eventUnits.nomalSummonBonusTime = 30;
        eventUnits.aDdiaBonus = 30;
        eventUnits.nomaldiaBonus = 10;
        // MimicChest is event unit 1 with no lines, and GoldDemon is event unit 3 with three
        // lines.
        eventUnits.eventUnits = new[]
        {
            EventUnit("MimicChest", 1, new string[0]),
            EventUnit("GoldDemon", 3, new[] { "Gold for you!", "Catch me!", "Shiny!" })
        };
        GameObject chest = Panel("chestScreen", mainUI);
        eventUnits.chestScreen = chest;
        Btn("nomalEventDiaBonusButton", chest.transform, eventUnits.nomalEventDiaBonusButton);
        Btn("AdEventDiaBonusNumButton", chest.transform, eventUnits.AdEventDiaBonusNumButton);
        eventUnits.helldonText = Panel("helldonText", mainUI);
        eventUnits.SummonBonusTimeIcon = Panel("SummonBonusTimeIcon", mainUI);
        eventUnits.SummonBonusTimeText = Txt("SummonBonusTimeText", eventUnits.SummonBonusTimeIcon.transform);
        eventUnits.Speed8XTimeINGameText = Txt("Speed8XTimeINGameText", enemyCreate.speedBonusTime.transform);
        eventUnits.aDchestBonusTimeText = Txt("aDchestBonusTimeText", chest.transform);
        eventUnits.nomalchestBonusTimeText = Txt("nomalchestBonusTimeText", chest.transform);
        // Placeholders for the event manager's remaining empty fields go under the cash shop
        // screen.
        Fill(eventUnits, cash.transform);

        GameObject sell = Panel("UnitSellScreen", mainUI);
        ui.UnitSellScreen = sell;
        Btn("UnitSellRecheck", sell.transform, unitCreate.UnitSellRecheck);
        Btn("UnitProtect", sell.transform, unitCreate.UnitProtect);
        Btn("UnitUnProtect", sell.transform, unitCreate.UnitUnProtect);
        Btn("UnitSellClose", sell.transform, ui.UnitSellClose);
        unitCreate.UnitSellGoldText = Txt("UnitSellGoldText", sell.transform);
        unitCreate.sellinfo = Panel("sellinfo", sell.transform);
        // UnitSell sits inside the inactive sellinfo panel, so Press reports it as inactive until
        // something turns sellinfo on.
        Btn("UnitSell", unitCreate.sellinfo.transform, unitCreate.UnitSell);

        GameObject newUnit = Panel("NewUnitScreen", mainUI);
        ui.NewUnitScreen = newUnit;
        unitCreate.newUnitScreen = newUnit;
        Btn("NewUnitClose", newUnit.transform, ui.NewUnitClose);
        unitCreate.newUnitName = Txt("newUnitName", newUnit.transform);
        unitCreate.DianewUnitText = Txt("DianewUnitText", newUnit.transform);

        GameObject dead = Panel("PrincessDeadScreen", null);
        ui.PrincessDeadScreen = dead;
        // Both restart buttons call the restart first and close the screen second.
        Btn("RestartGame1Stage", dead.transform, () => { ui.RestartGame1Stage(); ui.PrincessDeadScreenClose(); });
        ui.RestartGameCurStageButton = Btn("RestartGameCurStage", dead.transform, () => { ui.RestartGameCurStage(); ui.PrincessDeadScreenClose(); });
        ui.DeadwaitSec = Txt("DeadwaitSec", dead.transform);

        GameObject tutorial = Panel("tutorialScreen", null);
        ui.tutorialScreen = tutorial;
        Btn("tutorialScreenClose", tutorial.transform, ui.tutorialScreenClose);

        GameObject review = Panel("ReviewScreen", null);
        ui.ReviewScreen = review;
        Btn("ReviewGo", review.transform, ui.ReviewGo);
        Btn("ReviewScreenClose", review.transform, ui.ReviewScreenClose);

        GameObject pause = Panel("pauseMenu", null);
        ui.pauseMenu = pause;
        Btn("ResumeGame", pause.transform, ui.ResumeGame);
        Btn("tutorialScreenOpen", pause.transform, ui.tutorialScreenOpen);
        Btn("volumecontrolMute", pause.transform, sound.volumecontrolMute);
        sound.SoundOnOff = Txt("SoundOnOff", pause.transform);
        // Resumes the game before opening the Awake scene.
        Btn("OpenAwake", pause.transform, () => { ui.ResumeGame(); ui.OpenAwake(); });
        Btn("OnSaveCloud", pause.transform, ui.OnSaveCloud);
        Btn("OpenSavedGame", pause.transform, ui.OpenSavedGame);

        GameObject quit = Panel("Quit", null);
        ui.Quit = quit;
        Btn("QuitGame", quit.transform, ui.QuitGame);
        Btn("QuitCancel", quit.transform, ui.QuitCancel);

        GameObject stageStop = Panel("StageStopScreen", mainUI);
        ui.StageStopScreen = stageStop;
        Btn("StageStop", stageStop.transform, ui.StageStop);
        Btn("StageReplay", stageStop.transform, ui.StageReplay);
        Btn("StageStopScreenClose", stageStop.transform, ui.StageStopScreenClose);

        // Bosses.
        GameObject bossScreen = Panel("BossScreen", mainUI);
        ui.BossScreen = bossScreen;
        boss.Boss01Button = Btn("Boss01Event", bossScreen.transform, boss.Boss01Event);
        boss.Boss02Button = Btn("Boss02Event", bossScreen.transform, boss.Boss02Event);
        boss.Boss03Button = Btn("Boss03Event", bossScreen.transform, boss.Boss03Event);
        boss.Boss04Button = Btn("Boss04Event", bossScreen.transform, boss.Boss04Event);
        boss.Boss05Button = Btn("Boss05Event", bossScreen.transform, boss.Boss05Event);
        Btn("BossScreenClose", bossScreen.transform, ui.BossScreenClose);
        for (int i = 1; i <= 5; i++)
        {
            // Reflection sets Boss01Text through Boss05Text. If BossManager lacks one of these
            // fields, GetField returns null and SetValue throws.
            typeof(BossManager).GetField("Boss0" + i + "Text").SetValue(boss, Txt("Boss0" + i + "Text", bossScreen.transform));
        }
        boss.Boss01Dia = 100;
        boss.Boss02Dia = 200;
        boss.Boss03Dia = 300;
        boss.Boss04Dia = 400;
        boss.Boss05Dia = 500;
        boss.BossUnits = new GameObject[5];
        // BossUnits[i] is the boss of level i + 1.
        for (int i = 0; i < 5; i++) boss.BossUnits[i] = Boss(i + 1, attEffect, deadEffect);
        boss.BossPos = Obj("BossPos", null).transform;
        boss.BossPos.position = new Vector3(0f, 3f, 0f);
        // Btn creates active objects, so both script buttons are turned off right after they are
        // made.
        boss.Script_b_Button = Btn("BossScriptEvent_b", null, boss.BossScriptEvent_b).gameObject;
        boss.Script_b_Button.SetActive(false);
        boss.Script_a_Button = Btn("BossScriptEvent_a", null, boss.BossScriptEvent_a).gameObject;
        boss.Script_a_Button.SetActive(false);
        // The princess and demon-king lines come in pairs of equal length: 4 and 4 here, 7 and 7
        // in the second pair.
        boss.PrincessTextScript = new[] { "Who goes there?", "null", "Then I will fight you!", "null" };
        boss.DemonkingTextScript = new[] { "null", "I am the boss of this land.", "Come on, little princess.", "null" };
        boss.Princess02TextScript = new[] { "I won!", "null", "Thank you.", "null", "See you again.", "Bye!", "null" };
        boss.Demonking02TextScript = new[] { "null", "Well fought.", "null", "Take this gift.", "null", "null", "null" };
        boss.BossTutorialScreen = Panel("BossTutorialScreen", null);
        Btn("BossTutorialScreenClose", boss.BossTutorialScreen.transform, boss.BossTutorialScreenClose);
        boss.BossResultScreen = Panel("BossResultScreen", bossUI);
        Btn("BossDiaGift", boss.BossResultScreen.transform, boss.BossDiaGift);
        boss.BossResultDiaText = Txt("BossResultDiaText", boss.BossResultScreen.transform);
        Btn("BossOut", bossUI, boss.BossOut);
        // One press calls the meteor animation and then the attack calculation.
        Btn("MeteorSoloAni", bossUI, () => { unitCreate.MeteorSoloAni(); unitCreate.MeteorSoloAttackCalculate(); });

        sound.bgmSound = Obj("bgmSound", null).AddComponent<AudioSource>();

        // The final Fill calls give any field still empty a placeholder. Fields that the code
        // above already set are left as they are.
        Fill(ui, mainUI);
        Fill(unitCreate, mainUI);
        Fill(gameManager, mainUI);
        Fill(enemyCreate, mainUI);
        Fill(boss, null);
        Fill(textManager, null);
        Fill(adManager, null);
    }
}
