/*
 * Places an enemy at a fixed spawn point, moves it sideways at a random speed and drops a bullet
 * every half second until it is shot down or leaves the view. Start sets HP, speed and position
 * and launches the enemyshot coroutine. FixedUpdate only moves the enemy, and OnTriggerEnter2D
 * applies damage under separate single-player and versus-mode rules.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy1_5_Controller : MonoBehaviour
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
    private float speed;

    // Start is called before the first frame update
    void Start()
    {
        if(!GameDirector.vsmode) stagedirector = GameObject.Find("StageDirector");
        EnemyHp += GameDirector.enemymaxhp;
        speed = UnityEngine.Random.Range(minspeed, maxspeed);
        // Replaces wherever the spawner put it, so every instance starts at (10, 3.5, 0).
        transform.position = new Vector3(10, 3.5f, 0);
        // The coroutine is started by name, so renaming enemyshot breaks this call without a
        // compile error; the coroutine ends when the object is destroyed.
        StartCoroutine("enemyshot");
    }

    void FixedUpdate()
    {
        transform.Translate(speed * Time.deltaTime, 0, 0);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(!GameDirector.vsmode)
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
        else if(GameDirector.vsmode)
        {
            if (other.gameObject.tag == "p1_bullet")
            {
                GameDirector.instance.PlayOneShotSE(EnemyHitSE);
                EnemyHp-=1;
                Destroy(other.gameObject);
                // The check is for exactly zero, so only the hit that takes HP from 1 to 0 scores.
                // Further hits before the destroy takes effect push HP below zero and add nothing.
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
            // The wait comes before each shot, so the first bullet appears half a second after
            // Start.
            yield return new WaitForSeconds(0.5f);
            GameObject bullet = Instantiate(enemybullet, transform.position, Quaternion.identity);
            // The bullet is spawned with identity rotation, so this moves it half a unit right of
            // and below the enemy's centre.
            bullet.transform.Translate(0.5f, -0.5f, 0);
        }
    }

    private void OnBecameInvisible()
    {
        Destroy(gameObject);
    }
}
