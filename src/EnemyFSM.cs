using UnityEngine;

/// <summary>
/// Moves one wave enemy each physics step through the same small state machine as BossFSM. The
/// enemy walks toward whatever "player" holds, which starts as the object tagged "Princess" and is
/// set by UnitFSM to a demon that engages it.
/// </summary>
public class EnemyFSM : MonoBehaviour
{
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

    private MonsterParams myParams;

    public float chaseDistance = 5f;
    public float attackDistance = 2.5f;
    public float reChaseDistance = 3f;

    private float moveSpeed = 2f;

    public GameObject attEffect;

    private SpriteRenderer spriteRenderer;

    private Animator ani;

    private GameObject Effect;

    public GameObject DeadEffect;

    void Start()
    {
        player = GameObject.FindWithTag("Princess").transform;
        myAni = GetComponent<EnemyAni>();
        myParams = GetComponent<MonsterParams>();

        // Death is handled through MonsterParams.deadEvent, so CallDeadEvent runs however the
        // health reaches zero.
        myParams.deadEvent.AddListener(CallDeadEvent);

        ChangeState(State.Idle);
        spriteRenderer = GetComponent<SpriteRenderer>();

        playerParams = player.gameObject.GetComponent<PlayerParams>();

        ani = GetComponent<Animator>();
    }

    /// <summary>
    /// Damage lands only if the target is within attackDistance at the moment this runs.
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

        Effect.transform.position = new Vector3(player.position.x, player.position.y + 0.5f, 0);
    }

    /// <summary>
    /// Tells the target, counts the kill, shows the dead effect and removes the enemy.
    /// </summary>
    private void CallDeadEvent()
    {
        if (player != null)
        {
            player.gameObject.SendMessage("CurrentEnemyDead");
        }

        GameManager.instance.EnemysAllDead();

        if (Effect != null)
        {
            Destroy(Effect.gameObject);
        }

        GameObject deadEffect = Instantiate(DeadEffect);
        deadEffect.transform.position = new Vector3(transform.position.x, transform.position.y, 0);

        Destroy(gameObject);
    }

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

    public void ChangeState(State newState)
    {
        if (currentState == newState)
        {
            return;
        }

        currentState = newState;
    }

    private void IdleState()
    {
        if (player == null)
        {
            player = GameObject.FindWithTag("Princess").transform;
        }
        ani.SetTrigger("Walk");
        ChangeState(EnemyFSM.State.Chase);
    }

    private void MoveState()
    {

    }

    /// <summary>
    /// Walks toward the target until it is within attackDistance, then attacks.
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
            playerParams = player.gameObject.GetComponent<PlayerParams>();
            TurnToDestination();

            ani.SetTrigger("Attack");

            ChangeState(EnemyFSM.State.Attack);
        }
        else
        {
            MoveToDestination();
        }
    }

    private void AttackState()
    {
        ani.SetTrigger("Attack");
        if (player == null)
        {
            ChangeState(State.Idle);
            ani.SetTrigger("Walk");
            return;
        }

        playerParams = player.gameObject.GetComponent<PlayerParams>();

        // Leaving attack range clears the target, and Idle looks up the "Princess" tag again.
        if (Vector3.Distance(transform.position, player.position) > attackDistance)
        {
            player = null;
            ani.SetTrigger("Walk");
            ChangeState(State.Idle);
        }
        // A demon target is dropped once its UnitFSM reports dead, and the princess becomes the
        // target again.
        else if (player.gameObject.tag != "Princess" && player.gameObject.GetComponent<UnitFSM>().dead)
        {
            player = GameObject.FindWithTag("Princess").transform;
            ani.SetTrigger("Walk");
            ChangeState(State.Idle);
        }
    }

    private void DeadState()
    {
    }

    private void NoState()
    {

    }

    void TurnToDestination()
    {
        if (player != null)
        {
            spriteRenderer.flipX = player.position.x - transform.position.x >= 0;
        }
    }

    void MoveToDestination()
    {
        transform.position = Vector3.MoveTowards(transform.position, player.position, moveSpeed * Time.deltaTime);
    }

    float GetDistanceFromPlayer()
    {
        float distance = 10f;

        if (player != null)
        {
            distance = Vector3.Distance(transform.position, player.position);
        }
        return distance;
    }

    void FixedUpdate()
    {
        UpdateState();
        float tempDepth = transform.localPosition.y * 10f;
        spriteRenderer.sortingOrder = -((int)tempDepth);
        TurnToDestination();
    }
}
