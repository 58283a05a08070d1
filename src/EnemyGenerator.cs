/*
 * Spawns stage enemies and, on stage 3, falling apples, all from coroutines that run while the
 * static GameDirector.timer stays above zero. After a 2 s delay, enemyGeneratorStart starts
 * GameDirector.stagecount spawner coroutines for the current stage. It also starts two coroutines
 * that, over time, shorten the spawn gaps and widen the set of prefabs. The spawners share the
 * minspan and maxspan bounds, and each picks from its stage's prefab array at an index below
 * GameDirector.enemytype.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyGenerator : MonoBehaviour
{
    public GameObject[] m_enemyprefab1 = new GameObject[5];
    public GameObject[] m_enemyprefab2 = new GameObject[5];
    public GameObject[] m_enemyprefab3 = new GameObject[5];
    public GameObject[] m_enemyprefab4 = new GameObject[5];   

    [SerializeField]
    private GameObject apple;
    [SerializeField]
    private AudioClip applese;

    /// <summary>
    /// Bounds of the gap between spawns, in seconds. maxspanchange shrinks both, and every spawner
    /// reads them.
    /// </summary>
    private float maxspan = 2f;

    private float minspan = 1f;

    /// <summary>
    /// Shared by all spawners, but each one reads it right after setting it and before yielding, so
    /// in effect it acts per spawner.
    /// </summary>
    private float span;

    // Use this for initialization
    void Start()
    {
        StartCoroutine("enemyGeneratorStart");
    }

    // Update is called once per frame
    void Update()
    {
    }

    private IEnumerator enemyGeneratorStart()
    {
        // 2秒停止
        yield return new WaitForSeconds(2);
        // StartCoroutine returns at once, so this loop launches stagecount independent spawners
        // for the same stage; stagecount 3 gives roughly three times as many enemies. A stage
        // outside 1 to 4 starts none.
        for (int i = 0; i < GameDirector.stagecount; i++)
        {
            if (GameDirector.stage == 1)
            {
                StartCoroutine("s1_enemyGenerator");
            }
            else if (GameDirector.stage == 2)
            {
                StartCoroutine("s2_enemyGenerator");
            }
            else if (GameDirector.stage == 3)
            {
                StartCoroutine("s3_enemyGenerator");
            }
            else if (GameDirector.stage == 4)
            {
                StartCoroutine("s4_enemyGenerator");
            }
        }
        if (GameDirector.stage == 3)
        {
            StartCoroutine("stage3_apple");
        }

        // Both run alongside the spawners from this point, 2 s after Start.
        StartCoroutine("maxspanchange");
        StartCoroutine("enemytypechange");
    }
    // 敵キャラを生成するコルーチン
    private IEnumerator s1_enemyGenerator()
    {
        // The first enemy comes 3 to 5 s after the spawner starts; later gaps use minspan to
        // maxspan.
        span = Random.Range(3f,5f);
        // The timer is checked before each wait, so one more enemy still spawns if the timer
        // reaches zero during that wait.
        while (GameDirector.timer > 0)
        {
            yield return new WaitForSeconds(span);
            span = Random.Range(minspan, maxspan);
            // Integer Range leaves out its upper bound, so an enemytype of 3 picks slot 0, 1 or 2.
            // enemytypechange stops raising it at 5, which matches the five-slot arrays.
            int px = Random.Range(0, GameDirector.enemytype);
            GameObject e = m_enemyprefab1[px];
            e = Instantiate(e);
            // 生成位置のY座標のみランダムで決める
            // 画面外を想定して、10の位置Xを設定
            float py = Random.Range(-3.5f, 3.5f);
            e.transform.position = new Vector3(10, py, 0);
        }
    }
    // 敵キャラを生成するコルーチン
    private IEnumerator s2_enemyGenerator()
    {
        span = Random.Range(3f,5f);
        while (GameDirector.timer > 0)
        {
            yield return new WaitForSeconds(span);
            span = Random.Range(minspan, maxspan);
            int px = Random.Range(0, GameDirector.enemytype);
            GameObject e = m_enemyprefab2[px];
            e = Instantiate(e);
            // 生成位置のY座標のみランダムで決める
            // 画面外を想定して、10の位置Xを設定
            float py = Random.Range(-3.5f, 3.5f);
            e.transform.position = new Vector3(10, py, 0);
        }
    }
    // 敵キャラを生成するコルーチン
    private IEnumerator s3_enemyGenerator()
    {
        span = Random.Range(3f,5f);
        while (GameDirector.timer > 0)
        {
            yield return new WaitForSeconds(span);
            span = Random.Range(minspan, maxspan);
            int px = Random.Range(0, GameDirector.enemytype);
            GameObject e = m_enemyprefab3[px];
            e = Instantiate(e);
            // 生成位置のY座標のみランダムで決める
            // 画面外を想定して、10の位置Xを設定
            float py = Random.Range(-3.5f, 3.5f);
            e.transform.position = new Vector3(10, py, 0);
        }
    }

    private IEnumerator stage3_apple()
    {
        // The first apple falls after 10 s. Later gaps are whole seconds from 5 to 10, since
        // integer Range leaves out 11.
        int time = 10;
        while (GameDirector.timer > 0)
        {
            yield return new WaitForSeconds(time);
            time = Random.Range(5,11);
            GameObject item = Instantiate(apple);
            // An integer x from -8 to 6. Apples enter at y 4.5.
            float posx = Random.Range(-8, 7);
            item.transform.position = new Vector3(posx, 4.5f, 0);
            GameDirector.instance.PlayOneShotSE(applese);
        }
    }

    // 敵キャラを生成するコルーチン
    private IEnumerator s4_enemyGenerator()
    {
        span = Random.Range(3f,5f);
        while (GameDirector.timer > 0)
        {
            yield return new WaitForSeconds(span);
            span = Random.Range(minspan, maxspan);
            int px = Random.Range(0, GameDirector.enemytype);
            GameObject e = m_enemyprefab4[px];
            e = Instantiate(e);
            // 生成位置のY座標のみランダムで決める
            // 画面外を想定して、10の位置Xを設定
            float py = Random.Range(-3.5f, 3.5f);
            e.transform.position = new Vector3(10, py, 0);
        }
    }

    private IEnumerator maxspanchange()
    {
        // Gaps hold for the first 10 s, then both bounds shrink by 3% every 5 s. After one step, 2
        // and 1 become 1.94 and 0.97; after ten steps maxspan is about 1.47.
        yield return new WaitForSeconds(10);
        while (GameDirector.timer > 0)
        {
            yield return new WaitForSeconds(5);
            maxspan *= 0.97f;
            minspan *= 0.97f;
        }
    }

    private IEnumerator enemytypechange()
    {
        // Adds one prefab slot every 10 s. The limit is checked before each wait, so from 4 it
        // rises once more, to 5, and then stops.
        while (GameDirector.timer > 0&&GameDirector.enemytype<5)
        {
            yield return new WaitForSeconds(10);
            GameDirector.enemytype++;
        }
    }
}
