/*
 * Runs the summoning screen as a scene singleton. A 0.1 s coroutine loop regenerates MP, and
 * random units from the Unit prefab array are summoned when MP and free slots allow; the class
 * also merges, sells and heals units, fires a meteor skill and sells gold upgrades for max MP,
 * regen and healing. Units on the field are not tracked directly: SaveUnit rescans every object
 * tagged "Unit" and writes it to PlayerPrefs, usually via Factory after each change. Four
 * one-second coroutines drive auto summon, heal, merge and sell, using flags and intervals from
 * AutoUpgrade.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class UnitCreate : MonoBehaviour {
	/// <summary>
	/// Set by the first Awake only; a later copy leaves it pointing at the first one.
	/// </summary>
	public static UnitCreate instance;

	// 배열에 악마 몇개 들어가는지
	public int unitSummonLevel;
	/// <summary>
	/// Ordered prefab list; LoadUnit restores a saved unit number k from Unit[k - 1], while summon
	/// and merge pass a plain index into it on to NewUnitScreen.
	/// </summary>
	public GameObject[] Unit;

	// 슬롯의 갯수 만큼 악마가 소환 가능 합니다.
	public int slotCount = 14;

	public static List<string> units = new List<string>();
	public static List<Vector2> positions = new List<Vector2>();

	public static List<GameObject> enemys = new List<GameObject>();
	private List<GameObject> curUnits = new List<GameObject>();
	// 저장된 유닛 목록
	public GameObject[] SaveUnits;
	public GameObject princessUnit;
	public GameObject RecoveryEffect;
	public Transform princessUnitPos;

	public Button unitCreateButton;
	public Button autounitCreateButton;
	public Button RecoveryButton;
	public Button AutounitSellButton;
	public Button MPLevelbtn;
	public Button MPCoolLevelbtn;
	public Button RecoveryLevelbtn;
	public GameObject summmonInfo;
	public Text summmonInfoText;
	public Text summmonSlotf;
	public Text summmonSoltb;
	/// <summary>
	/// Parallel to SaveUnitsbool and rebuilt by each SaveUnit scan, so its length is the number of
	/// occupied slots that is compared against slotCount.
	/// </summary>
	public int[] SaveUnitsNum;
	/// <summary>
	/// 1 for a protected unit, 2 for an unprotected one; LoadUnit treats any value but 1 as
	/// unprotected.
	/// </summary>
	public int[] SaveUnitsbool;
	public GameObject plusGolds;
	public GameObject plusDia;

	public Image mpBar;
	public Image mpBar01;

	// 최대 MP 리스트
	public float[] maxMpList;
	// 악마 소환시 필요한 MP 리스트
	public float[] summonMpList;
	// 회복 낟력시 필요한 MP 리스트
	public float[] recoveryMpList;

	public float[] coolTime;
	// 현재 MP
	public float curMp;
	// 최대 MP
	public float maxMp;

	// 로드를 한번만 하기위한 변수
	public bool firstLoad;
	// 최대 MP 레벨
	public Text MPLevelText;
	// 최대 마나 UP 비용
	public Text MPLevelCostText;
	// 마나 충전속도 UP
	public Text MPLevelCoolText;
	// 마나 충전속도 UP 비용
	public Text MPLevelCoolCostText;
	// 회복력 최대치
	public Text RecoveryLevelText;
	// 회복력 UP 비용
	public Text RecoveryLevelCostText;
	// 악마 판매시 판매 가격 표시
	public Text UnitSellGoldText;
	// 판매할 악마
	public GameObject UnitSellcurUnit;
	// 업그레이드 비용 배율
	public int costLevel;
	/// <summary>
	/// Multiplier in both the sale price, number × mixcostLevel × number / 10, and the merge
	/// reward, index × mixcostLevel × 2.
	/// </summary>
	public int mixcostLevel;
	// 로드 MP 업그레이드
	private int MPLevel;
	// 로드 마나 충전속도
	public int MPCoolLevel;
	// 로드 회복력 UP
	public int RecoveryLevel;
	// 로드 최대 마나 리스트
	public int[] MPLevelList;
	// 로드 회복력 UP List
	public int[] RecoveryLevelList;
	// 회복력 적용치
	public int[] RecoveryList;
	// 마나 초상화 아래쪽
	public Text AutoSummonSec;
	public Text AutoRecoverySec;
	public Text AutoMixSec;
	public Text AutoSellSec;
	// 마나 초상화 위쪽
	public Text AutoSummonText;
	public Text AutoRecoveryText;
	public Text AutoMixText;
	public Text AutoSellText;
	// 악마 판매시 이 악마의 판매가격을 저장
	public float UnitSellGold;

	private int MPLevelCost;
	private int MPCoolLevelCost;
	private int RecoveryLevelCost;
	/// <summary>
	/// These three counters start equal to their levels and GoldButtonUpdate moves each one ahead,
	/// so the shop notice fires only once per level.
	/// </summary>
	private int RecoveryLevelcount;
	private int MPCoolLevelcount;
	private int MPLevelcount;
	// 자동 기능의 남은 시간
	private int AutoSummoncount;
	private int AutoRecoverycount;
	private int AutoMixcount;
	private int AutoSellcount;

	public GameObject dialogue;
	public GameObject dialogue_guide;
	// 마나 바 상황 체크
	public Text curMpText, maxMpText;
	public Text curMpText01, maxMpText01;
	public GameObject sellinfo;

	private bool AutounitSellOnOff;

	public GameObject MeteorEffect;
	public Button MeteorEffectButton;
	public Text MeteorEffectText;

	public int meteorCount;
	/// <summary>
	/// Seconds left on the meteor cooldown; MeteorSkillCoolTime counts it down from 100 and sets it
	/// back to 100 when done.
	/// </summary>
	private int meteorCoolCount = 100;
	private GameObject[] Enemys;

	/// <summary>
	/// While true, the auto timers keep counting but skip their summon, heal, merge and sell
	/// actions.
	/// </summary>
	public bool BossAutoStop;

	public int autoSellnum;

	/// <summary>
	/// Number of regen ticks spent with all slots full; 0 means the full-slots notice and auto-sell
	/// arming have not yet fired for this stretch.
	/// </summary>
	private int summmonInfoTime;

	public GameObject summonEffect;
	public GameObject summonDeadEffect;
	public GameObject summonfrontIcon;

	public bool bonusTime;
	/// <summary>
	/// Extra demon indices allowed in a random summon: 2 during bonusTime, else 0.
	/// </summary>
	private int bonusRange;

	// 몬스터가 소환되는 위치
	public Transform UnitSummonPos;

	public GameObject newUnitScreen;
	public GameObject newUnitEffect;
	public Image newUnitIcon;
	public Text newUnitName;
	/// <summary>
	/// Highest Unit index summoned or merged so far, stored under "saveNewUnitNum"; NewUnitScreen
	/// raises it and the sell checks compare against it.
	/// </summary>
	public int saveNewUnitNum;

	public Text DianewUnitText;

	private void Awake(){
		if (instance == null) {
			instance = this;
		}
	}
	/// <summary>
	/// Order matters: Load must fill SaveUnitsNum before LoadUnit reads it, and SummonTimeFactory
	/// waits 0.1 s before its first SetSummonMana, so the levels read from PlayerPrefs below are
	/// set before maxMpList and coolTime are indexed. Missing keys read as 0, so a fresh save
	/// starts every level at 0.
	/// </summary>
	void Start(){
		Load ();
		LoadUnit ();
		StartCoroutine(SummonTimeFactory());
		// MP 크기 초기화 시키기
		mpBar.rectTransform.localScale = new Vector3 (0f, 1f, 1f);
		mpBar01.rectTransform.localScale = new Vector3 (0f, 1f, 1f);
		curMpText.text = string.Empty + Mathf.Round (curMp);
		maxMpText.text = string.Empty + Mathf.Round (maxMp);

		MPLevel = PlayerPrefs.GetInt ("MPLevel");
		MPCoolLevel = PlayerPrefs.GetInt ("MPCoolLevel");
		RecoveryLevel = PlayerPrefs.GetInt ("RecoveryLevel");
		saveNewUnitNum = PlayerPrefs.GetInt ("saveNewUnitNum");

		// Price is MPLevelList[level]² × costLevel; e.g. an entry of 3 with costLevel 10 costs 90,
		// and the regen upgrade below doubles that to 180.
		RecoveryLevelCost = MPLevelList [RecoveryLevel] * costLevel * MPLevelList [RecoveryLevel];
		RecoveryLevelCostText.text = string.Empty + RecoveryLevelCost.ToString("F0");
		RecoveryLevelText.text = string.Empty + Mathf.Round (RecoveryLevel+1);

		MPLevelCost = MPLevelList [MPLevel] * costLevel * MPLevelList [MPLevel];
		MPLevelCostText.text = string.Empty + MPLevelCost.ToString("F0");
		MPLevelText.text = string.Empty + Mathf.Round (MPLevel+1);

		MPCoolLevelCost = MPLevelList [MPCoolLevel] * costLevel * MPLevelList[MPCoolLevel]*2;
		MPLevelCoolCostText.text = string.Empty + MPCoolLevelCost.ToString("F0");
		MPLevelCoolText.text = string.Empty + Mathf.Round (MPCoolLevel+1);

		// Summon and heal buttons start off; SetSummonMana turns them on once MP covers the summon
		// cost.
		unitCreateButton.interactable = false;
		autounitCreateButton.interactable = false;
		summonfrontIcon.SetActive (false);
		RecoveryButton.interactable = false;

		// Matching the counters to the loaded levels lets GoldButtonUpdate tell when the current
		// level first becomes affordable.
		RecoveryLevelcount = RecoveryLevel;
		MPCoolLevelcount = MPCoolLevel;
		MPLevelcount = MPLevel;

		slotCount = PlayerPrefs.GetInt ("slotCount");
		// A stored 0, or no key at all, falls back to the base 14 slots.
		if (slotCount == 0) {
			slotCount = 14;
		}
		// Scans now so SaveUnits holds the units LoadUnit just created; their protection is not on
		// yet and is recorded later by the rescan in SelectProtectFactory.
		SaveUnit ();
		// 기본 공주 유닛 생성
		GameObject princessObject = Instantiate (princessUnit);
		princessObject.transform.position = princessUnitPos.position;

		// initAutoTime must load the counters before the four timer coroutines read them.
		initAutoTime ();
		StartCoroutine(AutoSummonTime());
		StartCoroutine(AutoRecoveryTime());
		StartCoroutine(AutoMixTime());
		StartCoroutine(AutoSellTime());

		StartCoroutine(MeteorSkillCoolTime());
		MeteorEffectButton.interactable = false;

		AutounitSellButton.interactable = false;
		AutounitSellOnOff = false;
	}
	/// <summary>
	/// Starts the meteor burst and, at the same moment, the cooldown that keeps the button disabled
	/// until it runs out.
	/// </summary>
	public void MeteorSkill(){
		StartCoroutine(MeteorSkillTime ());
		MeteorEffectButton.interactable = false;
		StartCoroutine(MeteorSkillCoolTime ());
	}
	public void MeteorSkillAni(){
		// 몬스터 생성 범위 라인을 계산
		GameObject meteor = Instantiate(MeteorEffect);
		float ax = UnityEngine.Random.RandomRange(-2.5f, 2.5f);
		float ay = UnityEngine.Random.RandomRange (-5f, 3f);
		meteor.transform.position = new Vector3 (ax, ay, 0);

	}
	/// <summary>
	/// Each step drops one meteor, waits 0.2 s and, while the shared meteorCount is below 100,
	/// starts the next step and hits every enemy. When the count is exactly 2 a second chain is
	/// also started, with a camera shake, and both chains share the count. A step that finds the
	/// count at 100 or more waits another 0.2 s and resets it to 0.
	/// </summary>
	IEnumerator MeteorSkillTime(){
		MeteorSkillAni ();
		meteorCount += 1;
		yield return new WaitForSeconds (0.2f);
		if (meteorCount == 2) {
			CameraShake.instance.ShakeCamera ();
			StartCoroutine (MeteorSkillTime ());
			MeteorAttackCalculate ();
		}
		if (meteorCount < 100) {
			StartCoroutine (MeteorSkillTime ());
			MeteorAttackCalculate ();
		} else {
			yield return new WaitForSeconds (0.2f);
			meteorCount = 0;
		}
	}
	/// <summary>
	/// Ticks once a second: starting from 100 the label shows 100 down to 1, and on the 101st
	/// second the count drops to -1, the label blanks, the count is reset to 100 and the button is
	/// enabled again.
	/// </summary>
	IEnumerator MeteorSkillCoolTime(){
		yield return new WaitForSeconds (1f);
		meteorCoolCount -= 1;
		int secondsLeft = meteorCoolCount + 1;
		MeteorEffectText.text = secondsLeft.ToString("F0");
		if (secondsLeft == 0) {
			MeteorEffectText.text = string.Empty;
		}
		if (meteorCoolCount >= 0) {
			StartCoroutine (MeteorSkillCoolTime ());
		} else {
			meteorCoolCount = 100;
			MeteorEffectButton.interactable = true;
		}
	}
	/// <summary>
	/// Deals the same damage to every object tagged "Enemy", each expected to carry MonsterParams:
	/// with maxMp 500 and StageLevel 10 that is 5 + 10 + 100/100 = 16. A null entry returns at
	/// once, so enemies after it are skipped on that step.
	/// </summary>
	public void MeteorAttackCalculate(){
		Enemys = GameObject.FindGameObjectsWithTag("Enemy");
		foreach(GameObject enemyParam in Enemys)
		{
			if (enemyParam == null) {
				return;
			}
			MonsterParams monsterAttack = enemyParam.GetComponent<MonsterParams>();

			// 게임 스테이지 계산
			float GameStageSquare = GameManager.instance.StageLevel*GameManager.instance.StageLevel;
			// (최대 MP / 100) + 스테이지 숫자 + (게임 진행 스테이지의 제곱 / 100)
			float MPDamage = (maxMp/100)+GameManager.instance.StageLevel + (GameStageSquare/100);
			// 위의 흐름을 숫자로 변환시키기
			int MPInt = (int)MPDamage;
			// 함수 + 값을 넘김.
			monsterAttack.SetEnemyAttack (MPInt);
		}
		return;
	}
	/// <summary>
	/// Drops one meteor 0.5 above the first object tagged "Enemy" that the search returns; does
	/// nothing when none is found.
	/// </summary>
	public void MeteorSoloAni(){
		GameObject target = GameObject.FindGameObjectWithTag ("Enemy"); // Search "Enemy" Tag
		if (target == null) {
			return;
		}
		GameObject meteor = Instantiate(MeteorEffect);
		meteor.transform.position = new Vector3 (target.transform.position.x, target.transform.position.y+0.5f, 0);
	}
	/// <summary>
	/// Single-target version that expects the found enemy to carry BossParams: with maxMp 500 and
	/// StageLevel 10 it deals 500 + 10 + 100/5 = 530.
	/// </summary>
	public void MeteorSoloAttackCalculate(){
		GameObject target = GameObject.FindGameObjectWithTag ("Enemy");
		if (target == null) {
			return;
		}
		BossParams BossmonsterAttack = target.GetComponent<BossParams>();
		// 게임 스테이지 계산
		float GameStageSquare = GameManager.instance.StageLevel*GameManager.instance.StageLevel;
		// 최대 MP + 스테이지 숫자 + (게임 진행 스테이지의 제곱 / 5)
		float MPDamage = maxMp +GameManager.instance.StageLevel + (GameStageSquare/5);
		// 위의 흐름을 숫자로 변환시키기
		int MPInt = (int)MPDamage;
		// 함수 + 값을 넘김.
		BossmonsterAttack.SetEnemyAttack (MPInt);
	}
	/// <summary>
	/// Sets each auto feature's label and countdown visibility from its AutoUpgrade flag; a flag
	/// other than 0 or 1 leaves that feature's UI as it was.
	/// </summary>
	public void AutoTextTrans(){
		if (AutoUpgrade.instance.AutoOnOffSummon == 0) {
			AutoSummonSec.gameObject.SetActive (false);
			AutoSummonText.text = TextManager.instance.s_ICText01_Title08;
		}
		if (AutoUpgrade.instance.AutoOnOffRecovery == 0) {
			AutoRecoverySec.gameObject.SetActive (false);
			AutoRecoveryText.text = TextManager.instance.s_ICText01_Title09;
		}
		if (AutoUpgrade.instance.AutoOnOffMix == 0) {
			AutoMixSec.gameObject.SetActive (false);
			AutoMixText.text = TextManager.instance.s_ICText01_Title10;
		}
		if (AutoUpgrade.instance.AutoOnOffSell == 0) {
			AutoSellSec.gameObject.SetActive (false);
			AutoSellText.text = TextManager.instance.s_ICText01_Title07;
		}
		if (AutoUpgrade.instance.AutoOnOffSummon == 1) {
			AutoSummonSec.gameObject.SetActive (true);
			AutoSummonText.text = TextManager.instance.s_ICText01_Title12;
		}
		if (AutoUpgrade.instance.AutoOnOffRecovery == 1) {
			AutoRecoverySec.gameObject.SetActive (true);
			AutoRecoveryText.text = TextManager.instance.s_ICText01_Title13;
		}
		if (AutoUpgrade.instance.AutoOnOffMix == 1) {
			AutoMixSec.gameObject.SetActive (true);
			AutoMixText.text = TextManager.instance.s_ICText01_Title14;
		}
		if (AutoUpgrade.instance.AutoOnOffSell == 1) {
			AutoSellSec.gameObject.SetActive (true);
			AutoSellText.text = TextManager.instance.s_ICText01_Title11;
		}
	}
	/// <summary>
	/// Same UI update as AutoTextTrans, and in addition restarts the countdown of each enabled
	/// feature from its full interval.
	/// </summary>
	public void AutoCancle(){
		if (AutoUpgrade.instance.AutoOnOffSummon == 0) {
			AutoSummonSec.gameObject.SetActive (false);
			AutoSummonText.text = TextManager.instance.s_ICText01_Title08;
		}
		if (AutoUpgrade.instance.AutoOnOffRecovery == 0) {
			AutoRecoverySec.gameObject.SetActive (false);
			AutoRecoveryText.text = TextManager.instance.s_ICText01_Title09;
		}
		if (AutoUpgrade.instance.AutoOnOffMix == 0) {
			AutoMixSec.gameObject.SetActive (false);
			AutoMixText.text = TextManager.instance.s_ICText01_Title10;
		}
		if (AutoUpgrade.instance.AutoOnOffSell == 0) {
			AutoSellSec.gameObject.SetActive (false);
			AutoSellText.text = TextManager.instance.s_ICText01_Title07;
		}
		if (AutoUpgrade.instance.AutoOnOffSummon == 1) {
			AutoSummonSec.gameObject.SetActive (true);
			AutoSummonText.text = TextManager.instance.s_ICText01_Title12;
			AutoSummoncount = AutoUpgrade.instance.AutoSummonSec;
		}
		if (AutoUpgrade.instance.AutoOnOffRecovery == 1) {
			AutoRecoverySec.gameObject.SetActive (true);
			AutoRecoveryText.text = TextManager.instance.s_ICText01_Title13;
			AutoRecoverycount = AutoUpgrade.instance.AutoRecoverySec;
		}
		if (AutoUpgrade.instance.AutoOnOffMix == 1) {
			AutoMixSec.gameObject.SetActive (true);
			AutoMixText.text = TextManager.instance.s_ICText01_Title14;
			AutoMixcount = AutoUpgrade.instance.AutoMixSec;
		}
		if (AutoUpgrade.instance.AutoOnOffSell == 1) {
			AutoSellSec.gameObject.SetActive (true);
			AutoSellText.text = TextManager.instance.s_ICText01_Title11;
			AutoSellcount = AutoUpgrade.instance.AutoSellSec;
		}
	}
	/// <summary>
	/// Loads each countdown with its full interval before the timer coroutines start.
	/// </summary>
	void initAutoTime(){
		AutoSummoncount = AutoUpgrade.instance.AutoSummonSec;
		AutoRecoverycount = AutoUpgrade.instance.AutoRecoverySec;
		AutoMixcount = AutoUpgrade.instance.AutoMixSec;
		AutoSellcount = AutoUpgrade.instance.AutoSellSec;

		AutoCancle ();
	}
	// 자동 소환 타이머
	IEnumerator AutoSummonTime(){
		// Runs forever by restarting itself each second. The count is shown, held at 1 or more and
		// decreased by one; when that leaves 1 or less the interval is reloaded and, if the
		// feature is on and BossAutoStop is off, a random summon is made. With an interval of 5
		// the label reads 5, 4, 3, 2 and the summon comes on the fourth tick; an interval of 1 or
		// 0 acts every second.
		yield return new WaitForSeconds (1f);
		AutoSummonSec.text = AutoSummoncount.ToString("F0");
		if (AutoSummoncount <= 1) {
			AutoSummoncount = 1;	
			AutoSummonSec.text = AutoSummoncount.ToString("F0");
		}
		AutoSummoncount -= 1;
		if (AutoSummoncount > 1) {
			StartCoroutine(AutoSummonTime());
		} else {
			if (AutoUpgrade.instance.AutoOnOffSummon == 1) {
				StartCoroutine (AutoSummonTime ());
				if (!BossAutoStop) {
					RandomUnitCreate ();
				}
				AutoSummoncount = AutoUpgrade.instance.AutoSummonSec;
			} else {
				StartCoroutine (AutoSummonTime ());
				AutoSummoncount = AutoUpgrade.instance.AutoSummonSec;
			}
		}
	}
	/// <summary>
	/// Same one-second countdown as AutoSummonTime, firing RecoverySkill; here the interval is
	/// reloaded before the heal rather than after.
	/// </summary>
	IEnumerator AutoRecoveryTime(){
		yield return new WaitForSeconds (1f);
		AutoRecoverySec.text = AutoRecoverycount.ToString("F0");
		if (AutoRecoverycount <= 1) {
			AutoRecoverycount = 1;	
			AutoRecoverySec.text = AutoRecoverycount.ToString("F0");
		}
		AutoRecoverycount -= 1;
		if (AutoRecoverycount > 1) {
			StartCoroutine(AutoRecoveryTime());
		} else {
			if (AutoUpgrade.instance.AutoOnOffRecovery == 1) {
				StartCoroutine (AutoRecoveryTime ());
				AutoRecoverycount = AutoUpgrade.instance.AutoRecoverySec;
				if (!BossAutoStop) {
					RecoverySkill ();
				}
			} else {
				StartCoroutine (AutoRecoveryTime ());
				AutoRecoverycount = AutoUpgrade.instance.AutoRecoverySec;
			}
		}
	}
	/// <summary>
	/// Same countdown, firing one AutoMixUnit merge per cycle.
	/// </summary>
	IEnumerator AutoMixTime(){
		yield return new WaitForSeconds (1f);
		AutoMixSec.text = AutoMixcount.ToString("F0");
		if (AutoMixcount <= 1) {
			AutoMixcount = 1;	
			AutoMixSec.text = AutoMixcount.ToString("F0");
		}
		AutoMixcount -= 1;
		if (AutoMixcount > 1) {
			StartCoroutine(AutoMixTime());
		} else {
			if (AutoUpgrade.instance.AutoOnOffMix == 1) {
				StartCoroutine (AutoMixTime ());
				AutoMixcount = AutoUpgrade.instance.AutoMixSec;
				if (!BossAutoStop) {
					AutoMixUnit ();
				}
			} else {
				StartCoroutine (AutoMixTime ());
				AutoMixcount = AutoUpgrade.instance.AutoMixSec;
			}
		}
	}
	/// <summary>
	/// Same countdown; the sale also needs AutounitSellOnOff, which SetSummonMana sets only once
	/// every slot is full.
	/// </summary>
	IEnumerator AutoSellTime(){
		yield return new WaitForSeconds (1f);
		AutoSellSec.text = AutoSellcount.ToString("F0");
		if (AutoSellcount <= 1) {
			AutoSellcount = 1;	
			AutoSellSec.text = AutoSellcount.ToString("F0");
		}
		AutoSellcount -= 1;
		if (AutoSellcount > 1) {
			StartCoroutine(AutoSellTime());
		} else {
			if (AutoUpgrade.instance.AutoOnOffSell == 1) {
				StartCoroutine (AutoSellTime ());
				AutoSellcount = AutoUpgrade.instance.AutoSellSec;
				if (!BossAutoStop) {
					if (AutounitSellOnOff) {
						UnitAutoSellinit ();
					}
				}
			} else {
				StartCoroutine (AutoSellTime ());
				AutoSellcount = AutoUpgrade.instance.AutoSellSec;
			}
		}
	}

	
	/// <summary>
	/// Resets the sell countdown, then picks the unit with the smallest absolute number, using
	/// saveNewUnitNum as the starting bar, and sells it through UnitAutoSell. If no unit is below
	/// that bar, autoSellnum stays at saveNewUnitNum and only a unit with exactly that number can
	/// match.
	/// </summary>
	public void UnitAutoSellinit(){
		AutoSellcount = AutoUpgrade.instance.AutoSellSec;
		int NewbieUnit = saveNewUnitNum;
		// 판매하게될 가장 낮은 번호의 유닛을 찾습니다
		foreach (GameObject k in SaveUnits) {
			int UnitAutoSellUnit = Convert.ToInt32 (k.GetComponent<PlayerParams> ().unitname);
			int AbsNewbie = Mathf.Abs (NewbieUnit);
			int AbsUnit = Mathf.Abs (UnitAutoSellUnit);
			if (AbsUnit < AbsNewbie) {
				NewbieUnit = UnitAutoSellUnit;
			}
		}
		autoSellnum = NewbieUnit;
		UnitAutoSell();
	}

	/// <summary>
	/// Sells the first saved unit whose number equals autoSellnum through UnitSellRecheck, then
	/// disarms auto-sell, so one unit goes per arming; no match changes nothing.
	/// </summary>
	public void UnitAutoSell(){
		foreach (GameObject i in SaveUnits) {
			if (autoSellnum == Convert.ToInt32 (i.GetComponent<PlayerParams> ().unitname)) {
				UnitSellcurUnit = i;

				UnitSellRecheck ();
				AutounitSellButton.interactable = false;
				AutounitSellOnOff = false;
				return;
			} 
		}
		return;
	}

	/// <summary>
	/// Shows the selected unit's price without selling: number² × mixcostLevel / 10 in floating
	/// point, rounded, e.g. number 4 with mixcostLevel 10 shows +16. If several units are selected,
	/// the last one in SaveUnits wins.
	/// </summary>
	public void UnitSellinit(){
		foreach (GameObject unit in SaveUnits) {
			if (unit.GetComponent<UnitFSM> ().Select == true) {
				float UnitSellGoldFloat = (float)Convert.ToInt32(unit.GetComponent<PlayerParams> ().unitname)
												* mixcostLevel 
												* Convert.ToInt32(unit.GetComponent<PlayerParams> ().unitname) / 10f;
				UnitSellGoldText.text = "+" + Mathf.Round (UnitSellGoldFloat);
				UnitSellcurUnit = unit;
			}
		}
	}
	// 선택된 유닛을 보호 상태로 설정
	public void UnitProtect(){
		// Only selected units not yet protected are switched, so a second call changes nothing.
		foreach (GameObject p in SaveUnits) {
			if (p.GetComponent<UnitFSM> ().Select && p.GetComponent<UnitFSM> ().SelectProtect == false) {
				p.GetComponent<UnitFSM> ().SelectProtectPlayer ();
			}
		}
	}
	/// <summary>
	/// Mirror of UnitProtect: clears protection on selected protected units so AutoMixUnit may
	/// merge them again.
	/// </summary>
	public void UnitUnProtect(){
		foreach (GameObject p in SaveUnits) {
			if (p.GetComponent<UnitFSM> ().Select && p.GetComponent<UnitFSM> ().SelectProtect == true) {
				p.GetComponent<UnitFSM> ().UnSelectProtectPlayer ();
			}
		}
	}
	// 유닛 판매 텍스트
	public void plusgold10Sec(int gold, Transform Unitpos){
		GameObject goldText = Instantiate (plusGolds);
		goldText.transform.position = Unitpos.transform.position;
		goldText.GetComponentInChildren<Text>().text ="+" + Mathf.Round (gold);
	}

	public void CurUnitNullSellText(){
		UnitSellGoldText.text = TextManager.instance.s_UNstring01_Title02;
	}

	/// <summary>
	/// Sells at once when nothing is selected or the unit's number is below saveNewUnitNum - 6;
	/// otherwise it opens sellinfo and leaves the sale to that panel. With saveNewUnitNum 10, units
	/// numbered 3 or lower sell at once and 4 and up need confirming.
	/// </summary>
	public void UnitSellRecheck(){
		if (UnitSellcurUnit == null || Convert.ToInt32 (UnitSellcurUnit.GetComponent<PlayerParams> ().unitname) < saveNewUnitNum -6) {
			UnitSell ();
		} else {
			sellinfo.SetActive (true);
		}
	}
	/// <summary>
	/// Pays number × mixcostLevel × number / 10 with integer division, e.g. 4 × 10 × 4 / 10 = 16,
	/// destroys the unit and rescans shortly after through Factory so the freed slot is counted.
	/// With nothing selected it only resets the label.
	/// </summary>
	public void UnitSell(){
		if (UnitSellcurUnit == null) {
			UnitSellGoldText.text = TextManager.instance.s_UNstring01_Title02;
			return;
		} else {
			int gold = Convert.ToInt32 (UnitSellcurUnit.GetComponent<PlayerParams> ().unitname) * mixcostLevel * Convert.ToInt32 (UnitSellcurUnit.GetComponent<PlayerParams> ().unitname) / 10;
			UnitSellGold = gold;
			GameObject goldText = Instantiate (plusGolds);
			goldText.transform.position = UnitSellcurUnit.transform.position;
			goldText.GetComponentInChildren<Text>().text ="+" + Mathf.Round (gold);
			UpgradeManager.instance.AddToGold (gold);
			Destroy (UnitSellcurUnit.gameObject);
			StartCoroutine (Factory ());
			UnitSellGoldText.text = TextManager.instance.s_UNstring01_Title02;
		}
	}

	// 회복력 버튼
	public void RecoveryLevelUP(){
		// The check recomputes the current price, while the deduction uses RecoveryLevelCost,
		// which Start or the previous purchase set to that same price. A level of
		// MPLevelList.Length - 1 cannot be raised further.
		if (RecoveryLevel < MPLevelList.Length - 1 && MPLevelList [RecoveryLevel] * costLevel * MPLevelList [RecoveryLevel] <= UpgradeManager.instance.goldcost) {
			UpgradeManager.instance.goldcost = UpgradeManager.instance.goldcost - RecoveryLevelCost;
			UpgradeManager.instance.curgold ();
			RecoveryLevel += 1;
			CollectionUp.instance.diaTogoldCount += 1;
			PlayerPrefs.SetInt ("diaTogoldCount", CollectionUp.instance.diaTogoldCount);
			PlayerPrefs.SetInt ("RecoveryLevel", RecoveryLevel);
			RecoveryLevelCost = MPLevelList [RecoveryLevel] * costLevel * MPLevelList [RecoveryLevel];
			RecoveryLevelCostText.text = string.Empty + RecoveryLevelCost.ToString("F0");
			RecoveryLevelText.text = string.Empty + Mathf.Round (RecoveryLevel + 1);
			UpgradeManager.instance.PrincessHPMPRE ();
			QuestManager.instance.UpgradeCount ();
		}
	}
	// 마나 회복 쿨타임 버튼
	public void MpCoolLevelUP(){
		// Bounded by coolTime's length, since coolTime[MPCoolLevel] sets the regen rate, and
		// priced at twice the MP upgrade for the same level.
		if (MPCoolLevel < coolTime.Length - 1 && MPLevelList [MPCoolLevel] * costLevel * MPLevelList [MPCoolLevel] * 2 <= UpgradeManager.instance.goldcost) {
			UpgradeManager.instance.goldcost = UpgradeManager.instance.goldcost - MPCoolLevelCost;
			UpgradeManager.instance.curgold ();
			MPCoolLevel += 1;
			CollectionUp.instance.diaTogoldCount += 1;
			PlayerPrefs.SetInt ("diaTogoldCount", CollectionUp.instance.diaTogoldCount);
			PlayerPrefs.SetInt ("MPCoolLevel", MPCoolLevel);
			MPCoolLevelCost = MPLevelList [MPCoolLevel] * costLevel * MPLevelList[MPCoolLevel]*2;
			MPLevelCoolCostText.text = string.Empty + MPCoolLevelCost.ToString("F0");
			MPLevelCoolText.text = string.Empty + Mathf.Round (MPCoolLevel + 1);
			UpgradeManager.instance.PrincessHPMPRE ();
			QuestManager.instance.UpgradeCount ();
		}
	}
	// MP 업 버튼
	public void MpLevelUP(){
		// A higher MPLevel takes effect on the next regen tick, when SetSummonMana reloads maxMp
		// from maxMpList.
		if (MPLevel < MPLevelList.Length - 1 && MPLevelList [MPLevel] * costLevel * MPLevelList [MPLevel] <= UpgradeManager.instance.goldcost) {
			UpgradeManager.instance.goldcost = UpgradeManager.instance.goldcost - MPLevelCost;
			UpgradeManager.instance.curgold ();
			MPLevel += 1;
			CollectionUp.instance.diaTogoldCount += 1;
			PlayerPrefs.SetInt ("diaTogoldCount", CollectionUp.instance.diaTogoldCount);
			PlayerPrefs.SetInt ("MPLevel", MPLevel);
			MPLevelCost = MPLevelList [MPLevel] * costLevel * MPLevelList [MPLevel];
			MPLevelCostText.text = string.Empty + MPLevelCost.ToString("F0");
			MPLevelText.text = string.Empty + Mathf.Round (MPLevel + 1);
			UpgradeManager.instance.PrincessHPMPRE ();
			QuestManager.instance.UpgradeCount ();
		}
	}
	// 몬스터 생성 나오는 비용 재계산.
	public void GetSummonMana(){
		// Pays for one summon at the current SummonLevel price; if what is left cannot pay for
		// another, both summon buttons stay off until SetSummonMana sees enough MP again.
		curMp -= summonMpList [UpgradeManager.instance.SummonLevel];
		if (curMp < summonMpList[UpgradeManager.instance.SummonLevel]) {
			// 생성 막기
			unitCreateButton.interactable = false;
			summonfrontIcon.SetActive (false);
			autounitCreateButton.interactable = false;
		}
	}
	/// <summary>
	/// recoveryMpList[0] is the only heal price used, whatever the recovery level.
	/// </summary>
	public void GetRecoveryMana(){
		if (curMp < recoveryMpList[0]) {
			// 생성 막기
			RecoveryButton.interactable = false;
		} else if(curMp >= recoveryMpList[0]){
			RecoveryButton.interactable = true;
		}
	}
	/// <summary>
	/// Heals from the last SaveUnits scan, skipping entries destroyed since then and dead units;
	/// e.g. a RecoveryList value of 20 gives each unit 20 HP and the princess 100. Needs an object
	/// tagged "Princess" in the scene.
	/// </summary>
	public void RecoverySkill(){
		if (curMp >= recoveryMpList[0]) {
			curMp -= recoveryMpList[0];	
		}else {
			return;
		}
		foreach(GameObject Unit in SaveUnits)
		{
			if (Unit != null && Unit.GetComponent<UnitFSM> ().dead == false) {
				Unit.GetComponent<PlayerParams> ().HPUp (RecoveryList [RecoveryLevel]);
				GameObject effect = Instantiate(RecoveryEffect);
				effect.transform.position = Unit.transform.position;
			}
		}
		GameObject princess = GameObject.FindGameObjectWithTag ("Princess");
		princess.GetComponent<PlayerParams> ().HPUp (RecoveryList [RecoveryLevel]*5);
		GameObject princessEffect = Instantiate(RecoveryEffect);
		princessEffect.transform.position = princess.transform.position;
		GetRecoveryMana ();
	}
	// MP UI 초기화
	void InitHpBarSize()
	{
		// Negative MP is clamped to 0; the main bar is rescaled only while MP is positive, but the
		// second bar and all four labels always refresh.
		if(curMp <= 0) {
			curMp = 0;
		}else {
			mpBar.rectTransform.localScale = new Vector3 (curMp / maxMp, 1f, 1f);
		}
		mpBar01.rectTransform.localScale = new Vector3 (curMp / maxMp, 1f, 1f);
		curMpText01.text = string.Empty + Mathf.Round(curMp);
		maxMpText01.text = string.Empty + Mathf.Round(maxMp);
		curMpText.text = string.Empty + Mathf.Round(curMp);
		maxMpText.text = string.Empty + Mathf.Round(maxMp);
	}
	/// <summary>
	/// Refreshes only the slot-limit label.
	/// </summary>
	public void SetSlot(){
		summmonSoltb.text = string.Empty + Mathf.Round (slotCount);
	}
	/// <summary>
	/// One regen tick, run every 0.1 s by SummonTimeFactory: adds coolTime[MPCoolLevel] / 10, so an
	/// entry of 5 gives about 5 MP per second. Each call starts another SummonTimeFactory, so
	/// calling it from elsewhere adds a second regen loop.
	/// </summary>
	public void SetSummonMana(){
		maxMp = maxMpList[MPLevel];
		curMp += coolTime[MPCoolLevel]/10;
		summmonSlotf.text = string.Empty + Mathf.Round (SaveUnitsNum.Length);
		summmonSoltb.text = string.Empty + Mathf.Round (slotCount);

		// All slots taken: summoning stays off, and only on the first tick of this stretch the
		// notice shows for 3 s and auto-sell is armed.
		if(slotCount <= SaveUnitsNum.Length){
			unitCreateButton.interactable = false;
			autounitCreateButton.interactable = false;
			summonfrontIcon.SetActive (false);
			if (summmonInfoTime == 0) {
				summmonInfo.SetActive (true);
				summmonInfoText.text = TextManager.instance.s_UNstring01_Title01;
				StartCoroutine (summmonInfosec ());	
				AutounitSellButton.interactable = true;
				AutounitSellOnOff = true;
			}
			summmonInfoTime += 1;
		} else {
			// A free slot and enough MP re-enable summon and heal, reset the notice counter and
			// disarm auto-sell.
			if (curMp >= summonMpList [UpgradeManager.instance.SummonLevel]) {
				summmonInfoTime = 0;
				unitCreateButton.interactable = true;
				RecoveryButton.interactable = true;
				summonfrontIcon.SetActive (true);
				autounitCreateButton.interactable = true;
				AutounitSellButton.interactable = false;
				AutounitSellOnOff = false;
			}
		}
		// Clamp to maxMp after the checks above, then queue the next tick.
		UpdateAfterReceiveSummonMana ();
		StartCoroutine (SummonTimeFactory ());	
	}

	public void UpdateAfterReceiveSummonMana(){
		if(curMp >= maxMp) {
			curMp = maxMp;
		}
	}

	/// <summary>
	/// Keeps the regen loop going: after 0.1 s it applies one tick, updates the heal button and
	/// redraws both MP bars as curMp / maxMp.
	/// </summary>
	IEnumerator SummonTimeFactory()
	{
		yield return new WaitForSeconds (0.1f);
		// 마나가 채워지며 소환을 가능하게 합니다.
		SetSummonMana();
		GetRecoveryMana ();
		mpBar.rectTransform.localScale = new Vector3 (curMp / maxMp, 1f, 1f);
		mpBar01.rectTransform.localScale = new Vector3 (curMp / maxMp, 1f, 1f);
		curMpText01.text = string.Empty + Mathf.Round(curMp);
		maxMpText01.text = string.Empty + Mathf.Round(maxMp);
		curMpText.text = string.Empty + Mathf.Round(curMp);
		maxMpText.text = string.Empty + Mathf.Round(maxMp);
	}
	// 랜덤으로 악마 소환
	public void RandomUnitCreate(){
		// During tutorial step 1 a summon press starts the princess's next dialogue and saves step
		// 2, even if no unit is made.
		if (UIControl.instance.tutorialScreenNum == 1) {
			GameObject princess = GameObject.FindWithTag ("Princess");
			princess.gameObject.GetComponent<PrincessFSM> ().Event02DialogueStart ();
			UIControl.instance.tutorialScreenNum = 2;
			PlayerPrefs.SetInt ("tutorialScreenNum", UIControl.instance.tutorialScreenNum);
		}
		// SaveUnitsNum.Length is the occupied count from the last scan.
		if (slotCount > SaveUnitsNum.Length) {
			AutoSummoncount = AutoUpgrade.instance.AutoSummonSec;
			// 소환 마나와 unitSummonLevel 을 비교하여 소환 되는 악마의 레벨을 제한 합니다.
			if (curMp >= summonMpList [UpgradeManager.instance.SummonLevel] && unitSummonLevel < Unit.Length - 1) {
				// The random upper bound is exclusive: with unitSummonLevel 3 and bonusTime on,
				// ran is 0 to 5 when Unit has at least 6 entries.
				if (bonusTime) {
					bonusRange = 2;
				}
				if (!bonusTime) {
					bonusRange = 0;
				}
				// Random Integer 배열 안에서 랜덤으로 악마를 소환
				// The bonus range stops at the last demon prefab.
				int ran = UnityEngine.Random.Range (0, Mathf.Min (unitSummonLevel + 1+bonusRange, Unit.Length));
				// unit Prefab 이 소환
				GameObject newUnit = Instantiate (Unit [ran]);
				
				// Small jitter so units summoned at the same point do not stack exactly.
				float x = UnityEngine.Random.Range (-0.025f, 0.025f); 
				float y = UnityEngine.Random.Range (-0.01f, 0.01f);
				// 몬스터 생성 범위 라인을 계산
				newUnit.transform.position = new Vector3 (UnitSummonPos.position.x + x, UnitSummonPos.position.y + y, 0);
				GameObject newEffect = Instantiate(summonEffect);
				newEffect.transform.position = newUnit.transform.position;
				// Rescans shortly after so the new unit occupies a slot in SaveUnitsNum.
				StartCoroutine (Factory ());	
				GameObject princess = GameObject.FindGameObjectWithTag ("Princess");
				princess.GetComponent<Animator> ().SetTrigger ("Attack");
				// 현재 마나를 가져옴
				GetSummonMana ();
				// MP is deducted before the bar is redrawn, so the display shows the value after
				// the summon.
				InitHpBarSize ();
				// Passes the array index, which NewUnitScreen compares with saveNewUnitNum.
				NewUnitScreen (ran);
			}
		} else {
			// Slots full: both summon buttons are disabled, and the message goes only to the log.
			unitCreateButton.interactable = false;
			summonfrontIcon.SetActive (false);
			autounitCreateButton.interactable = false;
			print ("더이상 악마를 소환할수 없습니다.");
		}
	}
	/// <summary>
	/// Hides the full-slots notice 3 s after SetSummonMana shows it.
	/// </summary>
	IEnumerator summmonInfosec(){
		yield return new WaitForSeconds (3f);
		summmonInfo.SetActive (false);
	}
	/// <summary>
	/// Only an index above any reached before counts as new: it shows the unlock screen, hides its
	/// effect after 3 s, grants index + 10 diamonds (15 for index 5), raises and saves
	/// saveNewUnitNum and refreshes the collection. Expects CollectionUp.List to have an entry at
	/// that index.
	/// </summary>
	public void NewUnitScreen(int UnitnameNum){
		if (UnitnameNum > saveNewUnitNum) {
			newUnitScreen.SetActive (true);
			newUnitEffect.SetActive (true);
			StartCoroutine (newUnitEffectsec ());

			newUnitIcon.sprite = CollectionUp.instance.List[UnitnameNum].image;
			newUnitName.text = CollectionUp.instance.List [UnitnameNum].unitnameScript;

			saveNewUnitNum = UnitnameNum;
			DianewUnitText.text = string.Empty + Mathf.Round (UnitnameNum+10);
			UpgradeManager.instance.DiaUp (UnitnameNum + 10);
			CollectionUp.instance.UpdateItems ();
			PlayerPrefs.SetInt ("saveNewUnitNum", saveNewUnitNum);

		}
	}
	public void newUnitEffectsecStart(){
		StartCoroutine (newUnitEffectsec ());
	}
	IEnumerator newUnitEffectsec(){
		yield return new WaitForSeconds (3f);
		newUnitEffect.SetActive (false);
	}
	/// <summary>
	/// The short wait lets destroyed units leave the scene first, since Destroy takes effect at the
	/// end of the frame, so the tag scan in SaveUnit no longer finds them.
	/// </summary>
	IEnumerator Factory()
	{
		yield return new WaitForSeconds (0.01f);
		SaveUnit ();
	}
	/// <summary>
	/// Creates the merged unit at pos and pays unitNum × mixcostLevel × 2 gold, e.g. 80 for index 4
	/// with mixcostLevel 10. Given LoadUnit's k - 1 mapping, Unit[unitNum] for a pair numbered
	/// unitNum is the entry one past their own. An index past the array creates and pays nothing.
	/// </summary>
	public void MixUnitCreate(int unitNum, Transform pos){
		if(unitNum < Unit.Length){
			summmonInfo.SetActive (false);
			// unit Prefab 이 소환
			GameObject newUnit = Instantiate (Unit [unitNum]);
			newUnit.transform.position = pos.position;

			GameObject newEffect = Instantiate(summonEffect);
			newEffect.transform.position = newUnit.transform.position;
			int Goldall = unitNum*mixcostLevel * 2;
			GameObject goldText = Instantiate (plusGolds);
			goldText.transform.position = pos.position;
			goldText.GetComponentInChildren<Text>().text ="+" + Mathf.Round (Goldall);
			UpgradeManager.instance.AddToGold (Goldall);
			NewUnitScreen (unitNum);
			QuestManager.instance.MixCount ();
			StartCoroutine (Factory ());
		}

	}

	public void Load()
	{
		// Reads the count written by SaveUnit, then the parallel data{i} and databool{i} keys; a
		// missing count gives empty arrays.
		int curcount = PlayerPrefs.GetInt("curcount");
		//로드된 최종 인덱스 값을 이용해 배열의 크기를 초기화합니다 
		SaveUnitsNum = new int[curcount];
		SaveUnitsbool = new int[curcount];
		for (int i = 0 ; i < curcount ; i++) 
		{ 
			//각각의 이름 값으로 불러 옵니다 
			SaveUnitsNum[i] = PlayerPrefs.GetInt("data"+i); 
			SaveUnitsbool[i] = PlayerPrefs.GetInt("databool"+i); 
		} 
	
	}
	public void LoadUnit()
	{
		// Saved numbers are 1-based, so number k is built from Unit[k - 1]. Positions are not
		// saved, so each unit is placed at random in x -2.5 to 2.5, y -5 to 3.
		for (int i = 0 ; i < SaveUnitsNum.Length ; i++) 
		{ 
			GameObject newUnit = Instantiate (Unit [SaveUnitsNum[i]-1]);
			if (SaveUnitsbool [i] == 1) {
				// Protection is applied after 0.1 s by SelectProtectFactory, whose own rescan then
				// records the flag.
				StartCoroutine (SelectProtectFactory (newUnit));
			}
			float x = UnityEngine.Random.RandomRange (-2.5f, 2.5f);
			float y = UnityEngine.Random.RandomRange (-5f, 3f);
			// 몬스터 생성 범위 라인을 계산
			 Vector3 spawnPosition = new Vector3 (x, y, 0);
			//각각의 이름 값으로 불러 옵니다 
			newUnit.transform.position = spawnPosition; 
		} 
		firstLoad = true;
	}
	IEnumerator SelectProtectFactory(GameObject newUnit){
		yield return new WaitForSeconds (0.1f);
		newUnit.GetComponent<UnitFSM> ().SelectProtectPlayer ();
		StartCoroutine (Factory ());
	}
	public void SaveUnit(){
		// Rebuilds SaveUnits and both number arrays from every object tagged "Unit" and writes
		// them under the keys Load reads back.
		SaveUnits = GameObject.FindGameObjectsWithTag("Unit");
		SaveUnitsNum = new int[SaveUnits.Length];
		SaveUnitsbool = new int[SaveUnits.Length];
		// The curcount key ends equal to the number of units, 0 when none are left. Keys from a
		// larger earlier save are left behind but are not read, because Load stops at curcount.
		PlayerPrefs.SetInt ("curcount", SaveUnits.Length);
		for (int i = 0 ; i < SaveUnitsNum.Length ; ) {
			SaveUnitsNum[i]  = SaveUnits [i].GetComponent<UnitFSM> ().UnitNum;
			if (SaveUnits [i].GetComponent<UnitFSM> ().SelectProtect == true) {
				SaveUnitsbool [i] = 1;
			}
			if (SaveUnits [i].GetComponent<UnitFSM> ().SelectProtect == false) {
				SaveUnitsbool [i] = 2;
			}
			PlayerPrefs.SetInt ("data"+i, SaveUnitsNum[i]);
			PlayerPrefs.SetInt ("databool"+i, SaveUnitsbool[i]);
			i++; 
			PlayerPrefs.SetInt ("curcount", i); 
			// Runs on each pass, so the full-slots notice is hidden whenever the scan finds at
			// least one unit.
			summmonInfo.SetActive (false);
		} 
	}
	// 합체 몬스터
	// 만약 몬스터 번호가 같고 보호 중이 아니면 합칩니다.
	public void AutoMixUnit(){
		// Makes at most one merge per call: the first pair in SaveUnits order with the same
		// UnitNum, both unprotected and with UnitNum below Unit.Length, is destroyed and replaced
		// by MixUnitCreate at the first unit's position. Null entries from units destroyed since
		// the last scan are skipped.
		AutoMixcount = AutoUpgrade.instance.AutoMixSec;
		for (int i = 0 ; i < SaveUnits.Length; i ++) {
			foreach (GameObject j in SaveUnits) {
				if (j != SaveUnits [i]) {
					curUnits.Add (j);
					if (j != null && SaveUnits[i] != null&& SaveUnits [i].gameObject.GetComponent<UnitFSM> ().UnitNum == j.gameObject.GetComponent<UnitFSM> ().UnitNum && j.gameObject.GetComponent<UnitFSM> ().SelectProtect == false && SaveUnits [i].gameObject.GetComponent<UnitFSM> ().SelectProtect == false && SaveUnits [i].gameObject.GetComponent<UnitFSM> ().UnitNum < Unit.Length) {
						Destroy (j.gameObject);
						// pos.position is read inside MixUnitCreate, before the deferred Destroy
						// below removes this object.
						Transform posi = SaveUnits [i].transform;
						MixUnitCreate (SaveUnits [i].gameObject.GetComponent<UnitFSM> ().UnitNum, posi);
						Destroy (SaveUnits [i]);
						StartCoroutine (Factory ());
						return;
					}
				}
			}
		}
		return;
	}
	/// <summary>
	/// Runs every physics step, so button states follow gold changes made anywhere.
	/// </summary>
	void FixedUpdate(){
		GoldButtonUpdate ();
	}
	// 업그레이드 버튼이 다른 곳에 있는 업그레이드 버튼을 건들이는 overlap 이 발생해 FixedUpdate 에서 업그레이드 됐는지 확인 하며 버튼 클릭 가능 여부 체크.
	public void GoldButtonUpdate(){
		// Each upgrade button is off when its price exceeds gold or its level is 39 or more. When
		// it is affordable and the level still equals its counter, the shop notice opens once and
		// the counter moves ahead, so it fires again only after that level is bought.
		if (MPLevelList [MPLevel] * costLevel * MPLevelList [MPLevel] > UpgradeManager.instance.goldcost) {
			MPLevelbtn.GetComponent<Button> ().interactable = false;
		} else {
			if (MPLevel >= 39) {
				MPLevelbtn.GetComponent<Button> ().interactable = false;
			} else {
				MPLevelbtn.GetComponent<Button> ().interactable = true;
			}
			if (MPLevel == MPLevelcount) {
				UIControl.instance.ShopScreenNewOpen ();
				MPLevelcount+= 1;
			}
		}
		if (MPLevelList [MPCoolLevel] * costLevel * MPLevelList [MPCoolLevel] * 2 > UpgradeManager.instance.goldcost) {
			MPCoolLevelbtn.GetComponent<Button> ().interactable = false;
		} else {
			if (MPCoolLevel >= 39) {
				MPCoolLevelbtn.GetComponent<Button> ().interactable = false;
			} else {
				MPCoolLevelbtn.GetComponent<Button> ().interactable = true;
			}
			if (MPCoolLevel == MPCoolLevelcount) {
				UIControl.instance.ShopScreenNewOpen ();
				MPCoolLevelcount+= 1;
			}
		}
		if (MPLevelList [RecoveryLevel] * costLevel * MPLevelList [RecoveryLevel] > UpgradeManager.instance.goldcost) {
			RecoveryLevelbtn.GetComponent<Button> ().interactable = false;
		} else {
			if (RecoveryLevel >= 39) {
				RecoveryLevelbtn.GetComponent<Button> ().interactable = false;
			} else {
				RecoveryLevelbtn.GetComponent<Button> ().interactable = true;
			}
			if (RecoveryLevel == RecoveryLevelcount) {
				UIControl.instance.ShopScreenNewOpen ();
				RecoveryLevelcount+= 1;
			}
		}
		// Refreshes the gold display on every step.
		UpgradeManager.instance.curgold();
	}
}
