using UnityEngine;
using UnityEngine.UI;

public class MonsterParams : CharactorParams {

	public string unitname;

    public int HPInspector;

	public Image hpBar;
	public GameObject HpTurnoff;

    public int exp 
    {
        get; set;
    }
    public int rewardMoney 
    {
        get; set;
    }

    /// <summary>
    /// Stats grow with stage: at stage 5, maxHp = 10*5 + 25 = 75 and attack ranges from 5 to 10.
    /// </summary>
    public override void InitParams()
	{
		int curStage = GameManager.instance.StageLevel;
		int curWave = GameManager.instance.S_StageLevel;
		//몬스터 이름 정해주기
		unitname = "Monster";
		// 레벨 1
		level = 1;
		int stageHP = curStage * curStage;
		maxHp = 10*curStage + stageHP;
		curHp = maxHp;
		attackMin = curStage;
		attackMax = 2*curStage;
		defense = 1;
		exp = 10;
		// Upper bound is exclusive for ints, so the reward is 10 to 30.
		rewardMoney = UnityEngine.Random.Range(10,31);
		// Wave 10 is the boss wave, so boss monsters get double HP and start with all of it.
		if (curWave == 10) {
			maxHp = maxHp*2;
			curHp = maxHp;
		}
        HPInspector = maxHp;
		isDead = false;
		InitHpBarSize ();
	}
	void InitHpBarSize(){
		hpBar.rectTransform.localScale = Vector3.one;
		HpTurnoff.gameObject.SetActive (false);
	}

	protected override void UpdateAfterReceiveAttack ()
	{
		//애니메이션용 함수
		base.UpdateAfterReceiveAttack();

		//오브젝트 hp바 코드(프리팹에 hpbar 이미지 컴포넌트 연결 필요)
        HPInspector = curHp;
        if (curHp >= maxHp) {
			HpTurnoff.gameObject.SetActive (false);
		} else {
			HpTurnoff.gameObject.SetActive (true);
			// The bar width is the HP fraction, e.g. 30 of 75 HP gives 0.4.
			hpBar.rectTransform.localScale = new Vector3 ((float)curHp / maxHp, 1, 1);
		}
	}
}
