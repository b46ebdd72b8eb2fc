/*
 * Builds a scrollable list of upgrade buttons, one per entry in List, and lets the player spend
 * gold to raise each entry's level. Start reads saved levels from PlayerPrefs, creates a button
 * per entry, fills its Item texts with HP, attack, cost and next-level gains worked out from the
 * entry's numeric unitname and level, and wires the click to Purchase. Purchase charges gold and
 * raises the level, then UpdateItems recomputes every button, saves all levels and reinitialises
 * the units. FixedUpdate runs ButtonUpdate each physics step to tint icons and enable buttons from
 * unlock progress and gold. buttonITems is index-aligned with List, so both must keep the same
 * order and length after Start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CollectionUp : MonoBehaviour
{
    /// <summary>
    /// Awake sets this only when it is still null, so the first instance stays the one reached by
    /// other classes.
    /// </summary>
    public static CollectionUp instance;

    [Serializable]
    public class CollectionUpList
    {
        /// <summary>
        /// Must parse as an integer through Convert.ToInt32, or a FormatException is thrown. Its
        /// value n drives every formula below and also forms part of the PlayerPrefs key for the
        /// level.
        /// </summary>
        public string unitname;
        public string unitnameScript;

        public string unitDescription;

        public Sprite image;

        public int pluscost;


        public float gain;

        /// <summary>
        /// Current level, which Start raises to at least 1.
        /// </summary>
        public int count;

        /// <summary>
        /// Notice tracker: ButtonUpdate raises a notice when this equals count and then moves it
        /// one ahead, so each level gives one notice.
        /// </summary>
        public int buttoncount;
    }


    public CollectionUpList[] List;
  


    /// <summary>
    /// Filled in Start so that index i holds the button for List[i]. UpdateItems and ButtonUpdate
    /// both rely on that pairing.
    /// </summary>
    public GameObject[] buttonITems; 

    public GameObject button;
    /// <summary>
    /// Shared loop index that Start, UpdateItems and ButtonUpdate each reset to 0 before use.
    /// </summary>
    private int counter;

    public GameObject scroll;

    GameObject[] Units;

    public int diaTogoldCount;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    // Use this for initialization
    void Start ()
	{
        int saveNewUnitNum = PlayerPrefs.GetInt("saveNewUnitNum");

        // PlayerPrefs.GetInt returns 0 when the key has never been saved.
        diaTogoldCount = PlayerPrefs.GetInt("diaTogoldCount");


        if (saveNewUnitNum == 0)
        {
            saveNewUnitNum = 1;
        }



        buttonITems = new GameObject[List.Length];

        counter = 0;

        foreach (CollectionUpList collectionUpLists in List)
        {
            GameObject newButton = Instantiate(button);
            buttonITems[counter] = newButton;
            Item itemControl = newButton.GetComponent<Item>();

            // For example, unitname "3" gives n = 3 in the traces below.
            int unitnameNum = Convert.ToInt32(collectionUpLists.unitname);


            // Base stats grow with the square of n: n = 3 gives Hp 180 and Atk 36.
            int Hp = 20 * (unitnameNum * unitnameNum);
            int Atk = 4 * (unitnameNum * unitnameNum);


            // A missing save reads as 0, which is then treated as level 1.
            collectionUpLists.count = PlayerPrefs.GetInt("CollCount" + collectionUpLists.unitname);
          
            if(collectionUpLists.count == 0)
            {
                collectionUpLists.count = 1;
            }

            // Starting the tracker at the level means the first frame the button becomes usable
            // raises one notice.
            collectionUpLists.buttoncount = collectionUpLists.count;

            itemControl.icon.sprite = collectionUpLists.image;

            // Cost is count² × n × 30, so level 2 with n = 3 costs 360. Purchase and ButtonUpdate
            // repeat this formula, so all copies must stay the same.
            int cost = collectionUpLists.count * collectionUpLists.count * unitnameNum * 30;

            // Level 2 with n = 3 gives 12.
            collectionUpLists.pluscost = collectionUpLists.count * unitnameNum * 2;


            int CountPlus = collectionUpLists.count + 1;

            // HP at level c is 20n² + n·c + 2c², so the next-level gain is n + 4c + 2. With n = 3
            // and c = 2, HP is 194 and level 3 gives 207, a gain of 13.
            int plusHp = Hp + unitnameNum * CountPlus + CountPlus * CountPlus + CountPlus * CountPlus;
            Hp = Hp + unitnameNum * collectionUpLists.count + (collectionUpLists.count * collectionUpLists.count) + (collectionUpLists.count * collectionUpLists.count);
            itemControl.maxHp.text = Hp.ToString("F0");


        
            int HpPlus = plusHp - Hp;


            itemControl.plushp.text = HpPlus.ToString("F0");


            // Attack uses the same level terms on a 4n² base, so its gain per level equals the HP
            // gain.
            int plusAtk = Atk + unitnameNum * CountPlus + CountPlus * CountPlus + CountPlus * CountPlus;
            Atk = Atk + unitnameNum * collectionUpLists.count + (collectionUpLists.count * collectionUpLists.count) + (collectionUpLists.count * collectionUpLists.count);
            itemControl.attack.text = Atk.ToString("F0");
            int AtkPlus = plusAtk - Atk;
            itemControl.plusatt.text = AtkPlus.ToString("F0");


            itemControl.pluscost.text = collectionUpLists.pluscost.ToString("F0");

            itemControl.cost.text = cost.ToString("F0");


            itemControl.levelCount.text = collectionUpLists.count.ToString("F0");

            itemControl.nameNum.text = collectionUpLists.unitname;


            // Gold per second is 2n + 30 and does not depend on level.
            int goldSec = unitnameNum + unitnameNum + 30;
            
            
            itemControl.goldSec.text = goldSec.ToString("F0");


            itemControl.unitDescription.text = collectionUpLists.unitDescription;

            itemControl.itemName.text = collectionUpLists.unitnameScript;

            CollectionUpList thisItem = collectionUpLists;
            // The closure binds this entry, so each button buys only its own entry.
            itemControl.thisButton.onClick.AddListener(() => Purchase(thisItem));

            // SetParent keeps the world transform by default, so localScale is set back to one
            // afterwards.
            newButton.transform.SetParent(scroll.transform);
            newButton.transform.localScale = Vector3.one;
            counter++;
        }
    }

    /// <summary>
    /// Every active object tagged "Unit" must carry PlayerParams. InitParams is called on each one,
    /// so saved levels take effect on units already in the scene.
    /// </summary>
    void resetUnits()
    {
        Units = GameObject.FindGameObjectsWithTag("Unit");
        foreach (GameObject gm in Units)
        {
            PlayerParams playerParams = gm.GetComponent<PlayerParams>();
            playerParams.InitParams();
        }
    }


    
    void Purchase(CollectionUpList bought)
    {

        // The charge uses the level before the increment, which matches the cost the button
        // showed.
        int unitnameNum = Convert.ToInt32(bought.unitname);

        int saveCost = bought.count * bought.count * unitnameNum * 30;



        // Affordability is checked only by ButtonUpdate disabling the button, not here.
        UpgradeManager.instance.SubToGold(saveCost);

        diaTogoldCount++;

        PlayerPrefs.SetInt("diaTogoldCount", diaTogoldCount);

        // The level rises before UpdateItems, so the new level is the one displayed and saved.
        bought.count++;


        QuestManager.instance.CollectionCount();
        UpdateItems();
       

       
    }

    /// <summary>
    /// Start must have run first, because the loop reads its buttons from buttonITems. The texts
    /// are recomputed with the same formulas as Start, every entry's level is saved, and resetUnits
    /// runs once at the end.
    /// </summary>
    public void UpdateItems()
    {
        counter = 0;

        foreach (CollectionUpList collectionUpLists in List)
        {
            Item itemControl = buttonITems[counter].GetComponent<Item>();
            int unitnameNum = Convert.ToInt32(collectionUpLists.unitname);


            int Hp = 20 * (unitnameNum * unitnameNum);
            int Atk = 4 * (unitnameNum * unitnameNum);




            // Only a level that has moved past the tracker resets it, so unchanged entries keep
            // their notice state.
            collectionUpLists.buttoncount = Mathf.Max(collectionUpLists.buttoncount, collectionUpLists.count);

            itemControl.icon.sprite = collectionUpLists.image;

            int cost = collectionUpLists.count * collectionUpLists.count * unitnameNum * 30;

            collectionUpLists.pluscost = collectionUpLists.count * unitnameNum * 2;


            int CountPlus = collectionUpLists.count + 1;

            int plusHp = Hp + unitnameNum * CountPlus + CountPlus * CountPlus + CountPlus * CountPlus;
            Hp = Hp + unitnameNum * collectionUpLists.count + (collectionUpLists.count * collectionUpLists.count) + (collectionUpLists.count * collectionUpLists.count);
            itemControl.maxHp.text = Hp.ToString("F0");



            int HpPlus = plusHp - Hp;


            itemControl.plushp.text = HpPlus.ToString("F0");


            int plusAtk = Atk + unitnameNum * CountPlus + CountPlus * CountPlus + CountPlus * CountPlus;
            Atk = Atk + unitnameNum * collectionUpLists.count + (collectionUpLists.count * collectionUpLists.count) + (collectionUpLists.count * collectionUpLists.count);
            itemControl.attack.text = Atk.ToString("F0");
            int AtkPlus = plusAtk - Atk;
            itemControl.plusatt.text = AtkPlus.ToString("F0");



            itemControl.pluscost.text = collectionUpLists.pluscost.ToString("F0");

            itemControl.cost.text = cost.ToString("F0");


            itemControl.levelCount.text = collectionUpLists.count.ToString("F0");

            itemControl.nameNum.text = collectionUpLists.unitname;


            int goldSec = unitnameNum+ unitnameNum + 30;

            itemControl.goldSec.text = goldSec.ToString("F0");

            itemControl.unitDescription.text = collectionUpLists.unitDescription;

            itemControl.itemName.text = collectionUpLists.unitnameScript;

            // Each entry is saved on every call, not just the one that was bought.
            PlayerPrefs.SetInt("CollCount" + collectionUpLists.unitname, collectionUpLists.count);

            counter++;
            
        }

        resetUnits();


    }



    /// <summary>
    /// Runs every physics step, so gold changes made anywhere enable or disable the buttons without
    /// further calls.
    /// </summary>
    void FixedUpdate ()
	{
        
        ButtonUpdate();
        
    }

    public void ButtonUpdate()
    {
        counter = 0;
        foreach (CollectionUpList collectionUpLists in List)
        {
            // Indices up to saveNewUnitNum count as unlocked. With saveNewUnitNum = 2, indices 0
            // to 2 are drawn white and 3 onward black.
            if (UnitCreate.instance.saveNewUnitNum >= counter)
            {
                Item itemControl = buttonITems[counter].GetComponent<Item>();
                itemControl.icon.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
            }
            if (UnitCreate.instance.saveNewUnitNum < counter)
            {
                Item itemControl = buttonITems[counter].GetComponent<Item>();
                itemControl.icon.GetComponent<Image>().color = new Color32(0, 0, 0, 255);

            }
           // The first matching case wins: too expensive, no gold, or locked disables the button,
           // and only otherwise is it enabled. With count 1 and n = 1 the cost is 30, so goldcost
           // 29 disables it.
           if (collectionUpLists.count*collectionUpLists.count * Convert.ToInt32(collectionUpLists.unitname)*30 >UpgradeManager.instance.goldcost)
            {
                // GetComponentInChildren also checks the root object itself, and takes the first
                // Button it finds.
                buttonITems[counter].GetComponentInChildren<Button>().interactable = false;
            }

            else if (UpgradeManager.instance.goldcost < 1)
            {
                buttonITems[counter].GetComponentInChildren<Button>().interactable = false;
            }

            else if (UnitCreate.instance.saveNewUnitNum < counter)
            {
                buttonITems[counter].GetComponentInChildren<Button>().interactable = false;
            }
           
        


            else
            {
                buttonITems[counter].GetComponentInChildren<Button>().interactable = true;

                // After a purchase, UpdateItems keeps the tracker equal to the new level, so the
                // next time the button is enabled it raises another notice.
                if (collectionUpLists.count == collectionUpLists.buttoncount)
                {
                    UIControl.instance.CollScreenNewOpen();
                    collectionUpLists.buttoncount++;
                }
            }


           


            counter++;
            // This runs inside the loop, so the diamond text is refreshed once per entry on each
            // step.
            UpgradeManager.instance.diacostText.text = string.Empty + UpgradeManager.instance.diacost.ToString("F0");
        }
        
    }
}
