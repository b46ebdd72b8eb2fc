/*
 * Runs the princess unit. Start loads its parameters, subscribes to the parameter component's
 * death event and starts a repeating random speech bubble. Each physics step, FixedUpdate sets the
 * sprite's draw order from its height. A death outside a boss fight marks the unit dead, clears
 * enemies, resets the spawner counters and opens the death screen. A death during a boss fight
 * instead shows a short line, then ends the boss after 2.5 s with a full heal. The two restart
 * methods reset the stage to the first or the current level and revive the princess 2 s later.
 */
using System;

using System.Collections;

using System.Collections.Generic;

using UnityEngine;

using UnityEngine.UI;





public class PrincessFSM : MonoBehaviour

{



	float rotAnglePerSecond = 360f;



	float moveSpeed = 1.3f;



	float attackDelay = 2f;





	public bool isDragUnit;



	/// <summary>
	/// Set only by the non-boss death path and cleared by either restart coroutine, so a boss loss
	/// leaves it false.
	/// </summary>
	public bool dead;







	public int UnitNum;



	SpriteRenderer spr;



	UnitAni myAni;



	/// <summary>
	/// Current target, cleared by CurrentEnemyDead; GetDistanceFromPlayer treats null as 10 units
	/// away.
	/// </summary>
	public Transform Enemy;



	float attackTimer;



	CircleCollider2D mycoll;

	PlayerParams myParams;









	float mycollx = 1f;



	float mycolly = 1f;

	MonsterParams curEnemyParams;



	Animator ani;







	public GameObject effect;

	public GameObject attEffect;



	public GameObject DeadEffect;



	public GameObject[] ResetEnemies;



	/// <summary>
	/// Bubble for the boss-loss line; BossLose destroys it after 2.5 s.
	/// </summary>
	private GameObject demonkingplus;

	public string[] Script;



	public string[] Script01;



	public float chaseDistance = 5f;

	public float attackDistance = 2.5f;

	public float reChaseDistance = 3f;
    /// <summary>
    /// Bubble reused by every RandomDialogue pass: it is created once, then hidden and reshown
    /// rather than destroyed. The event dialogues use their own local bubbles, so they leave this
    /// one alone.
    /// </summary>
    private GameObject plus;

   









	/// <summary>
	/// Script and Script01 are reallocated here, so any text set in the Inspector is discarded;
	/// DialogueTrans, at the end, fills them in the saved language.
	/// </summary>
	void Start () {

		// Nine and fifteen slots match indices 0–8 and 0–14, which DialogueTrans writes and the
		// dialogue coroutines read.
		Script01 = new string[9];

		Script = new string[15];


		myAni = GetComponent<UnitAni>();

		mycoll = gameObject.GetComponent<CircleCollider2D>();



		myParams = GetComponent<PlayerParams>();

		myParams.InitParams();







		spr = gameObject.GetComponent<SpriteRenderer>();

		ani = GetComponent<Animator>();

		// Hidden at start; the non-boss death path shows it and either restart coroutine hides it
		// again.
		DeadEffect.SetActive(false);



		gameObject.GetComponent<Animator>().SetTrigger("Idle");

		// Every death PlayerParams reports goes through ChangeToPlayerDead.
		myParams.deadEvent.AddListener(ChangeToPlayerDead);

		// Runs for the object's lifetime, with the first line after 100 s.
		StartCoroutine(RandomDialogue());

		// Called after the arrays above exist; if transNum is not 1, 2 or 3, every entry stays
		// null.
		DialogueTrans();

	}

	public void ChangeToPlayerDead(){

		
		// During a boss fight a loss neither sets dead nor opens the death screen; the boss ends
		// and health refills after BossLose's delay.
		if (BossManager.instance.bossing == true)
        {

			// Both branches destroy every object tagged "Enemy"; the array is refilled on each
			// death.
			ResetEnemies = GameObject.FindGameObjectsWithTag("Enemy");
			foreach (GameObject r in ResetEnemies)
			{
				Destroy(r);
			}
            demonkingplus = Instantiate(UnitCreate.instance.dialogue);
            // Placed 4 units below the princess, unlike the 2.8 units above used by the other
            // bubbles.
            demonkingplus.transform.position = new Vector3(transform.position.x, transform.position.y - 4f, 0f);
            demonkingplus.SetActive(true);
            demonkingplus.GetComponent<TextReceive>().dialogueText.text = Script01[0];
            StartCoroutine(BossLose());

        }
		else
        {
            dead = true;

            // A semi-transparent red tint marks the dead state until a restart coroutine sets the
            // colour back to white.
            spr.color = new Color32(255, 135, 135, 186);


            DeadEffect.SetActive(true);

            ResetEnemies = GameObject.FindGameObjectsWithTag("Enemy");

            foreach (GameObject r in ResetEnemies)

            {

                Destroy(r);

            }

            // enemyReset stays true, with both spawn counters at zero, until RestartGame1Stage or
            // RestartGameCurStage clears it.
            EnemyCreate.instance.enemyReset = true;

            EnemyCreate.instance.fastenemySpawnNum = 0;

            EnemyCreate.instance.enemySpawnNum = 0;

            UIControl.instance.AllClose();

            UIControl.instance.PrincessDeadScreenOpen();

        }




    }

    private IEnumerator BossLose()
    {
        // The line stays up 2.5 s before the boss ends and health refills.
        yield return new WaitForSeconds(2.5f);
        demonkingplus.SetActive(false);
        Destroy(demonkingplus);
        BossManager.instance.BossEndLoading();
        myParams.SetPlayerFullRecovery();

    }


    /// <summary>
    /// Restarts from the first stage through StageLevelReset; RestartGameCurStage does the same
    /// through curStageLevelReset.
    /// </summary>
    public void RestartGame1Stage()

	{

		StartCoroutine(PlayerDead());


	}

	public void RestartGameCurStage()

	{

		StartCoroutine(PlayerDeadCurStage());


	}


	public void Event01DialogueStart()
    {
		StartCoroutine(Event01Dialogue());
    }

	private IEnumerator Event01Dialogue()
	{
		yield return new WaitForSeconds(0.5f);

		GameObject plus = Instantiate(UnitCreate.instance.dialogue);

		plus.GetComponent<TextReceive>().dialogueText.text = Script01[1];

		plus.transform.position = new Vector3(transform.position.x, transform.position.y + 2.8f, 0f);

        yield return new WaitForSeconds(1.5f);

		StartCoroutine(Event01DialogueGuide());

		plus.SetActive(true);

		plus.GetComponent<TextReceive>().dialogueText.text = Script01[2];

		yield return new WaitForSeconds(2f);

		plus.SetActive(false);

		yield return new WaitForSeconds(2.5f);

		plus.SetActive(true);

		plus.GetComponent<TextReceive>().dialogueText.text = Script01[3];

		yield return new WaitForSeconds(2f);

		yield return new WaitForSeconds(2f);

		plus.SetActive(true);

		plus.GetComponent<TextReceive>().dialogueText.text = Script01[4];

		yield return new WaitForSeconds(2f);


		Destroy(plus);
	}


	private IEnumerator Event01DialogueGuide()
    {
		UnitCreate.instance.dialogue_guide.SetActive(true);

        // Started at 2 s, the guide stays on 18 s, so it outlasts the bubble and turns off near 20
        // s.
        yield return new WaitForSeconds(18f);

		UnitCreate.instance.dialogue_guide.SetActive(false);
	}


	public void Event02DialogueStart()
    {
		StartCoroutine(Event02Dialogue());
	}

	private IEnumerator Event02Dialogue()
    {
		yield return new WaitForSeconds(1f);

		GameObject plus = Instantiate(UnitCreate.instance.dialogue);
		plus.transform.position = new Vector3(transform.position.x, transform.position.y + 2.8f, 0f);
		plus.GetComponent<TextReceive>().dialogueText.text = Script01[5];		
		yield return new WaitForSeconds(2.5f);
		plus.SetActive(false);
		yield return new WaitForSeconds(2f);
		plus.SetActive(true);
		plus.GetComponent<TextReceive>().dialogueText.text = Script01[6];
		yield return new WaitForSeconds(2f);
		plus.SetActive(false);
		yield return new WaitForSeconds(8f);
		plus.SetActive(true);
		plus.GetComponent<TextReceive>().dialogueText.text = Script01[7];
		yield return new WaitForSeconds(2f);
		plus.SetActive(false);
		yield return new WaitForSeconds(4f);
		plus.SetActive(true);
		plus.GetComponent<TextReceive>().dialogueText.text = Script01[8];
		yield return new WaitForSeconds(2f);

		Destroy(plus);

	}
	


	/// <summary>
	/// Overwrites both arrays for transNum 1, 2 or 3; any other value leaves them as they were.
	/// Calling it again affects bubbles shown afterwards, not text already displayed.
	/// </summary>
	public void DialogueTrans()
    {
		if (TextManager.instance.transNum == 1)
        {
			Script[0] = "왜 나만 괴롭히는거야 ㅜ.";
			Script[1] = "지긋지긋한 인간들.";
			Script[2] = "스테이지 옆을 보면 반복 할수있는 버튼이 있어.";
			Script[3] = "아빠는 괜히 인간계에 쳐들어와가지고!";
			Script[4] = "가라 나의 예쁜이들!";
			Script[5] = "소환 레벨이 부족해!";
			Script[6] = "인간계를 차지하고 말거야!";
			Script[7] = "인간의 냄새는 역해.";
			Script[8] = "100스테이지까지가면 소환슬롯이 늘어날지도 몰라.";
			Script[9] = "배고파.";
			Script[10] = "힘내!";
			Script[11] = "이러다간 끝이 없겠어. 메테오 소환!";
			Script[12] = "헬치킨은 살 안쪄요.";
			Script[13] = "소환슬롯이 가득차 있는 경우에만 악마를 팔수 있어.";
			Script[14] = "톱니바퀴에 튜토리얼이 있어!";

			Script01[0] = "아직 무리였나보구나..";
			Script01[1] = "곧 인간들이 들이닥칠거야";
			Script01[2] = "빨리 소환해야돼!";
			Script01[3] = "마나가 너무 늦게 차잖아.";
			Script01[4] = "아파 ㅠ";
			Script01[5] = "너무 작은 애가 나왔어..";
			Script01[6] = "조금 더 버텨줘!";
			Script01[7] = "...너무 힘들어";
			Script01[8] = "더 강한 녀석을 소환해야겠어.";

		}

		if (TextManager.instance.transNum == 2)
        {
			Script[0] = "Why is everyone bothering me:(";
			Script[1] = "Damn human beings.";
			Script[2] = "There is a button that can be repeated when you look next to the stage.";
			Script[3] = "What a hard time!";
			Script[4] = "Go, my pretty demons!";
			Script[5] = "Not enough summon level!";
			Script[6] = "I will occupy the human world.";
			Script[7] = "The human smell is disgusting..";
			Script[8] = "If you go up to 100 stages, the summoning slot may increase.";
			Script[9] = "I'm hungry.";
			Script[10] = "cheer up!";
			Script[11] = "There is no end to this. Summon Meteor!";
			Script[12] = "Hel chicken is 0 calories.";
			Script[13] = "You can only sell demons if the summon slots are full.";
			Script[14] = "Tutorial on the cogwheel!";

			Script01[0] = "I guess it was still unreasonable.";
			Script01[1] = "Humans will be coming soon";
			Script01[2] = "Have to summon it soon!";
			Script01[3] = "Mana is filling up too late..";
			Script01[4] = "It hurts :(";
			Script01[5] = "She is too small a kid ....";
			Script01[6] = "Hold on a little longer!";
			Script01[7] = "...It's too hard";
			Script01[8] = "I'll summon the stronger guy.";
		}

		if (TextManager.instance.transNum == 3)
        {
			Script[0] = "なぜ私だけ苦しめるだろう。 (To T)";
			Script[1] = "疲れ切っ人間。";
			Script[2] = "ステージ横を見ると、繰り返しできるボタンがある。";
			Script[3] = "お父さんは訳もなく人間界に攻め込んと持っている！";
			Script[4] = "行こう。私のかわいい悪魔たち！";
			Script[5] = "召喚レベルが足りない！";
			Script[6] = "人間界を占めてやるぞ！";
			Script[7] = "人間の匂いは嫌。";
			Script[8] = "100ステージまで行けば召喚スロットが増えるかもしれない。";
			Script[9] = "お腹すいた.";
			Script[10] = "元気出して！";
			Script[11] = "このまま行けば、最後がない。メテオ召喚!";
			Script[12] = "ヘルチキンは太らないです。";
			Script[13] = "召喚スロットが満ちている場合にのみ悪魔を売ることができる。";
			Script[14] = "歯車にテュートリアルがあり!";

			Script01[0] = "まだ無理だったようだね。";
			Script01[1] = "まもなく人間たちたちが入り込むのだ";
			Script01[2] = "早く召喚しなければならない!";
			Script01[3] = "マナがあまりにも遅くお茶じゃない。";
			Script01[4] = "痛い (To T)";
			Script01[5] = "とても小さな子が出た。";
			Script01[6] = "もう少し頑張ってくれて!";
			Script01[7] = "...本当に大変だ";
			Script01[8] = "もっと強いやつを召喚しなければならない。";

		}
	}



	/// <summary>
	/// Each pass waits 100 s and, if BossAutoStop is false, shows one random line for 2 s. It then
	/// starts a fresh copy of itself, so a line appears about every 102 s, or 100 s when a pass is
	/// skipped.
	/// </summary>
	IEnumerator RandomDialogue()
    {
		yield return new WaitForSeconds(100);

		if (UnitCreate.instance.BossAutoStop == false)
        {
			if (plus == null)
			{
				plus = Instantiate(UnitCreate.instance.dialogue);
			}
			else
			{
				plus.SetActive(true);
			}
			// With int arguments the upper bound is exclusive, so the index runs 0 to 14 for the
			// 15-entry Script.
			int RandomScriptNum = UnityEngine.Random.Range(0, Script.Length);

			plus.GetComponent<TextReceive>().dialogueText.text = Script[RandomScriptNum];
			// Repositioned on every pass because the princess may have moved since the last one.
			plus.transform.position = new Vector3(transform.position.x, transform.position.y + 2.8f, 0f);

			yield return new WaitForSeconds(2f);

			plus.SetActive(false);
		}

		StartCoroutine(RandomDialogue());
	}



IEnumerator PlayerDead()

	{

		// Undoes the flag the death path set before the stage reset and the 2 s revival delay.
		EnemyCreate.instance.enemyReset = false;



		GameManager.instance.StageLevelReset();





		

		yield return new WaitForSeconds(2f);



		spr.color = Color.white;



		DeadEffect.SetActive(false);

		dead = false;
		// The full heal comes last, after dead is cleared.
		myParams.SetPlayerFullRecovery();

	}











	IEnumerator PlayerDeadCurStage()

	{

		EnemyCreate.instance.enemyReset = false;



		GameManager.instance.curStageLevelReset();





		yield return new WaitForSeconds(2f);



		spr.color = Color.white;



		DeadEffect.SetActive(false);

		dead = false;
		myParams.SetPlayerFullRecovery();

	}



	public void AniReset()

	{

		gameObject.GetComponent<Animator>().SetTrigger("Idle");

	}







	/// <summary>
	/// Only re-enables the collider; it neither clears dead nor restores health.
	/// </summary>
	public void RevivePlayer()

	{

		mycoll.enabled = true;

	}







	public void CurrentEnemyDead()

	{

		Enemy = null;

	}



	/// <summary>
	/// Returns 10 when there is no target, so a missing enemy reads as 10 units away.
	/// </summary>
	float GetDistanceFromPlayer()

	{

		float distance = 10f;



		if (Enemy != null)

		{

			distance = Vector3.Distance(transform.position, Enemy.position);

			return distance;

		}

		return distance;

	}



	private void FixedUpdate()

	{



		// Scaled by 10 so each 0.1 unit of height is one sorting step. For example, y = 1.25 gives
		// 12.5, truncated to 12, order -12; y = -0.37 gives -3.7, truncated toward zero to -3,
		// order 3. Lower units therefore draw in front.
		float LocalY = transform.localPosition.y * 10f;

		spr.sortingOrder = -(int)LocalY;



	}



}
