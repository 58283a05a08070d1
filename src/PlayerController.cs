/*
 * Drives the player sprite on each physics step: it toggles between small and normal size, starts
 * the dodge and the bomb, moves by the input axes within the play area, and fires shots on a timer
 * through ShootNWay. The shot pattern lives in the five p1_shot fields. Start, p1_BulletTypeChange
 * and BombShot overwrite those fields, and the azuma flag makes p1_BulletTypeChange leave the bomb
 * pattern alone until BombShot ends. Collisions either cost a life or apply a pickup, working
 * through static GameDirector fields and calls on the StageDirector object.
 */
using UnityEngine;
using System.Collections;

public class PlayerController : MonoBehaviour
{
    //爆発エフェクト
    public GameObject explosionPrefab;

    [SerializeField] AudioClip ItemGet01; //パワーアップアイテムゲット音
    [SerializeField] AudioClip ItemGet02; //サブアイテムゲット音

    [SerializeField] AudioClip damage; //被弾音
    [SerializeField] AudioClip smallchange; //small化音
    [SerializeField] AudioClip bigchange; //big化音
    [SerializeField] AudioClip p_explosion;//ゲームオーバー音
    [SerializeField] AudioClip speedupitemget;//スピードアップ聴破と
    [SerializeField] AudioClip arema01;//AREMA
    [SerializeField] AudioClip arema02;//AREMA
    [SerializeField] AudioClip azumamixer;//AZUMAミキサー音
    [SerializeField] AudioClip itemget01_voice;//アイテムゲタ音声(ステータスアップ)
    [SerializeField] AudioClip itemget06_voice;//アイテムゲタ音声(1UP)
    [SerializeField] AudioClip escapevoice;//アリーマ音声
    [SerializeField] AudioClip lifeup;//1UP音

    SpriteRenderer sr; //プレイヤーキャラ
    GameObject stagedirector;    //ステージディレクター
    Animator animator;

    // --- p1 ---
    //プレイヤーキャラ弾発射
    public BulletController p1_shotPrefab;
    /// <summary>
    /// Apart from the timer, these are written only by Start, p1_BulletTypeChange and BombShot;
    /// FixedUpdate and ShootNWay read them.
    /// </summary>
    float p1_shotSpeed; //ショットの発射速度
    float p1_shotAngleRange;   //ショットの角度幅（0：通常弾）
    float p1_shotTimer; //タイマー
    int p1_shotCount; //発射数
    float p1_shotInterval; //弾の発射間隔
                                   //AZUMA用変数
    bool azuma;
    // How many of the hit, bomb and dodge invincibilities are running; the last one to end clears it.
    int invincibleCount;

    // Use this for initialization
    void Start() //初期化処理
    {
        p1_shotSpeed = 0.35f; //ショットの発射速度
        p1_shotAngleRange = 0f;   //ショットの角度幅（0：通常弾）
        p1_shotTimer = 0f; //タイマー初期化
        p1_shotCount = 1; //発射数
        p1_shotInterval = 0.25f; //弾の発射間隔
        azuma = false;

        animator = this.GetComponent<Animator>();
        animator.SetBool("escape", false);

        this.sr = this.GetComponent<SpriteRenderer>(); //プレイヤーの描画
        // Looked up once here for the item branches. The game-over branch finds StageDirector by
        // name again.
        this.stagedirector = GameObject.Find("StageDirector"); //ステージディレクター
    }

    void FixedUpdate() //プレイヤー操作
    {
        //ゲームオーバー時の動作制御です
        if (GameDirector.gameoverflag)
        {
            // After game over, no input, movement or firing is handled, so the size, escape and
            // bomb states stay as they were.
            return;
        }

        // --- Small化の制御 ---
        if (Input.GetButtonDown("1P_Small")) // 1P_Small (Z)入力を受け取ったら、P1をSmallにする
        {
            transform.localScale = new Vector3(0.4f, 0.4f, 1f);
            GameDirector.instance.PlayOneShotSE(smallchange); //small化音
            GameDirector.p1_small = true;//small時のビーバー当たり判定判定変化用
        }
        else if (Input.GetButton("1P_Small") && !GameDirector.p1_small)
        {
            // This branch and the last one bring the scale back in line with GameDirector.p1_small
            // when the button is held or released but no press or release event was read in this
            // step.
            transform.localScale = new Vector3(0.4f, 0.4f, 1f);
            GameDirector.instance.PlayOneShotSE(smallchange); //small化音
            GameDirector.p1_small = true;//small時のビーバー当たり判定判定変化用
        }
        else if (Input.GetButtonUp("1P_Small"))
        {
            // Release always restores the 0.7 scale, which is the normal size.
            transform.localScale = new Vector3(0.7f, 0.7f, 1f);
            GameDirector.instance.PlayOneShotSE(bigchange); //big化音
            GameDirector.p1_small = false;//small時のビーバー当たり判定判定変化用
        }
        else if (!Input.GetButton("1P_Small") && GameDirector.p1_small)
        {
            transform.localScale = new Vector3(0.7f, 0.7f, 1f);
            GameDirector.instance.PlayOneShotSE(bigchange); //big化音
            GameDirector.p1_small = false;//small時のビーバー当たり判定判定変化用
        }

        //ここから 【アリーマ機能】
        if (Input.GetButton("1P_Escape") && !GameDirector.p1_escape)
        {
            // p1_Escape sets GameDirector.p1_escape at once, so a held button starts one coroutine
            // rather than one per step. A new dodge can start only after the 2.3 s cycle clears
            // the flag.
            StartCoroutine("p1_Escape");
        }


        //ここまで 【アリーマ機能】

        // --- bomb発射の制御 ---
        if (Input.GetButton("1P_Action") && GameDirector.p1_bomb && !GameDirector.p1_small)//かじり木ボムの発動
        {
            // BombShot clears GameDirector.p1_bomb on its first line, so a held button cannot
            // start a second bomb. Small mode blocks the bomb.
            StartCoroutine("BombShot");
        }

        // --- P1 移動制御 ---
        float x = Input.GetAxis("1P_X");
        // Movement is the axis value times GameDirector.p1_speed per physics step, with no time
        // scaling. For example, full right with p1_speed 0.1 moves 0.1 units each step.
        float y = Input.GetAxis("1P_Y");

        //方向ボタンが押されていない場合は、プレイヤーは移動しない
        Vector3 velocity = new Vector3(x, y) * GameDirector.p1_speed;

        //移動ベクトルを localPositionに反映
        transform.localPosition += velocity;

        // 画面外に出た時修正する処理
        transform.localPosition = Utils.ClampPosition(transform.localPosition); //移動限度用のクランプ処理呼び出し

        // --- p1弾発射制御 ---

        // タイマーを更新
        this.p1_shotTimer += Time.deltaTime;

        // smallモードの場合は射撃しない
        if (GameDirector.p1_small)
        { //GameDirectorクラス内のp1スモール状態だった場合の分岐
            // The timer keeps growing while small, so after returning to normal size the first
            // shot can fire on the very next step.
            return;
        }

        //p1ショット発射間隔が、一定時間達していなければ、処理を中断する
        if (this.p1_shotTimer < p1_shotInterval)
        {
            // With a 0.25 interval and 0.02 s steps, the timer passes 0.25 on the 13th step, so
            // shots go out about every 0.26 s. The bomb's 0.1 interval gives roughly one shot
            // every 5 to 6 steps.
            return;
        }

        //発射したら弾発射間隔時間を初期化する
        p1_shotTimer = 0f;
        // Resetting to zero instead of subtracting the interval drops any overshoot, so the real
        // period rounds up to whole steps.
        ShootNWay(0f, p1_shotAngleRange, p1_shotSpeed, p1_shotCount);
    }


    // N発のショットを撃つ
    void ShootNWay(float angleBase, float angleRange, float speed, int count)
    {
        // Every bullet starts at the player's local position and rotation and gets its own angle
        // and speed through Init.
        Vector3 localPosi = this.transform.localPosition;
        Quaternion localRot = this.transform.localRotation;

        // A count of one is handled separately because the spread formula divides by count - 1. A
        // count of zero or less fires nothing.
        if (1 < count)
        {
            for (int i = 0; i < count; ++i)
            {
                // Spreads angles evenly from angleBase - range/2 to angleBase + range/2. With
                // count 3 and range 20 this gives -10, 0 and +10. With the bomb's 36 and 360 it
                // runs from -180 to +180 in steps of 360/35, about 10.3 degrees.
                float angle = angleBase + angleRange * ((float)i / (count - 1) - 0.5f);
                BulletController shot = Instantiate(this.p1_shotPrefab, localPosi, localRot);
                shot.Init(angle, speed);
            }
        }
        else if (count == 1)
        {
            BulletController shot = Instantiate(this.p1_shotPrefab, localPosi, localRot);
            shot.Init(angleBase, speed);
        }
    }

    //衝突判定 OnTriggerEnter2Dのイベント引数otherがヒットした物体の情報
    void OnTriggerEnter2D(Collider2D other)
    {
        // Touching the boss costs a life just like enemies and enemy bullets, but only enemy and
        // enemybullet objects are destroyed below.
        if (other.gameObject.tag == "enemy" || other.gameObject.tag == "enemybullet" || other.gameObject.tag == "boss") //敵に当たった場合
        {
            if (!GameDirector.p1_invincible && !GameDirector.gameoverflag) //p1無敵状態ではない場合　＆　ゲームオーバーフラグがｆａｌｓｅの時
            {
                // The life is lowered before the check, so a hit taken at 1 life goes straight to
                // game over.
                GameDirector.p1_life--; //p1体力減らす
                if (GameDirector.p1_life > 0)
                {
                    GameDirector.instance.PlayOneShotSE(arema01); //ヤジ置場
                    GameDirector.instance.PlayOneShotSE(damage); //ダメージ音
                    GameDirector.p1_invincible = true; //無敵状態へ変更
                    // Hits are ignored while invincible, so hit coroutines never overlap each
                    // other. They can overlap a bomb or a dodge.
                    StartCoroutine("PlayerInvincible"); //無敵時間計算開始
                }
                else if (GameDirector.p1_life <= 0)
                {
                    GameDirector.instance.PlayOneShotSE(arema02); //ヤジ置場
                    sr.color = new Color(1f, 1f, 1f, 0.5f); //プレイヤーキャラを半透明にする　Color(赤＋、緑＋、青＋、透明度)
                    GameDirector.instance.PlayOneShotSE(p_explosion); //錠銃攻撃を受けたときの音
                    Instantiate(explosionPrefab, transform.position, Quaternion.identity);//爆発エフェクト
                    GameDirector.gameoverflag = true; //ゲームオーバーフラグを起動させる
                    // StageDirector is found by object name and its gameover coroutine is started
                    // by string, so renaming either one breaks game over without a compile error.
                    GameObject.Find("StageDirector").GetComponent<StageDirector>().StartCoroutine("gameover"); //ゲームオーバー処理呼び出し
                }
                if (other.gameObject.tag == "enemy" || other.gameObject.tag == "enemybullet") //ダメージ受けたら敵破壊
                {
                    Destroy(other.gameObject);//被弾したら衝突先の敵キャラは消滅させる。
                }
            }
        }
        else if (other.gameObject.tag == "item") //パワーアップアイテムに触れた場合
        {
            if (GameDirector.gameoverflag)
            {
                return;
            }
            else
            {

                GameDirector.instance.PlayOneShotSE(ItemGet01); //パワーアップアイテムゲット時の音
                GameDirector.instance.PlayOneShotSE(itemget01_voice); //アイテム取得音声 
                // The flag is set before p1_BulletTypeChange so that call picks the three-way
                // pattern. During a bomb the call changes nothing, and BombShot applies the
                // pattern when the bomb ends.
                GameDirector.p1_powerup = true;//パワーアップ状態にする
                stagedirector.GetComponent<StageDirector>().p1_powerupGauge(1);//P1スピードアップゲージ増加
                p1_BulletTypeChange();
                Destroy(other.gameObject);
            }
        }
        else if (other.gameObject.tag == "subshotitem") //サブアイテムに触れた場合
        {
            if (GameDirector.gameoverflag)
            {
                return;
            }
            else
            {
                GameDirector.instance.PlayOneShotSE(ItemGet02); //サブアイテムゲット時の音
                GameDirector.p1_subshot++;//サブショット増加                   
                stagedirector.GetComponent<StageDirector>().SubshotGenerator(); //サブショット出現処理呼び出し
                Destroy(other.gameObject);
            }
        }
        else if (other.gameObject.tag == "bombitem") //かじり木ボムアイテムに触れた場合
        {
            if (GameDirector.gameoverflag)
            {
                return;
            }
            else
            {
                // This pickup only feeds the gauge. GameDirector.p1_bomb, which FixedUpdate
                // checks, is not set here.
                stagedirector.GetComponent<StageDirector>().bombGauge(1);//P1かじり木ボムアイテムゲージ増加
                Destroy(other.gameObject);
            }
        }
        else if (other.gameObject.tag == "1upitem")
        {
            if (GameDirector.gameoverflag)
            {
                return;
            }
            else
            {
                GameDirector.instance.PlayOneShotSE(lifeup); //1UPアイテムゲット時の音
                GameDirector.instance.PlayOneShotSE(itemget06_voice); //アイテム取得音声 
                GameDirector.p1_life++;//ビーバーのをライフを増やします
                Destroy(other.gameObject);
            }
        }
    }

    //無敵時間計算用コルーチン
    IEnumerator PlayerInvincible()
    {
        // Example with a dodge in the middle: a hit at 0 s makes the count 1, a dodge at 1 s makes
        // it 2, the dodge ends at 1.3 s (count 1, flag stays true), and the hit ends at 2 s (count
        // 0, flag false).
        sr.color = new Color(1, 1, 1, 0.5f); //プレイヤーキャラを半透明にする　Color(赤＋、緑＋、青＋、透明度)
        invincibleCount++;
        yield return new WaitForSeconds(2.0f); //2秒
        // The sprite turns opaque after 2 s even if a bomb or dodge still keeps the player
        // invincible.
        sr.color = new Color(1, 1, 1, 1); //プレイヤーキャラの透明度を元に戻す
        GameDirector.p1_invincible = --invincibleCount > 0; //無敵状態解除
    }

    public void p1_BulletTypeChange() //パワーアップアイテムゲット時に呼び出される関数
    {
        // Both branches reset the timer, so after a pickup the next shot waits a full interval.
        if (!azuma) //azuma中はBulletType変更が中断するよう処理している。他のパワーアップと重複しない（先祖返りしない）ように工夫
        {
            if (GameDirector.p1_powerup) //パワーアップアイテムゲット時の分岐
            {
                p1_shotSpeed = 0.35f; //ショットの発射速度
                p1_shotAngleRange = 20f;   //ショットの角度幅（0：通常弾）
                p1_shotTimer = 0f; //タイマー初期化
                p1_shotCount = 3; //最大発射数
                p1_shotInterval = 0.25f; //弾の発射間隔
            }
            else if (!GameDirector.p1_powerup) //パワーアップしていない時の分岐
            {
                p1_shotSpeed = 0.35f; //ショットの発射速度
                p1_shotAngleRange = 0f;   //ショットの角度幅（0：通常弾）
                p1_shotTimer = 0f; //タイマー初期化
                p1_shotCount = 1; //弾の発射数
                p1_shotInterval = 0.25f; //弾の発射間隔
            }
        }
    }

    //かじり木ボム状態制御用コルーチン
    IEnumerator BombShot()//パワーアップ状態とは別の管理
    {
        GameDirector.p1_bomb = false;//p1かじり木ボムアイテムゲージ状態変更（演出用  
        // Set before the pattern is written, so a power-up picked up during the bomb cannot
        // overwrite the 36-way spread.
        azuma = true;
        stagedirector.GetComponent<StageDirector>().bombGauge(-1f);
        GameDirector.instance.PlayOneShotSE(azumamixer);
        p1_shotSpeed = 0.5f;
        p1_shotAngleRange = 360f;
        p1_shotTimer = 0f;
        p1_shotCount = 36;
        p1_shotInterval = 0.1f;
        GameDirector.p1_invincible = true; //無敵状態へ変更
        invincibleCount++;
        // The bomb lasts GameDirector.bombtime seconds, and each bomb-time purchase in the shop
        // adds 0.25.
        yield return new WaitForSeconds(GameDirector.bombtime);
        GameDirector.p1_invincible = --invincibleCount > 0; //無敵状態解除
        // This must be cleared before p1_BulletTypeChange runs, or that call would do nothing and
        // the 36-way pattern would stay.
        azuma = false;
        p1_BulletTypeChange();
    }

    IEnumerator p1_Escape()//アリーマ機能制御用コルーチン
    {
        GameDirector.p1_escape = true;
        GameDirector.p1_invincible = true; //無敵状態へ変更
        invincibleCount++;
        animator.SetBool("escape", true);
        GameDirector.instance.PlayOneShotSE(escapevoice);//声
        // Invincible for 0.3 s, then 2 s more before GameDirector.p1_escape clears, so holding the
        // button dodges every 2.3 s.
        yield return new WaitForSeconds(0.3f);
        GameDirector.p1_invincible = --invincibleCount > 0; //無敵状態解除
        animator.SetBool("escape", false);
        yield return new WaitForSeconds(2f);//再使用可能までの時間
        GameDirector.p1_escape = false;
    }

    //共有スクリプトクラスです。
    class Utils
    {
        /// <summary>
        /// Half-width and half-height of the play area. For example, (9, -5) is clamped to (8,
        /// -4.1), and z is always set to 0.
        /// </summary>
        public static Vector2 m_moveLimit = new Vector2(8f, 4.1f); //移動限度
                                                                    //画面外に出ない処理 移動限度内に収めたベクトルを返すメソッド
        public static Vector3 ClampPosition(Vector3 position)
        {
            return new Vector3(
              Mathf.Clamp(position.x, -m_moveLimit.x, m_moveLimit.x),
              Mathf.Clamp(position.y, -m_moveLimit.y, m_moveLimit.y),
              0f
            );
        }
    }
}
