/*
 * A Unity component drives a boss enemy through a state machine stepped in FixedUpdate. It walks
 * toward a target it finds by the "Princess" tag and switches to Chase, then Attack, as the
 * distance shrinks. It drops back to Idle when the target is lost or leaves attack range. Start
 * has to run before the first FixedUpdate, because it fetches the Animator, SpriteRenderer and
 * BossParams that the state methods use, and it hooks CallDeadEvent to the params' death event.
 * AttackCalculate is public and is not called by the state methods; it takes a random attack from
 * BossParams and passes it to the target's PlayerParams.
 */
using UnityEngine;

public class BossFSM : MonoBehaviour
{
    /// <summary>
    /// Only SetRespawnObj writes this, and no code in this class reads it.
    /// </summary>
    public int spawnID { get; set; }
    public enum State
    {
        Idle,
        Move,
        Chase,
        Attack,
        Dead,
        NoState
    };

    public State currentState;

    private EnemyAni myAni;

    public Transform player;

    public PlayerParams playerParams;

    private BossParams myParams;

    /// <summary>
    /// Idle hands over to Chase when the target comes closer than this distance.
    /// </summary>
    public float chaseDistance = 5f;
    /// <summary>
    /// Chase starts attacking inside this distance, Attack gives up beyond it, and AttackCalculate
    /// deals no damage beyond it.
    /// </summary>
    public float attackDistance = 2.5f;
    public float reChaseDistance = 3f;

    private float rotAnglePerSecond = 360f;
    /// <summary>
    /// This is in units per second. Inside FixedUpdate, Time.deltaTime is the fixed step, so at
    /// 0.02 s the boss moves 2 * 0.02 = 0.04 units per step.
    /// </summary>
    private float moveSpeed = 2f;

    private float attackDelay = 0;
    private float attackTimer = -1f;

    public ParticleSystem hitEffect;
    public GameObject selectMark;

    public GameObject attEffect;

    private GameObject myRespawnObj;

    /// <summary>
    /// Set by SetRespawnObj and restored by AddToWorldAgain.
    /// </summary>
    private Vector3 originPos;

    private SpriteRenderer spriteRenderer;

    private Animator ani;

    public Rigidbody2D rigidBody2D;

    /// <summary>
    /// Holds only the latest attack effect, because each AttackCalculate overwrites it.
    /// CallDeadEvent destroys that one effect when the boss dies.
    /// </summary>
    private GameObject Effect;

    public GameObject DeadEffect;

    void Start()
    {
        // An object tagged "Princess" must exist when Start runs; if none does, reading .transform
        // on the null result throws.
        player = GameObject.FindWithTag("Princess").transform;
        myAni = GetComponent<EnemyAni>();
        myParams = GetComponent<BossParams>();

        // myParams comes from the same GameObject, so BossParams must sit beside this component.
        myParams.deadEvent.AddListener(CallDeadEvent);

        // ChangeState only writes currentState, so it does not need the spriteRenderer and ani
        // fetched below.
        ChangeState(State.Idle);
        spriteRenderer = GetComponent<SpriteRenderer>();

        playerParams = player.gameObject.GetComponent<PlayerParams>();

        rigidBody2D = gameObject.GetComponent<Rigidbody2D>();

        ani = GetComponent<Animator>();
    }

    /// <summary>
    /// Spawns the meteor effect prefab held by UnitCreate at the boss's current position.
    /// </summary>
    public void MeteoTouch()
    {
        GameObject meteorEffect = Instantiate(UnitCreate.instance.MeteorEffect);
        meteorEffect.transform.position = this.transform.position;
    }

    /// <summary>
    /// Puts the boss back at the originPos stored by SetRespawnObj and turns on the 3D BoxCollider
    /// again, which DeadState turns off.
    /// </summary>
    public void AddToWorldAgain()
    {
        transform.position = originPos;
        GetComponent<BoxCollider>().enabled = true;
    }

    public void SetRespawnObj(GameObject respawnObj, int spawnID, Vector3 originPos)
    {
        myRespawnObj = respawnObj;
        this.spawnID = spawnID;
        this.originPos = originPos;
    }

    /// <summary>
    /// Returns with no effect when the target or its params are missing or the target is out of
    /// range. For example, with attackDistance 2.5, a target 3 units away takes no hit.
    /// </summary>
    public void AttackCalculate()
    {
        if (player == null)
        {
            return;
        }

        if (playerParams == null)
        {
            return;
        }

        float distance = Vector3.Distance(transform.position, player.position);

        if (distance > attackDistance)
        {
            return;
        }

        playerParams.SetEnemyAttack(myParams.GetRandomAttack());

        Effect = Instantiate(attEffect);

        // The effect appears 0.5 units above the target, with z forced to 0 so it stays on the 2D
        // plane.
        Effect.transform.position = new Vector3(player.position.x, player.position.y + 0.5f, 0);
    }

    /// <summary>
    /// Runs through BossParams.deadEvent. It tells the target and BossManager about the death,
    /// removes the last attack effect, leaves a death effect at the boss's position, and then
    /// destroys the boss itself.
    /// </summary>
    private void CallDeadEvent()
    {
        if (player != null)
        {
            player.gameObject.SendMessage("CurrentEnemyDead");
        }
        
        BossManager.instance.BossDead();

        if (Effect != null)
        {
            Destroy(Effect.gameObject);
        }

        GameObject deadEffect = Instantiate(DeadEffect);
        deadEffect.transform.position = new Vector3(transform.position.x, transform.position.y, 0);

        Destroy(gameObject);
    }

    /// <summary>
    /// Called once per FixedUpdate. Each state method decides on the transition for the next step.
    /// </summary>
    void UpdateState()
    {
        switch (currentState)
        {
            case State.Idle:
                IdleState(); break;
            case State.Move:
                MoveState(); break;
            case State.Chase:
                ChaseState(); break;
            case State.Attack:
                AttackState(); break;
            case State.Dead:
                DeadState(); break;
            case State.NoState:
                NoState(); break;
        }
    }

    /// <summary>
    /// Has no enter or exit actions. Asking for the current state again does nothing.
    /// </summary>
    public void ChangeState(State newState)
    {
        if (currentState == newState)
        {
            return;
        }

        currentState = newState;
    }

    /// <summary>
    /// If the target is gone, Idle finds the Princess again before it measures the distance, so
    /// GetDistanceFromPlayer sees a real target here.
    /// </summary>
    private void IdleState()
    {
        if(player == null)
        {
            ani.SetTrigger("Walk");
            player = GameObject.FindWithTag("Princess").transform;
        }
        // Beyond chaseDistance the boss walks straight at the target at moveSpeed units per
        // second. Inside it, the boss switches to Chase, which walks on until the target is
        // within attackDistance.
        if (GetDistanceFromPlayer() >= chaseDistance)
        {
            ani.SetTrigger("Walk");
            transform.position = Vector3.MoveTowards(transform.position, player.position, moveSpeed * Time.deltaTime);
        }
        else
        {
            ani.SetTrigger("Walk");
            ChangeState(BossFSM.State.Chase);
        }
    }

    private void MoveState()
    {

    }

    /// <summary>
    /// Once in Chase, the boss keeps walking even if the distance grows past chaseDistance. Only
    /// attackDistance ends the chase, and only a lost target sends it back to Idle.
    /// </summary>
    private void ChaseState()
    {
        if (player == null)
        {
            ChangeState(State.Idle);
            return;
        }
        if (GetDistanceFromPlayer() < attackDistance)
        {
            // PlayerParams is fetched again because player may now be a unit other than the
            // Princess.
            playerParams = player.gameObject.GetComponent<PlayerParams>();
            TurnToDestination();

            ani.SetTrigger("Attack");

            ChangeState(BossFSM.State.Attack);
        }
        else
        {
            MoveToDestination();
        }
    }

    /// <summary>
    /// Fires the Attack trigger on every step while in this state. When the target moves out of
    /// range, player is cleared, so the next Idle step targets the Princess again. For example,
    /// with attackDistance 2.5, a target at 2.6 clears the target and returns the boss to Idle.
    /// </summary>
    private void AttackState()
    {
        ani.SetTrigger("Attack");

        if (player != null)
        {
            playerParams = player.gameObject.GetComponent<PlayerParams>();
        }
        if (player == null)
        {
            ChangeState(State.Idle);
            ani.SetTrigger("Walk");
        }
        if (player != null)
        {
            float distance = Vector3.Distance(transform.position, player.transform.position);

            if(distance > attackDistance)
            {
                player = null;
                attackTimer = 0f;
                ani.SetTrigger("Walk");
                ChangeState(State.Idle);
            }
            // Applies when player points at something not tagged Princess, which works because the
            // field is public. That object must carry a UnitFSM, and once that unit is dead the
            // boss goes back to the Princess.
            if (player != null && player.gameObject.tag != "Princess" && player.gameObject.GetComponent<UnitFSM>().dead)
            {
                player = GameObject.FindWithTag("Princess").transform;
                ani.SetTrigger("Walk");
                ChangeState(State.Idle);
            }
        }
    }

    /// <summary>
    /// Turns off the BoxCollider that AddToWorldAgain turns back on.
    /// </summary>
    private void DeadState()
    {
        GetComponent<BoxCollider>().enabled = false;
    }

    private void NoState()
    {

    }

    /// <summary>
    /// flipX is false when the target lies to the left. It is true otherwise, including when both
    /// have the same x.
    /// </summary>
    void TurnToDestination()
    {
        if(player != null)
        {
            float direction = player.position.x - transform.position.x;
            if (direction < 0)
            {
                spriteRenderer.flipX = false;
            }
            else
            {
                spriteRenderer.flipX = true;
            }
        }          
    }

    /// <summary>
    /// Expects player to be non-null; ChaseState checks this before calling.
    /// </summary>
    void MoveToDestination()
    {
        transform.position = Vector3.MoveTowards(transform.position, player.position, moveSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Returns 10 when there is no target. That is at least both default distances, so a missing
    /// target never counts as within chase or attack range.
    /// </summary>
    float GetDistanceFromPlayer()
    {
        float distance = 10f;

        if (player != null)
        {
            distance = Vector3.Distance(transform.position, player.position);
            return distance;
        }
        return distance;
    }

    void FixedUpdate()
    {
        UpdateState();
        ////sortingOrder depth수정
        float tempDepth = transform.localPosition.y * 10f;
        // The cast truncates toward zero. With y = 1.25 the value is 12.5, which becomes 12 and
        // gives order -12. With y = -0.35 it becomes -3 and gives order 3, so objects lower on
        // screen draw on top.
        spriteRenderer.sortingOrder = -((int)tempDepth);

        // Repeats the facing logic of TurnToDestination on every step, so the sprite turns toward
        // any present target whatever the state.
        if(player != null)
        {
            float direction = player.position.x - transform.position.x;
            if (direction < 0)
            {
                spriteRenderer.flipX = false;
            }
            else
            {
                spriteRenderer.flipX = true;
            }
        }          
    }
}
