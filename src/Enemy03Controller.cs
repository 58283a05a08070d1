/*
 * Drives one enemy that picks one of two flight patterns on Start, each with even odds: a straight
 * leftward drift at a random speed, or a leftward glide with a sine wobble. Each FixedUpdate
 * advances the chosen pattern and counts up a shot timer. When the timer reaches the interval,
 * ShootNWay spawns a fan of EnemyBullet01Controller shots. OnTriggerEnter2D takes hits under rules
 * set by the static GameDirector.vsmode flag. The kill score goes to StageDirector in story mode,
 * or to the shooting player's static score in versus mode.
 */
using UnityEngine;

public class Enemy03Controller : MonoBehaviour
{
    /// <summary>
    /// Looked up only outside versus mode, and stays null in versus mode, whose branch of
    /// OnTriggerEnter2D never uses it.
    /// </summary>
    GameObject stagedirector;

    public GameObject explosionPrefab;

    [SerializeField]
    private AudioClip EnemyExplosionSE01;
    public AudioClip EnemyHitSE;

    [SerializeField]
    private int EnemyHp = 5;

    [SerializeField]
    private int EnemyScore = 100;

    private float EnemySpeed;

    [SerializeField]
    private float MinSpeed = -3f;
    [SerializeField]
    private float MaxSpeed = -5f;

    private int EnemyType;

    /// <summary>
    /// These three fields are used only by the wobble pattern. moveSpeed is the glide in units per
    /// second, frequency is the sine rate in radians per second of Time.time, and magnitude is the
    /// half-height of the swing.
    /// </summary>
    [SerializeField]
    private float moveSpeed = 5f;
    [SerializeField]
    private float frequency = 20f;
    [SerializeField]
    private float magnitude = 0.5f;

    /// <summary>
    /// Base point of the wobble path. EnemyType02 slides it and adds the sine offset on top, so the
    /// offset never builds up.
    /// </summary>
    private Vector3 pos;
    private Vector3 localScale;

    //-------------EnemyAttack---------------

    [SerializeField]
    private float e_shotSpeed = 0.2f;

    [SerializeField]
    private int e_shotCount = 1;

    [SerializeField]
    private float e_shotAngleRange;

    [SerializeField]
    private float e_shotInterval = 0.5f;

    /// <summary>
    /// Serialized, so a start value set in the inspector shifts the first volley: with 0.4 and an
    /// interval of 0.5, the first volley comes after 0.1 s.
    /// </summary>
    [SerializeField]
    private float e_shotTimer;

    public EnemyBullet01Controller e_shotPrefab;

    // Use this for initialization
    void Start()
    {
        if(GameDirector.vsmode==false){
            this.stagedirector=GameObject.Find ("StageDirector");
        }
        pos = transform.position;
        localScale = transform.localScale;

        // Integer Range leaves out its upper bound, so RandomType is 1 or 2 and each pattern has
        // even odds.
        int RandomType = Random.Range(1, 3);

        EnemyHp += GameDirector.enemymaxhp;

        if (RandomType == 1)
        {
            EnemyType = 2;
        }
        else
        {
            EnemyType = 1;

            // Only the straight pattern needs a speed. With both default bounds negative the speed
            // is negative, so Translate moves the enemy along its local -x.
            EnemySpeed = Random.Range(MinSpeed, MaxSpeed);
        }
    }

    private void FixedUpdate()
    {
        if (EnemyType == 1)
        {
            EnemyType01();
        }
        else if (EnemyType == 2)
        {
            EnemyType02();
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(GameDirector.vsmode==false){
            if (other.gameObject.tag == "playerbullet")
            {
                GameDirector.instance.PlayOneShotSE(EnemyHitSE);
                EnemyHp -= GameDirector.shotpower;
                Destroy(other.gameObject);
                // True only on the hit that takes HP from above zero to zero or below, so score,
                // sound and explosion happen once even if more bullets land before the deferred
                // Destroy. Example: HP 6 and shotpower 4: the first hit leaves 2; the second
                // leaves -2, and -2+4 > 0, so it dies; a third hit in the same frame leaves -6,
                // and -6+4 is not above 0.
                if (EnemyHp <= 0 && EnemyHp + GameDirector.shotpower > 0)
                {
                    stagedirector.GetComponent<StageDirector>().enemygekiha(EnemyScore);

                    GameDirector.instance.PlayOneShotSE(EnemyExplosionSE01);

                    Instantiate(explosionPrefab, transform.position, Quaternion.identity);

                    Destroy(gameObject);
                }
            }
        }else if(GameDirector.vsmode==true){
            if (other.gameObject.tag == "p1_bullet")
            {
                GameDirector.instance.PlayOneShotSE(EnemyHitSE);
                // Versus hits ignore shotpower and cost exactly 1 HP. The equality test below
                // fires once, so later hits that push HP negative add no score.
                EnemyHp -= 1;
                Destroy(other.gameObject);
                if (EnemyHp == 0)
                {
                    GameDirector.instance.PlayOneShotSE(EnemyExplosionSE01);

                    Instantiate(explosionPrefab, transform.position, Quaternion.identity);
                    // The points go to the player whose bullet landed the kill; the p2 branch
                    // below mirrors this.
                    GameDirector.p1_score += EnemyScore;

                    Destroy(gameObject);
                }
            }else if (other.gameObject.tag == "p2_bullet")
            {
                GameDirector.instance.PlayOneShotSE(EnemyHitSE);
                EnemyHp -= 1;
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

    void EnemyType01()
    {
        transform.Translate(EnemySpeed * Time.deltaTime, 0, 0);

        //弾打ち//

     e_shotTimer += Time.deltaTime;

        if (e_shotTimer >= e_shotInterval)
        {
            // Reset to zero rather than reduced by the interval, so any overshoot is dropped. In
            // FixedUpdate Time.deltaTime is the fixed step, so with a 0.02 s step and a 0.5 s
            // interval a volley fires every 25 steps.
            e_shotTimer = 0f;

            ShootNWay(0, e_shotAngleRange, e_shotSpeed, e_shotCount);
        }

    }

   void EnemyType02()
    {
        // The base point slides along the local -x axis at moveSpeed units per second.
        pos -= transform.right * Time.deltaTime * moveSpeed;
        // The sine offset along local up is added to the base point, not to the current position.
        // With frequency 20, one cycle takes 2π/20 ≈ 0.31 s, and the swing is ±magnitude.
        transform.position = pos + transform.up * Mathf.Sin(Time.time * frequency) * magnitude;

          //弾打ち//

     e_shotTimer += Time.deltaTime;

        if (e_shotTimer >= e_shotInterval)
        {
            e_shotTimer = 0f;

            ShootNWay(0, e_shotAngleRange, e_shotSpeed, e_shotCount);
        }

    }

    //-----------------EnemyBullet---------------------//

     void ShootNWay(float angleBase, float angleRange, float speed, int count)
    {
        // The spawn takes the enemy's local position and rotation, but the bullet's flight
        // direction comes only from Init.
        Vector3 pos = transform.localPosition;
        Quaternion rot = transform.localRotation;

        // Spreads count shots evenly from angleBase - angleRange/2 to angleBase + angleRange/2:
        // count 3, range 30 and base 0 give -15, 0 and 15 degrees. A single shot goes straight at
        // angleBase, since the count - 1 divisor would be zero. A count of zero or less fires
        // nothing.
        if (1 < count)
        {
            for (int i = 0; i < count; ++i)
            {
                float angle = angleBase + angleRange * (((float)i / (count - 1)) - 0.5f);

                EnemyBullet01Controller e = Instantiate(e_shotPrefab, pos, rot);
                e.Init(angle, speed);
            }
        }
        else if (count == 1)
        {
            EnemyBullet01Controller e = Instantiate(e_shotPrefab, pos, rot);
            e.Init(angleBase, speed);
        }
    }





    /// <summary>
    /// Removes the enemy once no camera renders it.
    /// </summary>
    private void OnBecameInvisible()
    {
        Destroy(gameObject);
    }
}
