/*
 * Drives a ranged enemy that approaches the player, throws one _chai projectile, then runs to a
 * point beside the screen and dies there. isRun switches Update from chasing the player to heading
 * for posEnd. It is set by checkAttack, the step that spawns the projectile. Reaching posEnd
 * forces death through hit, so the enemy still counts toward GameManager's wave total.
 */
using UnityEngine;

public class Enemy2Control : EnemyControl {

    public GameObject _chai;
    /// <summary>
    /// Nothing here sets it back to false, so after one throw the enemy only flees.
    /// </summary>
    private bool isRun;
    public Transform chaiori;
    private Vector2 posEnd;
    void Update()
    {
        if (enemyState == EnemyState.run)
        {
            if (isRun)
            {
                if (transform.position.x < posEnd.x)
                {
                    transform.eulerAngles = Vector2.zero;
                }
                else
                {
                    transform.eulerAngles = new Vector2(0, 180);
                }
                if (Mathf.Abs(transform.position.x - posEnd.x) > 0.7f)
                {
                    directionMove = new Vector2(1, directionMove.y);
                }
                else
                {
                    directionMove = new Vector2(0, directionMove.y);
                }

                if (Mathf.Abs(transform.position.y - posEnd.y) > 0.2f)
                {
                    directionMove = new Vector2(directionMove.x, Mathf.Sign(posEnd.y - transform.position.y));
                }
                else
                {
                    directionMove = new Vector2(directionMove.x, 0);
                }
	            // _hp is set to 0 so hit() with its default value of 1 takes the death branch: 0 -
	            // 1 = -1.
	            if (Mathf.Abs(transform.position.x - posEnd.x) <= 0.7f)
                {
                    if (Mathf.Abs(transform.position.y - posEnd.y) <= 0.2f)
                    {
                        _hp = 0;
                        hit();
                    }
                }
            }
            else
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

                // The throw range is wider than the melee one: within 2 units in x and 0.8 in y.
                if (Mathf.Abs(transform.position.x - PlayerControl.Instance.center.position.x) <= 2f)
                {
                    if (Mathf.Abs(transform.position.y - PlayerControl.Instance.center.position.y) <= 0.8f)
                    {
                        // Idle leaves the run state, so Update stops reaching this point and only
                        // one delayed Attack is queued.
                        Idle();
                        Invoke("Attack", Random.Range(0.3f, 0.8f));
                    }
                }
            }
            transform.Translate(Vector3.Normalize(directionMove) * speed * Time.smoothDeltaTime);
        }
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y);
    }
    protected override void Attack()
    {
        base.Attack();
        _ani.Play("attack", 0, 0f);
        enemyState = EnemyState.attack;
    }

    protected override void OutAttack()
    {
        base.OutAttack();
        // After the throw it returns to run; isRun decides whether that means chasing or fleeing.
        RunToPlay();
    }

    public override void hit(float value = 1)
    {
        base.hit(value);
        _hp -= value;
        if (Effhit != null)
            Instantiate(Effhit, transform.position, transform.rotation);
        // CancelInvoke drops a pending Attack, so a hit during the 0.3 to 0.8 second wait stops
        // the throw.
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
        if (enemyState != EnemyState.die)
        {
            enemyState = EnemyState.idle;
            // A living enemy resumes running after a hit, toward the player or toward posEnd
            // depending on isRun.
            RunToPlay();
        }
    }

    void checkAttack()
    {
        isRun = true;
        // init receives the facing direction scaled to length 3; transform.right already points
        // left when the enemy is turned 180.
        GameObject chai = Instantiate(_chai, chaiori.position, chaiori.rotation);
        chai.GetComponent<chaiControl>().init(Vector3.Normalize(transform.right) * 3f);
        // Random.Range(0, 2) gives 0 or 1, so x is exactly camera x + 8 or camera x - 8; y lies
        // between -3.6 and -0.7.
        posEnd = new Vector2(Camera.main.transform.position.x + 8 - Random.Range(0, 2) * 16, Random.Range(-3.6f, -0.7f));
    }

}
