/*
 * Runs the game scene's screens: the first instance to wake is stored in a static field so other
 * managers can reach it, and UI buttons call its public methods to show and hide panels. The shop,
 * collection, quest and cash shop panels are toggles that shut each other and share the screenOpen
 * flag. Start loads tutorial and review progress from PlayerPrefs and signs in to the platform
 * account, and the review choices are saved back. Pausing changes Time.timeScale and stopping a
 * stage sets the GameManager flag. A princess death starts a countdown coroutine that restarts
 * from stage one when it runs out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class UIControl : MonoBehaviour
{

    /// <summary>
    /// Each main panel also has a second object, the one whose name ends in New, which is hidden
    /// whenever its main panel opens; the bool after each pair records whether the main panel is
    /// shown.
    /// </summary>
    public GameObject ShopScreen, ShopScreenNew;
    public bool Shopis;

    public GameObject CollScreen, CollScreenNew;
    public bool Collis;

    public GameObject QuestScreen, QuestScreenNew;
    public bool Questis;

    public GameObject CashShopScreen, CashShopScreenNew;
    public bool CashShopis;


    public GameObject UnitSellScreen;
    public GameObject NewUnitScreen;
    public GameObject UnitProtectScreen;
    public GameObject PrincessDeadScreen;
    public GameObject tutorialScreen;
    public GameObject ReviewScreen;
    /// <summary>
    /// Tutorial progress read from PlayerPrefs; any value below 2 makes closing the tutorial start
    /// the first stage.
    /// </summary>
    public int tutorialScreenNum;

    /// <summary>
    /// Set by the first UIControl to wake; later instances leave it unchanged.
    /// </summary>
    public static UIControl instance = null;

    public GameObject pauseMenu, Quit;
    public GameObject ReviewScreenIcon;

    public GameObject StageStopScreen;
    public Button StageStopIcon;
    public GameObject StageStopIcon02;

    /// <summary>
    /// Saved as 1 once the review link is followed, which hides the review icon on later starts.
    /// </summary>
    private int ReviewScreenIconNum;
    /// <summary>
    /// Written to PlayerPrefs as 3 after reviewing and as 0 after dismissing the review screen.
    /// </summary>
    public int countReset;

    /// <summary>
    /// True while one of the four main panels is open; each of their Close methods clears it.
    /// </summary>
    public bool screenOpen;

    public Text UILogText01;
    public Text UILogText02;
    public Text UILogText03;
    public Text UILogText04;
    public Text UILogText05;
    public Text UILogText06;

    public GameObject BossScreen;
    bool bossScreenOn = false;

    public bool StageStopOnOff;
    

    public bool QuestScreenOnOff;

    public Button RestartGameCurStageButton;

    public Text DeadwaitSec;
    /// <summary>
    /// Seconds left on the princess death countdown, set back to 300 when it expires or the
    /// princess is no longer dead.
    /// </summary>
    public int waitSec = 300;

    void Awake()
    {
        if (instance == null)    // instance가 null. 즉, 시스템상에 존재하고 있지 않다면
        {
            instance = this; // 내자신을 instance로 넣어줍니다.
        }
    }

    void Start()
    {    

        // GetInt returns 0 for a missing key, so a first run shows the tutorial; the value 1
        // stored in memory still makes tutorialScreenClose start the stage.
        tutorialScreenNum = PlayerPrefs.GetInt("tutorialScreenNum");

        if (tutorialScreenNum == 0)
        {
            tutorialScreen.SetActive(true);
            tutorialScreenNum = 1;
        }


        ReviewScreenIconNum = PlayerPrefs.GetInt("ReviewScreenIconNum");
        countReset = PlayerPrefs.GetInt("countReset");

        if (ReviewScreenIconNum == 1)
        {
            ReviewScreenIcon.SetActive(false);
        }

        // Signs in once as the Game scene starts, so the cloud save buttons can work.
        PlatformManager.Account.Initialize();
        // When authentication completes, its result and message are written to the first log text.
        PlatformManager.Account.Authenticate((PlatformResult res, string msg) =>
        {
            UILogText01.text = "Authenticate : " + res + " " + msg;
        });
    }

    public void OpenSavedGame()
    {
        PlatformManager.Cloud.OpenSavedGame();
    }


    public void OpenAwake()
    {
        SceneManager.LoadScene("Awake");
    }

    public void OnSaveCloud()
    {
        PlatformManager.Cloud.SaveGame();
    }

    public void BossScreenOpen()
    {
        // Toggles the boss panel, and the boss buttons are refreshed only on the opening branch.
        if (bossScreenOn == false)
        {
            BossManager.instance.BossButtonActive();

            BossScreen.SetActive(true);
            bossScreenOn = true;
        }
        else
        {
            BossScreen.SetActive(false);
            bossScreenOn = false;
        }
    
    }

    public void BossScreenClose()
    {
        bossScreenOn = false;
        BossScreen.SetActive(false);
    }

    public void StageStopScreenOpen()
    {
        StageStopScreen.SetActive(true);
    }

    public void StageStopScreenClose()
    {
        StageStopScreen.SetActive(false);
    }

    /// <summary>
    /// Halts stage progress through the GameManager flag, shows the second stop icon and tints the
    /// stop button full white; StageReplay undoes all three and greys the button to 137.
    /// </summary>
    public void StageStop()
    {
        GameManager.instance.StageStop = true;
        StageStopOnOff = true;
        StageStopIcon02.SetActive(true);
        StageStopIcon.gameObject.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
    }

    public void StageReplay()
    {
        StageStopOnOff = false;
        GameManager.instance.StageStop = false;
        StageStopIcon02.SetActive(false);
        StageStopIcon.gameObject.GetComponent<Image>().color = new Color32(137, 137, 137, 255);

    }

    /// <summary>
    /// Input.GetKeyDown is tied to frame updates, so it is polled in Update. Escape, the Android
    /// back key, opens the quit prompt.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Quit.SetActive(true);

        }

    }
    public void QuitGame()
    {
        Application.Quit();
    }

    public void QuitCancel()
    {
        Quit.SetActive(false);
    }

    public void PauseGame()
    {
        // A time scale of 0 also freezes WaitForSeconds, so the death countdown holds while the
        // game is paused.
        Time.timeScale = 0;
        pauseMenu.SetActive(true);
    }

    public void ResumeGame()
    {
        Time.timeScale = 1;
        pauseMenu.SetActive(false);
    }

    public void ReviewScreenOpen()
    {
        ReviewScreen.SetActive(true);
    }

    /// <summary>
    /// Besides opening the store page, this hides the prompt and icon and saves both values so the
    /// icon stays hidden on the next Start.
    /// </summary>
    public void ReviewGo()
    {
        ReviewScreen.SetActive(false);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.QualaNo.DevilEvolution");
        countReset = 3;
        ReviewScreenIcon.SetActive(false);
        ReviewScreenIconNum = 1;
        PlayerPrefs.SetInt("countReset", countReset);
        PlayerPrefs.SetInt("ReviewScreenIconNum", ReviewScreenIconNum);
    }

    public void ReviewScreenClose()
    {
        ReviewScreen.SetActive(false);
        countReset = 0;
        PlayerPrefs.SetInt("countReset", countReset);
    }

    public void tutorialScreenOpen()
    {

        // The pause menu is hidden without restoring Time.timeScale; tutorialScreenClose sets it
        // back to 1.
        tutorialScreen.SetActive(true);
        pauseMenu.SetActive(false);
    }

    public void tutorialScreenClose()
    {
        Time.timeScale = 1;
        tutorialScreen.SetActive(false);

        // With 0 or 1 the first stage and the princess's first dialogue begin; this needs an
        // object tagged Princess that carries a PrincessFSM.
        if (tutorialScreenNum < 2)
        {
            print("tutorialScreenNum");
            GameManager.instance.StartStageNum();
            GameObject Princess = GameObject.FindWithTag("Princess");
            PrincessFSM princessFSM = Princess.gameObject.GetComponent<PrincessFSM>();
            princessFSM.Event01DialogueStart();
        }
    }

    public void CashShopScreenNewOpen()
    {
        CashShopScreenNew.SetActive(true);
    }

    public void CashShopScreenNewClose()
    {
        CashShopScreenNew.SetActive(false);
    }

    public void ShopScreenNewOpen()
    {
        ShopScreenNew.SetActive(true);
    }

    public void ShopScreenNewClose()
    {
        ShopScreenNew.SetActive(false);
    }

    public void CollScreenNewOpen()
    {
        CollScreenNew.SetActive(true);
    }

    public void CollScreenNewClose()
    {
        CollScreenNew.SetActive(false);
    }

    public void QuestScreenNewOpen()
    {
        QuestScreenNew.SetActive(true);
    }

    public void QuestScreenNewClose()
    {
        QuestScreenNew.SetActive(false);
    }

    public void RestartGame1Stage () {
        GameObject Princess = GameObject.FindWithTag("Princess");

        PrincessFSM princessFSM = Princess.gameObject.GetComponent<PrincessFSM>();

        princessFSM.RestartGame1Stage();
    }

    public void RestartGameCurStage()
    {
        GameObject Princess = GameObject.FindWithTag("Princess");

        // A current-stage restart costs one unit of diacost; with less than 1 the call does
        // nothing.
        if (UpgradeManager.instance.diacost >= 1)
        {
            UpgradeManager.instance.DiaDown(1);
            PrincessFSM princessFSM = Princess.gameObject.GetComponent<PrincessFSM>();
            princessFSM.RestartGameCurStage();
        }


    }

    public void PrincessDeadScreenOpen()
    {
        PrincessDeadScreen.SetActive(true);

        // The restart button is made non-interactable when the player cannot pay the cost of 1.
        if (UpgradeManager.instance.diacost < 1)
        {
            RestartGameCurStageButton.interactable = false;
        }

        StartCoroutine(Factory());

    }

    /// <summary>
    /// Counts down one second per run and starts itself again while the princess stays dead: from
    /// 300 the label shows 300, then 299 a second later, and after the three-hundredth second
    /// waitSec reaches 0, which closes the screen and restarts from stage one.
    /// </summary>
    IEnumerator Factory()
    {
        DeadwaitSec.text = waitSec.ToString("F0");
        yield return new WaitForSeconds(1f);
        waitSec--;

        if (GameObject.FindWithTag("Princess").gameObject.GetComponent<PrincessFSM>().dead == true)
        {
            if (waitSec <= 0)
            {
                PrincessDeadScreenClose();
                RestartGame1Stage();
                waitSec = 300;
            }
            else
            {
                StartCoroutine(Factory());
            }
        }
        else
        {
            // If the princess is no longer dead, the chain ends and the counter is reset for the
            // next death.
            waitSec = 300;
        }

    }

    public void PrincessDeadScreenClose()
    {
        PrincessDeadScreen.SetActive(false);

    }

    public void UnitProtectOpen()
    {
        UnitProtectScreen.SetActive(true);
    }

    public void UnitProtectClose()
    {
        UnitProtectScreen.SetActive(false);
    }

    public void NewUnitClose()
    {
        NewUnitScreen.SetActive(false);
    }

    public void UnitSellOpen()
    {      
        // Every selected unit triggers UnitSellinit and shows the sell screen, so several selected
        // units run that setup several times.
        foreach (GameObject unit in UnitCreate.instance.SaveUnits)
        {
            if (unit != null)
            {
                if (unit.GetComponent<UnitFSM>().Select == true)
                {
                    UnitCreate.instance.UnitSellinit();
                    UnitSellScreen.SetActive(true);
                }
            }
        }
        
    }

    public void UnitSellCloseTime()
    {
        foreach (GameObject unit in UnitCreate.instance.SaveUnits)
        {
            if (unit != null)
            {
                // The sell screen is hidden as soon as any non-null saved unit is found
                // unselected.
                if (unit.GetComponent<UnitFSM>().Select != true)
                {
                    UnitSellScreen.SetActive(false);
                }
            }
        }

    }


    public void UnitSellClose()
    {
        UnitSellScreen.SetActive(false);
        UnitCreate.instance.sellinfo.SetActive(false);
    }

    public void ShopOpen()
    {
        if (Shopis == true)
        {
            ShopClose();
        }

        else
        {
            // The shop's New panel is hidden and PrincessHPMPRE is called before the shop itself
            // appears.
            ShopScreenNewClose();
            UpgradeManager.instance.PrincessHPMPRE();
            ShopScreen.SetActive(true);
            Shopis = true;

            // Closing the other panels clears screenOpen, so it has to be set true after these
            // calls.
            CollClose();
            QuestClose();
            CashShopClose();

            screenOpen = true;
        }

    }

    public void ShopClose()
    {
        ShopScreen.SetActive(false);
        screenOpen = false;
        Shopis = false;
    }

    public void CollOpen()
    {
        if (Collis == true)
        {
            CollClose();
        }

        else
        {
            CollScreen.SetActive(true);
            Collis = true;

            CollScreenNewClose();
            ShopClose();
            QuestClose();
            CashShopClose();
            screenOpen = true;
        }
    }

    public void CollClose()
    {
        CollScreen.SetActive(false);
        screenOpen = false;
        Collis = false;
    }

    public void QuestOpen()
    {
        if (Questis == true)
        {
            QuestClose();
        }

        else
        {
            // QuestScreenOnOff follows Questis and is cleared again in QuestClose.
            QuestScreenOnOff = true;
            QuestScreen.SetActive(true);
            Questis = true;


            QuestScreenNewClose();
            ShopClose();
            CollClose();
            CashShopClose();

            screenOpen = true;
        }
    }

    public void QuestClose()
    {
        QuestScreenOnOff = false;
        QuestScreen.SetActive(false);
        screenOpen = false;
        Questis = false;
    }

    public void CashShopOpen()
    {
        if (CashShopis == true)
        {
            CashShopClose();
        }

        else
        {
            // AdcurGold is called before the cash shop panel is shown.
            EventUnitManager.instance.AdcurGold();
            CashShopScreen.SetActive(true);
            CashShopis = true;

            CashShopScreenNewClose();
            ShopClose();
            CollClose();
            QuestClose();

            screenOpen = true;
        }
    }


    public void CashShopClose()
    {
        CashShopScreen.SetActive(false);
        screenOpen = false;
        CashShopis = false;
    }

    /// <summary>
    /// Closes all four main panels, leaving every open flag and screenOpen false.
    /// </summary>
    public void AllClose()
    {
        QuestClose();
        CollClose();
        ShopClose();
        CashShopClose();
    }
}
