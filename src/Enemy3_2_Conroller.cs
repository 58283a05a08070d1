/*
 * Rises from below, stops to fire full rings of bullets, then sinks back out. Start places the
 * enemy at a random x and starts patternChange, which moves pattern from 1 to 2 after 1.3 seconds
 * and to 3 ten seconds later. FixedUpdate moves the enemy up in pattern 1, only fires in pattern 2
 * and moves it down in pattern 3. Hits follow separate single-player and versus-mode rules.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy3_2_Conroller : MonoBehaviour
{
    private GameObject stagedirector;
    [SerializeField] private int EnemyHp = 7;
    [SerializeField] private int EnemyScore=5000;
    [SerializeField] private GameObject explosionPrefab;
    [SerializeField] private AudioClip EnemyExplosionSE;
    [SerializeField] AudioClip EnemyHitSE;
    [SerializeField] private float speed;
    /// <summary>
    /// A phase counter that only patternChange changes: 1 rising, 2 firing in place, 3 leaving
    /// downward.
    /// </summary>
    private int pattern = 1;
    [SerializeField] private EnemyBullet01Controller e_shotPrefab;
    [SerializeField] private float e_shotSpeed = 0.175f;
    [SerializeField] private int e_shotCount = 10;
    [SerializeField] private float e_shotInterval = 1.5f;
    [SerializeField] private float e_shotAngleRange = 360.0f;
    [SerializeField] private float e_shotTimer = 0;

    // Start is called before the first frame update
    void Start()
    {
        if(!GameDirector.vsmode) stagedirector = GameObject.Find("StageDirector");
        EnemyHp += GameDirector.enemymaxhp;
        float x = UnityEngine.Random.Range(-2.5f, 2.5f);
        // The x spread is -2.5 to 2.5 and the start height is fixed, so each instance rises along
        // its own random column.
        transform.position = new Vector3(x, -6, 0);
        StartCoroutine("patternChange");
    }

    void FixedUpdate()
    {
        if(pattern == 1)
        {
            transform.Translate(0, speed*Time.deltaTime, 0);
        }

        if (pattern == 2)
        {
            e_shotTimer += Time.deltaTime;
            if (e_shotTimer < e_shotInterval)
            {
                return;
            }

            // With the default timer of 0, the first ring comes 1.5 seconds after the enemy stops.
            e_shotTimer = 0;
            // With range 360 and count 10 the angles run -180 to 144 in steps of 36: ten lines.
            ShootNWay(0, e_shotAngleRange, e_shotSpeed, e_shotCount);
        }

        if(pattern == 3)
        {
            // The negated speed reverses the pattern-1 motion along local y.
            transform.Translate(0, speed * (-1) * Time.deltaTime, 0);
        }
    }

    private void ShootNWay(float angleBase, float angleRange, float speed, int count)
    {
        Vector3 localPosition = transform.localPosition;
        Quaternion localRotation = transform.localRotation;

        if (1 < count)
        {
            for (int i = 0; i < count; i++)
            {
                // Dividing by count rather than count - 1 stops the last bullet one step short of
                // a full turn, so a 360 range does not put two bullets on the same line at -180
                // and 180.
                float angle = angleBase + angleRange * ((float)i / count - 0.5f);
                EnemyBullet01Controller item = Instantiate(e_shotPrefab, localPosition, localRotation);
                item.Init(angle, speed);
            }
        }
        else if (count == 1)
        {
            EnemyBullet01Controller item = Instantiate(e_shotPrefab, localPosition, localRotation);
            item.Init(angleBase, speed);
        }

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!GameDirector.vsmode)
        {
            if (other.gameObject.tag == "playerbullet")
            {
                GameDirector.instance.PlayOneShotSE(EnemyHitSE);
                EnemyHp -= GameDirector.shotpower;
                Destroy(other.gameObject);
                // Worked case: with shotpower 2 and 1 HP left, HP becomes -1 and -1 + 2 = 1 > 0,
                // so this hit kills. Another bullet that lands before the object is gone finds -3
                // + 2 = -1 and scores nothing.
                if (EnemyHp <= 0 && EnemyHp + GameDirector.shotpower > 0)
                {
                    stagedirector.GetComponent<StageDirector>().enemygekiha(EnemyScore);
                    GameDirector.instance.PlayOneShotSE(EnemyExplosionSE);
                    Instantiate(explosionPrefab, transform.position, Quaternion.identity);
                    Destroy(gameObject);
                }
            }
        }
        else if (GameDirector.vsmode)
        {
            if (other.gameObject.tag == "p1_bullet")
            {
                GameDirector.instance.PlayOneShotSE(EnemyHitSE);
                EnemyHp-=1;
                Destroy(other.gameObject);
                if (EnemyHp == 0)
                {
                    GameDirector.instance.PlayOneShotSE(EnemyExplosionSE);
                    Instantiate(explosionPrefab, transform.position, Quaternion.identity);
                    GameDirector.p1_score += EnemyScore;
                    Destroy(gameObject);
                    return;
                }
            }
            else if (other.gameObject.tag == "p2_bullet")
            {
                GameDirector.instance.PlayOneShotSE(EnemyHitSE);
                EnemyHp-=1;
                Destroy(other.gameObject);
                if (EnemyHp == 0)
                {
                    GameDirector.instance.PlayOneShotSE(EnemyExplosionSE);
                    Instantiate(explosionPrefab, transform.position, Quaternion.identity);
                    GameDirector.p2_score += EnemyScore;
                    Destroy(gameObject);
                }
            }
        }
    }

    private IEnumerator patternChange()
    {
        // Runs once instead of looping, so pattern stops at 3 and the enemy keeps descending until
        // it leaves the view.
        yield return new WaitForSeconds(1.3f);
        pattern += 1;
        yield return new WaitForSeconds(10f);
        pattern += 1;
    }

    private void OnBecameInvisible()
    {
        Destroy(gameObject);
    }
}
