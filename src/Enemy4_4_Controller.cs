/*
 * Moves an enemy sideways at a speed drawn between minspeed and maxspeed and drops a bullet below
 * it every span seconds. Start sets HP and speed and starts the enemyshot coroutine, and
 * FixedUpdate only translates. OnTriggerEnter2D applies player damage: a kill reports to the
 * StageDirector in single-player mode and scores for the shooting player in versus mode. The enemy
 * destroys itself when it leaves the camera view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy4_4_Controller : MonoBehaviour
{
    private GameObject stagedirector;
    [SerializeField] private int EnemyHp = 3;
    [SerializeField] private int EnemyScore=500;
    [SerializeField] private GameObject explosionPrefab;
    [SerializeField] private AudioClip EnemyExplosionSE;
    [SerializeField] AudioClip EnemyHitSE;
    [SerializeField] private GameObject enemybullet;
    [SerializeField] private float maxspeed;
    [SerializeField] private float minspeed;
    /// <summary>
    /// Seconds between shots, and also the delay before the first one; set in the inspector.
    /// </summary>
    [SerializeField] private float span;
    private float speed;

    // Start is called before the first frame update
    void Start()
    {
        if(!GameDirector.vsmode) stagedirector = GameObject.Find("StageDirector");
        EnemyHp += GameDirector.enemymaxhp;
        speed = UnityEngine.Random.Range(minspeed, maxspeed);
        // Started by name, so this string must match the coroutine method; the coroutine ends when
        // the object is destroyed.
        StartCoroutine("enemyshot");
    }

    void FixedUpdate()
    {
        // Time.deltaTime inside FixedUpdate is the fixed step, so speed is in units per second
        // along local x.
        transform.Translate(speed * Time.deltaTime, 0, 0);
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
                // The hit that takes HP to zero or below kills, and only that one.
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
                // Versus hits always cost exactly 1 HP, whatever shotpower is, and only the hit
                // that lands HP on zero gives player 1 the score.
                if (EnemyHp == 0)
                {
                    GameDirector.instance.PlayOneShotSE(EnemyExplosionSE);
                    Instantiate(explosionPrefab, transform.position, Quaternion.identity);
                    GameDirector.p1_score += EnemyScore;
                    Destroy(gameObject);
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
    
    private IEnumerator enemyshot()
    {
        while (true)
        {
            yield return new WaitForSeconds(span);
            GameObject bullet = Instantiate(enemybullet, transform.position, Quaternion.identity);
            // The bullet has identity rotation, so this places it one unit straight below the
            // enemy's centre.
            bullet.transform.Translate(0, -1, 0);
        }
    }

    private void OnBecameInvisible()
    {
        Destroy(gameObject);
    }
}
