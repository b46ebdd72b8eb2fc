/*
 * Runs two saved upgrade tracks and the gold and diamond balances, writing each change to
 * PlayerPrefs. Each track is priced from UnitCreate.instance.MPLevelList at its level L: summon
 * costs L*costLevel*L/10 diamonds and princess HP costs L*costLevel*L gold. FixedUpdate checks
 * affordability every physics step to enable the buttons and open the shop notice once per level.
 * The level-up methods pay, advance, refresh labels and notify CollectionUp and QuestManager.
 */
using UnityEngine;
using UnityEngine.UI;
public class UpgradeManager : MonoBehaviour
{//upgrade

    public static UpgradeManager instance;
    public Text unitSummonLevel;
    public Text princessHPLevel;

    public Text unitSummonCost;
    public Text princessHPCostText;

    public Text diacostText;
    public Text diacostText01;

    public Button unitSummonLevelbtn;
    public Button princessHPLevelbtn;

    public int SummonLevel = 0;

    //소환
    public int[] SummonLevelCost;
    //원형
    public int[] princessLevelCost; // 원형

    public Text goldcostText;
    public Text goldcostText01;
    public int goldcost; // 골드
    public int diacost;
    int SummonCost;
    //소환 골드 대부분
    int princessHPCost;
    public int costLevel;

    GameObject Princess;
    public int princessUpLevel;

    public Text PrinHPText;

    public Text PrinMPText;
    public Text PrinMPcoolText;

    public Text PrinHPRe;

    /// <summary>
    /// Starting equal to the saved level lets the shop notice fire once, the first time that level
    /// becomes affordable.
    /// </summary>
    int princessUpLevelcount = 0;
    int SummonLevelcount = 0;




    public Text unitSummonMp;
    public GameObject DiaUpAni;
    public Transform DiaPos;
    /// <summary>
    /// Caps the frame rate at 40 and keeps the first instance as the singleton; a later one does
    /// not replace it.
    /// </summary>
    void Awake()
    {
        Application.targetFrameRate = 40; // 꼭 넣을 것.

        //기본 초기화부
        if (instance == null)
        {
            instance = this;
        }
    }
    /// <summary>
    /// Missing keys read as 0, so a first launch starts at level 0 with empty balances; stored
    /// levels index MPLevelList and summonMpList, and labels show level + 1.
    /// </summary>
    void Start()
    {
        //소환
        SummonLevel = PlayerPrefs.GetInt("SummonLevel");
        //원형
        princessUpLevel = PlayerPrefs.GetInt("princessUpLevel");
        //골드
        goldcost = PlayerPrefs.GetInt("goldcost"); // goldcost
        diacost = PlayerPrefs.GetInt("diacost"); // diacost


        // Integer math runs left to right: with L = 5 and costLevel = 4, summon costs 5*4*5/10 =
        // 10 diamonds and princess HP 5*4*5 = 100 gold.
        SummonCost = UnitCreate.instance.MPLevelList[SummonLevel] * costLevel * UnitCreate.instance.MPLevelList[SummonLevel] / 10;
        princessHPCost = UnitCreate.instance.MPLevelList[princessUpLevel]* costLevel * UnitCreate.instance.MPLevelList[princessUpLevel];

        goldcostText01.text = "" + goldcost.ToString("F0");
        goldcostText.text = "" + goldcost.ToString("F0");


        unitSummonCost.text = "" + SummonCost.ToString("F0");

        princessHPCostText.text = "" + princessHPCost.ToString("F0");

        //소환
        unitSummonLevel.text = "" + Mathf.Round(SummonLevel + 1);//소환


        //원형
        princessHPLevel.text = "" + Mathf.Round(princessUpLevel + 1);//원형

        //소환
        UnitCreate.instance.unitSummonLevel = SummonLevel;
        diacostText.text = "" + diacost.ToString("F0");
        diacostText01.text = "" + diacost.ToString("F0");

        //원형
        princessUpLevelcount = princessUpLevel;
        //소환
        SummonLevelcount = SummonLevel;

        unitSummonMp.text = "" + Mathf.Round(UnitCreate.instance.summonMpList[SummonLevel]);
    }

    /// <summary>
    /// Adds diamonds, refreshes both labels, saves, and shows a "+a" popup at DiaPos; any positive
    /// balance re-enables the restart-stage button.
    /// </summary>
    public void DiaUp(int a)
    {
        diacost = diacost + a;
        diacostText.text = "" + diacost.ToString("F0");
        diacostText01.text = "" + diacost.ToString("F0");
        PlayerPrefs.SetInt("diacost", diacost);
        GameObject Ani = Instantiate(DiaUpAni);
        Ani.transform.position = DiaPos.transform.position;
        Ani.GetComponentInChildren<Text>().text = "+" + Mathf.Round(a);

        if (diacost >= 1)
        {
            UIControl.instance.RestartGameCurStageButton.interactable = true;
        }
    }
    /// <summary>
    /// Subtracts and saves without clamping and without touching the restart button.
    /// </summary>
    public void DiaDown(int a)
    {
        diacost = diacost - a;
        diacostText.text = "" + diacost.ToString("F0");
        diacostText01.text = "" + diacost.ToString("F0");
        PlayerPrefs.SetInt("diacost", diacost);  
    }

    //원형
    public void curgold(){
        // Refreshes only goldcostText; goldcostText01 keeps its value.
        goldcostText.text = "" + goldcost.ToString("F0");
    }
    /// <summary>
    /// Buys a princess HP level when below the last MPLevelList index and gold covers the price; an
    /// unaffordable press does nothing, while at the last index the button is disabled. With 40
    /// entries, levels 0 to 38 can be bought.
    /// </summary>
    public void PrincessHPUp()
    {
        if (princessUpLevel < UnitCreate.instance.MPLevelList.Length - 1)
        {
            if ((UnitCreate.instance.MPLevelList[princessUpLevel] * costLevel * UnitCreate.instance.MPLevelList[princessUpLevel]) <= goldcost)
            {
                //코스트 값을 재산출한다.
                princessHPCost = UnitCreate.instance.MPLevelList[princessUpLevel] * costLevel * UnitCreate.instance.MPLevelList[princessUpLevel];
                //명확한 지불
                goldcost = goldcost - princessHPCost;

                Princess = GameObject.FindWithTag("Princess");

                // The level rises first, so the HP just paid for shows at once.
                princessUpLevel++;
                PlayerParams PrincessParams = Princess.GetComponent<PlayerParams>();
                PrincessParams.InitParams();

                CollectionUp.instance.diaTogoldCount = CollectionUp.instance.diaTogoldCount + 1;
                PlayerPrefs.SetInt("diaTogoldCount", CollectionUp.instance.diaTogoldCount);


                float princessHPCost01 = UnitCreate.instance.MPLevelList[princessUpLevel] * costLevel * UnitCreate.instance.MPLevelList[princessUpLevel];



                princessHPLevel.text = "" + Mathf.Round(princessUpLevel + 1);
                princessHPCostText.text = "" + princessHPCost01.ToString("F0");
                goldcostText.text = "" + goldcost.ToString("F0");
                PrincessHPMPRE();

                PlayerPrefs.SetInt("princessUpLevel", princessUpLevel);
                PlayerPrefs.SetInt("goldcost", goldcost); // 골드
                QuestManager.instance.UpgradeCount();
            }
        }
        else
        {
            //원형
            princessHPLevelbtn.GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// Diamond counterpart of PrincessHPUp with the /10 price; here an unaffordable press disables
    /// the button, and it also sends the new level to UnitCreate and shows its summonMpList entry.
    /// </summary>
    public void UnitSummonLevelUp()
    {
        if (SummonLevel < UnitCreate.instance.MPLevelList.Length - 1)
        {
            if ((UnitCreate.instance.MPLevelList[SummonLevel] * costLevel * UnitCreate.instance.MPLevelList[SummonLevel] / 10) <= diacost)
            {
                //소환
                print("SummonLevelUP");
                //코스트 값을 재산출한다.
                SummonCost = UnitCreate.instance.MPLevelList[SummonLevel] * costLevel * UnitCreate.instance.MPLevelList[SummonLevel] / 10;
                //명확한 지불
                diacost = diacost - SummonCost;

                //업글 

                SummonLevel++;

                CollectionUp.instance.diaTogoldCount++;
                PlayerPrefs.SetInt("diaTogoldCount", CollectionUp.instance.diaTogoldCount);
                UnitCreate.instance.unitSummonLevel = SummonLevel;
                float SummonCost01 = UnitCreate.instance.MPLevelList[SummonLevel] * costLevel * UnitCreate.instance.MPLevelList[SummonLevel] / 10;


                unitSummonLevel.text = "" + Mathf.Round(SummonLevel + 1);//소환
                unitSummonCost.text = "" + SummonCost01.ToString("F0");
                diacostText.text = "" + diacost.ToString("F0");

                unitSummonMp.text = "" + Mathf.Round(UnitCreate.instance.summonMpList[SummonLevel]);

                PlayerPrefs.SetInt("SummonLevel", SummonLevel);
                PlayerPrefs.SetInt("diacost", diacost);
                QuestManager.instance.UpgradeCount();
            }
            else
            {
                unitSummonLevelbtn.GetComponent<Button>().interactable = false;
            }

        }
    }




    /// <summary>
    /// Adjusts gold, refreshes both labels and saves; SubToGold does the same with no lower bound.
    /// </summary>
    public void AddToGold(int Gold)
    {
        goldcost = goldcost + Gold;
        goldcostText.text = "" + goldcost.ToString("F0");
        goldcostText01.text = "" + goldcost.ToString("F0");
        PlayerPrefs.SetInt("goldcost", goldcost); // 골드
    }
    public void SubToGold(int Gold)
    {
        goldcost = goldcost - Gold;
        goldcostText.text = "" + goldcost.ToString("F0");
        goldcostText01.text = "" + goldcost.ToString("F0");
        PlayerPrefs.SetInt("goldcost", goldcost); // 골드
    }

    /// <summary>
    /// Each AddToSolt method raises slotCount by its number, lets SetSlot apply it and saves the
    /// count.
    /// </summary>
    public void AddToSolt1(){
        UnitCreate.instance.slotCount = UnitCreate.instance.slotCount + 1;
        UnitCreate.instance.SetSlot();
        PlayerPrefs.SetInt("slotCount", UnitCreate.instance.slotCount);
    }

    public void AddToSolt4()
    {
        UnitCreate.instance.slotCount = UnitCreate.instance.slotCount + 4;
        UnitCreate.instance.SetSlot();
        PlayerPrefs.SetInt("slotCount", UnitCreate.instance.slotCount);
    }
    public void AddToSolt2()
    {
        UnitCreate.instance.slotCount = UnitCreate.instance.slotCount + 2;
        UnitCreate.instance.SetSlot();
        PlayerPrefs.SetInt("slotCount", UnitCreate.instance.slotCount);
    }

    /// <summary>
    /// Fills the princess panel from live values: max HP, max MP, the cooldown at MPCoolLevel, and
    /// recovery at RecoveryLevel times 5 (2 shows as 10), each rounded to a whole number.
    /// </summary>
    public void PrincessHPMPRE()
    {
      GameObject Princess1 = GameObject.FindGameObjectWithTag("Princess");

      PrinHPText.text = ""+ Princess1.GetComponent<PlayerParams>().maxHp.ToString("F0");

      PrinMPText.text = "" + UnitCreate.instance.maxMp.ToString("F0");
      float Cool = UnitCreate.instance.coolTime[UnitCreate.instance.MPCoolLevel];

      PrinMPcoolText.text = "" + Cool.ToString("F0");
      float Recovery = UnitCreate.instance.RecoveryList[UnitCreate.instance.RecoveryLevel] * 5;

      PrinHPRe.text = "" + Recovery.ToString("F0");
    }


    /// <summary>
    /// Balance changes made elsewhere reach buttons and labels within one physics step.
    /// </summary>
    void FixedUpdate()
    {
        DiaButtonUpdate();
        GoldButtonUpdate();
    }


    //소환
    public void DiaButtonUpdate()
    {
        //업글 코스트와 현재재화를 비교한다.

        if (UnitCreate.instance.MPLevelList[SummonLevel] * costLevel * UnitCreate.instance.MPLevelList[SummonLevel] / 10 > diacost)
        {
            
            unitSummonLevelbtn.GetComponent<Button>().interactable = false;
        }

        else
        {//사고자 하는 상품의 업글 코스트가 재화보다 싸다면.
            // Past 39 the button stays off even when affordable, a cap set here independent of
            // MPLevelList's length.
            if (SummonLevel >= 39)
            {
                unitSummonLevelbtn.GetComponent<Button>().interactable = false;
            }
            else
            {
                unitSummonLevelbtn.GetComponent<Button>().interactable = true;
            }

            // The first affordable step at a level opens the notice and moves the counter past it:
            // loaded at 3, it opens and the counter becomes 4, opening again only once level 4 is
            // affordable.
            if (SummonLevel == SummonLevelcount){
                UIControl.instance.ShopScreenNewOpen();
                SummonLevelcount++;
            }
        }
        // Runs every step whether or not the upgrade is affordable.
        diacostText.text = "" + diacost.ToString("F0");
        EventUnitManager.instance.Dia100ToGoldbtn();
    }


    //원형
    public void GoldButtonUpdate(){ // 골드
        // Gold counterpart of DiaButtonUpdate for princess HP, with the same level-39 cap and
        // once-per-level notice.
        if ((UnitCreate.instance.MPLevelList[princessUpLevel] * costLevel * UnitCreate.instance.MPLevelList[princessUpLevel])> goldcost)
        {
            princessHPLevelbtn.GetComponent<Button>().interactable = false;
        }
        else
        {
            if (princessUpLevel >= 39)
            {
                princessHPLevelbtn.GetComponent<Button>().interactable = false;
            }
            else
            {
                princessHPLevelbtn.GetComponent<Button>().interactable = true;
            }
            if (princessUpLevel == princessUpLevelcount)
            {
                UIControl.instance.ShopScreenNewOpen();
                princessUpLevelcount++;
            }
        }
        curgold();
    }


}
