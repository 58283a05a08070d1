/*
 * Moves an enemy ship diagonally with random leftward and vertical speeds, reversing the vertical
 * direction near the top and bottom of the screen, and fires fan volleys on a timer. Start caches
 * the screen corners in world space and draws both speeds, which FixedUpdate then uses each
 * physics step for movement, edge checks and the e_shotTimer count toward ShootNWay. Player
 * bullets lower EnemyHp one per hit, and the last hit plays the explosion, spawns its effect and
 * credits EnemyScore to the shooter in GameDirector.
 */
using System;
using UnityEngine;

public class VS_Enemy04Controller : MonoBehaviour
{
    [SerializeField]
    private int EnemyHp = 5;                        // 敵の耐久力

    public GameObject explosionPrefab;              // 爆発のエフェクト

    public AudioClip EnemyExplosionSE01;            // 爆発のSE：EnemyExplosionSE01

    private AudioSource aud;                        // オーディオソース

    public AudioClip EnemyHitSE;                    // 敵が撃たれたときのSE：EnemyHitSE

    [SerializeField]
    private int EnemyScore = 100;                   // プレイヤーが撃破したときのスコア

    /// <summary>
    /// Both x bounds are negative, so Random.Range gives a speed between 3 and 5 units per second
    /// toward negative local x.
    /// </summary>
    [SerializeField]
    private float x_MinSpeed = -3;                  // 敵のx軸最小速度

    [SerializeField]
    private float x_MaxSpeed = -5;                  // 敵のx軸最大速度

    /// <summary>
    /// The y bounds are also negative, so every ship starts moving down; the edge checks in
    /// FixedUpdate flip the sign later.
    /// </summary>
    [SerializeField]
    private float y_MinSpeed = -3;                  // 敵のy軸最小速度

    [SerializeField]
    private float y_MaxSpeed = -5;                  // 敵のy軸最大速度

    private float EnemySpeed_x;                     // 敵の速度(横)
    /// <summary>
    /// Its sign is flipped by the top and bottom checks, while EnemySpeed_x never changes after
    /// Start.
    /// </summary>
    private float EnemySpeed_y;                     // 敵の速度(縦)

    private Vector3 pos;                            // 敵の座標
    private Vector3 localScale;                     // 敵の大きさ
    /// <summary>
    /// Both corners are computed once in Start from Camera.main, so the bounce limits stay fixed
    /// even if the camera or screen size changes later.
    /// </summary>
    private Vector3 screen_LeftBottom;              // スクリーン左下
    private Vector3 screen_RightTop;                // スクリーン右上

    public EnemyBullet01Controller e_shotPrefab;    // 弾を発射するプレハブ

    [SerializeField]
    private float e_shotSpeed = 0.2f;               // 弾の速度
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
        //ゲームの開始時にAudioSourceを取得する
        aud = GetComponent<AudioSource>();

        // 座標
        pos = transform.position;

        // 反転移動の変数の設定
        localScale = transform.localScale;

        screen_LeftBottom = Camera.main.ScreenToWorldPoint(Vector3.zero);                                                   // スクリーン左下
        screen_RightTop = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));                      // スクリーン右上

        EnemySpeed_x = UnityEngine.Random.Range(x_MinSpeed, x_MaxSpeed);
        EnemySpeed_y = UnityEngine.Random.Range(y_MinSpeed, y_MaxSpeed);
    }

    void FixedUpdate()
    {
        // Translate works in local space, and Time.deltaTime is the fixed step here, so speeds are
        // in units per second.
        transform.Translate(EnemySpeed_x * Time.deltaTime, EnemySpeed_y * Time.deltaTime, 0);    // 移動処理

        // The 1-unit margin keeps the ship inside the screen: if the top edge maps to y = 5 and
        // the bottom to y = -5, the vertical speed reverses once the ship passes y = 4 or y = -4.
        if (transform.position.y > screen_RightTop.y - 1)  // 上との当たり判定
        {
            EnemySpeed_y *= -1;
        }
        if (transform.position.y < screen_LeftBottom.y + 1)  // 下との当たり判定
        {
            EnemySpeed_y *= -1;
        }
        // Resetting the timer to 0 after a volley drops any overshoot past e_shotInterval.
        e_shotTimer += Time.deltaTime;
        if (e_shotTimer < e_shotInterval)
        {
            return;
        }
        e_shotTimer = 0;
        // N-Way弾
        ShootNWay(0, e_shotAngleRange, e_shotSpeed, e_shotCount);
    }

    // N Wayに弾を発射する処理
    // 角度自体は0度に進む弾の角度を指定してください
    private void ShootNWay(float angleBase, float angleRange, float speed, int count)
    {
        // 弾発射の基準となる位置と回転を調整
        var pos = transform.localPosition;
        var rot = transform.localRotation;


        if (1 < count)  // N-Way弾計算で分母が0にならないように回避するための処理
        {
            // 弾の角度を(発射する弾の本数 - 1)で、発射する角度の間隔を等分して弾を発射していく
            for (var i = 0; i < count; ++i)
            {
                // Angles run from angleBase - angleRange/2 to angleBase + angleRange/2, with count
                // - 1 as divisor: count 2 with range 20 gives -10 and 10.
                var angle = angleBase + angleRange * (((float)i / (count - 1)) - 0.5f);
                var shot = Instantiate(e_shotPrefab, pos, rot);
                shot.Init(angle, speed);
            }
            return;     // 以降の処理が行われないようにreturnを記入
        }

        // どんな値であれ、countが1の場合この処理が呼ばれる
        if (count == 1)
        {
            // One bullet along angleBase; a count of 0 or less fires nothing.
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

            // The kill runs on the hit that brings EnemyHp to exactly 0.
            if (EnemyHp == 0)                           // 敵の耐久力が０になったら
            {
                GameDirector.instance.PlayOneShotSE(EnemyExplosionSE01);                            // 爆発SEを鳴らす

                Instantiate(explosionPrefab, this.transform.position, Quaternion.identity);   // 敵が撃破されたらPrefabに登録された爆発のエフェクトを出現させる

                GameDirector.p1_score = GameDirector.p1_score + EnemyScore;                                         // １Pに加算させるスコアの設定

                Destroy(gameObject);                        // 敵が撃破されたら敵のゲームオブジェクトを消滅させる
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

                Destroy(gameObject);                        // 敵が撃破されたら敵のゲームオブジェクトを消滅させる
            }
        }
    }

    // 敵戦闘機の削除処理
    private void OnBecameInvisible()
    {
        // Removes the ship once no camera renders it.
        Destroy(gameObject);    // カメラに映らなくなったら破棄される
    }
}
