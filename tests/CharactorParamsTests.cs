/*
 * Checks on its own how PlayerParams counts damage down to death and back up: a demon is built
 * from bare GameObjects with its HP bar image and HpTurnoff object set, hit with SetEnemyAttack
 * and healed with SetPlayerFullRecovery, while a listener counts deadEvent calls.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CharactorParamsTests
{
    [Fact]
    public void DeadEventFiresOnceAtZeroAndAgainAfterFullRecovery()
    {
        PlayerParams demon = new GameObject("demon").AddComponent<PlayerParams>();
        demon.hpBar = new GameObject("hpBar").AddComponent<Image>();
        demon.HpTurnoff = new GameObject("HpTurnoff");
        demon.maxHp = 10;
        demon.curHp = 10;
        int deaths = 0;
        demon.deadEvent.AddListener(() => deaths++);

        // 10 - 6 leaves 4 with no death; the next 6 and 3 would go below zero, yet curHp ends at 0
        // and the event fires once.
        demon.SetEnemyAttack(6);
        Assert.Equal(0, deaths);
        demon.SetEnemyAttack(6);
        demon.SetEnemyAttack(3);
        Assert.Equal(1, deaths);
        Assert.Equal(0, demon.curHp);
        Assert.True(demon.isDead);

        demon.SetPlayerFullRecovery();
        Assert.False(demon.isDead);
        Assert.Equal(10, demon.curHp);
        // After full recovery a 20-point hit kills again, which shows the death state was reset.
        demon.SetEnemyAttack(20);
        Assert.Equal(2, deaths);
    }
}
