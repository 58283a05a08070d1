/*
 * Drives the first boss: it patrols vertically firing spread shots on a timer, and every ten
 * seconds a coroutine raises a flag that switches FixedUpdate into a dash to the left edge and
 * back. Start places the boss, reads the screen bounds once and also starts a minion spawner. The
 * hit that empties its HP awards score, spawns an explosion and asks the StageDirector to run its
 * boss-clear routine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss01Controller : MonoBehaviour
{
    GameObject stagedirector;     // StageDirectorオブジェクト

    [SerializeField]
    private int EnemyHp = 5;      // 敵のHP
    [SerializeField]
    private int EnemyScore = 100; // 敵のスコア

    [SerializeField]
    private GameObject explosionPrefab;      // 爆発
    [SerializeField]
    private AudioClip EnemyExplosionSE01;    // 敵が爆発するときのSE
    [SerializeField]
    private AudioClip EnemyHitSE;            // 敵に当たるときのSE
    [SerializeField]
    private AudioClip atackvoice;

    // 小さい敵
    [SerializeField]
    private GameObject Boss01Enemy;
    [SerializeField]
    private float EnemySpeed_x;
    [SerializeField]
    private float EnemySpeed_y;
    /// <summary>
    /// World-space corners of the view, fixed in Start; movement turns around 1.5 units inside
    /// them, or 3 units on the right for the dash return.
    /// </summary>
    Vector3 screen_LeftBottom;              // 画面の左下
    Vector3 screen_RightTop;                // 画面の右上

    // 攻撃
    public EnemyBullet01Controller e_shotPrefab; // 弾プレハブ
    [SerializeField]
    private float e_shotSpeed = 0.2f;       // 弾の速度
    [SerializeField]
    private int e_shotCount = 1;            // 一度に発射する弾数
    [SerializeField]
    private float e_shotAngleRange;         // 弾をばら撒く角度範囲
    [SerializeField]
    private float e_shotInterval = 0.5f;    // 弾発射の時間間隔
    [SerializeField]
    private float e_shotTimer;              // 発射の計測用のタイマー

    /// <summary>
    /// Set only by boss01atack and cleared by FixedUpdate when the dash returns; while true, patrol
    /// and shooting stop.
    /// </summary>
    private bool atack = false;             // 突進攻撃中
    private bool left = false;              // 左に行ったかどうか
    Animator animator;                      // アニメーター


    // Start is called before the first frame update
    void Start()
    {
        transform.position = new Vector3(5.7f, 0f, 0f);

        stagedirector = GameObject.Find("StageDirector");

        // アニメーター
        animator = GetComponent<Animator>();

        // 画面の左下と右上の座標を取得
        screen_LeftBottom = Camera.main.ScreenToWorldPoint(Vector3.zero);
        screen_RightTop = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        // Boss HP scales with the shared difficulty value at ten points per step; for example 5
        // plus enemymaxhp 2 gives 25.
        EnemyHp += GameDirector.enemymaxhp * 10;

        animator.SetBool("atack", false);

        // 突進攻撃
        StartCoroutine("boss01atack");

        // 雑魚出現
        StartCoroutine("boss01EnemyGenerator");
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if(atack == false)
        {
            transform.Translate(0f, EnemySpeed_y * Time.deltaTime, 0f);

            // 画面の上下を見切れたら移動方向を反転
            if (transform.position.y > screen_RightTop.y - 1.5f)
            {
                EnemySpeed_y *= -1;
            }

            if (transform.position.y < screen_LeftBottom.y + 1.5f)
            {
                EnemySpeed_y *= -1;
            }

            // 一定間隔ごとに弾を発射
            e_shotTimer += Time.deltaTime;
            // The return skips firing until the timer reaches e_shotInterval; with 0.5 and
            // 0.02-second steps that is about 25 steps per volley.
            if (e_shotTimer < e_shotInterval)
            {
                return;
            }
            e_shotTimer = 0;
            ShootNWay(0, e_shotAngleRange, e_shotSpeed, e_shotCount);
        }

        else if(atack == true) // 突進する
        {
            transform.Translate(EnemySpeed_x * Time.deltaTime, 0f, 0f);
            
            // The dash only turns at the left edge, so it ends only if EnemySpeed_x starts
            // negative; flipping the sign twice per dash restores it for the next one.
            if (left == false && transform.position.x < screen_LeftBottom.x + 1.5f)
            {
                EnemySpeed_x *= -1;
                left = true;
            }

            if(left == true && transform.position.x > screen_RightTop.x - 3.0f)
            {
                EnemySpeed_x *= -1;
                animator.SetBool("atack", false);
                left = false;
                atack = false;
            }
        }


    }

    // N-Way弾を放つ
    void ShootNWay(float angleBase, float angleRange, float speed, int count)
    {
        // 敵の座標
        Vector3 pos = transform.localPosition;
        Quaternion rotation = transform.localRotation;

        // 2発以上の場合（端から端まで均等にばら撒く）
        if (1 < count)
        {
            // Spreads the shots evenly from -range/2 to +range/2 around angleBase; count 3 and
            // range 30 give -15, 0 and 15 degrees.
            for (int i = 0; i < count; ++i)
            {
                // 発射する角度を計算する
                float angle = angleBase + angleRange * (i / (float)(count - 1) - 0.5f);

                // 角度を指定して弾を発射
                var item = Instantiate(e_shotPrefab, pos, rotation);
                item.Init(angle, speed);
            }
        }

        // 1発の場合
        else if (count == 1)
        {
            // A single shot goes straight along angleBase; a count of zero or less fires nothing.
            var item = Instantiate(e_shotPrefab, pos, rotation);
            item.Init(angleBase, speed);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // 自弾にあたった場合
        if (other.gameObject.tag == "playerbullet")
        {
            GameDirector.instance.PlayOneShotSE(EnemyHitSE);
            EnemyHp -= GameDirector.shotpower;

            Destroy(other.gameObject);

            // The hit that takes HP to zero or below kills, and only that one.
            if (EnemyHp <= 0 && EnemyHp + GameDirector.shotpower > 0)
            {
                // Destroy takes effect only at the end of the frame, so more bullets can still hit
                // this frame; the prior-HP check above keeps them from scoring again.
                stagedirector.GetComponent<StageDirector>().enemygekiha(EnemyScore);

                // 爆発SE
                GameDirector.instance.PlayOneShotSE(EnemyExplosionSE01);

                // 爆発のAnimationを出現 
                Instantiate(explosionPrefab, transform.position, Quaternion.identity);


                Destroy(gameObject);
                // The clear routine runs on the StageDirector, so it keeps going after this boss
                // object is destroyed.
                stagedirector.GetComponent<StageDirector>().StartCoroutine("bossclear");
            }
        }
    }


    // 小さい敵の生成
    IEnumerator boss01EnemyGenerator()
    {
        float random_time = 3.0f;

        while (true)
        {
            yield return new WaitForSeconds(random_time);

            GameObject enemy = Boss01Enemy;
            enemy = Instantiate(enemy);


            // 画面の右上と右下のY座標範囲内
            float dy = Random.Range(-3.5f, 3.5f);

            // 上記の位置に敵を配置する
            enemy.transform.position = new Vector3(10, dy, 0);
            random_time = Random.Range(1f, 3f);
        }
    }

    IEnumerator boss01atack()
    {
        while (true)
        {
            // Runs every 10 seconds whether or not the previous dash has finished; raising the
            // flag again mid-dash changes nothing.
            yield return new WaitForSeconds(10);
            atack = true;

            animator.SetBool("atack", true);
            GameDirector.instance.PlayOneShotSE(atackvoice);
        }
    }
}
