/*
 * Moves a subshot around the player, firing bullets at a fixed interval until gameoverflag is set.
 * It also destroys enemy bullets it touches, and it removes itself after subshottime seconds. When
 * the last active subshot expires, the stage music comes back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SubShotController : MonoBehaviour
{
    //ã‚?ãƒ–ã‚·ãƒ§ãƒƒãƒˆâ?¤éŸ³æ¥½
    public AudioClip subshotbgm;
    public AudioClip bgm01;
    public AudioClip guard;

    GameObject player;

    /// <summary>
    /// Degrees per second added to the orbit angle.
    /// </summary>
    [SerializeField] float rotateSpeed = 10f;
    /// <summary>
    /// With the default zero offset, the subshot sits on the player.
    /// </summary>
    [SerializeField] Vector3 distanceFromTarget = new Vector3(0, 0, 0);
    [SerializeField] Transform target;
    float angle;

    public BulletController s_bulletPrefab;

    private float s_shotSpeed = 0.3f;
    private int s_shotCount = 1;
    private float s_shotAngleRange;
    private float s_shotInterval = 0.45f;
    private float s_shotTimer = 0;

    private void Start()
    {
        if (GameDirector.subshotInterval != 0)
        {
            s_shotInterval = GameDirector.subshotInterval;
        }

        // The subshot music starts only when no boss is active, so boss music is left playing.
        if (GameDirector.bosscount == 0)
        {
            GameDirector.instance.PlaySE(subshotbgm);
        }

        player = GameObject.Find("p1_Player");
        target = player.transform;
        StartCoroutine("subshotGenerator");
    }

    private void FixedUpdate()
    {
        // The offset is rotated by the angle about both x and y. Mathf.Repeat keeps the angle
        // within 0 to 360.
        transform.position = target.position + Quaternion.Euler(angle, angle, 0) * distanceFromTarget;
        transform.rotation = Quaternion.LookRotation(transform.position - new Vector3(target.position.x, transform.position.y, 0f), Vector3.up);
        angle += rotateSpeed * Time.deltaTime;
        angle = Mathf.Repeat(angle, 360f);

        if (GameDirector.gameoverflag == true)
        {
            return;
        }

        s_shotTimer = s_shotTimer + Time.deltaTime;
        if (s_shotTimer < s_shotInterval)
        {
            return;
        }

        // The timer is reset to 0, so any time past the interval is dropped.
        s_shotTimer = 0;

        ShootNWay(0, s_shotAngleRange, s_shotSpeed, s_shotCount);
    }

    /// <summary>
    /// count 1 fires one bullet at angleBase. Above 1, the bullets are spread evenly: with count 3
    /// and range 30 they go at -15, 0 and 15. A count of 0 or less fires nothing.
    /// </summary>
    void ShootNWay(float angleBase, float angleRange, float speed, int count)
    {
        Vector3 pos = this.transform.localPosition;
        Quaternion rot = this.transform.localRotation;

        //æŒ‡å®šâ?¤æ•°ãŒ?åŠ 3ä»¥ä¸Šã?®æ™‚
        if (count > 1)
        {
            //æŒ‡å®šã?—ã?Ÿå¼¾æ•°åˆ†ã?®ãƒ«ãƒ¼ãƒ—
            for (int i = 0; i < count; i++)
            {
                //ç™ºå°„ã?™ã‚‹è§’åº¦ã‚’è¨ˆç®—
                float angle = angleBase + angleRange * ((float)i / (count - 1) - 0.5f);
                BulletController bullet = Instantiate(s_bulletPrefab, pos, rot);
                bullet.Init(angle, speed);
            }
        }
        //æŒ‡å®šâ?¤æ•°ã?Œ3æœªæ?ºã?®æ™‚
        else if (count == 1)
        {
            //å¼¾ã?®ç™ºå°„
            BulletController bullet = Instantiate(s_bulletPrefab, pos, rot);
            bullet.Init(angleBase, speed);
        }
    }

    IEnumerator subshotGenerator() //ã?ãƒ–ã‚·ãƒ§ãƒƒãƒˆåŠ¹æ?œä¸­ã?®å‡¦ç?†
    {
        yield return new WaitForSeconds(GameDirector.subshottime);

        GameDirector.p1_subshot--;

        // Only the last subshot to expire restores bgm01, and only while the timer runs and the
        // game is not cleared.
        if (GameDirector.p1_subshot == 0) //åŠ¹æ?œçµ‚äº†å¾Œã?®å‡¦ç?†
        {
            if (GameDirector.timer > 0 && GameDirector.gameclearflag == false)
            {
                GameDirector.instance.PlaySE(bgm01);
            }
        }

        Destroy(this.gameObject);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "enemybullet")
        {
            GameDirector.instance.PlayOneShotSE(guard);
            Destroy(other.gameObject);
        }
    }
}
