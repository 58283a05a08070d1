/*
 * Drives the fourth boss through a twenty-second cycle held in the integer atack: a patrol with
 * timed spread shots (1), two horizontal dashes five seconds apart (2), then a five-second special
 * (3) that spawns icicles along the top at y 4.5. boss04atack sets each state on its timer,
 * FixedUpdate moves and shoots by the current state, and boss04_hissatsu spawns icicles while the
 * state stays 3. A separate loop spawns random minions at the right edge, and the emptying hit
 * awards score, explodes and starts the StageDirector's boss-clear routine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss04_Controller : MonoBehaviour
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
    private AudioClip atackvoice;           // 突進攻撃ボイス
    [SerializeField]
    private AudioClip hissatsuvoice;           // 必殺

    // 小さい敵
    [SerializeField]
    private GameObject[] Boss04Enemy = new GameObject[5];
    [SerializeField]
    private float EnemySpeed_x;
    [SerializeField]
    private float EnemySpeed_y;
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
    /// Only boss04atack sets 2 and 3; both it and a finished dash set 1. State 3 has no branch in
    /// FixedUpdate, so the boss stands still and does not fire then.
    /// </summary>
    private int atack = 1;                       // 攻撃の状態  1無し　2突進　3必殺
    private bool left = false;              // 左に行ったかどうか
    Animator animator;                      // アニメーター

    [SerializeField]
    private GameObject tsurara;             // つらら素材

    // Start is called before the first frame update
    void Start()
    {
        transform.position = new Vector3(5.1f, 0f, 0f);
        stagedirector = GameObject.Find("StageDirector");

        // アニメーター
        animator = GetComponent<Animator>();

        // 画面の左下と右上の座標を取得
        screen_LeftBottom = Camera.main.ScreenToWorldPoint(Vector3.zero);
        screen_RightTop = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        // Ten HP per difficulty step; base 5 with enemymaxhp 2 gives 25.
        EnemyHp += GameDirector.enemymaxhp * 10;

        animator.SetBool("atack", false);
        animator.SetBool("hissatsu", false);

        // 突進攻撃
        StartCoroutine("boss04atack");

        // 雑魚出現
        StartCoroutine("boss04EnemyGenerator");
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if(atack == 1)
        {
            transform.Translate(0f, EnemySpeed_y * Time.deltaTime, 0f);

            // 画面の上下を見切れたら移動方向を反転
            if (transform.position.y > screen_RightTop.y - 2f)
            {
                EnemySpeed_y *= -1;
            }

            if (transform.position.y < screen_LeftBottom.y + 2.0f)
            {
                EnemySpeed_y *= -1;
            }

            // 一定間隔ごとに弾を発射
            e_shotTimer += Time.deltaTime;
            // Between volleys the early return ends the step; with e_shotInterval 0.5 a volley
            // leaves twice a second.
            if (e_shotTimer < e_shotInterval)
            {
                return;
            }
            e_shotTimer = 0;
            ShootNWay(0, e_shotAngleRange, e_shotSpeed, e_shotCount);
        }

        else if(atack == 2) // 通常突進する
        {
            transform.Translate(EnemySpeed_x * Time.deltaTime, 0f, 0f);
            
            // The turn happens only at the left edge, so a dash ends only if EnemySpeed_x is
            // negative; the two flips per dash restore its sign.
            if (left == false && transform.position.x < screen_LeftBottom.x + 2.5f)
            {
                EnemySpeed_x *= -1;
                left = true;
            }

            // Returning to 4 units inside the right edge ends the dash early and resumes patrol
            // until boss04atack's next step.
            if(left == true && transform.position.x > screen_RightTop.x - 4f)
            {
                EnemySpeed_x *= -1;
                animator.SetBool("atack", false);
                left = false;
                atack = 1;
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
            // Even spread from -range/2 to +range/2: count 4 and range 30 give -15, -5, 5 and 15
            // degrees.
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
            // The default count of 1 lands here and fires once at angleBase; zero or less fires
            // nothing.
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
                // Destroy is deferred to the frame's end, so further bullets this frame still
                // arrive; the prior-HP check keeps the kill from counting twice.
                stagedirector.GetComponent<StageDirector>().enemygekiha(EnemyScore);

                // 爆発SE
                GameDirector.instance.PlayOneShotSE(EnemyExplosionSE01);

                // 爆発のAnimationを出現 
                Instantiate(explosionPrefab, transform.position, Quaternion.identity);


                Destroy(gameObject);
                // Runs on the StageDirector, since this object's own coroutines end with it.
                stagedirector.GetComponent<StageDirector>().StartCoroutine("bossclear");
            }
        }
    }

    IEnumerator boss04atack()
{
        while (true)
        {
            yield return new WaitForSeconds(5);

            atack = 2;
            animator.SetBool("atack", true);
            GameDirector.instance.PlayOneShotSE(atackvoice);

            yield return new WaitForSeconds(5);

            // Sets 2 again even if the first dash has not returned yet; a dash still underway
            // keeps its direction and left flag.
            atack = 2;
            animator.SetBool("atack", true);
            GameDirector.instance.PlayOneShotSE(atackvoice);

            yield return new WaitForSeconds(5);

            atack = 3;
            animator.SetBool("hissatsu", true);
            GameDirector.instance.PlayOneShotSE(hissatsuvoice);

            // Started after atack is 3 so its while test passes; it stops by itself once the state
            // leaves 3.
            StartCoroutine("boss04_hissatsu");
            
            yield return new WaitForSeconds(5);

            atack = 1;
            animator.SetBool("hissatsu", false);
        }
        
    }

    // 必殺中のつらら
    IEnumerator boss04_hissatsu()
    {
        // Checked before each wait, so about ten icicles fall in the five seconds, and one more
        // can appear after the state has changed.
        while(atack == 3)
        {
            yield return new WaitForSeconds(0.5f);

            GameObject icicle = Instantiate(tsurara);

            // Int range excludes 7, so icicles start at whole-number x from -8 to 6.
            float random_range = Random.Range(-8, 7);
            icicle.transform.position = new Vector3(random_range, 4.5f, 0);
        }
    }

    // 小さい敵の生成
    IEnumerator boss04EnemyGenerator()
    {
        float random_time = 3.0f;

        while (true)
        {
            yield return new WaitForSeconds(random_time);

            // 敵キャラが入っているゲームオブジェクトを取得する
            // 配列 Enemies からランダムに選んで取得する
            int index = Random.Range(0, Boss04Enemy.Length);
            GameObject enemy = Boss04Enemy[index];
            enemy = Instantiate(enemy);


            // 画面の右上と右下のY座標範囲内
            float dy = Random.Range(-3.5f, 4f);

            // 上記の位置に敵を配置する
            enemy.transform.position = new Vector3(10, dy, 0);
            random_time = Random.Range(1.5f, 3.5f);
        }
    }
}
