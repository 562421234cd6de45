/*
 * Base class for enemies: it holds the animator, speed, health and the EnemyState machine, and
 * provides virtual hooks that subclasses override and call through base. Start defers to DoStart,
 * and the default DoUpdate chases the player's center. Each base hook checks for the die state
 * first, and Idle and RunToPlay do nothing to a dead enemy.
 */
using UnityEngine;

public class EnemyControl : MonoBehaviour {
    public GameObject Effhit;
    public EnemyState enemyState;
    public enum EnemyState
    {
        idle = 0,
        run = 1,
        attack = 2,
        hit=3,
        die=4,
    }

    public Animator _ani;
    public float speed;
    public float hp;
    /// <summary>
    /// Working health is copied from hp in DoStart; hp stays as the configured maximum.
    /// </summary>
    protected float _hp;
    /// <summary>
    /// x is 1 to move along local right or 0 to stop; y is -1, 0 or 1 for vertical movement.
    /// </summary>
    protected Vector2 directionMove;
    // Use this for initialization
    void Start () {
        DoStart();
    }
    protected virtual void DoStart()
    {
        RunToPlay();
        _hp = hp;
    }
	
	// Update is called once per frame
	void Update () {
        DoUpdate();
    }
    protected virtual void DoUpdate()
    {
        if (enemyState == EnemyState.run)
        {
            if (transform.position.x < PlayerControl.Instance.center.position.x)
            {
                transform.eulerAngles = Vector2.zero;
            }
            else
            {
                transform.eulerAngles = new Vector2(0, 180);
            }
            if (Mathf.Abs(transform.position.x - PlayerControl.Instance.center.position.x) > 0.7f)
            {
                directionMove = new Vector2(1, directionMove.y);
            }
            else
            {
                directionMove = new Vector2(0, directionMove.y);
            }

            if (Mathf.Abs(transform.position.y - PlayerControl.Instance.center.position.y) > 0.2f)
            {
                directionMove = new Vector2(directionMove.x, Mathf.Sign(PlayerControl.Instance.center.position.y - transform.position.y));
            }
            else
            {
                directionMove = new Vector2(directionMove.x, 0);
            }
            transform.Translate(Vector3.Normalize(directionMove) * speed * Time.smoothDeltaTime);
        }
        // Copying y into z gives lower enemies a smaller z, so depth follows screen height.
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y);
    }

    public virtual void hit(float value = 1)
    {
        if (enemyState == EnemyState.die)
        {
            return;
        }
    }

    protected virtual void Idle()
    {
        if (enemyState == EnemyState.die)
        {
            return;
        }
        enemyState = EnemyState.idle;
        // Play on layer 0 at time 0 restarts the clip from its first frame even if it is already
        // playing.
        _ani.Play("idle", 0, 0f);
    }

    protected virtual void RunToPlay()
    {
        if (enemyState == EnemyState.die)
        {
            return;
        }
        enemyState = EnemyState.run;
        _ani.Play("run", 0, 0f);
    }

    protected virtual void Attack()
    {
        if (enemyState == EnemyState.die)
        {
            return;
        }
    }
    protected virtual void OutAttack()
    {
        if (enemyState == EnemyState.die)
        {
            return;
        }
    }
    protected virtual void OutHit()
    {
        if (enemyState == EnemyState.die)
        {
            return;
        }
    }
    void destroygo()
    {
        Destroy(gameObject);
    }
}
