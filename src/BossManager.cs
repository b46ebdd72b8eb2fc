/*
 * A singleton runs five boss encounters, each with a button, a cooldown stored in PlayerPrefs, a
 * diamond reward and an entry in BossUnits. BossButtonActive unlocks buttons by StageLevel when no
 * cooldown is running. A BossNNEvent starts that boss's cooldown, pauses the stage and spawning,
 * and opens the intro dialogue, which BossScriptEvent_b advances one line per call until
 * BossLoading switches to the boss scene and BossSummon spawns the boss. BossFSM calls BossDead
 * when the boss dies, and BossDiaGift pays out and runs the outro dialogue through
 * BossScriptEvent_a into BossEndLoading and BossEndRestart. BossOut goes straight to the return.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; any later BossManager leaves it unchanged.
    /// </summary>
    public static BossManager instance;

    public Button Boss01Button;
    public Button Boss02Button;
    public Button Boss03Button;
    public Button Boss04Button;
    public Button Boss05Button;

    /// <summary>
    /// True while that boss's cooldown coroutine is counting down. While it is true,
    /// BossButtonActive will not enable the button.
    /// </summary>
    private bool Boss01TimeRemaingCheck;
    private bool Boss02TimeRemaingCheck;
    private bool Boss03TimeRemaingCheck;
    private bool Boss04TimeRemaingCheck;
    private bool Boss05TimeRemaingCheck;

    public Text Boss01Text;
    public Text Boss02Text;
    public Text Boss03Text;
    public Text Boss04Text;
    public Text Boss05Text;

    /// <summary>
    /// Copied into BossResultDia when that boss's event starts.
    /// </summary>
    public int Boss01Dia;
    public int Boss02Dia;
    public int Boss03Dia;
    public int Boss04Dia;
    public int Boss05Dia;

    /// <summary>
    /// These are cooldown lengths in seconds. Start replaces them with the values saved in
    /// PlayerPrefs, and a missing key reads as 0.
    /// </summary>
    public int curseconds01 = 600;
    public int curseconds02 = 1000;
    public int curseconds03 = 1600;
    public int curseconds04 = 2400;
    public int curseconds05 = 3600;

    public GameObject DevilKing;

    private GameObject princessplus;
    private GameObject demonkingplus;

    public GameObject Princess;

    public GameObject[] ResetEnemies;

    public int BossResultDia;

    /// <summary>
    /// Ranges from 1 to 5 as set by the events. BossSummon indexes BossUnits with BossNum - 1, so
    /// the array must hold the five bosses in order.
    /// </summary>
    public int BossNum;

    public GameObject Script_b_Button;
    public GameObject Script_a_Button;

    public bool bossing;
    /// <summary>
    /// An entry equal to the literal text "null" hides that speaker's bubble for that line.
    /// </summary>
    public string[] PrincessTextScript;
    public string[] DemonkingTextScript;

    public int PrincessScriptNum;
    public int DemonkingScriptNum;

    public GameObject BossLoadingScreen;
    public GameObject ReturnLoadingScreen;
    public GameObject MainGameUI;
    public GameObject BossGameUI;

    public GameObject BGMain;
    public GameObject BossBG;

    public GameObject BossTutorialScreen;
    public int BossTutorialScreenOn; // 0이면초기값, 1이면 튜토리얼창 을 닫았음
    /// <summary>
    /// Saved in PlayerPrefs; BossLoadingTime stops showing the tutorial once this reaches 3.
    /// </summary>
    int BossTutorialScreenOnNUM; // 반복했는지 체크

    public GameObject[] BossUnits;
    public Transform BossPos;
    public GameObject BossResultScreen;

    public Text BossResultDiaText;

    public string[] Princess02TextScript;
    public string[] Demonking02TextScript;

    public int Princess02ScriptNum;
    public int Demonking02ScriptNum;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Starts all five cooldowns from their saved values. If a key is missing, the counter is 0 and
    /// reaches -1 after the first second, so the timer shows the ready text and resets to its full
    /// length. A saved 120 instead shows "01:59" after one second.
    /// </summary>
    void Start()
    {
        Boss01Button.interactable = false;
        Boss02Button.interactable = false;
        Boss03Button.interactable = false;
        Boss04Button.interactable = false;
        Boss05Button.interactable = false;

        curseconds01 = PlayerPrefs.GetInt("curseconds01");
        curseconds02 = PlayerPrefs.GetInt("curseconds02");
        curseconds03 = PlayerPrefs.GetInt("curseconds03");
        curseconds04 = PlayerPrefs.GetInt("curseconds04");
        curseconds05 = PlayerPrefs.GetInt("curseconds05");

        BossTutorialScreenOnNUM = PlayerPrefs.GetInt("BossTutorialScreenOnNUM");

        Boss01TimeRemaining();
        Boss02TimeRemaining();
        Boss03TimeRemaining();
        Boss04TimeRemaining();
        Boss05TimeRemaining();

        // Both dialogue bubbles come from the same UnitCreate prefab: one sits 2.8 above this
        // object, the other 4.5 below. They stay hidden until a dialogue runs.
        princessplus = Instantiate(UnitCreate.instance.dialogue);
        princessplus.SetActive(false);

        princessplus.transform.position = new Vector3(transform.position.x, transform.position.y + 2.8f, 0);

        demonkingplus = Instantiate(UnitCreate.instance.dialogue);
        demonkingplus.transform.position = new Vector3(transform.position.x, transform.position.y - 4.5f, 0);
        demonkingplus.SetActive(false);
    }

    /// <summary>
    /// The unlock levels are 50, 100, 150, 200 and 250, so at StageLevel 120 only bosses 1 and 2
    /// can be enabled. Enabling a button also resets its counter to the full length, so the next
    /// cooldown starts from there.
    /// </summary>
    public void BossButtonActive()
    {
        if(GameManager.instance.StageLevel >= 50)
        {
            if(Boss01TimeRemaingCheck == false)
            {
                Boss01Button.interactable = true;
                curseconds01 = 600;
            }            
        }

        if (GameManager.instance.StageLevel >= 100)
         {
            if (Boss02TimeRemaingCheck == false)
            {
                Boss02Button.interactable = true;
                curseconds02 = 1000;
            }
        }
        if (GameManager.instance.StageLevel >= 150)
         {
            if (Boss03TimeRemaingCheck == false)
            {
                Boss03Button.interactable = true;
                curseconds03 = 1600;
            }
        }
        if (GameManager.instance.StageLevel >= 200)
        {
            if (Boss04TimeRemaingCheck == false)
            {
                Boss04Button.interactable = true;
                curseconds04 = 2400;
            }
        }
        if (GameManager.instance.StageLevel >= 250)
        {
            if (Boss05TimeRemaingCheck == false)
            {
                Boss05Button.interactable = true;
                curseconds05 = 3600;
            }
        }
    }

    /// <summary>
    /// FindGameObjectsWithTag returns an empty array when nothing matches, so the loop then simply
    /// does nothing.
    /// </summary>
    public void EnemyReset()
    {
        ResetEnemies = GameObject.FindGameObjectsWithTag("Enemy");

        if (ResetEnemies != null)
        {
            foreach (GameObject gobj in ResetEnemies)
            {
                Destroy(gobj);
            }
        }
    }

    /// <summary>
    /// BossScriptEvent_b runs at once and shows the first dialogue line. StageStop is set only when
    /// StageStopOnOff is false, and BossEndRestart clears it only under the same condition.
    /// </summary>
    public void Boss01Event()
    {
        UnitCreate.instance.BossAutoStop = true;
        Script_b_Button.SetActive(true);

        UIControl.instance.BossScreenClose();
        Boss01TimeRemaining();
        Boss01Button.interactable = false;
        BossScriptEvent_b();
        UIControl.instance.screenOpen = true;
        BossResultDia = Boss01Dia;
        BossNum = 1;

        if(UIControl.instance.StageStopOnOff == false)
        {
            GameManager.instance.StageStop = true;
        }

        EnemyCreate.instance.SponStop = true;
        bossing = true;
    }

    /// <summary>
    /// Each call starts a new countdown coroutine.
    /// </summary>
    public void Boss01TimeRemaining()
    {
        Boss01TimeRemaingCheck = true;

        StartCoroutine(Boss01TimeRemainingTime());
    }

    /// <summary>
    /// Instead of looping, the coroutine starts a fresh copy of itself each second and saves the
    /// remaining time on every tick. Only TimeSpan minutes and seconds are shown, so 599 shows as
    /// "09:59".
    /// </summary>
    IEnumerator Boss01TimeRemainingTime()
    {
        yield return new WaitForSeconds(1f);
        curseconds01 = curseconds01 - 1;

        if (curseconds01 > 0)
        {
            System.TimeSpan t = System.TimeSpan.FromSeconds(curseconds01);

            string RemaingTime = string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
            Boss01Text.text = RemaingTime;
            StartCoroutine(Boss01TimeRemainingTime());
            PlayerPrefs.SetInt("curseconds01", curseconds01);
        }
        else
        {
            // The save happens only in the branch above, so PlayerPrefs keeps 1 after the
            // countdown ends. On the next Start that 1 expires after one second.
            Boss01Text.text = TextManager.instance.s_BSText01[2];
            Boss01TimeRemaingCheck = false;
            curseconds01 = 600;
        }
    }

    /// <summary>
    /// Follows the same steps as Boss01Event, using the second boss's button, timer, reward and
    /// BossNum 2.
    /// </summary>
    public void Boss02Event()
    {
        UnitCreate.instance.BossAutoStop = true;
        Script_b_Button.SetActive(true);

        UIControl.instance.BossScreenClose();
        Boss02TimeRemaining();
        Boss02Button.interactable = false;
        BossScriptEvent_b();
        UIControl.instance.screenOpen = true;
        BossResultDia = Boss02Dia;
        BossNum = 2;

        if (UIControl.instance.StageStopOnOff == false)
        {
            GameManager.instance.StageStop = true;
        }

        EnemyCreate.instance.SponStop = true;
        bossing = true;
    }

    public void Boss02TimeRemaining()
    {
        Boss02TimeRemaingCheck = true;
        StartCoroutine(Boss02TimeRemainingTime());
    }

    /// <summary>
    /// Counts down the same way as Boss01's timer, starting from 1000 seconds; bosses 3 to 5 use
    /// 1600, 2400 and 3600.
    /// </summary>
    IEnumerator Boss02TimeRemainingTime()
    {
        yield return new WaitForSeconds(1f);
        curseconds02 = curseconds02 - 1;

        if (curseconds02 > 0)
        {
            System.TimeSpan t = System.TimeSpan.FromSeconds(curseconds02);

            string RemaingTime = string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
            Boss02Text.text = RemaingTime;
            StartCoroutine(Boss02TimeRemainingTime());
            PlayerPrefs.SetInt("curseconds02", curseconds02);
        }
        else
        {
            Boss02Text.text = TextManager.instance.s_BSText01[2];
            Boss02TimeRemaingCheck = false;
            curseconds02 = 1000;
        }
    }

    public void Boss03Event()
    {
        UnitCreate.instance.BossAutoStop = true;
        Script_b_Button.SetActive(true);

        UIControl.instance.BossScreenClose();
        Boss03TimeRemaining();
        Boss03Button.interactable = false;
        BossScriptEvent_b();
        UIControl.instance.screenOpen = true;
        BossResultDia = Boss03Dia;
        BossNum = 3;

        if (UIControl.instance.StageStopOnOff == false)
        {
            GameManager.instance.StageStop = true;
        }

        EnemyCreate.instance.SponStop = true;
        bossing = true;
    }

    public void Boss03TimeRemaining()
    {
        Boss03TimeRemaingCheck = true;
        StartCoroutine(Boss03TimeRemainingTime());
    }

    IEnumerator Boss03TimeRemainingTime()
    {
        yield return new WaitForSeconds(1f);
        curseconds03 = curseconds03 - 1;

        if (curseconds03 > 0)
        {
            System.TimeSpan t = System.TimeSpan.FromSeconds(curseconds03);

            string RemaingTime = string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
            Boss03Text.text = RemaingTime;
            StartCoroutine(Boss03TimeRemainingTime());
            PlayerPrefs.SetInt("curseconds03", curseconds03);
        }
        else
        {
            Boss03Text.text = TextManager.instance.s_BSText01[2];
            Boss03TimeRemaingCheck = false;
            curseconds03 = 1600;
        }
    }

    public void Boss04Event()
    {
        UnitCreate.instance.BossAutoStop = true;
        Script_b_Button.SetActive(true);

        UIControl.instance.BossScreenClose();
        Boss04TimeRemaining();
        Boss04Button.interactable = false;
        BossScriptEvent_b();
        UIControl.instance.screenOpen = true;
        BossResultDia = Boss04Dia;
        BossNum = 4;

        if (UIControl.instance.StageStopOnOff == false)
        {
            GameManager.instance.StageStop = true;
        }

        EnemyCreate.instance.SponStop = true;
        bossing = true;
    }

    public void Boss04TimeRemaining()
    {
        Boss04TimeRemaingCheck = true;
        StartCoroutine(Boss04TimeRemainingTime());
    }

    IEnumerator Boss04TimeRemainingTime()
    {
        yield return new WaitForSeconds(1f);
        curseconds04 = curseconds04 - 1;

        if (curseconds04 > 0)
        {
            System.TimeSpan t = System.TimeSpan.FromSeconds(curseconds04);

            string RemaingTime = string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
            Boss04Text.text = RemaingTime;
            StartCoroutine(Boss04TimeRemainingTime());
            PlayerPrefs.SetInt("curseconds04", curseconds04);
        }
        else
        {
            Boss04Text.text = TextManager.instance.s_BSText01[2];
            Boss04TimeRemaingCheck = false;
            curseconds04 = 2400;
        }
    }

    public void Boss05Event()
    {
        UnitCreate.instance.BossAutoStop = true;
        Script_b_Button.SetActive(true);

        UIControl.instance.BossScreenClose();
        Boss05TimeRemaining();
        Boss05Button.interactable = false;
        BossScriptEvent_b();
        UIControl.instance.screenOpen = true;
        BossResultDia = Boss05Dia;
        BossNum = 5;

        if (UIControl.instance.StageStopOnOff == false)
        {
            GameManager.instance.StageStop = true;
        }

        EnemyCreate.instance.SponStop = true;
        bossing = true;
    }

    public void Boss05TimeRemaining()
    {
        Boss05TimeRemaingCheck = true;
        StartCoroutine(Boss05TimeRemainingTime());
    }

    IEnumerator Boss05TimeRemainingTime()
    {
        yield return new WaitForSeconds(1f);
        curseconds05 = curseconds05 - 1;

        if (curseconds05 > 0)
        {
            System.TimeSpan t = System.TimeSpan.FromSeconds(curseconds05);

            string RemaingTime = string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
            Boss05Text.text = RemaingTime;
            StartCoroutine(Boss05TimeRemainingTime());
            PlayerPrefs.SetInt("curseconds05", curseconds05);
        }
        else
        {
            Boss05Text.text = TextManager.instance.s_BSText01[2];
            Boss05TimeRemaingCheck = false;
            curseconds05 = 3600;
        }
    }

    /// <summary>
    /// Each call shows the lines at the current indexes and then advances them. The calls at
    /// indexes 0, 1 and 2 show a line each. The call at index 3 sets its line, hides the bubbles
    /// and starts BossLoading, so each intro array needs at least four entries.
    /// </summary>
    public void BossScriptEvent_b()
    {
        EnemyReset();
        if (PrincessTextScript[PrincessScriptNum] == "null")
        {
            princessplus.SetActive(false);
        }
        else
        {
            princessplus.SetActive(true);
        }

        // The DevilKing object is shown and hidden together with the demon king bubble.
        if (DemonkingTextScript[DemonkingScriptNum] == "null")
        {
            demonkingplus.SetActive(false);
            DevilKing.SetActive(false);
        }
        else
        {
            demonkingplus.SetActive(true);
            DevilKing.SetActive(true);
        }

        princessplus.GetComponent<TextReceive>().dialogueText.text = PrincessTextScript[PrincessScriptNum];
        demonkingplus.GetComponent<TextReceive>().dialogueText.text = DemonkingTextScript[DemonkingScriptNum];

        if(PrincessScriptNum >= 3)
        {
            DevilKing.SetActive(false);
            princessplus.SetActive(false);
            demonkingplus.SetActive(false);
            BossLoading();
            PrincessScriptNum = 0;
            DemonkingScriptNum = 0;
            Script_b_Button.SetActive(false);
            UIControl.instance.screenOpen = false;
        }
        else
        { 
            PrincessScriptNum += 1;
            DemonkingScriptNum += 1;
        }
    }

    /// <summary>
    /// Princess and BGMain are looked up before BGMain is hidden. FindGameObjectWithTag does not
    /// return inactive objects, and BossEndRestart needs these stored references to show them
    /// again.
    /// </summary>
    public void BossLoading()
    {
        EnemyReset();
        Princess = GameObject.FindGameObjectWithTag("Princess");
        BGMain = GameObject.FindGameObjectWithTag("MainBG");
        BossLoadingScreen.SetActive(true);
        MainGameUI.SetActive(false);
        BGMain.SetActive(false);
        StartCoroutine(BossLoadingTime());
    }

    IEnumerator BossLoadingTime()
    {
        // BossTutorialScreenOn is not saved, but the count is. After three showings the tutorial
        // stays hidden in later sessions.
        if(BossTutorialScreenOnNUM == 3)
        {
            BossTutorialScreenOn = 1;
        }
        // Places the Princess 2.8 units below this object for the boss fight.
        Princess.transform.position = new Vector3(transform.position.x, transform.position.y - 2.8f, 0);
        // While the tutorial is open, the summon waits for BossTutorialScreenClose, even when it
        // is closed during the wait. Otherwise the boss appears 3 seconds after loading starts
        // (2 + 1).
        bool tutorialShown = BossTutorialScreenOn == 0;
        if (tutorialShown)
        {
            BossTutorialScreen.SetActive(true);
            BossTutorialScreenOnNUM++; 
            PlayerPrefs.SetInt("BossTutorialScreenOnNUM", BossTutorialScreenOnNUM);
        }

        yield return new WaitForSeconds(2f);
        BossBG.SetActive(true);
        BossLoadingScreen.SetActive(false);
        BossGameUI.SetActive(true);
        if (!tutorialShown)
        {
            yield return new WaitForSeconds(1f);
            BossSummon();
        }
    }

    /// <summary>
    /// Summons the boss right away and keeps the tutorial hidden for the rest of the session.
    /// </summary>
    public void BossTutorialScreenClose()
    {
        BossTutorialScreen.SetActive(false);
        BossSummon();
        BossTutorialScreenOn = 1;
    }

    public void BossSummon()
    {
        // BossNum must be between 1 and 5; a BossNum of 0 would index -1 and throw.
        GameObject bossunit = Instantiate(BossUnits[BossNum-1]);
        bossunit.transform.position = BossPos.position;
        BossResultDiaText.text = string.Empty + BossResultDia.ToString("F0");
    }

    /// <summary>
    /// Called by BossFSM when the boss dies. It returns the Princess to her usual position and
    /// shows the result screen with the reward.
    /// </summary>
    public void BossDead()
    {
        Princess.transform.position = UnitCreate.instance.princessUnitPos.position;
        UnitCreate.instance.newUnitEffect.SetActive(true);
        UnitCreate.instance.newUnitEffectsecStart();
        BossResultScreen.SetActive(true);
        BossResultDiaText.text = string.Empty + BossResultDia.ToString("F0");
    }

    /// <summary>
    /// Leaves the boss fight with no result screen and no reward.
    /// </summary>
    public void BossOut()
    {
        Princess.transform.position = UnitCreate.instance.princessUnitPos.position;
        BossEndLoading();
    }

    /// <summary>
    /// Pays BossResultDia through UpgradeManager before the outro dialogue begins.
    /// </summary>
    public void BossDiaGift()
    {
        UpgradeManager.instance.DiaUp(BossResultDia);
        BossResultScreen.SetActive(false);
        Script_a_Button.SetActive(true);
        BossScriptEvent_a();
        UIControl.instance.screenOpen = true;
    }
    /// <summary>
    /// Works like BossScriptEvent_b but ends at index 6, on the seventh call, so each outro array
    /// needs at least seven entries.
    /// </summary>
    public void BossScriptEvent_a()
    {
        if (Princess02TextScript[Princess02ScriptNum] == "null")
        {
            princessplus.SetActive(false);
        }
        else
        {
            princessplus.SetActive(true);
        }

        if (Demonking02TextScript[Demonking02ScriptNum] == "null")
        {
            demonkingplus.SetActive(false);
            DevilKing.SetActive(false);
        }
        else
        {
            DevilKing.SetActive(true);
            demonkingplus.SetActive(true);
        }

        princessplus.GetComponent<TextReceive>().dialogueText.text = Princess02TextScript[Princess02ScriptNum];
        demonkingplus.GetComponent<TextReceive>().dialogueText.text = Demonking02TextScript[Demonking02ScriptNum];

        if (Princess02ScriptNum >= 6)
        {
            princessplus.SetActive(false);
            demonkingplus.SetActive(false);
            DevilKing.SetActive(false);
            BossEndLoading();
            Princess02ScriptNum = 0;
            Demonking02ScriptNum = 0;
            Script_a_Button.SetActive(false);
            UIControl.instance.screenOpen = false;
        }
        else
        {
            Princess02ScriptNum += 1;
            Demonking02ScriptNum += 1;
        }
    }

    public void BossEndLoading()
    {
        bossing = false;
        // Destroys only the first object tagged "Enemy" that is found.
        GameObject bossunit = GameObject.FindGameObjectWithTag("Enemy");
        if(bossunit != null)
        {
            Destroy(bossunit);
        }

        StartCoroutine(BossEndLoadingTime());
    }

    IEnumerator BossEndLoadingTime()
    {
        ReturnLoadingScreen.SetActive(true);
        BossBG.SetActive(false);
        BossGameUI.SetActive(false);
        // The return loading screen stays up for 2 seconds before the main stage comes back.
        yield return new WaitForSeconds(2f);
        BossEndRestart();
    }

    /// <summary>
    /// Undoes what the boss event and BossLoading changed, and lets units and enemies spawn again.
    /// </summary>
    public void BossEndRestart()
    {
        Princess.transform.position = UnitCreate.instance.princessUnitPos.position;
        ReturnLoadingScreen.SetActive(false);
        MainGameUI.SetActive(true);
        BGMain.SetActive(true);
        UnitCreate.instance.BossAutoStop = false;
        EnemyCreate.instance.SponStop = false;
        if (UIControl.instance.StageStopOnOff == false)
        {
            GameManager.instance.StageStop = false;
        }
    }
}
