/*
 * Drives an enemy that moves diagonally at random x and y speeds, bouncing between margins near
 * the top and bottom of the screen while firing fans of bullets on a timer. Start reads the screen
 * edges in world units and draws both speeds. FixedUpdate moves the enemy, reverses its vertical
 * speed at the margins and fires through ShootNWay. Hits follow the same story and versus rules as
 * the other enemy controllers, except that HP is not raised by GameDirector.enemymaxhp.
 */
using UnityEngine;

public class Enemy04Controller : MonoBehaviour
{
    GameObject stagedirector;

    public GameObject explosionPrefab;

    public AudioClip EnemyExplosionSE01;
    public AudioClip EnemyHitSE;

    [SerializeField]
    private int EnemyHp = 5;

    [SerializeField]
    private int EnemyScore = 100;

    private float EnemySpeed_x;
    private float EnemySpeed_y;

    [SerializeField]
    private float x_MinSpeed = -3f;
    [SerializeField]
    private float x_MaxSpeed = -5f;

    [SerializeField]
    private float y_MinSpeed = -3f;
    [SerializeField]
    private float y_MaxSpeed = -5f;

    private Vector3 screen_LeftBottom;
    private Vector3 screen_RightTop;

    //-------------EnemyAttack---------------

    [SerializeField]
    private float e_shotSpeed = 0.2f;

    [SerializeField]
    private int e_shotCount = 1;

    [SerializeField]
    private float e_shotAngleRange;

    [SerializeField]
    private float e_shotInterval = 0.5f;

    [SerializeField]
    private float e_shotTimer;

    public EnemyBullet01Controller e_shotPrefab;

    // Use this for initialization
    void Start()
    {
         if(GameDirector.vsmode==false){
            this.stagedirector=GameObject.Find ("StageDirector");
        }
        // The corners are converted once here, and the bounce checks compare against these cached
        // values, so a later change of window size is not picked up.
        screen_LeftBottom = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
        screen_RightTop = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));

        // Both default ranges are negative, so the enemy starts out moving left and down in its
        // local frame.
        EnemySpeed_x = Random.Range(x_MinSpeed, x_MaxSpeed);
        EnemySpeed_y = Random.Range(y_MinSpeed, y_MaxSpeed);
    }

    private void FixedUpdate()
    {
        // Movement uses the local frame, while the bounce checks below read the world y.
        transform.Translate(EnemySpeed_x * Time.deltaTime, EnemySpeed_y * Time.deltaTime, 0);

        // Flips the vertical speed once the enemy passes within 1 unit of the top or bottom edge,
        // keeping it in the band between. The horizontal speed never changes, so with the default
        // bounds it keeps drifting left until it leaves the view.
        if (transform.position.y > screen_RightTop.y - 1f)
        {
            EnemySpeed_y *= -1f;
        }
        if (transform.position.y < screen_LeftBottom.y + 1f)
        {
            EnemySpeed_y *= -1f;
        }

        //弾打ち//

        e_shotTimer += Time.deltaTime;

        if (e_shotTimer >= e_shotInterval)
        {
            // A volley fires every e_shotInterval seconds; restarting at zero drops any overshoot.
            e_shotTimer = 0f;

            ShootNWay(0, e_shotAngleRange, e_shotSpeed, e_shotCount);
        }
    }

    //-----------------EnemyBullet---------------------//

    void ShootNWay(float angleBase, float angleRange, float speed, int count)
    {
        Vector3 pos = transform.localPosition;
        Quaternion rot = transform.localRotation;

        if (1 < count)
        {
            for (int i = 0; i < count; ++i)
            {
                // With count 5 and range 60, i/(count-1) runs 0, 0.25, 0.5, 0.75 and 1, giving
                // -30, -15, 0, 15 and 30 degrees around angleBase.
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

    void OnTriggerEnter2D(Collider2D other)
    {
        if(GameDirector.vsmode==false){

             if (other.gameObject.tag == "playerbullet")
        {
            GameDirector.instance.PlayOneShotSE(EnemyHitSE);
            EnemyHp -= GameDirector.shotpower;
            Destroy(other.gameObject);
            // Passes only on the hit that crosses from positive HP to zero or below, so there is
            // one kill per enemy even when several bullets land before Destroy takes effect.
            if (EnemyHp <= 0 && EnemyHp + GameDirector.shotpower > 0)
            {
                            // stagedirector is set only outside versus mode, and this is the only
                            // branch that uses it.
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
            // Versus hits cost 1 HP regardless of shotpower. The kill fires only at exactly zero,
            // so the default 5 HP means five hits.
            EnemyHp -= 1;
            Destroy(other.gameObject);
            if (EnemyHp == 0)
            {
                GameDirector.instance.PlayOneShotSE(EnemyExplosionSE01);

                Instantiate(explosionPrefab, transform.position, Quaternion.identity);

                // The points go to the player whose bullet landed the kill.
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
    /// <summary>
    /// Destroyed as soon as no camera renders it.
    /// </summary>
    private void OnBecameInvisible()
    {
        Destroy(gameObject);
    }
}
