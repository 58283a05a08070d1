/*
 * Runs player two in the versus mode, mirroring p1_Controller with the 2P inputs, the p2_
 * GameDirector statics and player one's tags. Each physics step handles the size toggle, item use,
 * dodge, clamped movement and timed shooting. Trigger contacts cost life and start invincibility,
 * end the game on the last life, or collect items and 1ups, and VSModeDirector is told about
 * pickups, item use and death. The hit, bomb and dodge coroutines share invincibleCount, so
 * overlapping invincibilities end only when the last one finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class p2_Controller : MonoBehaviour
{
    //操作

    GameObject vsmodedirector;

    /// <summary>
    /// Instantiated once at the player's world position on the fatal hit.
    /// </summary>
    public GameObject explosionPrefab;
    [SerializeField] private AudioClip damage;
    [SerializeField] private AudioClip smallchange;   //近距離攻撃切り替え
    [SerializeField] private AudioClip bigchange;
    [SerializeField] private AudioClip p_explosion;
    [SerializeField] private AudioClip escapevoice;
    [SerializeField] private AudioClip arema01;
    [SerializeField] private AudioClip arema02;
    [SerializeField] private AudioClip azumamixer;

    [SerializeField] private AudioClip itemgo01;
    [SerializeField] private AudioClip itemgo02;
    [SerializeField] private AudioClip itemgo04;
    [SerializeField] private AudioClip itemgo05;
    [SerializeField] private AudioClip itemget05;
    [SerializeField] private AudioClip lifeup;

    //弾
    public BulletController p2_shotPrefab;
    /// <summary>
    /// Public, but Start assigns them and p2_shotChange reassigns them, so inspector values are
    /// lost when play starts.
    /// </summary>
    public float p2_shotSpeed;
    public float p2_shotAngleRange;
    public float p2_shotTimer;   //発射間隔計算用タイマー
    public int p2_shotCount;   //発射する弾数
    public float p2_shotInterval;   //発射する時間間隔（秒）

    private SpriteRenderer p2_sr;
    private Animator animator;
    // How many of the hit, bomb and dodge invincibilities are running; the last one to end clears it.
    private int invincibleCount;

    void Start()
    {
        // Looked up by name once. Item use, pickups, bombs and death all call into this object, so
        // it must exist with this name and have a VSModeDirector component.
        vsmodedirector = GameObject.Find("VSModeDirector");

        p2_shotSpeed = 0.4f;
        p2_shotAngleRange = 0f;
        p2_shotTimer = 0f;
        p2_shotCount = 1;
        p2_shotInterval = 0.2f;

        p2_sr = this.GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        // The escape animation starts off; p2_Escape is the only place that turns it on.
        animator.SetBool("escape", false);
    }

    class Utils
    {
        /// <summary>
        /// Static and therefore shared by all instances: x stays within ±8 and y within ±4.1.
        /// </summary>
        public static Vector2 m_moveLimit = new Vector2(8.0f, 4.1f);
        public static Vector3 ClampPosition(Vector3 position)
        {
            // z is set to 0, so the player always stays on the play plane.
            return new Vector3(
                Mathf.Clamp(position.x, -m_moveLimit.x, m_moveLimit.x),
                Mathf.Clamp(position.y, -m_moveLimit.y, m_moveLimit.y),
                0f);
        }
    }
    void FixedUpdate()
    {
        if (GameDirector.gameoverflag)
        {
            return;//後続の処理を実行できなくする
        }
        // Edges of 2P_Small switch between scale 0.4 and 0.7. The held and not-held branches also
        // switch whenever p2_small does not match the button, so the flag, scale and sound stay in
        // step and each change plays its sound once.
        if (Input.GetButtonDown("2P_Small"))
        {
            //ここにキーを押したときの処理

            transform.localScale = new Vector3(0.4f, 0.4f, 1.0f);
            GameDirector.instance.PlayOneShotSE(smallchange);
            GameDirector.p2_small = true;
        }
        else if (Input.GetButton("2P_Small") && !(GameDirector.p2_small))
        {
            //ここにキーを押している間の処理
            transform.localScale = new Vector3(0.4f, 0.4f, 1.0f);
            GameDirector.instance.PlayOneShotSE(smallchange);
            GameDirector.p2_small = true;
        }
        else if (Input.GetButtonUp("2P_Small"))
        {
            //ここにキーを離した時の処理
            transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
            GameDirector.instance.PlayOneShotSE(bigchange);
            GameDirector.p2_small = false;
        }
        else if (!(Input.GetButton("2P_Small")) && GameDirector.p2_small)
        {
            //キーを離している間の処理
            transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
            GameDirector.instance.PlayOneShotSE(bigchange);
            GameDirector.p2_small = false;
        }
        // While an item is held, every step checks the Action button.
        if (GameDirector.p2_item)
        {
            p2_itemaction();
        }

        // p2_escape covers both the dodge and its 2-second cooldown, so holding the button gives
        // at most one dodge every 2.3 seconds. No dodge starts during the muteki item.
        if (Input.GetButton("2P_Escape") && !(GameDirector.p2_escape) && !(GameDirector.p2_mutekiitem))
        {
            GameDirector.p2_escape = true;
            // Started by name, so the string must match the coroutine's method name.
            StartCoroutine("p2_Escape");
        }

        //上下左右移動
        float x = Input.GetAxis("2P_X");    //X-axis
        float y = Input.GetAxis("2P_Y");
        Vector3 newMove = new Vector3(x, y) * GameDirector.p2_speed;    //座標移動ベクトル

        // The move is not scaled by time, so p2_speed is a distance per physics step.
        transform.localPosition += newMove * 1.0f;

        transform.localPosition = Utils.ClampPosition(transform.localPosition);

        // In FixedUpdate, Time.deltaTime is the fixed step. The timer keeps running while small,
        // so returning to full size can fire on the very next step.
        p2_shotTimer = p2_shotTimer + Time.deltaTime;

        if (GameDirector.p2_small)
        {
            return;
        }

        if (p2_shotTimer < p2_shotInterval)
        {
            return;
        }

        // Set to zero rather than reduced by the interval, so any time past the interval is
        // discarded.
        p2_shotTimer = 0.0f;

        ShootNWay(0.0f, p2_shotAngleRange, p2_shotSpeed, p2_shotCount);
    }

    /// <summary>
    /// Spawns count bullets at the player's local position and rotation and passes each its angle
    /// and speed through Init. A count below 1 fires nothing.
    /// </summary>
    void ShootNWay(float angleBase, float angleRange, float speed, int count)
    {
        //弾の発射位置と発射の向き
        Vector3 muzzlePos = transform.localPosition;
        Quaternion muzzleRot = transform.localRotation;

        if (count > 1)  //Countが1より多いならN-WAY弾を実行
        {
            for (int i = 0; i < count; i++) //count回数繰り返す
            {
                // Angles run evenly from angleBase - angleRange/2 to angleBase + angleRange/2
                // inclusive. For example, count 3 and range 20 give -10, 0 and 10, and count 36
                // and range 360 go from -180 to 180 in steps of 360/35.
                float angle = angleBase + angleRange * (((float)i / (count - 1)) - 0.5f);    //弾の発射角

                //弾クラスを生成
                BulletController shot = Instantiate(p2_shotPrefab, muzzlePos, muzzleRot);
                shot.Init(angle, speed);
            }
        }
        else if (count == 1)  //Countが1なら単発弾を実行
        {
            //弾クラスを生成
            BulletController shot = Instantiate(p2_shotPrefab, muzzlePos, muzzleRot);
            shot.Init(angleBase, speed);
        }
    }
    /// <summary>
    /// Ignored after game over. The tag picks damage, absorbing a bullet, an item pickup or a life
    /// pickup.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (!GameDirector.gameoverflag)
        {
            // These tags cost a life unless p2_invincible is set, in which case the object passes
            // through untouched.
            if (other.gameObject.tag == "enemy" || other.gameObject.tag == "enemybullet" || other.gameObject.tag == ("p1_subshot"))
            {
                if (!GameDirector.p2_invincible)
                {
                    // Decremented first, so being hit at life 1 is fatal.
                    GameDirector.p2_life--;
                    if (GameDirector.p2_life > 0)
                    {
                        GameDirector.instance.PlayOneShotSE(arema01);

                        GameDirector.instance.PlayOneShotSE(damage);

                        GameDirector.p2_invincible = true;

                        StartCoroutine("PlayerInvincible");

                        // The hitting object is removed only on a non-fatal hit.
                        Destroy(other.gameObject);
                    }
                    else if (GameDirector.p2_life <= 0 && !GameDirector.gameoverflag)
                    {
                        // Raised before anything else, so FixedUpdate stops and this branch cannot
                        // run a second time.
                        GameDirector.gameoverflag = true;   //ゲームオーバーフラグをON
                        GameDirector.instance.PlayOneShotSE(arema02);

                        p2_sr.color = new Color(1, 1, 1, 0.5f);

                        GameDirector.instance.PlayOneShotSE(p_explosion);
                        Instantiate(explosionPrefab, transform.position, Quaternion.identity);
                        // lifeResult is started by name on the director's component and runs
                        // there.
                        vsmodedirector.GetComponent<VSModeDirector>().StartCoroutine("lifeResult");
                    }
                }
            }
                else if (other.gameObject.tag == ("p1_bullet"))
                {
                    // Player one's normal bullets disappear on contact without doing damage.
                    Destroy(other.gameObject);
                }

            //アイテム処理
            else if (other.gameObject.tag == ("item") || other.gameObject.tag == ("p2_itembox"))
            {
                // With an item already held the box stays; otherwise VSModeDirector's p2_vsitem
                // coroutine handles the pickup and the box is destroyed.
                if (!GameDirector.p2_item)
                {
                    vsmodedirector.GetComponent<VSModeDirector>().StartCoroutine("p2_vsitem");
                    Destroy(other.gameObject);

                }
            }
            else if (other.gameObject.tag == ("1upitem"))
            {
                // Life cannot pass 99; at 99 the 1up is not picked up.
                if (GameDirector.p2_life < 99)
                {
                    GameDirector.instance.PlayOneShotSE(itemget05);
                    GameDirector.instance.PlayOneShotSE(lifeup);
                    GameDirector.p2_life++;
                    Destroy(other.gameObject);
                }

            }
        }
    }

    /// <summary>
    /// Of the flags set, the first one from 01 to 05 is used and cleared, and its number goes to
    /// p2_itemgo. Items 4 and 5 clear only their own flag and leave GameDirector.p2_item set.
    /// </summary>
    void p2_itemaction()
    {
        if (Input.GetButton("2P_Action"))
        {
            if (GameDirector.p2_item_01)
            {
                GameDirector.p2_item = false;
                GameDirector.p2_item_01 = false;
                GameDirector.instance.PlayOneShotSE(itemgo01);

                vsmodedirector.GetComponent<VSModeDirector>().p2_itemgo(1);
            }
            else if (GameDirector.p2_item_02)
            {
                GameDirector.p2_item = false;
                GameDirector.p2_item_02 = false;
                GameDirector.instance.PlayOneShotSE(itemgo02);

                vsmodedirector.GetComponent<VSModeDirector>().p2_itemgo(2);
            }
            else if (GameDirector.p2_item_03)
            {
                GameDirector.p2_item = false;
                GameDirector.p2_item_03 = false;
                // Plays no sound here; p2_BombShot plays its own.
                StartCoroutine("p2_BombShot");

                vsmodedirector.GetComponent<VSModeDirector>().p2_itemgo(3);
            }
            else if (GameDirector.p2_item_04)
            {
                GameDirector.instance.PlayOneShotSE(itemgo04);
                GameDirector.p2_item_04 = false;

                vsmodedirector.GetComponent<VSModeDirector>().p2_itemgo(4);

            }
            else if (GameDirector.p2_item_05)
            {
                GameDirector.instance.PlayOneShotSE(itemgo05);
                GameDirector.p2_item_05 = false;

                vsmodedirector.GetComponent<VSModeDirector>().p2_itemgo(5);
            }
        }
    }

    /// <summary>
    /// Chooses between a three-way spread of range 20 at speed 0.3 every 0.25 seconds when
    /// p2_shotup is set, and a single shot at speed 0.4 every 0.2 seconds otherwise. The timer
    /// reset makes the next shot wait a full interval.
    /// </summary>
    public void p2_shotChange()
    {
        if (GameDirector.p2_shotup)
        {
            p2_shotSpeed = 0.3f;
            p2_shotAngleRange = 20f;
            p2_shotTimer = 0f;
            p2_shotCount = 3;
            p2_shotInterval = 0.25f;
        }
        else if (!GameDirector.p2_shotup)
        {
            p2_shotSpeed = 0.4f;
            p2_shotAngleRange = 0f;
            p2_shotTimer = 0f;
            p2_shotCount = 1;
            p2_shotInterval = 0.2f;
        }
    }
    /// <summary>
    /// Switches to a 36-bullet ring every 0.1 seconds for 1.5 seconds with invincibility, then
    /// calls p2_shotChange to restore the pattern. Being small during this time suppresses the
    /// rings.
    /// </summary>
    IEnumerator p2_BombShot()
    {
        GameDirector.instance.PlayOneShotSE(azumamixer);
        p2_shotSpeed = 0.5f;
        p2_shotAngleRange = 360f;
        p2_shotTimer = 0f;
        p2_shotCount = 36;
        p2_shotInterval = 0.1f;
        GameDirector.p2_invincible = true;
        invincibleCount++;

        yield return new WaitForSeconds(1.5f);
        // Stays invincible if a hit or dodge invincibility is still counted.
        GameDirector.p2_invincible = --invincibleCount > 0;
        p2_shotChange();
    }
    /// <summary>
    /// 0.3 seconds of invincibility with the escape animation, then a 2-second cooldown before
    /// p2_escape clears and another dodge can start.
    /// </summary>
    IEnumerator p2_Escape()
    {
        GameDirector.p2_invincible = true;
        invincibleCount++;
        animator.SetBool("escape", true);

        GameDirector.instance.PlayOneShotSE(escapevoice);
        yield return new WaitForSeconds(0.3f);
        // A muteki item used during the dodge keeps its own invincibility.
        GameDirector.p2_invincible = --invincibleCount > 0 || GameDirector.p2_mutekiitem;
        animator.SetBool("escape", false);

        yield return new WaitForSeconds(2f);
        GameDirector.p2_escape = false;
    }
    /// <summary>
    /// Half alpha for two seconds after a hit. If the muteki item is running at the end, the alpha
    /// and p2_invincible are left unchanged.
    /// </summary>
    IEnumerator PlayerInvincible()
    {
        p2_sr.color = new Color(1, 1, 1, 0.5f);
        invincibleCount++;
        yield return new WaitForSeconds(2f);
        //2秒待つ処理
        invincibleCount--;

        if (!GameDirector.p2_mutekiitem)
        {
            //アルファ値を1に直す
            p2_sr.color = new Color(1, 1, 1, 1f);

            // Remains true while a bomb or dodge is still counted.
            GameDirector.p2_invincible = invincibleCount > 0;
        }
    }
}
