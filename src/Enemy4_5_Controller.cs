/*
 * Moves an enemy sideways at a random speed and fires three-way bursts in alternating two-second
 * windows. The enemyatack coroutine switches atack on and off every two seconds. FixedUpdate
 * always moves the enemy but only advances the shot timer and calls ShootNWay while atack is true.
 * Damage and scoring follow separate single-player and versus-mode rules, and the enemy is
 * destroyed when it leaves the camera view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy4_5_Controller : MonoBehaviour
{
    private GameObject stagedirector;
    [SerializeField] private int EnemyHp = 5;
    [SerializeField] private int EnemyScore=300;
    public GameObject explosionPrefab;
    public AudioClip EnemyExplosionSE01;
    public AudioClip EnemyHitSE;
    [SerializeField] private float MinSpeed = -1;
    [SerializeField] private float MaxSpeed = -3;
    private float EnemySpeed;
    public EnemyBullet01Controller e_shotPrefab;
    [SerializeField] private float e_shotSpeed = 0.3f;
    [SerializeField] private int e_shotCount = 3;
    [SerializeField] private float e_shotInterval = 0.1f;
    [SerializeField] private float e_shotAngleRange = 10f;
    [SerializeField] private float e_shotTimer = 0;
    /// <summary>
    /// Written only by enemyatack and read by FixedUpdate; true marks a firing window.
    /// </summary>
    private bool atack = false;

    // Start is called before the first frame update
    void Start()
    {
        if(!GameDirector.vsmode) stagedirector = GameObject.Find("StageDirector");
        EnemyHp += GameDirector.enemymaxhp;
        // With the default values the speed is between -3 and -1, which moves the enemy toward its
        // local left.
        EnemySpeed = UnityEngine.Random.Range(MinSpeed, MaxSpeed);
        StartCoroutine("enemyatack");
    }

    void FixedUpdate()
    {
        transform.Translate(EnemySpeed*Time.deltaTime, 0, 0);

        if(atack == true)
        { 
            e_shotTimer += Time.deltaTime;
            if (e_shotTimer < e_shotInterval)
            {
                // The return comes after Translate, so a tick without a shot still moves the
                // enemy.
                return;
            }
         
            // The timer is not cleared when a window closes, so leftover time carries into the
            // next window, and its first burst can come sooner than 0.1 seconds.
            e_shotTimer = 0;
            ShootNWay(0, e_shotAngleRange, e_shotSpeed, e_shotCount);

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
                // With the defaults (range 10, count 3) the angles are 0 + 10 × (0 - 0.5) = -5,
                // then 0, then 5: a narrow fan centred on angleBase.
                float angle = angleBase + angleRange * ((float)i / (count - 1) - 0.5f);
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
        if(!GameDirector.vsmode)
        {
            if (other.gameObject.tag == "playerbullet")
            {
                GameDirector.instance.PlayOneShotSE(EnemyHitSE);
                EnemyHp-=GameDirector.shotpower;
                Destroy(other.gameObject);
                // The hit that takes HP to zero or below kills, and only that one.
                if (EnemyHp <= 0 && EnemyHp + GameDirector.shotpower > 0)
                {
                    stagedirector.GetComponent<StageDirector>().enemygekiha(EnemyScore);
                    GameDirector.instance.PlayOneShotSE(EnemyExplosionSE01);
                    Instantiate(explosionPrefab, transform.position, Quaternion.identity);
                    Destroy(gameObject);
                }
            }
        }
        else if(GameDirector.vsmode)
        {
            if (other.gameObject.tag == "p1_bullet")
            {
                GameDirector.instance.PlayOneShotSE(EnemyHitSE);
                EnemyHp-=1;
                Destroy(other.gameObject);
                // Each versus hit costs 1 HP, and HP is checked for exactly zero, so one enemy
                // gives player 1 its score only once, even if more bullets land before it is
                // removed.
                if (EnemyHp == 0)
                {
                    GameDirector.instance.PlayOneShotSE(EnemyExplosionSE01);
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
                    GameDirector.instance.PlayOneShotSE(EnemyExplosionSE01);
                    Instantiate(explosionPrefab, transform.position, Quaternion.identity);
                    GameDirector.p2_score += EnemyScore;
                    Destroy(gameObject);
                }
            }
        }
    }

    private IEnumerator enemyatack()
    {
        while (true)
        {
            // The wait comes first, so a new enemy flies for two seconds before its first burst
            // window opens.
            yield return new WaitForSeconds(2);
            atack = true;
            yield return new WaitForSeconds(2);
            atack = false;
        }
    }

    private void OnBecameInvisible()
    {
        Destroy(gameObject);
    }
}
