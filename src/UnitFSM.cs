/*
 * Drives one player unit as a state machine run once per physics step: FixedUpdate sets draw order
 * from height and calls the handler for currentState. Idle targets the nearest Enemy-tagged
 * object, Chase hands off to Attack when that target is in range or drops it, and Attack holds
 * while the target stays close; none of them moves the unit. A death event from PlayerParams holds
 * the unit in Dead for 20 s, after which it heals fully and idles. Selection shows a circle or
 * star for 20 s, and a dragged unit dropped on an unprotected, undragged unit with the same
 * UnitNum merges with it through UnitCreate.
 */
using UnityEngine;
using System.Collections;
public class UnitFSM : MonoBehaviour
{
    //유닛을 그냥 움직이게 하고 정해진 위치에 멈춰있게 하는 지 아니면, 적이 멀어지면 다시 쫒아가게.

    public float chaseDistance = 5.0f;  //추적거리
    /// <summary>
    /// Every in-range test uses this: Idle enters Chase, Chase enters Attack, Attack keeps its
    /// target and AttackCalculate deals damage only within this distance.
    /// </summary>
    public float attackDistance = 2.5f; // 공격거리
    public float reChaseDistance = 3.0f;
    /// <summary>
    /// While true, a trigger overlap with a matching unit merges the two; it is cleared on merge,
    /// on touching another dragged unit, or 0.05 s after isDragUnitfalse.
    /// </summary>
    public bool isDragUnit;
    public bool dead;
    /// <summary>
    /// Two units merge only when this matches, and a value at or above
    /// UnitCreate.instance.Unit.Length never merges.
    /// </summary>
    public int UnitNum;
    SpriteRenderer spr;
    UnitAni myAni;
    /// <summary>
    /// Current target, null when none; set by the Idle search or by any overlapping collider, and
    /// cleared on range loss, death or CurrentEnemyDead.
    /// </summary>
    public Transform Enemy;
    public float attackTimer; // 몹 공격주기 타이머
    public State currentState;  //현재적
    CircleCollider2D mycoll;
    private float rotAnglePerSecond = 360f;
    private float moveSpeed = 1.3f;
    PlayerParams myParams; // 유닛에 장착된 params
    MonsterParams curEnemyParams; // 현재 공격하고 있는 params
    float attackDelay = 10.0f;		// 공격 딜레이
    float mycollx = 1.0f;//col
    float mycolly = 1.0f;//col
    Animator ani;//2D에선 사실상 무의미
    public GameObject effect;
    public GameObject attEffect; // 공격할 때 보여지는 이펙트
    public GameObject DeadEffect;

    public GameObject SelectCircle;
    public bool Select;
    public GameObject SelectStar;
    public bool SelectProtect;

    public GameObject Effect;

    /// <summary>
    /// Idle and Attack pace their triggers with these: each fires at count 0, counts up to one past
    /// its 02 limit (50 by default) and then fires every step; each state resets the other's
    /// counter.
    /// </summary>
    public int IdleStateCount;
    public int IdleStateCount01 = 0;
    public int IdleStateCount02 = 50;
    /// <summary>
    /// Chase and Dead counters fire Idle once every 41 steps: past 40 the trigger fires and the
    /// counter goes back to 0 before the increment.
    /// </summary>
    public int ChaseStateCount = 0;

    public int AttackStateCount;
    public int AttackStateCount01 = 0;
    public int AttackStateCount02 = 50;
    public int DeadStateCount = 0;


    /// <summary>
    /// Starts in Idle with a random facing and selection marks hidden, subscribes
    /// ChangeToPlayerDead to deadEvent, and keeps the collider a trigger for 0.3 s so overlaps at
    /// spawn reach OnTriggerEnter2D.
    /// </summary>
    void Start()
    {
        myAni = GetComponent<UnitAni>();
        mycoll = gameObject.GetComponent<CircleCollider2D>();
        myParams = GetComponent<PlayerParams>();
        myParams.InitParams();//parma가져옴
        spr = gameObject.GetComponent<SpriteRenderer>();
        DeadEffect.SetActive(false);
        ani = GetComponent<Animator>();
        ChangeState(State.Idle);
        ani.SetTrigger("Idle");
        RandomTurnToDestination();

        SelectCircle.SetActive(false);
        SelectStar.SetActive(false);

        myParams.deadEvent.AddListener(ChangeToPlayerDead);
        mycoll.isTrigger = true;
        StartCoroutine(isTrigger());
    }

    IEnumerator isTrigger()
    {
        yield return new WaitForSeconds(0.3f);
        // From here the collider is solid, so OnTriggerEnter2D fires only when the other collider
        // is a trigger.
        mycoll.isTrigger = false;
    }

    /// <summary>
    /// Only records the state; its handler runs on the next FixedUpdate, and there are no enter or
    /// exit actions, so callers set animation triggers themselves.
    /// </summary>
    public void ChangeState(State newState)//apply state mathine
    {
        if (currentState == newState) return;
        currentState = newState;
    }
    /// <summary>
    /// The 0.05 s delay leaves a short window in which the drop overlap can still merge.
    /// </summary>
    public void isDragUnitfalse()
    {
        StartCoroutine(Factory());
    }

    /// <summary>
    /// Enters Dead, tints the sprite and shows DeadEffect, then PlayerDead revives the unit 20 s
    /// later.
    /// </summary>
    public void ChangeToPlayerDead()
    {
        ani.SetTrigger("Idle");
        ChangeState(State.Dead);
        dead = true;

        spr.color = new Color32(51, 204, 255, 186);
        DeadEffect.SetActive(true);
        if (effect != null)
        {
            effect.SetActive(false);
        }
        StartCoroutine(PlayerDead());
    }
    IEnumerator PlayerDead()//dead상태
    {

        // After the wait the unit is back in Idle with normal color and full health, and its next
        // Idle step searches for a target again.
        yield return new WaitForSeconds(20f);//유닛부활
        ChangeState(UnitFSM.State.Idle);
        dead = false;

        spr.color = Color.white;
        DeadEffect.SetActive(false);
        myParams.SetPlayerFullRecovery();
    }

    /// <summary>
    /// Protected units show a gold star instead of the circle and are skipped by the merge in
    /// OnTriggerEnter2D.
    /// </summary>
    public void SelectProtectPlayer()
    {
        SelectStar.GetComponent<SpriteRenderer>().color = new Color32(224, 187, 91, 255);
        SelectStar.SetActive(true);
        SelectProtect = true;
        SelectCircle.SetActive(false);
    }
    public void UnSelectProtectPlayer()
    {
        SelectStar.SetActive(false);

        SelectProtect = false;
        SelectCircle.SetActive(true);
    }


    /// <summary>
    /// Clears Select and the circle on saved units, skipping entries already destroyed, then
    /// selects this one for 20 s.
    /// </summary>
    public void SelectPlayer()
    {
        foreach (GameObject a in UnitCreate.instance.SaveUnits)
        {
            if(a == null){
                continue;
            }
            a.GetComponent<UnitFSM>().SelectStar.GetComponent<SpriteRenderer>().color = new Color32(224, 187, 91, 255);

            a.GetComponent<UnitFSM>().SelectCircle.SetActive(false);
            a.GetComponent<UnitFSM>().Select = false;
        }
        // Only one branch runs: a protected unit recolors its star, an unprotected one shows the
        // circle; the loop has already reset every saved unit's star to gold.
        if (SelectProtect)
        {
            SelectStar.GetComponent<SpriteRenderer>().color = new Color32(108, 227, 217, 255);
            SelectStar.SetActive(true);

        }
        if (!SelectProtect)
        {
            SelectCircle.SetActive(true);
        }

        Select = true;
        UnitCreate.instance.sellinfo.SetActive(false);
        // A new selection restarts the 20 s, so an earlier one does not end it.
        StopCoroutine("SelectFactory");
        StartCoroutine("SelectFactory");
    }
    /// <summary>
    /// Calls UnitSellinit at once, then after 20 s hides the circle, restores the gold star and
    /// clears Select.
    /// </summary>
    IEnumerator SelectFactory()
    {
        UnitCreate.instance.UnitSellinit();
        yield return new WaitForSeconds(20f);

        SelectCircle.SetActive(false);
        SelectStar.GetComponent<SpriteRenderer>().color = new Color32(224, 187, 91, 255);
        Select = false;
        yield return new WaitForSeconds(0.5f);
    }
    public void RevivePlayer()
    {
        mycoll.enabled = true;
    }
    /// <summary>
    /// With Enemy null, the next Idle step searches again and Chase or Attack fall back to Idle.
    /// </summary>
    public void CurrentEnemyDead()
    {
        Enemy = null;
    }

    IEnumerator Factory()
    {
        yield return new WaitForSeconds(0.05f);
        isDragUnit = false;
    }
    /// <summary>
    /// Deals one GetRandomAttack hit to a target within attackDistance; the target's layer picks
    /// BossParams for Boss or MonsterParams for Enemy, and any other layer takes no damage and
    /// shows no effect.
    /// </summary>
    public void AttackCalculate()
    {
        if (Enemy == null)
        {
            return;
        }

        if (GetDistanceFromPlayer() > attackDistance)
        {
            return; //사거리 안에 있는 놈만 공격
        }
        //나의 공격력에 따른 random 값으로 계산이 됨

        if (Enemy.gameObject.layer == LayerMask.NameToLayer("Boss")){
            BossParams bossparams = Enemy.GetComponent<BossParams>();
            int dmg = myParams.GetRandomAttack();
            bossparams.SetEnemyAttack(dmg);
            StartCoroutine(ShowHitEffect());
        }
        else if (Enemy.gameObject.layer == LayerMask.NameToLayer("Enemy")){
            curEnemyParams = Enemy.GetComponent<MonsterParams>();//몹에 대한 param가젹옴
            int dmg = myParams.GetRandomAttack();
            curEnemyParams.SetEnemyAttack(dmg);
            StartCoroutine(ShowHitEffect());//히트 이펙트
        }
    }
    /// <summary>
    /// Spawns attEffect 0.5 above the target, or at (0, 20, 0) if the target is gone, and destroys
    /// it after 1 s; the local hitEffect keeps the right instance even when a later hit overwrites
    /// Effect.
    /// </summary>
    IEnumerator ShowHitEffect()
    {//히트이펙트
        GameObject hitEffect = Effect = Instantiate(attEffect);
        if (Enemy != null)
        {
            Effect.transform.position = new Vector3(Enemy.position.x, Enemy.position.y + 0.5f, 0f);
        }
        else
        {
            Effect.transform.position = new Vector3(0f, 20f, 0f);
        }
        yield return new WaitForSeconds(1f);
        Destroy(hitEffect);
    }
    void UpdateState()
    {
        switch (currentState)
        {
            case State.Idle:
                IdleState();
                break;
            case State.Chase:
                ChaseState();
                break;
            case State.Attack:
                AttackState();
                break;
            case State.Dead:
                DeadState();
                break;
            case State.NoState:
                NoState();
                break;
        }
    }

    /// <summary>
    /// Each step retargets to the nearest Enemy-tagged object and enters Chase once it is within
    /// attackDistance; Enemy is set even when out of range and stays unchanged if no such object
    /// exists.
    /// </summary>
    void IdleState()
    {
        AttackStateCount = 0;

        AttackStateCount02 = 50;

        if (IdleStateCount == 0)
        {
            ani.SetTrigger("Idle");
        }
        if (IdleStateCount > IdleStateCount02){
            ani.SetTrigger("Idle");
        }

        if (IdleStateCount <= IdleStateCount02){
            IdleStateCount++;
        }

        if (effect != null)
        {
            effect.SetActive(false);
        }

        //가장 가까운 적을 향해서..

        GameObject[] objs = GameObject.FindGameObjectsWithTag("Enemy");
        float mindist = 10000f;
        foreach (GameObject obj in objs)
        {
            float dist = Vector3.Distance(transform.position, obj.transform.position);

            float absmindist = Mathf.Abs(mindist);
            float absdist = Mathf.Abs(dist);
            // Min equals absdist exactly when dist <= mindist, so each nearer or equally near
            // object replaces the pick: distances 6, 2, 4 pick 6, then 2, and skip 4.
            if (Mathf.Min(absmindist, absdist) == absdist){
                mindist = dist;
                Enemy = obj.transform;
                float disten = Vector3.Distance(this.transform.position, Enemy.position);
                
                if (disten <= attackDistance){
                    ChangeState(UnitFSM.State.Chase);   //추적 상태
                    if (effect != null){
                        effect.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// In one step it either enters Attack, after setting the target's BossFSM or EnemyFSM player
    /// field to this unit, or drops the target and returns to Idle.
    /// </summary>
    void ChaseState()
    {
        if (ChaseStateCount > 40)
        {
            ani.SetTrigger("Idle");
            ChaseStateCount = 0;

        }
        ChaseStateCount++;
        if (Enemy != null)
        {
            //적이 존재한다면 ,
            if (GetDistanceFromPlayer() <= attackDistance)
            { //적을 추적중이고, 적과의 거리가 공격거리 보다 같거나 가까우면.
                //내가 공격중인 상대의 layer가 boss면 공격받는 player.transform를 보내준다.
                if (Enemy.gameObject.layer == LayerMask.NameToLayer("Boss")){
                    Enemy.gameObject.GetComponent<BossFSM>().player = this.gameObject.transform;
                }else{
                    Enemy.gameObject.GetComponent<EnemyFSM>().player = this.gameObject.transform;
                } 
                TurnToDestination();
                ani.SetTrigger("Attack");
                ChangeState(UnitFSM.State.Attack); //attack 상태로
            }
            else
            {
                TurnToDestination();
                Enemy = null;
                ChangeState(UnitFSM.State.Idle);
                ani.SetTrigger("Idle");
                //적의 거리가 공격거리보다 길다면, idle 상태로
            }
        }
        else
        {
            ChangeState(UnitFSM.State.Idle);
            ani.SetTrigger("Idle");
        }
    }

    /// <summary>
    /// Keeps the Attack animation and effect going while the target stays in range; losing range or
    /// a null or destroyed target sends the unit to Idle.
    /// </summary>
    void AttackState()
    {
        IdleStateCount = 0;
        IdleStateCount02 = 50;
        if (AttackStateCount == 0)
        {
            ani.SetTrigger("Attack");
        }
        if (AttackStateCount > AttackStateCount02)
        {
            ani.SetTrigger("Attack");

        }
        if (AttackStateCount <= AttackStateCount02)
        {
            AttackStateCount++;
        }
        if (Enemy != null){
            if (effect != null){
                effect.SetActive(true);
            }
            //자기 위치로 적이 멀어졌을때
            if (GetDistanceFromPlayer() > attackDistance){
                Enemy = null;
                ani.SetTrigger("Idle");
                ChangeState(UnitFSM.State.Idle);
            }

            if (Enemy == null){
                ani.SetTrigger("Idle");
                ChangeState(UnitFSM.State.Idle);
            }

        }
        else
        {
            ani.SetTrigger("Idle");
            ChangeState(UnitFSM.State.Idle);
        }
    }
    /// <summary>
    /// Same nearest search as Idle, but every pick switches to Chase; afterwards an out-of-range
    /// pick, or no target at all (distance 10), drops back to Idle.
    /// </summary>
    void searchEnemy()
    {
        GameObject[] objs = GameObject.FindGameObjectsWithTag("Enemy");
        float mindist = 10000f;
        foreach (GameObject obj in objs){
            float dist = Vector3.Distance(transform.position, obj.transform.position);
            float absmindist = Mathf.Abs(mindist);
            float absdist = Mathf.Abs(dist);
            if (Mathf.Min(absmindist, absdist) == absdist){
                mindist = dist;
                Enemy = obj.transform;
                ani.SetTrigger("Idle");
                ChangeState(UnitFSM.State.Chase);
            }
        }
        //적이 공격 사정거리보다 멀어진다면
        if (GetDistanceFromPlayer() > attackDistance){
            Enemy = null;
            ani.SetTrigger("Idle");
            ChangeState(UnitFSM.State.Idle);
        }
    }

    /// <summary>
    /// While dead, Idle fires every step and Enemy is cleared, so no target is held until
    /// PlayerDead switches the state back.
    /// </summary>
    void DeadState() //dead상태
    {
        if (DeadStateCount > 40)
        {
            ani.SetTrigger("Idle");
            DeadStateCount = 0;

        }
        DeadStateCount++;

        ani.SetTrigger("Idle");//player가 dead상태일때 적을 추적해서는 안됨
        Enemy = null;

    }
  
    void NoState(){
    }

    /// <summary>
    /// Returns the distance to Enemy, or 10 when there is none, which is above the default
    /// attackDistance of 2.5, so a missing target counts as out of range.
    /// </summary>
    float GetDistanceFromPlayer() //적으로부터 내가 있는 거리
    {
        float m_dist = 10f;
        if (Enemy != null)
        {
            m_dist = Vector3.Distance(transform.position, Enemy.position);
            return m_dist;
        }
        return m_dist;
    }

    /// <summary>
    /// Lower units draw in front: sortingOrder is minus the truncated localY * 10, so y = 1.25
    /// gives -12 and y = -0.3 gives 3.
    /// </summary>
    void FixedUpdate(){
        float tempDepth = transform.localPosition.y * 10;
        spr.sortingOrder = -(int)tempDepth;
        UpdateState();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // With no target, whatever collider overlaps becomes the target regardless of tag, and
        // a dragged unit still merges on that overlap.
        if (Enemy == null)
        {
            Enemy = other.gameObject.transform;
        }

        // A dragged unit merges only if neither unit is protected, the other is not being dragged,
        // and both share a UnitNum below Unit.Length; touching another dragged unit just ends this
        // drag.
        if (isDragUnit)
        {
            if (other == null)
            {
                return;
            }

            if (other.gameObject.tag == "Unit")
            {
                if (SelectProtect)
                {
                    return;
                }
                if (other.gameObject.GetComponent<UnitFSM>().SelectProtect)
                {
                    return;
                }
                if (!other.gameObject.GetComponent<UnitFSM>().isDragUnit)
                { //드래그 중인 유닛이 아니라면 
                    if (UnitNum >= UnitCreate.instance.Unit.Length)
                    {
                        return;
                    }

                    // Both units are destroyed and MixUnitCreate builds the merged unit at this
                    // transform, which is still valid because Destroy takes effect at the end of
                    // the frame.
                    if (UnitNum == other.gameObject.GetComponent<UnitFSM>().UnitNum)
                    { // 같은 종류의 유닛
                        isDragUnit = false; //드래그 상태를 false로
                        Destroy(other.gameObject);
                        Transform pos = this.gameObject.transform; //unit fsm scrip의 positon을 pos에 넣어줌
                        UnitCreate.instance.MixUnitCreate(UnitNum, pos);
                        Destroy(this.gameObject);
                    }
                }
                else
                {
                    isDragUnit = false;
                }
            }
        }
    }

    /// <summary>
    /// flipX is true when the target is right of or level with the unit (dx &gt;= 0) and false when
    /// it is to the left.
    /// </summary>
    void TurnToDestination()
    {
        if (Enemy != null)
        {
            //방향을 내부에서 계산한다.
            float dx = Enemy.position.x - this.transform.position.x;
            
            if (dx < 0) spr.flipX = false;//왼쪽이야.!
            else spr.flipX = true; //오른쪽이야.!

        }
    }
    /// <summary>
    /// Range(0, 10) yields 0 to 9, so 0-5 (60%) set flipX true and 6-9 (40%) set it false.
    /// </summary>
    void RandomTurnToDestination()
    {
        int rannumber = Random.Range(0, 10);
        if (rannumber > 5) spr.flipX = false;//왼쪽이야.!
        if (rannumber <= 5) spr.flipX = true; //오른쪽이야.!
    }

    /// <summary>
    /// States dispatched by UpdateState; NoState runs an empty handler.
    /// </summary>
    public enum State
    {
        Idle,
        Chase,
        Attack,
        Dead,
        NoState
    }
}
