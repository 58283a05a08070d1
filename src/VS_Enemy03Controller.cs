/*
 * Controls an enemy ship that Start randomly gives one of two behaviors: a straight drift along
 * local x at a random speed, or a leftward slide with a sine wobble. FixedUpdate dispatches to
 * EnemyType01 or EnemyType02 each physics step, and both count e_shotTimer toward the same
 * ShootNWay fan shot. Player bullets lower EnemyHp one per hit, and the final hit plays a randomly
 * chosen explosion clip, spawns the explosion effect and credits EnemyScore to the shooting player
 * in GameDirector.
 */
using System;
using UnityEngine;

public class VS_Enemy03Controller : MonoBehaviour
{
    [SerializeField]
    private int EnemyHp = 5;                        // 敵の耐久力

    public GameObject explosionPrefab;              // 爆発のエフェクト

    /// <summary>
    /// On a kill one clip is drawn with Random.Range(0, Length), index 0 to Length - 1, so with 3
    /// clips each plays about a third of the time.
    /// </summary>
    [SerializeField]
    private AudioClip[] EnemyExplosionSE = new AudioClip[3];   // 爆発SE

    private AudioSource aud;                        // オーディオソース

    public AudioClip EnemyHitSE;                    // 敵が撃たれたときのSE

    [SerializeField]
    private int EnemyScore = 100;                   // プレイヤーが撃破したときのスコア

    [SerializeField]
    private float MinSpeed = -3;                    // 敵の最小速度

    [SerializeField]
    private float MaxSpeed = -5;                    // 敵の最大速度

    private float EnemySpeed;                       // 敵の速度

    /// <summary>
    /// Set only in Start: 1 runs EnemyType01's straight drift, 2 runs EnemyType02's wobble.
    /// </summary>
    private int EnemyType;                          // 敵のタイプ(1 = 直進タイプ、 2 = 移動タイプ)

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

    // ふらつき移動（EnemyType 02）用の座標管理
    private Vector3 pos;                            // 敵の座標

    // ふらつき移動の移動速度、スピン速度、振幅
    [SerializeField]
    private float moveSpeed = 5f;                   // 左右移動の速さ
    /// <summary>
    /// Angular rate fed to Mathf.Sin with Time.time, so 20 completes one up-and-down cycle in about
    /// 0.31 s (2π / 20).
    /// </summary>
    [SerializeField]
    private float frequency = 20f;                  // サインカーブ
    /// <summary>
    /// Peak offset along transform.up: 0.5 keeps the ship within 0.5 units of its base path.
    /// </summary>
    [SerializeField]
    private float magnitude = 0.5f;                 // 上下の振り幅

    // 反転（EnemyType 02）用の設定
    private Vector3 localScale;                     // 敵の大きさ

    // Start is called before the first frame update
    void Start()
    {
        //ゲームの開始時にAudioSourceを取得する
        aud = GetComponent<AudioSource>();

        // ふらつき移動の変数の設定
        pos = transform.position;

        // 反転移動の変数の設定
        localScale = transform.localScale;

        // 敵のタイプを１～２の範囲からランダムで決める
        int rand = UnityEngine.Random.Range(1, 3);

        // 敵の耐久力 = 現在の設定 + GameDirectorスクリプトに実装している敵の体力
        EnemyHp += GameDirector.enemymaxhp;

        // Integer Random.Range excludes its upper bound, so rand is 1 or 2 with equal odds; rand 1
        // gives the wobbling type 2 and rand 2 the straight type 1. Only the straight type draws
        // EnemySpeed, which stays 0 for type 2 since that path moves by moveSpeed.
        if (rand == 1)
        {
            // rand = 1が決まったら2に変更（値の変更は現在の処理内のみ）
            EnemyType = 2;
        }
        else
        {
            // 1以外(2)は1に設定
            EnemyType = 1;

            // 速度は少なくともMinSpeed、多くてもMaxSpeed
            EnemySpeed = UnityEngine.Random.Range(MinSpeed, MaxSpeed);
        }
    }

    // FixedUpdate is called at a fixed interval
    void FixedUpdate()
    {
        // The return after type 1 ends the step, so each physics step runs exactly one routine for
        // a set type.
        if (EnemyType == 1)
        {
            EnemyType01();
            return;
        }

        if (EnemyType == 2)
        {
            EnemyType02();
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
                int num = UnityEngine.Random.Range(0, EnemyExplosionSE.Length);
                GameDirector.instance.PlayOneShotSE(EnemyExplosionSE[num]);                            // 爆発SEを鳴らす

                Instantiate(explosionPrefab, this.transform.position, Quaternion.identity);   // 敵が撃破されたらPrefabに登録された爆発のエフェクトを出現させる

                // EnemyScore goes to whichever player's bullet brought EnemyHp to exactly 0.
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
                int num = UnityEngine.Random.Range(0, EnemyExplosionSE.Length);
                GameDirector.instance.PlayOneShotSE(EnemyExplosionSE[num]);                            // 爆発SEを鳴らす

                Instantiate(explosionPrefab, this.transform.position, Quaternion.identity);   // 敵が撃破されたらPrefabに登録された爆発のエフェクトを出現させる

                GameDirector.p2_score = GameDirector.p2_score + EnemyScore;                                         // ２Pに加算させるスコアの設定

                Destroy(gameObject);                    // 敵が撃破されたら敵のゲームオブジェクトを消滅させる
            }
        }
    }

    /// <summary>
    /// Straight drift at the fixed EnemySpeed along local x, then a volley once e_shotTimer reaches
    /// e_shotInterval; resetting to 0 drops any overshoot.
    /// </summary>
    private void EnemyType01()
    {
        transform.Translate(EnemySpeed * Time.deltaTime, 0, 0);
        e_shotTimer += Time.deltaTime;
        if (e_shotTimer < e_shotInterval)
        {
            return;
        }
        e_shotTimer = 0;
        // N-Way弾
        ShootNWay(0, e_shotAngleRange, e_shotSpeed, e_shotCount);
    }
    /// <summary>
    /// pos is a base point that slides left along transform.right at moveSpeed units per second;
    /// the sine offset is added only when writing transform.position, so it never builds up in pos
    /// and the ship oscillates around a straight line.
    /// </summary>
    private void EnemyType02()
    {
        // 左移動とサインカーブを合成して移動
        pos -= transform.right * Time.deltaTime * moveSpeed;
        // The phase comes from Time.time, not the ship's own age, so ships of this type with equal
        // frequency rise and fall in step.
        transform.position = pos + transform.up * Mathf.Sin(Time.time * frequency) * magnitude;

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
                // i / (count - 1) runs 0 to 1, centering the fan on angleBase and needing count
                // above 1 to avoid dividing by 0: count 5 with range 60 gives -30, -15, 0, 15 and
                // 30.
                var angle = angleBase + angleRange * (((float)i / (count - 1)) - 0.5f);
                var shot = Instantiate(e_shotPrefab, pos, rot);
                shot.Init(angle, speed);
            }
            return;     // 以降の処理が行われないようにreturnを記入
        }

        // どんな値であれ、countが1の場合この処理が呼ばれる
        if (count == 1)
        {
            // Exactly one bullet fires along angleBase; count 0 or below fires nothing.
            var shot = Instantiate(e_shotPrefab, pos, rot);
            shot.Init(angleBase, speed);
        }
    }

    private void OnBecameInvisible()
    {
        // Destroys the ship once no camera renders it, clearing ships that leave the screen.
        Destroy(gameObject);    // カメラに映らなくなったら破棄される
    }
}
