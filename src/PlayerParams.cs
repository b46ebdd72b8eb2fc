using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 클래스 분리는 따로 해서 써도 된다.(앞에서)
//상속 관계를 표시하여 부모 클래스의 구조를 가져다 쓸수있다.
//다만 만질 수 있는 값만 변경이 가능하다. -> 예를 들어 캡슐화된 함수(비공개)를 재작성 할수는 없다.
//자식에서 부모의 함수를 Override하기 위해서는 반드시 부모의 함수가 virtual 키워드로 재정의가 가능해야하다(아니면 오버로딩이나 새로만드는 수밖에)
//virtual 변환이 재정의가 가능한함수 new 기능으로 하면 재정의를 부모에서 가져오는게 아니라 새로운 자식 전용 재정의 기능을 만들어 낼수 밖에 없다.(비추)
//virtual은 -> abstract로 기본 원형 만들어 놓기도 한다.
//override 부모의 표시를 재정의하여 만들어준다(자식)
//base로 부모의 클래스의 재정의 된것을 가져와도 된다.
//this는 현재 클래스, super는 상속 받는 클래스.

public class PlayerParams : CharactorParams {

	public string unitname;
    public int HPInspector;

	public int attackMinReceive;
	public int maxHpReceive;

	public int HpRecovery = 10;

	public Image hpBar;
	public GameObject HpTurnoff;

    public int pluscost;

	public int unitNum;

	// 현재 경험치 
	public int curExp
	{
		get; set;
	}
		// 다음 레벨까지 남은 경험치
	public int expToNextLevel
	{
		get; set;
	}
		// 적을 죽이고 얻은 돈
	public int money
	{
		get; set;
	}
    public int exp
    {
        get; set;
    }
    public int rewardMoney
    {
        get; set;
    }

	public void Start () {
		//유닛 일정 시간마다 재화 생성
		if (gameObject.tag != "Princess") {

			StartCoroutine ("plusgold10SecTime");
		}
	}

	public override void InitParams()
	{
		if (gameObject.tag == "Princess") {

			// This local hides the unitNum field, so the princess leaves the field unchanged.
			int unitNum = System.Convert.ToInt32 (unitname);

			// 레벨 1
			level = 1;
			// Princess HP grows by 700 per upgrade level, e.g. level 2 gives 1500.
			maxHp = 700 * UpgradeManager.instance.princessUpLevel + 100;
			curHp = maxHp;
			attackMin = 4;
			attackMax = 5;
			defense = 1;

			HPInspector = maxHp;
			maxHpReceive = maxHp;
			attackMinReceive = attackMin;
			curExp = 0;
			money = 0;

			isDead = false;
			InitHpBarSize ();

		} else {
			// unitname must hold a whole number of 1 or more; it picks List[unitNum - 1].
			unitNum = System.Convert.ToInt32 (unitname);

			// 레벨 1
			level = 1;
			maxHp = 20 * unitNum * unitNum;
			attackMin = 3 * unitNum * unitNum;
			attackMax = 5 * unitNum * unitNum;
			defense = unitNum * unitNum;
			// Bonus with c = collection count: unitNum*c + 2*c*c, e.g. unit 2 with c 3 adds 6 + 18
			// = 24.
			maxHp = maxHp + unitNum * CollectionUp.instance.List[unitNum - 1].count + CollectionUp.instance.List[unitNum - 1].count * CollectionUp.instance.List[unitNum - 1].count + CollectionUp.instance.List[unitNum - 1].count * CollectionUp.instance.List[unitNum - 1].count;
			attackMin = attackMin + unitNum * CollectionUp.instance.List[unitNum - 1].count + CollectionUp.instance.List[unitNum - 1].count * CollectionUp.instance.List[unitNum - 1].count + CollectionUp.instance.List[unitNum - 1].count * CollectionUp.instance.List[unitNum - 1].count;
			attackMax = attackMax +  unitNum * CollectionUp.instance.List[unitNum - 1].count + CollectionUp.instance.List[unitNum - 1].count * CollectionUp.instance.List[unitNum - 1].count + CollectionUp.instance.List[unitNum - 1].count * CollectionUp.instance.List[unitNum - 1].count;
			curHp = maxHp;
			HPInspector = maxHp;
			maxHpReceive = maxHp;
			attackMinReceive = attackMin;
			pluscost = CollectionUp.instance.List[unitNum - 1].pluscost;  
			curExp = 0;
			money = 0;

			isDead = false;
			InitHpBarSize ();
		}

		if (curHp >= maxHp) {
			HpTurnoff.gameObject.SetActive (false);
		} else {
			HpTurnoff.gameObject.SetActive (true);
			hpBar.rectTransform.localScale = new Vector3 ((float)curHp / maxHp, 1, 1);
		}
	}

    void InitHpBarSize(){
        hpBar.rectTransform.localScale = Vector3.one;
		HpTurnoff.gameObject.SetActive (false);
    }

	/// <summary>
	/// Income interval is 30 + 2*unitNum seconds, e.g. unit 3 pays every 36 seconds.
	/// </summary>
	IEnumerator plusgold10SecTime() {
		yield return new WaitForSeconds (30 + unitNum + unitNum);
		plusgold10Sec ();
	}
	/// <summary>
	/// Reschedules itself, so income keeps running until the object is destroyed; a boss pause
	/// skips the payout but not the timer.
	/// </summary>
	public void plusgold10Sec () {
		if (UnitCreate.instance.BossAutoStop != true) {
			UpgradeManager.instance.AddToGold (pluscost);
			UnitCreate.instance.plusgold10Sec (pluscost, transform);
		}

		StartCoroutine ("plusgold10SecTime");
	}
	// 공주 HP 갱신
	public void PrincessHPUp (int hp){

		maxHp = hp;
		curHp = maxHp;
	}
	public void HPUp(int AddHp) {

		//최대 HP값, 힐팩의 수를 토대로 HP 회복

		curHp = curHp + AddHp;
		if (maxHp < curHp) {
			curHp = maxHp;
		}
		if (curHp >= maxHp) {
			HpTurnoff.gameObject.SetActive (false);
		}
        // Guards against divide by zero before any HP is set.
        if(maxHp != 0){
			hpBar.rectTransform.localScale = new Vector3((float)curHp/maxHp,1,1);
		}
    }
	protected override void UpdateAfterReceiveAttack ()
	{
		//애니메이션용 함수
		base.UpdateAfterReceiveAttack();

        HPInspector = curHp;

		//오브젝트 hp바 코드(프리팹에 hpbar 이미지 컴포넌트 연결 필요)
        if (curHp >= maxHp) {
            HpTurnoff.gameObject.SetActive (false);
        } else {
            HpTurnoff.gameObject.SetActive (true);
            hpBar.rectTransform.localScale = new Vector3 ((float)curHp / maxHp, 1, 1);
		}
	}
	public void SetPlayerRecovery(int HPReLv){

		//최대 HP값, 힐팩의 수를 토대로 HP 회복
		int HpRe = HpRecovery * HPReLv;
		curHp += HpRe;
		if (maxHp < curHp) {
			curHp = maxHp;
		}
		UpdateAfterReceiveAttack();
		print ("hpRe" + HpRecovery);

	}
	// 공주 전투 승리 시 hp 회복 코드
	public void SetPlayerFullRecovery() {

		curHp = maxHp;


		UpdateAfterReceiveAttack();

	}
	//PlayerParams는 경험치를 자신이 직접 가지고 있는구조 이므로 레벨업 하여 PlayerParams의 경험치 증가시키면 됨.

	public void AddMoney (int money)
	{
		this.money += money;
	}
}
