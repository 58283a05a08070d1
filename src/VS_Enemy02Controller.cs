/*
 * Moves one enemy ship along its local x axis at a speed drawn once in Start, fires fans of
 * bullets on a fixed timer, and loses one point of EnemyHp for each player bullet it touches.
 * Start must run first, since it fills EnemySpeed and adds the shared GameDirector.enemymaxhp to
 * EnemyHp. Each FixedUpdate moves the ship and advances e_shotTimer toward ShootNWay, while
 * OnTriggerEnter2D adds EnemyScore to GameDirector.p1_score or p2_score according to the tag of
 * the bullet that lands the final hit.
 */
using System;
using UnityEngine;

public class VS_Enemy02Controller : MonoBehaviour
{
    [SerializeField]
    private int EnemyHp = 5;                        // 敵の耐久力（targetが5）

    public GameObject explosionPrefab;              // 爆発のエフェクト

    public AudioClip EnemyExplosionSE01;            // 爆発のSE：EnemyExplosionSE01

    private AudioSource aud;                        // オーディオソース

    public AudioClip EnemyHitSE;                    // 敵が撃たれたSE：EnemyHitSE

    [SerializeField]
    private int EnemyScore = 300;                   // プレイヤーが撃破したときのスコア

    /// <summary>
    /// Both bounds are negative, so the drawn speed always points toward negative local x;
    /// Random.Range returns a value between -1 and -3 even with the larger magnitude second.
    /// </summary>
    [SerializeField]
    private float MinSpeed = -1;                    // 敵の最小速度

    [SerializeField]
    private float MaxSpeed = -3;                    // 敵の最大速度

    private float EnemySpeed;                       // 敵の速度

    public EnemyBullet01Controller e_shotPrefab;    // 弾を発射するプレハブ

    [SerializeField]
    private float e_shotSpeed = 0.2f;               // 弾の速度
    /// <summary>
    /// Bullets per volley: 2 or more spread a fan, 1 fires a single shot along angle 0, and 0 or
    /// less fires nothing.
    /// </summary>
    [SerializeField]
    private int e_shotCount = 1;                    // 弾の発射数
    [SerializeField]
    private float e_shotAngleRange;                 // 弾の発射角度の範囲
    [SerializeField]
    private float e_shotInterval = 0.5f;            // 弾の発射間隔
    [SerializeField]
    private float e_shotTimer;                      // 弾の発射間隔管理

    // Start is called before the first frame update
    void Start()
    {
        // Start caches the AudioSource used for hit sounds, then raises EnemyHp by
        // GameDirector.enemymaxhp, so the base 5 plus an extra 2 takes 7 hits.
        aud = GetComponent<AudioSource>();

        // 敵の耐久力 = 現在の設定 + GameDirectorスクリプトに実装している敵の体力
        EnemyHp += GameDirector.enemymaxhp;

        // 速度は少なくともMinSpeed、多くてもMaxSpeed
        EnemySpeed = UnityEngine.Random.Range(MinSpeed, MaxSpeed);
    }

    private void FixedUpdate()
    {
        // Inside FixedUpdate Time.deltaTime returns the fixed step, so EnemySpeed is in units per
        // second whatever the frame rate.
        transform.Translate(EnemySpeed * Time.deltaTime, 0, 0);
        e_shotTimer += Time.deltaTime;
        if (e_shotTimer < e_shotInterval)
        {
            return;
        }
        // Resetting to 0 drops any overshoot past the interval; with the 0.5 s default and a 0.02
        // s step a volley fires about every 25 steps.
        e_shotTimer = 0;
        // N-Way弾
        ShootNWay(0, e_shotAngleRange, e_shotSpeed, e_shotCount);
    }

    // N Wayに弾を発射する処理
    // 角度自体は0度に進む弾の角度を指定してください
    private void ShootNWay(float angleBase, float angleRange, float speed, int count)
    {
        // 弾発射の基準となる位置と回転を調整
        Vector3 pos = transform.localPosition;
        Quaternion rot = transform.localRotation;


        if (1 < count)  // N-Way弾計算で分母が0にならないように回避するための処理
        {
            // 弾の角度を(発射する弾の本数 - 1)で、発射する角度の間隔を等分して弾を発射していく
            for (var i = 0; i < count; ++i)
            {
                // i / (count - 1) runs from 0 to 1, so angles span angleBase - angleRange/2 to
                // angleBase + angleRange/2: count 3 with range 30 gives -15, 0 and 15.
                var angle = angleBase + angleRange * (((float)i / (count - 1)) - 0.5f);
                var shot = Instantiate(e_shotPrefab, pos, rot);
                shot.Init(angle, speed);
            }
            return;     // 以降の処理が行われないようにreturnを記入
        }

        // どんな値であれ、countが1の場合この処理が呼ばれる
        if (count == 1)
        {
            // A count of exactly 1 fires along angleBase; zero or negative counts match neither
            // branch.
            var shot = Instantiate(e_shotPrefab, pos, rot);
            shot.Init(angleBase, speed);
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "p1_bullet")       // 他オブジェクトのタグがp1_bulletだったら
        {
            aud.PlayOneShot(EnemyHitSE);                // 敵が撃たれたときに効果音を鳴らす

            EnemyHp -= 1;                               // 敵の耐久力を減らす

            Destroy(other.gameObject);                  // 衝突した弾を消させる

            if (EnemyHp == 0)                           // 敵の耐久力が０になったら
            {
                GameDirector.instance.PlayOneShotSE(EnemyExplosionSE01);                            // 爆発SEを鳴らす

                Instantiate(explosionPrefab, this.transform.position, Quaternion.identity);   // 敵が撃破されたらPrefabに登録された爆発のエフェクトを出現させる

                // Only the player whose bullet lands the hit that brings EnemyHp to exactly 0 gets
                // EnemyScore.
                GameDirector.p1_score = GameDirector.p1_score + EnemyScore;                                         // １Pに加算させるスコアの設定

                Destroy(gameObject);                    // 敵が撃破されたら敵のゲームオブジェクトを消滅させる
            }

            return;     // 以降の処理が行われないようにreturnを記入
        }

        if (other.gameObject.tag == "p2_bullet")        // 他オブジェクトのタグがp2_bulletだったら
        {
            aud.PlayOneShot(EnemyHitSE);                // 敵が撃たれたときに効果音を鳴らす

            EnemyHp -= 1;                               // 敵の耐久力を減らす

            Destroy(other.gameObject);                  // 衝突した弾を消させる

            if (EnemyHp == 0)                           // 敵の耐久力が０になったら
            {
                GameDirector.instance.PlayOneShotSE(EnemyExplosionSE01);                            // 爆発SEを鳴らす

                Instantiate(explosionPrefab, this.transform.position, Quaternion.identity);   // 敵が撃破されたらPrefabに登録された爆発のエフェクトを出現させる

                GameDirector.p2_score = GameDirector.p2_score + EnemyScore;                                         // ２Pに加算させるスコアの設定

                Destroy(gameObject);                    // 敵が撃破されたら敵のゲームオブジェクトを消滅させる
            }
        }
    }

    // 敵戦闘機の削除処理
    private void OnBecameInvisible()
    {
        // Runs once no camera renders the ship, removing it after it leaves the screen.
        Destroy(gameObject);    // カメラに映らなくなったら破棄される
    }
}
