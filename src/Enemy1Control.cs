/*
 * Drives a melee enemy that switches between chasing the player, wandering to random points near
 * the camera, and striking when close. Its state lives in enemyState from EnemyControl. PosTar
 * holds the wander target, and its z value also picks between chasing and wandering. Actions are
 * chained through Invoke delays and coin flips, and hit() cancels every pending Invoke so a queued
 * attack or wander cannot override the hit or death state.
 */
using UnityEngine;

public class Enemy1Control : EnemyControl {

    /// <summary>
    /// A z of -10 marks a wander target set by RunToRandom; any other z, such as the zero it is
    /// reset to on arrival, makes Update chase the player instead.
    /// </summary>
    private Vector3 PosTar;
    public Transform _ori;
    protected override void DoStart()
    {
        base.DoStart();
        if (Random.Range(0, 2) == 0)
        {
            RunToRandom();
        }
        else
        {
            RunToPlay();
        }
    }
    void Update()
    {
        if (enemyState == EnemyState.run)
        {
        if (PosTar.z != -10)
        {
            // Yaw 0 faces right and 180 faces left, which also flips transform.right for Translate
            // and the attack raycast.
            if (transform.position.x <PlayerControl.Instance.center.position.x)
            {
                transform.eulerAngles = Vector2.zero;
            }
            else
            {
                transform.eulerAngles = new Vector2(0, 180);
            }
            // x is only ever 1 or 0 because Translate moves in local space and the rotation above
            // already points local right at the target; beyond 0.7 units it steps forward.
            if(Mathf.Abs(transform.position.x - PlayerControl.Instance.center.position.x )> 0.7f)
            {
                directionMove = new Vector2(1, directionMove.y);
            }
            else
            {
                directionMove = new Vector2(0, directionMove.y);
            }

            // The vertical tolerance is tighter at 0.2 units; outside it y is the sign of the gap,
            // so a target 1.5 below gives -1.
            if(Mathf.Abs(transform.position.y - PlayerControl.Instance.center.position.y )> 0.2f)
            {
                directionMove = new Vector2(directionMove.x, Mathf.Sign(PlayerControl.Instance.center.position.y - transform.position.y));
            }
            else
            {
                directionMove = new Vector2(directionMove.x, 0);
            }

            // Attack moves the state to idle or attack, so this check fires once instead of every
            // frame.
            if (Mathf.Abs(transform.position.x - PlayerControl.Instance.center.position.x ) <= 0.7f)
            {
                if (Mathf.Abs(transform.position.y - PlayerControl.Instance.center.position.y )<= 0.2f)
                {
                    Attack();
                }
            }
        }
        else
        {
            if (transform.position.x < PosTar.x)
            {
                transform.eulerAngles = Vector2.zero;
            }
            else
            {
                transform.eulerAngles = new Vector2(0, 180);
            }
            if(Mathf.Abs(transform.position.x - PosTar.x )> 0.7f)
            {
                directionMove = new Vector2(1, directionMove.y);
            }
            else
            {
                directionMove = new Vector2(0, directionMove.y);
            }

            if(Mathf.Abs(transform.position.y - PosTar.y )> 0.2f)
            {
                directionMove = new Vector2(directionMove.x, Mathf.Sign(PosTar.y - transform.position.y));
            }
            else
            {
                directionMove = new Vector2(directionMove.x, 0);
            }

                if (Mathf.Abs(transform.position.x - PosTar.x) <= 0.7f)
                {
                    if (Mathf.Abs(transform.position.y - PosTar.y) <= 0.2f)
                    {
                        // Resetting PosTar to zero clears the -10 flag, so the next run chases the
                        // player unless RunToRandom sets a new target.
                        Idle();
                        PosTar = Vector3.zero;
                        if (Random.Range(0, 2) == 1)
                        {
                            Invoke("Attack", Random.Range(0.2f, 1f));
                        }
                        else
                        {
                            Invoke("RunToRandom", Random.Range(0.2f, 1f));
                        }
                    }
                }

            }
            // Normalizing keeps speed even on diagonals: (1, -1) becomes about (0.71, -0.71), and
            // (0, 0) stays still.
            transform.Translate(Vector3.Normalize(directionMove) * speed * Time.smoothDeltaTime);
        }

        // Copying y into z ties depth to vertical position, so a lower enemy gets a smaller z.
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y);
    }

    void RunToRandom()
    {
        if(enemyState==EnemyState.die)
        {
            Debug.Log("b");
        }
        // 6 - r*12 with r in 0..1 puts x between camera x - 6 and camera x + 6; y stays in -3.2 to
        // -0.76, and z -10 flags a wander target.
        PosTar =new Vector3(Camera.main.transform.position.x + 6- Random.Range(0f, 1f) * 12, Random.Range(-3.2f, -0.76f), -10);
        Idle();
        RunToPlay();
    }

    protected override void Attack()
    {
        base.Attack();
        if (enemyState == EnemyState.idle || enemyState == EnemyState.run)
        {
            if (Random.Range(0, 2) == 0)
            {
                Idle();
                Invoke("CallAttack", Random.Range(0.3f, 0.8f));
            }
            else
            {
                CallAttack();
            }
        }
    }
    void CallAttack()
    {
        if (enemyState == EnemyState.die)
        {
            Debug.Log("b");
        }
        // Distance is checked again because the player may have moved during the delay; out of
        // reach by 0.7 in x or 0.2 in y, the enemy goes back to chasing.
        if (enemyState == EnemyState.idle || enemyState == EnemyState.run)
        {
            
            if (transform.position.x < PlayerControl.Instance.center.position.x)
            {
                transform.eulerAngles = Vector2.zero;
            }
            else
            {
                transform.eulerAngles = new Vector2(0, 180);
            }
            if (Mathf.Abs(transform.position.x - PlayerControl.Instance.center.position.x) > 0.7f || Mathf.Abs(transform.position.y - PlayerControl.Instance.center.position.y) > 0.2f)
            {
                RunToPlay();
            }
            else
            {
                _ani.Play("attack", 0, 0f);
                enemyState = EnemyState.attack;
            }
        }
    }
    protected override void OutAttack()
    {
        base.OutAttack();
        // Idle is set first so CallAttack's idle-or-run check passes. Then half the time comes a
        // delayed CallAttack; otherwise a 1 in 4 roll gives an instant one (1/8 overall), and the
        // remaining 3/8 wander after 0.2 to 1 second.
        enemyState = EnemyState.idle;
        if (Random.Range(0, 2) == 0)
        {
            Idle();
            Invoke("CallAttack", Random.Range(0.3f, 0.8f));
        }
        else if (Random.Range(0, 4) == 1)
        {
            CallAttack();
        }
        else
        {
            Idle();
            Invoke("RunToRandom", Random.Range(0.2f, 1f));
        }
    }

    public override void hit(float value = 1)
    {
        base.hit(value);
        _hp -= value;
        if(Effhit!=null)
        Instantiate(Effhit, transform.position, transform.rotation);
        // Cancelling pending Invoke calls stops a queued CallAttack or RunToRandom from firing
        // during the hit or after death.
        CancelInvoke();
        if (_hp > 0)
        {

            enemyState = EnemyState.hit;
            _ani.Play("hit", 0, 0f);
            AudioControl.Instance.OpenSound("Ehit");
        }
        else
        {
            _ani.Play("die", 0, 0f);
            AudioControl.Instance.OpenSound("Edie");
            enemyState = EnemyState.die;
            gameObject.layer = LayerMask.NameToLayer("nothing");
            GameManager.Instance.CheckList();
        }
    }

    protected override void OutHit()
    {
        base.OutHit();
        // A living enemy always counterattacks after a hit: half the time after 0.8 to 1.5
        // seconds, otherwise at once, with CallAttack rechecking distance.
        if (enemyState != EnemyState.die)
        {
            enemyState = EnemyState.idle;
            if (Random.Range(0, 2) == 0)
            {
                Idle();
                Invoke("CallAttack", Random.Range(0.8f, 1.5f));
            }
            else
            {
                CallAttack();
            }
        }
    }
    void CheckDameAttack()
    {
        // The ray starts at _ori and runs 0.75 units along the facing direction; the mask 1 << 8
        // tests only layer 8, and the sound below plays whether or not it hits.
        RaycastHit2D playerHit = Physics2D.Raycast(_ori.position, transform.right, 0.75f, 1 << 8);
        AudioControl.Instance.OpenSound("knife");

        if (playerHit.collider != null)
        {
            PlayerControl.Instance.hit();
        }
    }
}
