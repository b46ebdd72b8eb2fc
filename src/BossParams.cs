/*
 * Sets a boss's stats from BossLevel and shows its health on a bar that shrinks with damage. With
 * BossLevel 3, levelHP is 9 * 200 = 1800, maxHp is 30 + 1800 = 1830, and both attack bounds are
 * 60.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossParams : CharactorParams
{
    public string unitname;
    public int exp {get; set;}

    public int rewardMoney {get; set;}

    public int HPInspector;

    public int BossLevel;

    public Image hpBar;

    public GameObject HpTurnoff;

    public override void InitParams()
    {
        unitname = "Monster";

        level = 1;
        int levelHP = BossLevel * BossLevel * 200;
        maxHp = (10 * BossLevel) + levelHP;
        curHp = maxHp;        
        attackMin = BossLevel * 20;
        attackMax = BossLevel * 20;
        defense = 1;
        exp = 10;
        // Integer Random.Range leaves out the upper bound, so the result is 10 to 30.
        rewardMoney = Random.Range(10, 31);
        HPInspector = maxHp;
        isDead = false;

        InitHpBarSize();
    }

    private void InitHpBarSize()
    {
        hpBar.rectTransform.localScale = Vector3.one;
        HpTurnoff.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs after the base class has applied the damage. The bar hides at full health and otherwise
    /// scales its width, so 915 of 1830 gives a scale of 0.5.
    /// </summary>
    protected override void UpdateAfterReceiveAttack()
    {
        base.UpdateAfterReceiveAttack();
        HPInspector = curHp;
        if (curHp >= maxHp)
        {
            HpTurnoff.gameObject.SetActive(false);
        }
        else
        {
            HpTurnoff.gameObject.SetActive(true);
            hpBar.rectTransform.localScale = new Vector3((float)curHp / maxHp, 1, 1);
        }
    }

}
