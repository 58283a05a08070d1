/*
 * Moves a shooting enemy sideways at a random speed and fires a fan of bullets on a timer until
 * player bullets destroy it. Start picks the speed and adds the shared HP bonus. FixedUpdate moves
 * the enemy every physics tick and counts up to each volley, and ShootNWay spreads the volley's
 * bullets over an angle range. In single-player mode a kill reports the score to the StageDirector
 * object. In versus mode each hit costs 1 HP and the score goes to the player whose bullet made
 * the kill. Leaving the camera view destroys the enemy.
 */
using UnityEngine;

public class Enemy02Controller : MonoBehaviour
{
    /// <summary>
    /// Looked up only outside versus mode and read only in the single-player branch of
    /// OnTriggerEnter2D, so a versus-mode kill never touches it.
    /// </summary>
    private GameObject stagedirector;
    [SerializeField] private int EnemyHp = 5;
    [SerializeField] private int EnemyScore = 300;
    public GameObject explosionPrefab;
    public AudioClip EnemyExplosionSE01;
    public AudioClip EnemyHitSE;
    [SerializeField] private float MinSpeed = -1;
    [SerializeField] private float MaxSpeed = -3;
    private float EnemySpeed;
    public EnemyBullet01Controller e_shotPrefab;
    [SerializeField] private float e_shotSpeed = 0.2f;
    [SerializeField] private int e_shotCount = 1;
    [SerializeField] private float e_shotInterval = 0.5f;
    [SerializeField] private float e_shotAngleRange = 0;
    [SerializeField] private float e_shotTimer = 0;
    // Start is called before the first frame update
    void Start()
    {
        if(!GameDirector.vsmode) stagedirector = GameObject.Find("StageDirector");
        EnemyHp += GameDirector.enemymaxhp;
        // With the default values the speed falls between -3 and -1, so Translate moves the enemy
        // toward its local left.
        EnemySpeed = UnityEngine.Random.Range(MinSpeed, MaxSpeed);
    }

    void FixedUpdate()
    {
        // Movement comes before the timer check, so the early return below never skips it.
        transform.Translate(EnemySpeed * Time.deltaTime, 0, 0);

        e_shotTimer += Time.deltaTime;
        if (e_shotTimer < e_shotInterval)
        {
            return;
        }

        // Resetting to zero drops any time past the interval, so volleys are at least
        // e_shotInterval apart and fall on whole physics steps.
        e_shotTimer = 0;

        ShootNWay(0, e_shotAngleRange, e_shotSpeed, e_shotCount);
    }

    private void ShootNWay(float angleBase, float angleRange, float speed, int count)
    {
        Vector3 localPosition = transform.localPosition;
        Quaternion localRotation = transform.localRotation;

        if (1 < count)
        {
            for (int i = 0; i < count; i++)
            {
                // Spreads count bullets evenly from -range/2 to +range/2 around angleBase: with
                // range 30 and count 4 the angles are -15, -5, 5 and 15.
                float angle = angleBase + angleRange * ((float)i / (count - 1) - 0.5f);
                EnemyBullet01Controller item = Instantiate(e_shotPrefab, localPosition, localRotation);
                item.Init(angle, speed);
            }
        }
        else if (count == 1)
        {
            EnemyBullet01Controller item = Instantiate(e_shotPrefab, localPosition, localRotation);
            item.Init(angleBase, speed);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(!GameDirector.vsmode)
        {
            if (other.gameObject.tag == "playerbullet")
            {
                GameDirector.instance.PlayOneShotSE(EnemyHitSE);
                EnemyHp-=GameDirector.shotpower;
                Destroy(other.gameObject);
                // The hit that takes HP to zero or below kills, and only that one.
                if (EnemyHp <= 0 && EnemyHp + GameDirector.shotpower > 0)
                {
                    stagedirector.GetComponent<StageDirector>().enemygekiha(EnemyScore);
                    GameDirector.instance.PlayOneShotSE(EnemyExplosionSE01);
                    Instantiate(explosionPrefab, transform.position, Quaternion.identity);
                    Destroy(gameObject);
                }
            }
        }
        else if(GameDirector.vsmode)
        {
            if (other.gameObject.tag == "p1_bullet")
            {
                GameDirector.instance.PlayOneShotSE(EnemyHitSE);
                // Versus hits always cost exactly 1 HP, whatever shotpower is, and only the hit
                // that lands HP on zero gives player 1 the score.
                EnemyHp-=1;
                Destroy(other.gameObject);
                if (EnemyHp == 0)
                {
                    GameDirector.instance.PlayOneShotSE(EnemyExplosionSE01);
                    Instantiate(explosionPrefab, transform.position, Quaternion.identity);
                    GameDirector.p1_score += EnemyScore;
                    Destroy(gameObject);
                    return;
                }
            }
            else if (other.gameObject.tag == "p2_bullet")
            {
                GameDirector.instance.PlayOneShotSE(EnemyHitSE);
                EnemyHp-=1;
                Destroy(other.gameObject);
                if (EnemyHp == 0)
                {
                    GameDirector.instance.PlayOneShotSE(EnemyExplosionSE01);
                    Instantiate(explosionPrefab, transform.position, Quaternion.identity);
                    GameDirector.p2_score += EnemyScore;
                    Destroy(gameObject);
                }
            }
        }
    }

    private void OnBecameInvisible()
    {
        Destroy(gameObject);
    }
}
