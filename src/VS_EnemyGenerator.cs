/*
 * Spawns enemies at the right edge from two independent prefab pools on random timers that shorten
 * over the match. Start fills GameDirector defaults, copies the option values o_vsminenemyspan and
 * o_vsmaxenemyspan into the live VS_minenemyspan and VS_maxenemyspan, then starts three
 * coroutines: two spawners that read those live values and one that shrinks them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VS_EnemyGenerator : MonoBehaviour
{

    // 敵機のプレハブ
    public GameObject[] VS_enemyprefab1 = new GameObject[1];
    public GameObject[] VS_enemyprefab2 = new GameObject[1];

    // 次の敵の生成までの時間
    private float span1 = 5;
    /// <summary>
    /// First waits of both spawners; later waits come from the live span range.
    /// </summary>
    private float span2 = 5;

    // 加速度的に強くする
    private float enemyspanchange;

    // Start is called before the first frame update
    void Start()
    {
        if (GameDirector.o_timer == 0)
        {
            GameDirector.o_timer = 180;
        }

        GameDirector.timer = GameDirector.o_timer;

        // One tenth of the match time: the default 180 gives a span cut every 18 seconds.
        enemyspanchange = GameDirector.timer / 10;

        if (GameDirector.o_vsminenemyspan == 0)
        {
            GameDirector.o_vsminenemyspan = 2.0f;
        }
        if (GameDirector.o_vsmaxenemyspan == 0)
        {
            GameDirector.o_vsmaxenemyspan = 3.0f;
        }

        GameDirector.VS_minenemyspan = GameDirector.o_vsminenemyspan;
        GameDirector.VS_maxenemyspan = GameDirector.o_vsmaxenemyspan;

        // Coroutines are started by name, so each string must match its method name exactly.
        StartCoroutine("enemySpanChange");
        StartCoroutine("enemyGenerator1");
        StartCoroutine("enemyGenerator2");
    }

    // Update is called once per frame
    void Update()
    {
    }

    // 敵を生成するコルーチン
    IEnumerator enemyGenerator1()
    {
        while (true)
        {
            // span秒待ってから敵を生成
            yield return new WaitForSeconds(span1);

            // The next wait is drawn before spawning, from the live minimum and maximum as they
            // stand now.
            span1 = UnityEngine.Random.Range(GameDirector.VS_minenemyspan, GameDirector.VS_maxenemyspan);

            // 敵の生成
            int num = UnityEngine.Random.Range(0, VS_enemyprefab1.Length);

            GameObject prefab = VS_enemyprefab1[num];

            // Each enemy appears at x = 10 with y between -3.5 and 3.5.
            GameObject enemy = Instantiate(prefab);

            // ランダムでy座標を決める
            float p = UnityEngine.Random.Range(-3.5f, 3.5f);

            // 画面右(x=10)からランダム(p)で出現(y)
            enemy.transform.position = new Vector3(10, p, 0);
        }
    }

    IEnumerator enemyGenerator2()
    {
        while (true)
        {
            // span秒待ってから敵を生成
            yield return new WaitForSeconds(span2);

            span2 = UnityEngine.Random.Range(GameDirector.VS_minenemyspan, GameDirector.VS_maxenemyspan);

            // 敵の生成
            int num = UnityEngine.Random.Range(0, VS_enemyprefab2.Length);

            GameObject prefab = VS_enemyprefab2[num];

            GameObject enemy = Instantiate(prefab);

            // ランダムでy座標を決める
            float p = UnityEngine.Random.Range(-3.5f, 3.5f);

            // 画面右(x=10)からランダム(p)で出現(y)
            enemy.transform.position = new Vector3(10, p, 0);
        }
    }

    IEnumerator enemySpanChange()
    {
        while (true)
        {
            // 制限時間の1/10ごとに敵の出現間隔を短くする
            yield return new WaitForSeconds(enemyspanchange);

            // Both bounds shrink 5% per step: the defaults 2 and 3 become 1.9 and 2.85, and about
            // 1.2 and 1.8 after ten cuts.
            GameDirector.VS_maxenemyspan *= 0.95f;
            GameDirector.VS_minenemyspan *= 0.95f;
        }
    }
}
