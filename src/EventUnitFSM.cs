/*
 * Runs one spawned event unit whose EventUnitNum (1, 2 or 3) selects the animation, dialogue and
 * reward branch. Start begins a lifetime timer that plays a warning animation at 7 seconds and
 * destroys the unit at 17 seconds unless eventing is set. EventOpen hands type 1 to
 * EventUnitManager's chest screen and pays type 3 gold directly. EventUnitDead clears eventing on
 * both the unit and the manager before destroying it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SampleClassLibrary;
using UnityEngine.UI;

public class EventUnitFSM : MonoBehaviour
{
    public int EventUnitNum;
    public bool eventing;

    Animator ani;
    SpriteRenderer spriteRenderer;
    
    public GameObject goldAttEffect;
    public string[] Script;
    public GameObject dialogueplus;
    // Start is called before the first frame update
    void Start()
    {
        ani = GetComponent<Animator>();
        StartCoroutine(AutoSummonDeadTime());
        spriteRenderer = GetComponent<SpriteRenderer>();
        if (EventUnitNum == 3)
        {
            StartCoroutine(RandomDialogue());
        }
    }
    /// <summary>
    /// Shows a random entry of Script for 2 seconds, starting 0.2 seconds after spawn. The integer
    /// Random.Range excludes Script.Length, so any index it picks is valid while Script is
    /// non-empty.
    /// </summary>
    IEnumerator RandomDialogue()
    {
        yield return new WaitForSeconds(0.2f);
        dialogueplus.SetActive(true);
        int RandomScriptNum = Random.Range(0, Script.Length);
        dialogueplus.GetComponent<TextReceive>().dialogueText.text = Script[RandomScriptNum];
        yield return new WaitForSeconds(2f);
        dialogueplus.SetActive(false);
    }

    public void EventOpen()
    {
        if (EventUnitNum == 1)
        {
            EventUnitManager.instance.chestBonusTimeScreenOpen(this);
            EventUnitAni();
        }
        if (EventUnitNum == 2)
        {

        }
        if(EventUnitNum == 3)
        {
            ani.Play("EventUnit_Idle03");
            dialogueplus.SetActive(true);
            dialogueplus.GetComponent<TextReceive>().dialogueText.text = "!!!!!";
            // The reward scales with UnitCreate's saveNewUnitNum: a value of 5 gives 200 gold,
            // shown as "+200" three units above the unit.
            int GoldNum = UnitCreate.instance.saveNewUnitNum*40;
            
            goldAttEffect.SetActive(true);
            GameObject plusGold = Instantiate(UnitCreate.instance.plusGolds);
            plusGold.transform.position = new Vector2(this.transform.position.x, this.transform.position.y + 3);
            plusGold.GetComponentInChildren< Text > ().text = "+"+ Mathf.Round(GoldNum);
            UpgradeManager.instance.AddToGold(GoldNum);
        }
    }
    public void EventGoldTouch()
    {
        if (EventUnitNum == 3)
        {
            ani.Play("EventUnit_Idle03");
        }
    }
    public void EventGoldUnTouch()
    {
        if (EventUnitNum == 3)
        {
            ani.Play("EventUnit_Active03_01");
        }
    }

    public void EventUnitAni()
    {
        if (EventUnitNum == 1)
        {
            ani.Play("EventUnit_Active02");
        }
        if (EventUnitNum == 2)
        {
            ani.Play("EventUnit_Active01");
            eventing = true;
            EventUnitManager.instance.eventing = true;
        }
    }
    /// <summary>
    /// Once eventing is true the unit stays until EventUnitDead is called; EventUnitAni sets it for
    /// type 2.
    /// </summary>
    IEnumerator AutoSummonDeadTime()
    {
        yield return new WaitForSeconds(7f);
        if (EventUnitNum == 1)
        {
            ani.Play("EventUnit_Active02_01");
        }
        if (EventUnitNum == 3)
        {
            ani.Play("EventUnit_Active03_02");
        }
        yield return new WaitForSeconds(10f);
        if (!eventing)
        {
            EventUnitDead();
        }
    }
    public void EventUnitDead()
    {
        EventUnitManager.instance.AllEventUnitScreenClose();
        eventing = false;
        EventUnitManager.instance.eventing = false;
        Destroy(this.gameObject);
    }
    IEnumerator SummonDeadTime()
    {
        EventUnitManager.instance.eventing = false;
        eventing = false;
        yield return new WaitForSeconds(0.2f);
        Destroy(this.gameObject);
    }




    /// <summary>
    /// Lower units draw on top: y = 1.25 gives -12.5, which truncates to sortingOrder -12, while y
    /// = -2 gives 20.
    /// </summary>
    void FixedUpdate()
    {
        
        float positionY = transform.localPosition.y * 10;
        spriteRenderer.sortingOrder = (int)(-positionY);
    }
}
