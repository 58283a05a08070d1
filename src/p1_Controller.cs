/*
 * Runs player one in the versus mode. Each physics step reads the 1P inputs for the size toggle,
 * item use, dodge and movement, then fires the current bullet pattern on a timer. OnTriggerEnter2D
 * takes damage, ends the game, or collects items and 1ups. State is shared through GameDirector
 * statics (life, speed, invincible, small, item and escape flags, gameoverflag) and with the
 * VSModeDirector object, which handles pickups, item effects and the result after death. The hit,
 * bomb and dodge coroutines can overlap through invincibleCount, and the bomb restores the normal
 * pattern through p1_shotChange.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class p1_Controller : MonoBehaviour
{
    //操作
    GameObject vsmodedirector;

    /// <summary>
    /// Spawned once at the player's world position when life reaches zero.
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
    public BulletController p1_shotPrefab;
    /// <summary>
    /// These are public, but Start overwrites them and p1_shotChange later does too, so values set
    /// in the inspector do not carry into play.
    /// </summary>
    public float p1_shotSpeed;
    public float p1_shotAngleRange;
    public float p1_shotTimer;   //発射間隔計算用タイマー
    public int p1_shotCount;   //発射する弾数
    public float p1_shotInterval;   //発射する時間間隔（秒）

    private SpriteRenderer p1_sr;
    private Animator animator;
    // How many of the hit, bomb and dodge invincibilities are running; the last one to end clears it.
    private int invincibleCount;

    void Start()
    {
        // Found by name once; item, bomb and death handling all call into it, so the scene needs
        // an object with exactly this name that has a VSModeDirector component.
        vsmodedirector = GameObject.Find("VSModeDirector");

        p1_shotSpeed = 0.4f;
        p1_shotAngleRange = 0f;
        p1_shotTimer = 0f;
        p1_shotCount = 1;
        p1_shotInterval = 0.2f;

        p1_sr = this.GetComponent<SpriteRenderer>();

        animator = GetComponent<Animator>();
        // Starts with the dodge animation off; only p1_Escape turns it on.
        animator.SetBool("escape", false);
    }

    class Utils
    {
        /// <summary>
        /// Static, so it is shared by every instance; positions stay within ±8 horizontally and
        /// ±4.1 vertically.
        /// </summary>
        public static Vector2 m_moveLimit = new Vector2(8.0f, 4.1f);
        public static Vector3 ClampPosition(Vector3 position)
        {
            // z is forced to 0, which keeps the player on the 2D plane.
            return new Vector3(
                Mathf.Clamp(position.x, -m_moveLimit.x, m_moveLimit.x),
                Mathf.Clamp(position.y, -m_moveLimit.y, m_moveLimit.y),
                0f);
        }
    }
    void FixedUpdate()
    {
        // After game over nothing below runs: no movement, no toggles, no items, no shots, and the
        // shot timer stops.
        if(GameDirector.gameoverflag)
        {
            return;
        }

        // The down and up branches switch size on the button's edges. The held and not-held
        // branches switch it whenever p1_small disagrees with the button, so scale, sound and flag
        // stay in step and each change plays its sound once.
        if (Input.GetButtonDown("1P_Small"))
        {
            //ここにキーを押したときの処理

            transform.localScale = new Vector3(0.4f, 0.4f, 1.0f);
            GameDirector.instance.PlayOneShotSE(smallchange);
            GameDirector.p1_small = true;
        }
        else if (Input.GetButton("1P_Small") && !(GameDirector.p1_small))
        {
            //ここにキーを押している間の処理
            transform.localScale = new Vector3(0.4f, 0.4f, 1.0f);
            GameDirector.instance.PlayOneShotSE(smallchange);
            GameDirector.p1_small = true;
        }
        else if (Input.GetButtonUp("1P_Small"))
        {
            //ここにキーを離した時の処理
            transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
            GameDirector.instance.PlayOneShotSE(bigchange);
            GameDirector.p1_small = false;
        }
        else if (!(Input.GetButton("1P_Small")) && GameDirector.p1_small)
        {
            //キーを離している間の処理
            transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
            GameDirector.instance.PlayOneShotSE(bigchange);
            GameDirector.p1_small = false;
        }
        // Checked every step while an item is held, so the item goes out on the first step the
        // Action button is seen down.
        if (GameDirector.p1_item)
        {
            p1_itemaction();
        }

        // p1_escape stays true through the dodge and its cooldown, so holding the button starts at
        // most one dodge every 2.3 seconds. No dodge starts while the muteki item is active.
        if (Input.GetButton("1P_Escape") && !(GameDirector.p1_escape) && !(GameDirector.p1_mutekiitem))
        {
            GameDirector.p1_escape = true;
            // Started by name, so the string must match the coroutine's method name exactly.
            StartCoroutine("p1_Escape");
        }

        //上下左右移動
        float x = Input.GetAxis("1P_X");    //X-axis
        float y = Input.GetAxis("1P_Y");
        Vector3 newMove = new Vector3(x, y) * GameDirector.p1_speed;    //座標移動ベクトル

        // The move is not scaled by time, so GameDirector.p1_speed is a distance per physics step.
        transform.localPosition += newMove * 1.0f;

        transform.localPosition = Utils.ClampPosition(transform.localPosition);

        // Inside FixedUpdate, Time.deltaTime gives the fixed step length. The timer keeps growing
        // while small, so if the interval has passed, a shot goes out on the first step back at
        // full size.
        p1_shotTimer = p1_shotTimer + Time.deltaTime;

        if (GameDirector.p1_small)
        {
            return;
        }

        if (p1_shotTimer < p1_shotInterval)
        {
            return;
        }

        // Resetting to zero instead of subtracting the interval drops any overshoot, so the time
        // between shots is the interval rounded up to whole steps.
        p1_shotTimer = 0.0f;

        ShootNWay(0.0f, p1_shotAngleRange, p1_shotSpeed, p1_shotCount);
    }

    /// <summary>
    /// Spawns count bullets at the player's local position and rotation and hands each one its
    /// angle and speed through Init. A count of zero or less spawns nothing.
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
                // Spreads the angles evenly from angleBase - angleRange/2 to angleBase +
                // angleRange/2, both ends included. With count 3 and range 20 this gives -10, 0
                // and 10. With the bomb's count 36 and range 360, the step is 360/35 from -180 to
                // 180, so the first and last angles are 360 apart.
                float angle = angleBase + angleRange * (((float)i / (count - 1)) - 0.5f);    //弾の発射角

                //弾クラスを生成
                BulletController shot = Instantiate(p1_shotPrefab, muzzlePos, muzzleRot);
                shot.Init(angle, speed);
            }
        }
        else if (count == 1)  //Countが1なら単発弾を実行
        {

            //弾クラスを生成
            BulletController shot = Instantiate(p1_shotPrefab, muzzlePos, muzzleRot);
            shot.Init(angleBase, speed);
        }
    }

    /// <summary>
    /// Does nothing once the game is over. Otherwise the other collider's tag decides between
    /// damage, absorbing a bullet, an item pickup or a life pickup.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (!GameDirector.gameoverflag)
        {
            // Enemies, enemy bullets and player two's sub shots are the damaging tags. While
            // p1_invincible is set they pass through and are not destroyed.
            if (other.gameObject.tag == "enemy" || other.gameObject.tag == "enemybullet" || other.gameObject.tag == ("p2_subshot") )
            {
                if (!GameDirector.p1_invincible)
                {
                    // Life drops before the check, so a hit at life 1 is the fatal one.
                    GameDirector.p1_life--;
                    if (GameDirector.p1_life > 0)
                    {
                        GameDirector.instance.PlayOneShotSE(arema01);

                        GameDirector.instance.PlayOneShotSE(damage);

                        GameDirector.p1_invincible = true;

                        // The flag is already set above; the coroutine holds it for two seconds
                        // and dims the sprite meanwhile.
                        StartCoroutine("PlayerInvincible");

                        // Only a non-fatal hit destroys the object that hit; on the fatal hit the
                        // object stays.
                        Destroy(other.gameObject);
                    }
                    else if (GameDirector.p1_life <= 0 && !GameDirector.gameoverflag)
                    {
                        // Set first, so FixedUpdate stops and no later trigger can enter this
                        // branch again.
                        GameDirector.gameoverflag = true;   //ゲームオーバーフラグをON
                        GameDirector.instance.PlayOneShotSE(arema02);

                        p1_sr.color = new Color(1, 1, 1, 0.5f);

                        GameDirector.instance.PlayOneShotSE(p_explosion);
                        Instantiate(explosionPrefab, transform.position, Quaternion.identity);
                        // Started by name on the director's component, so lifeResult runs on that
                        // object rather than on this player.
                        vsmodedirector.GetComponent<VSModeDirector>().StartCoroutine("lifeResult");
                    }
                }
            }
            else if (other.gameObject.tag == ("p2_bullet"))
            {
                // Player two's normal bullets are absorbed here and do no damage.
                Destroy(other.gameObject);
            }

            //アイテム処理
            else if (other.gameObject.tag == ("item")|| other.gameObject.tag == ("p1_itembox"))
            {
                // Only one item can be held. While one is held the box stays; otherwise the
                // director's p1_vsitem coroutine takes over and the box is removed.
                if (!GameDirector.p1_item)
                {
                    vsmodedirector.GetComponent<VSModeDirector>().StartCoroutine("p1_vsitem");
                    Destroy(other.gameObject);

                }
            }
            else if (other.gameObject.tag == ("1upitem") )
            {
                // Life is capped at 99, and at the cap the 1up is left in place.
                if (GameDirector.p1_life < 99)
                {
                    GameDirector.instance.PlayOneShotSE(itemget05);
                    GameDirector.instance.PlayOneShotSE(lifeup);
                    GameDirector.p1_life++;
                    Destroy(other.gameObject);
                }

            }
        }
    }

    /// <summary>
    /// Of the flags set, the first one from 01 to 05 is used and cleared, and its number goes to
    /// the director's p1_itemgo. Items 4 and 5 clear only their own flag and leave
    /// GameDirector.p1_item set.
    /// </summary>
    void p1_itemaction()
    {
        if (Input.GetButton("1P_Action"))
        {
            if (GameDirector.p1_item_01)
            {
                GameDirector.p1_item = false;
                GameDirector.p1_item_01 = false;
                GameDirector.instance.PlayOneShotSE(itemgo01);

                vsmodedirector.GetComponent<VSModeDirector>().p1_itemgo(1);
            }
            else if (GameDirector.p1_item_02)
            {
                GameDirector.p1_item = false;
                GameDirector.p1_item_02 = false;
                GameDirector.instance.PlayOneShotSE(itemgo02);

                vsmodedirector.GetComponent<VSModeDirector>().p1_itemgo(2);
            }
            else if (GameDirector.p1_item_03)
            {
                GameDirector.p1_item = false;
                GameDirector.p1_item_03 = false;
                // No sound is played here because p1_BombShot plays its own.
                StartCoroutine("p1_BombShot");

                vsmodedirector.GetComponent<VSModeDirector>().p1_itemgo(3);
            }
            else if (GameDirector.p1_item_04)
            {
                GameDirector.instance.PlayOneShotSE(itemgo04);
                GameDirector.p1_item_04 = false;

                vsmodedirector.GetComponent<VSModeDirector>().p1_itemgo(4);

            }
            else if (GameDirector.p1_item_05)
            {
                GameDirector.instance.PlayOneShotSE(itemgo05);
                GameDirector.p1_item_05 = false;

                vsmodedirector.GetComponent<VSModeDirector>().p1_itemgo(5);
            }
        }
    }

    /// <summary>
    /// Picks the pattern from GameDirector.p1_shotup: a three-way spread of range 20 at speed 0.3
    /// every 0.25 seconds, or a single shot at speed 0.4 every 0.2 seconds. Resetting the timer
    /// holds the next shot for a full interval.
    /// </summary>
    public void p1_shotChange()
    {
        if (GameDirector.p1_shotup)
        {
            p1_shotSpeed = 0.3f;
            p1_shotAngleRange = 20f;
            p1_shotTimer = 0f;
            p1_shotCount = 3;
            p1_shotInterval = 0.25f;
        }
        else if (!GameDirector.p1_shotup)
        {
            p1_shotSpeed = 0.4f;
            p1_shotAngleRange = 0f;
            p1_shotTimer = 0f;
            p1_shotCount = 1;
            p1_shotInterval = 0.2f;
        }
    }
    /// <summary>
    /// Fires a 36-bullet ring every 0.1 seconds for 1.5 seconds while invincible, then restores the
    /// pattern through p1_shotChange. No rings go out while the player is small, because
    /// FixedUpdate returns before firing.
    /// </summary>
    IEnumerator p1_BombShot()
    {
        GameDirector.instance.PlayOneShotSE(azumamixer);
        p1_shotSpeed = 0.5f;
        p1_shotAngleRange = 360f;
        p1_shotTimer = 0f;
        p1_shotCount = 36;
        p1_shotInterval = 0.1f;
        GameDirector.p1_invincible = true;
        invincibleCount++;

        yield return new WaitForSeconds(1.5f);
        // Invincibility ends only if no hit or dodge is still counted.
        GameDirector.p1_invincible = --invincibleCount > 0;
        p1_shotChange();
    }

    /// <summary>
    /// Gives 0.3 seconds of invincibility with the escape animation, then keeps p1_escape set for 2
    /// more seconds as a cooldown before FixedUpdate can start another dodge.
    /// </summary>
    IEnumerator p1_Escape()
    {
        GameDirector.p1_invincible = true;
        invincibleCount++;
        animator.SetBool("escape", true);

        GameDirector.instance.PlayOneShotSE(escapevoice);
        yield return new WaitForSeconds(0.3f);
        animator.SetBool("escape", false);
        // A muteki item used during the dodge keeps its own invincibility.
        GameDirector.p1_invincible = --invincibleCount > 0 || GameDirector.p1_mutekiitem;

        yield return new WaitForSeconds(2f);
        GameDirector.p1_escape = false;
    }

    /// <summary>
    /// Dims the sprite to half alpha for two seconds. If the muteki item is active when the time
    /// ends, both the alpha and p1_invincible are left as they are.
    /// </summary>
    IEnumerator PlayerInvincible()
    {
        p1_sr.color = new Color(1, 1, 1, 0.5f);
        invincibleCount++;
        yield return new WaitForSeconds(2f);
        //2秒待つ処理
        invincibleCount--;

        if (!GameDirector.p1_mutekiitem)
        {
            //アルファ値を1に直す
            p1_sr.color = new Color(1, 1, 1, 1f);

            // Stays true while a bomb or dodge is still counted.
            GameDirector.p1_invincible = invincibleCount > 0;

        }
    }
}
