/*
 * Drives the second boss, which only patrols vertically and never moves sideways. A coroutine
 * alternates seven seconds of a slow two-shot spread with three seconds of rapid three-shot bursts
 * by rewriting the shot fields and the flag that FixedUpdate reads; a second coroutine spawns
 * random minions at the right edge. On the emptying hit it awards score, spawns an explosion and
 * starts the StageDirector's boss-clear routine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss02Controller : MonoBehaviour
{
    GameObject stagedirector;     // StageDirectorオブジェクト

    [SerializeField]
    private int EnemyHp = 100;     // 敵のHP
    [SerializeField]
    private int EnemyScore = 200000; // 敵のスコア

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
    private GameObject[] Boss02Enemy = new GameObject[2];
    [SerializeField]
    private float EnemySpeed_y;
    Vector3 screen_LeftBottom;              // 画面の左下
    Vector3 screen_RightTop;                // 画面の右上

    // 攻撃
    public EnemyBullet01Controller e_shotPrefab; // 弾プレハブ
    /// <summary>
    /// Not serialized, so these start values hold; boss02atack restores the same numbers after each
    /// burst, so a change here must be matched there.
    /// </summary>
    private float e_shotSpeed = 0.2f;       // 弾の速度
    private float e_shotAngleRange = 30.0f;  // 弾をばら撒く角度範囲
    private int e_shotCount = 2;            // 一度に発射する弾数
    private float e_shotInterval = 1f;      // 弾発射の時間間隔
    private float e_shotTimer;              // 発射の計測用のタイマー

    /// <summary>
    /// True during the three-second burst; it stops the vertical patrol and lets the animator show
    /// the attack.
    /// </summary>
    private bool atack = false;             // 突進攻撃中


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
        // Adds ten HP per difficulty step: enemymaxhp 3 turns 100 into 130.
        EnemyHp += GameDirector.enemymaxhp * 10;

        
        // 突進攻撃
        StartCoroutine("boss02atack");

        // 雑魚出現
        StartCoroutine("boss02EnemyGenerator");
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
            if (e_shotTimer < e_shotInterval)
            {
                return;
            }
            e_shotTimer = 0;
            ShootNWay(0, e_shotAngleRange, e_shotSpeed, e_shotCount);
        }

        else if(atack == true) // 突進する
        {            
            // Fires with the same timer as the patrol branch, so only the shot fields set by
            // boss02atack differ; the boss stays still meanwhile.
            e_shotTimer += Time.deltaTime;
            if (e_shotTimer < e_shotInterval)
            {
                return;
            }
            e_shotTimer = 0;
            ShootNWay(0, e_shotAngleRange, e_shotSpeed, e_shotCount);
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
            // Normal volleys (count 2, range 30) go at -15 and +15 degrees; burst volleys (count
            // 3, range 10) go at -5, 0 and 5.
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
                // Destroy is deferred to the end of the frame, so later bullets this frame still
                // reach this method; the prior-HP check keeps score and clear from repeating.
                stagedirector.GetComponent<StageDirector>().enemygekiha(EnemyScore);

                // 爆発SE
                GameDirector.instance.PlayOneShotSE(EnemyExplosionSE01);

                // 爆発のAnimationを出現 
                Instantiate(explosionPrefab, transform.position, Quaternion.identity);


                Destroy(gameObject);
                // Started on the StageDirector so it outlives this boss's destroyed object and its
                // coroutines.
                stagedirector.GetComponent<StageDirector>().StartCoroutine("bossclear");
            }
        }
    }

    IEnumerator boss02atack()
    {
        while (true)
        {
            yield return new WaitForSeconds(7);

            animator.SetBool("atack", true);
            atack = true;

            // Burst settings: a 0.1-second interval fires a three-way volley about ten times a
            // second. The timer is not reset, so the first burst volley can come on the next step.
            e_shotSpeed = 0.3f;
            e_shotAngleRange = 10.0f;
            e_shotCount = 3;
            e_shotInterval = 0.1f;
            GameDirector.instance.PlayOneShotSE(atackvoice);

            yield return new WaitForSeconds(3);

            animator.SetBool("atack", false);
            atack = false;

            e_shotSpeed = 0.2f;
            e_shotAngleRange = 30.0f;
            e_shotCount = 2;
            e_shotInterval = 1f;
        }
    }

    // 小さい敵の生成
    IEnumerator boss02EnemyGenerator()
    {
        float random_time = 3.0f;

        while (true)
        {
            yield return new WaitForSeconds(random_time);

            // 敵キャラが入っているゲームオブジェクトを取得する
            // 配列 Enemies からランダムに選んで取得する
            int index = Random.Range(0, Boss02Enemy.Length);
            // The int Random.Range above excludes its upper bound, so every prefab in the array
            // can be chosen.
            GameObject enemy = Boss02Enemy[index];
            enemy = Instantiate(enemy);


            // 画面の右上と右下のY座標範囲内
            float dy = Random.Range(-3.5f, 3.5f);

            // 上記の位置に敵を配置する
            enemy.transform.position = new Vector3(10, dy, 0);
            // After the first 3 seconds, minions come every 2 to 5 seconds.
            random_time = Random.Range(2f, 5f);
        }
    }
}
