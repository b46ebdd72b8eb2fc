/*
 * Singleton that spawns event units on a repeating timer and runs the reward screens and cooldowns
 * they open. AutoSummonTime waits EventUnitSummonTime seconds, then RandomEventUnitCreate spawns
 * prefab 0 or 1 and restarts the wait. Reward buttons either request a rewarded ad, with
 * AdButtonNum recording the source, or, once ad skip is owned, grant diamonds, gold or a timed
 * summon boost at once. Cooldown progress and one-time purchase flags are kept in PlayerPrefs, so
 * Start can resume timers and disable buttons after a restart.
 */
using SampleClassLibrary;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EventUnitManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake by the first manager only; later copies leave it pointing at the first.
    /// </summary>
    public static EventUnitManager instance;
    public GameObject[] eventUnits;
    public int EventUnitSummonTime;
    

    int SummonBonusTime; //현재 진행중인 유닛 보너스 시간;
    public int aDSummonBonusTime;
    public int nomalSummonBonusTime;

    public int aDdiaBonus;
    public int nomaldiaBonus;

    public int aDgoldBonus;

    /// <summary>
    /// Set to 1 by the diamond button, 2 by the summon button and 3 by the gold button, just before
    /// a rewarded ad is requested.
    /// </summary>
    public int AdButtonNum; //어느버튼을 통해 접속하였는지 확인용 숫자

    public Text SummonBonusTimeText;
    public Text aDSummonBonusTimeText;
    public Text nomalSummonBonusTimeText;
    public Text aDchestBonusTimeText;
    public Text nomalchestBonusTimeText;
    public Text aDgoldBonusText;
    public GameObject SummonBonusTimeScreen;
    public GameObject chestScreen;
    public GameObject SummonBonusTimeIcon;

    public bool AdSkip;
    public int AdSkipNum;

    public Button SummonBonusTimeButton;
    public Button goldBonusButton;

    public Button OnchanceButton;
    public Button Speed8XButton;
    public Button Speed16XButton;

    public Text Speed8XTimeText;
    public Text Speed8XTimeINGameText;
    public Text Speed16XTimeText;

    public int eventUnitsNum;

    int SavedAdSkipNum; // ad 스킵하기.

    /// <summary>
    /// Set by chestBonusTimeScreenOpen; the diamond reward handlers destroy it through
    /// EventUnitDead.
    /// </summary>
    EventUnitFSM curUnit; //현재 오픈한 유닛.

    int OneChancePurchasingNum;
    int Dia1000Num;
    int Dia4000Num;

    public Text goldBonusTimeText;
    int goldbonusTime; //골드보상 시간 계산을 위한 변수;
    public Text ADSummonBonusTimeText; 
    /// <summary>
    /// Elapsed seconds of the summon-ad cooldown, saved on each tick under the same PlayerPrefs
    /// key.
    /// </summary>
    int ADSummonbonusTime;
    int bonusTime; //소환 보상 시간 계산을 위한 변수;

   
    public Button DiaGoldbtn;
    public Text DiaGoldbtnText;
    /// <summary>
    /// Gold paid by the next Dia100ToGold. It is computed by Dia100ToGoldText, so it stays zero
    /// until that has run once.
    /// </summary>
    int Diatogold;
    int saveNewUnitNum;

    public GameObject helldonText;

    public int RandomUnitNum;

    public bool eventing; //현재 이벤트 유닛 진행중 여부
    // Start is called before the first frame update
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    void Start()
    {
        StartCoroutine(AutoSummonTime());
        ADSummonbonusTime = PlayerPrefs.GetInt("ADSummonbonusTime");
        goldbonusTime = PlayerPrefs.GetInt("goldbonusTime");

        OneChancePurchasingNum = PlayerPrefs.GetInt("OneChancePurchasingNum");
 
        Dia1000Num = PlayerPrefs.GetInt("Dia1000Num");
        Dia4000Num = PlayerPrefs.GetInt("Dia4000Num");

        SavedAdSkipNum = PlayerPrefs.GetInt("AdSkip");

        // A saved cooldown above zero means a cooldown was interrupted, so its counting coroutine
        // restarts and its button stays disabled. A saved AdSkip other than 0 or 1 resumes neither
        // and leaves AdSkip unchanged.
        if (SavedAdSkipNum == 0)
        {
            AdSkip = false;
            if (ADSummonbonusTime > 0)
            {
                StartCoroutine(ADSummonBonusTime());
                SummonBonusTimeButton.interactable = false;
            }
            if (goldbonusTime > 0)
            {
                StartCoroutine(goldBonusTime());
                goldBonusButton.interactable = false;
            }
        }
        if (SavedAdSkipNum == 1)
        {
            if (ADSummonbonusTime > 0)
            {
                StartCoroutine(ADSummonBonusTime());
                SummonBonusTimeButton.interactable = false;
            }
            if (goldbonusTime > 0)
            {
                StartCoroutine(goldBonusTime());
                goldBonusButton.interactable = false;
            }
            AdSkip = true;
        }

        if (OneChancePurchasingNum == 1)
        {
            OnchanceButton.interactable = false; 
        }



        eventUnitsNum = eventUnits.Length;
    }
    public void AllEventUnitScreenClose()//모든 창 닫기
    {
        chestScreen.SetActive(false);
        SummonBonusTimeScreen.SetActive(false);
    }

    public void chestBonusTimeScreenOpen(EventUnitFSM a)
    {
        aDchestBonusTimeText.text = "" + Mathf.Round(aDdiaBonus);
        nomalchestBonusTimeText.text = "" + Mathf.Round(nomaldiaBonus);
        chestScreen.SetActive(true);
        curUnit = a;
    }
    public void SummonBonusTimeScreenOpen()
    {
        aDSummonBonusTimeText.text = "" + Mathf.Round(aDSummonBonusTime);
        nomalSummonBonusTimeText.text = "" + Mathf.Round(nomalSummonBonusTime);
        SummonBonusTimeText.text = "" + Mathf.Round(SummonBonusTime);
        SummonBonusTimeScreen.SetActive(true);
    }


    /// <summary>
    /// The speed buttons are enabled only while diacost is at least 10 and EnemyCreate's SpeedCount
    /// is 0; this is rechecked every physics step.
    /// </summary>
    private void FixedUpdate()
    {
        if(UpgradeManager.instance.diacost < 10)
        {
            Speed8XButton.interactable = false;
            Speed16XButton.interactable = false; 
        }
        else if(EnemyCreate.instance.SpeedCount == 0)
        {
            Speed8XButton.interactable = true;
            Speed16XButton.interactable = true;
        }
        else
        {
            Speed8XButton.interactable = false;
            Speed16XButton.interactable = false;
        }
    }

    /// <summary>
    /// One-time bundle: the persisted flag blocks a second grant, and the purchase also turns on ad
    /// skip.
    /// </summary>
    public void OneChancePurchasing()
    {
        if (OneChancePurchasingNum == 0)
        {
            AdSkipButton();
            UpgradeManager.instance.AddToSolt4();
            UpgradeManager.instance.DiaUp(100);
            OneChancePurchasingNum = 1;
            PlayerPrefs.SetInt("OneChancePurchasingNum", OneChancePurchasingNum);
            OnchanceButton.interactable = false;
        }
    }

    public void Dia110()
    {
        UpgradeManager.instance.DiaUp(110);
    }

    public void Dia1000()
    {
        UpgradeManager.instance.DiaUp(1000);



        // Diamonds are granted on every call, but the Solt2 bonus only on the first, tracked by a
        // persisted flag. Dia4000 keeps a separate flag, so each can grant the bonus once.
        if (Dia1000Num == 0)
        {
            UpgradeManager.instance.AddToSolt2();
            Dia1000Num = 1;
            PlayerPrefs.SetInt("Dia1000Num", Dia1000Num);
        }
    }

    public void Dia4000()
    {
        UpgradeManager.instance.DiaUp(4000);

        if (Dia4000Num == 0)
        {
            UpgradeManager.instance.AddToSolt2();
            Dia4000Num = 1;
            PlayerPrefs.SetInt("Dia4000Num", Dia4000Num);
        }

    }

    /// <summary>
    /// Saves under the key Start reads, so skip stays on after a restart.
    /// </summary>
    public void AdSkipButton()
    {
        AdSkip = true;
        AdSkipNum = 1;

        PlayerPrefs.SetInt("AdSkip", AdSkipNum);
    }


    public void AdEventgoldBonusNumButton()
    {
        AdButtonNum = 3;
        // The reward is computed first, so aDgoldBonus is ready whether it is paid now or after
        // the ad.
        AdcurGold();
        if (!AdSkip)
        {

       
              ADManager.instance.ShowRewardedAd();
        }
        if (AdSkip)
        {
            AdEventgoldBonus();
            goldBonusButton.interactable = false;
        }
    }

    /// <summary>
    /// Counts a 300 second cooldown one second per step, restarting itself until the count reaches
    /// 0. Each tick is saved so Start can resume it: with 120 seconds already saved, the button
    /// returns after 180 more.
    /// </summary>
    IEnumerator goldBonusTime()
    {
        
        yield return new WaitForSeconds(1);
        goldbonusTime++;
    
        PlayerPrefs.SetInt("goldbonusTime", goldbonusTime);
        int count = 300 - goldbonusTime;
        goldBonusTimeText.text = Mathf.Round(count)+TextManager.instance.s_CSText01_Descp03;
        if (count <= 0)
        {
            goldbonusTime = 0;
            goldBonusButton.interactable = true;
            goldBonusTimeText.text = TextManager.instance.s_CSText01_Descp02;
        }
        else
        {
            StartCoroutine(goldBonusTime());
        }
    }

   

    public void AdcurGold()
    {
        // Stage 3 gives 3 * 720 = 2160 gold.
        aDgoldBonus = GameManager.instance.StageLevel * 720;
        aDgoldBonusText.text = "" + Mathf.Round(aDgoldBonus);
    }

    public void AdEventgoldBonus()
    {
        AdEventgoldBonusRE();
    }
    public void AdEventgoldBonusRE()
    {
        AllEventUnitScreenClose();
        goldBonusButton.interactable = false;
        UpgradeManager.instance.AddToGold(aDgoldBonus);
        StartCoroutine(goldBonusTime());
     }



    public void AdEventDiaBonusNumButton()
    {
        AdButtonNum = 1;
        if (!AdSkip)
        {
           
              ADManager.instance.ShowRewardedAd();
        }
        if (AdSkip)
        {
            AdEventDiaBonus();
       
        }
    }

  

    public void AdEventDiaBonus()
    {
        AllEventUnitScreenClose();
        UpgradeManager.instance.DiaUp(aDdiaBonus);
        QuestManager.instance.MimicCount();
        // curUnit is set only by chestBonusTimeScreenOpen, so it is null until a chest unit has
        // been opened.
        if(curUnit != null)
        curUnit.EventUnitDead(); //현재 이벤트유닛아 사라짐.
    }

    public void nomalEventDiaBonusButton()
    {
        AllEventUnitScreenClose();
        UpgradeManager.instance.DiaUp(nomaldiaBonus);
        QuestManager.instance.MimicCount();
        if (curUnit != null)
            curUnit.EventUnitDead(); //현재 이벤트유닛아 사라짐.
    }


    public void AdEventSummonBonusNumButton()
    {
        AdButtonNum = 2;
        if (!AdSkip)
        {
 
         
              ADManager.instance.ShowRewardedAd();
        }
        if (AdSkip)
        {
            AdEventSummonBonus();
            SummonBonusTimeButton.interactable = false;
        }
    }

    /// <summary>
    /// Same pattern as goldBonusTime, with a 305 second cooldown for the summon button.
    /// </summary>
    IEnumerator ADSummonBonusTime()
    {
        yield return new WaitForSeconds(1);
        ADSummonbonusTime++;
        int count = 305 - ADSummonbonusTime;

        PlayerPrefs.SetInt("ADSummonbonusTime", ADSummonbonusTime);
        ADSummonBonusTimeText.text = Mathf.Round(count) + TextManager.instance.s_CSText01_Descp03;
        if (count <= 0)
        {
            ADSummonbonusTime = 0;
            ADSummonBonusTimeText.text = TextManager.instance.s_CSText01_Descp02;
            SummonBonusTimeButton.interactable = true;
        }
        else
        {
            StartCoroutine(ADSummonBonusTime());
        }
    }
    public void AdEventSummonBonus()
    {
        AdEventSummonBonusRe();
    }
    public void AdEventSummonBonusRe()
    {
        StartCoroutine(ADSummonBonusTime());
        SummonBonusTimeButton.interactable = false;
        SummonBonusTimeIcon.SetActive(true);
        // The boost length is copied before BonusSummonTime starts, because that coroutine
        // compares against SummonBonusTime on each tick.
        SummonBonusTime = aDSummonBonusTime;
        SummonLevelBonusStart();
        AllEventUnitScreenClose();
    }
    public void SummonLevelBonusStart()
    {
        StartCoroutine(BonusSummonTime());
    }
        /// <summary>
        /// Keeps UnitCreate.bonusTime on for SummonBonusTime seconds, counting in the shared
        /// bonusTime field. With 60, ticks 1 to 59 restart the coroutine, and tick 60 turns the
        /// flag and icon off and resets the counter. With 0 the flag is still set for one tick.
        /// </summary>
        IEnumerator BonusSummonTime()
    {
        yield return new WaitForSeconds(1);
        UnitCreate.instance.bonusTime = true; //소환 확률 상승.
        bonusTime++;
        int count = SummonBonusTime - bonusTime;
        SummonBonusTimeText.text = "" + Mathf.Round(count);
        if (bonusTime >= SummonBonusTime)
        {
            SummonBonusTimeIcon.SetActive(false);
            UnitCreate.instance.bonusTime = false;
            bonusTime = 0;
        }
        else
        {
            StartCoroutine(BonusSummonTime());
        }
    }

    /// <summary>
    /// Pays the amount computed by the previous Dia100ToGoldText, then recomputes it for the next
    /// click.
    /// </summary>
    public void Dia100ToGold()
    {
        UpgradeManager.instance.DiaDown(100);
        UpgradeManager.instance.AddToGold(Diatogold);
        Dia100ToGoldText();

    }

    public void Dia100ToGoldText()
    {
        saveNewUnitNum = UnitCreate.instance.saveNewUnitNum;
        // For example, with saveNewUnitNum 4 and diaTogoldCount 2, 100 diamonds give 4 * 100 * 2 =
        // 800 gold.
        Diatogold = saveNewUnitNum * 100 * CollectionUp.instance.diaTogoldCount;
        DiaGoldbtnText.text = "" + Mathf.Round(Diatogold);
    }

    public void Dia100ToGoldbtn()
    {
        // Enabled only when diacost is at least 100, the price of one exchange.
        if (100 > UpgradeManager.instance.diacost)
        {
            DiaGoldbtn.GetComponent<Button>().interactable = false;
        }
        else
        {
            DiaGoldbtn.GetComponent<Button>().interactable = true;
        }
        Dia100ToGoldText();
    }



    /// <summary>
    /// Each RandomEventUnitCreate call restarts this wait, so spawning repeats every
    /// EventUnitSummonTime seconds for as long as the manager runs.
    /// </summary>
    IEnumerator AutoSummonTime()
    {
        yield return new WaitForSeconds(EventUnitSummonTime);
        RandomEventUnitCreate();
    }

    public void RandomEventUnitCreate()
    {
        // Random.Range(0, 100) returns 0 to 99, so values under 20 give a 20% chance of prefab 1,
        // which also shows helldonText for 7 seconds; otherwise prefab 0 spawns.
        int RandomNum = Random.Range(0, 100);
        
        if (RandomNum<20)
        {
            // While BossAutoStop is set nothing spawns, but the timer below still restarts, so
            // spawning resumes on the next cycle after the flag clears.
            if (!UnitCreate.instance.BossAutoStop)
            {
                RandomUnitNum = 1;
                GameObject eventUnit = Instantiate(this.eventUnits[RandomUnitNum]);
                // The spawn point is uniform in x from -2.5 to 2.5 and in y from -5 to 3.
                float a = Random.Range(-2.5f, 2.5f);
                float b = Random.Range(-5f, 3f);
                eventUnit.transform.position = new Vector3(a, b, 0);
                helldonText.SetActive(true);
                StartCoroutine(helldonTextTime());
            }
            StartCoroutine(AutoSummonTime());
        }
        else 
        {
           
            if (!UnitCreate.instance.BossAutoStop)
            {
                RandomUnitNum = 0;
                GameObject eventUnit = Instantiate(this.eventUnits[RandomUnitNum]);
                float a = Random.Range(-2.5f, 2.5f);
                float b = Random.Range(-5f, 3f);
                eventUnit.transform.position = new Vector3(a, b, 0);
            }
            StartCoroutine(AutoSummonTime());
        }

    }

    IEnumerator helldonTextTime()
    {
        yield return new WaitForSeconds(7);
        helldonText.SetActive(false);
    }


    public void CallEventUnitDead()
    {
    }
}
