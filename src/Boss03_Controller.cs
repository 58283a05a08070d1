/*
 * Drives the third boss through four independent coroutines that share one attack flag. In each
 * ten-second cycle, seven calm and three attacking, boss03atack raises the flag; while it is set
 * FixedUpdate halts the vertical patrol and boss03shot swaps its single bullet every 1.5 seconds
 * for special projectiles placed at y -10 every 0.5 seconds. Separate loops spawn random minions
 * at the right edge and drop apples from the top. The emptying hit awards score, explodes and
 * starts the StageDirector's boss-clear routine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss03_Controller : MonoBehaviour
{
    GameObject stagedirector;     // StageDirectorオブジェクト

    [SerializeField]
    private int EnemyHp = 200;     // 敵のHP
    [SerializeField]
    private int EnemyScore = 300000; // 敵のスコア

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
    private GameObject[] Boss03Enemy = new GameObject[5];
    [SerializeField]
    private float EnemySpeed_y;
    Vector3 screen_LeftBottom;              // 画面の左下
    Vector3 screen_RightTop;                // 画面の右上

    // 攻撃
    [SerializeField]
    private GameObject boss3_bullet;
    [SerializeField]
    private GameObject boss3_hissatsu;

    // ゴール爆弾
    [SerializeField]
    private GameObject apple;
    [SerializeField]
    private AudioClip applese;

    private bool atack = false;              // 攻撃中か

    Animator animator;                      // アニメーター

    private void Start()
    {
        transform.position = new Vector3(5.7f, 0f, 0f);

        stagedirector = GameObject.Find("StageDirector");

        // アニメーター
        animator = GetComponent<Animator>();

        // 画面の左下と右上の座標を取得
        screen_LeftBottom = Camera.main.ScreenToWorldPoint(Vector3.zero);
        screen_RightTop = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        // Ten HP per difficulty step on top of the base; base 200 with enemymaxhp 1 gives 210.
        EnemyHp += GameDirector.enemymaxhp * 10;

        // 突進
        StartCoroutine("boss03atack");

        // 爆弾
        StartCoroutine("boss03shot");

        // 雑魚出現
        StartCoroutine("boss03EnemyGenerator");

        // ゴール爆弾
        StartCoroutine("boss3_apple");
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // No horizontal movement exists here; during an attack the boss simply holds still.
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
                // Destroy waits for the end of the frame, so extra bullets this frame still
                // trigger; the prior-HP check keeps the score from being added twice.
                stagedirector.GetComponent<StageDirector>().enemygekiha(EnemyScore);

                // 爆発SE
                GameDirector.instance.PlayOneShotSE(EnemyExplosionSE01);

                // 爆発のAnimationを出現 
                Instantiate(explosionPrefab, transform.position, Quaternion.identity);


                Destroy(gameObject);
                // Run on the StageDirector because this object's coroutines stop once it is
                // destroyed.
                stagedirector.GetComponent<StageDirector>().StartCoroutine("bossclear");
            }
        }
    }

    // 突進攻撃
    IEnumerator boss03atack()
    {
        while (true)
        {
            yield return new WaitForSeconds(7);

            animator.SetBool("atack", true);
            atack = true;

            GameDirector.instance.PlayOneShotSE(atackvoice);

            yield return new WaitForSeconds(3);

            animator.SetBool("atack", false);

            // 突進後の位置を修正
            float _y = transform.position.y;
            // Only x goes back to 5.7, the start column, while the current height is kept, so any
            // sideways shift during the attack is undone.
            transform.position = new Vector3(5.7f, _y, 0f);
            
            atack = false;
        }
    }

    // 小さい敵の生成
    IEnumerator boss03EnemyGenerator()
    {
        float random_time = 3.0f;

        while (true)
        {
            yield return new WaitForSeconds(random_time);

            // 敵キャラが入っているゲームオブジェクトを取得する
            // 配列 Enemies からランダムに選んで取得する
            int index = Random.Range(0, Boss03Enemy.Length);
            GameObject enemy = Boss03Enemy[index];
            enemy = Instantiate(enemy);


            // 画面の右上と右下のY座標範囲内
            float dy = Random.Range(-3.5f, 4.0f);

            // 上記の位置に敵を配置する
            enemy.transform.position = new Vector3(10, dy, 0);
            random_time = Random.Range(1.5f, 3.5f);
        }
    }

    // 攻撃
    IEnumerator boss03shot()
    {
        // The flag is read once per pass, so a switch can lag by up to one wait: 1.5 seconds
        // entering an attack, 0.5 seconds leaving it, when one more special still spawns.
        while (true)
        {
            // 通常攻撃
            if (atack == false)
            {
                // 発射
                GameObject bullet = Instantiate(boss3_bullet, transform.position, Quaternion.identity);
                bullet.transform.Translate(0f, 0f, 0f);
                yield return new WaitForSeconds(1.5f);
            }

            else if (atack == true) // 必殺
            {  
                // 発射
                yield return new WaitForSeconds(0.5f);

                GameObject hissatsu = Instantiate(boss3_hissatsu);

                // Int Random.Range excludes 7, so x is a whole number from -8 to 6, placed at y
                // -10.
                float random_range = Random.Range(-8, 7);
                hissatsu.transform.position = new Vector3(random_range, -10f, 0);
            }
        }
    }

    IEnumerator boss3_apple()
    {
        // The first apple drops after 5 seconds; after that the int range gives 3 to 6 seconds
        // between drops.
        int time = 5;
        
        while (true)
        {
            yield return new WaitForSeconds(time);

            time = Random.Range(3, 7);
            GameObject item = Instantiate(apple);
            // Whole-number x from -8 to 6 at height 4.5, with a sound cue on each drop.
            float appler = Random.Range(-8, 7);
            item.transform.position = new Vector3(appler, 4.5f, 0);
            GameDirector.instance.PlayOneShotSE(applese);
        }
    }
}
