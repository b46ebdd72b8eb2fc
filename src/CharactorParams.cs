using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Shared stats of the princess, demons, enemies and bosses. Reaching 0 HP fires deadEvent once;
/// healing above 0 makes the character alive again.
/// </summary>
public class CharactorParams : MonoBehaviour
{
    public int level;
    public int maxHp;
    public int curHp;
    public int attackMin;
    public int attackMax;
    public int defense;
    public bool isDead;

    // Other components add their listeners in Start, so it exists from construction.
    public UnityEvent deadEvent = new UnityEvent();

    void Start()
    {
        InitParams();
    }

    public virtual void InitParams()
    {
    }

    protected virtual void UpdateAfterReceiveAttack()
    {
        if (curHp > 0)
        {
            isDead = false;
            return;
        }
        curHp = 0;
        if (!isDead)
        {
            isDead = true;
            deadEvent.Invoke();
        }
    }

    /// <summary>
    /// Both bounds are included, for example 3 to 5 gives 3, 4 or 5.
    /// </summary>
    public int GetRandomAttack()
    {
        return Random.Range(attackMin, attackMax + 1);
    }

    public void SetEnemyAttack(int enemyAttackPower)
    {
        curHp -= enemyAttackPower;
        UpdateAfterReceiveAttack();
    }
}
