/*
 * Spawns two kinds of items and one item box per player at the right edge, each from its own
 * endless coroutine started in Start. Every coroutine waits its current span, draws the next span,
 * then instantiates its prefab at x = 10 with a random y between -3.5 and 3.5, so the four timers
 * never affect each other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VS_ItemGenerator : MonoBehaviour
{
    // item01のプレハブ
    public GameObject VS_Item01Prefab;
    public GameObject VS_Item02Prefab;
    public GameObject p1_itembox;
    public GameObject p2_itembox;


    // アイテムの出現間隔
    private float VS_item01_span = 10f;
    /// <summary>
    /// Initial waits before each first spawn; the first VS_Item02Prefab comes after 120 seconds,
    /// later ones every 60 to 180 seconds.
    /// </summary>
    private float VS_item02_span = 120f;
    private float p1_itembox_span = 15f;
    private float p2_itembox_span = 15f;

    // Start is called before the first frame update
    void Start()
    {
        // Started by name, so each string must match its coroutine method.
        StartCoroutine("VS_item01Generator");
        StartCoroutine("VS_item02Generator");
        StartCoroutine("p1_itemboxGenerator");
        StartCoroutine("p2_itemboxGenerator");
    }

    // Update is called once per frame
    void Update()
    {
    }

    // アイテムを生成するコルーチン
    IEnumerator VS_item01Generator()
    {
        // The span a wait uses is the one drawn after the previous spawn; the first pass uses the
        // field's initial value.
        while (true)
        {
            // span秒待ってからアイテムを生成
            yield return new WaitForSeconds(VS_item01_span);

            // 10s ~ 20sのランダムでitemが出現
            VS_item01_span = UnityEngine.Random.Range(10f, 20f);

            // アイテムの生成
            GameObject item = Instantiate(VS_Item01Prefab);

            // ランダムでy座標を決める
            float p = UnityEngine.Random.Range(-3.5f, 3.5f);

            // 画面右(x=10)からランダム(p)で出現(y)
            item.transform.position = new Vector3(10, p, 0);
        }
    }
    IEnumerator VS_item02Generator()
    {
        while (true)
        {
            // span秒待ってからアイテムを生成
            yield return new WaitForSeconds(VS_item02_span);

            // 60s ~ 180sのランダムでitemが出現
            VS_item02_span = UnityEngine.Random.Range(60f, 180f);

            // アイテムの生成
            GameObject item = Instantiate(VS_Item02Prefab);

            // ランダムでy座標を決める
            float p = UnityEngine.Random.Range(-3.5f, 3.5f);

            // 画面右(x=10)からランダム(p)で出現(y)
            item.transform.position = new Vector3(10, p, 0);
        }
    }

    // アイテムボックスを生成するコルーチン
    IEnumerator p1_itemboxGenerator()
    {
        // Both boxes first appear together at 15 seconds, then drift apart as each draws its own
        // 20 to 30 second gap.
        while (true)
        {
            // span秒待ってからアイテムボックスを生成
            yield return new WaitForSeconds(p1_itembox_span);

            // 20s ~ 30sのランダムでp1_itemboxが出現
            p1_itembox_span = UnityEngine.Random.Range(20f, 30f);

            // アイテムボックスの生成
            GameObject item = Instantiate(p1_itembox);

            // ランダムでy座標を決める
            float p = UnityEngine.Random.Range(-3.5f, 3.5f);

            // 画面右(x=10)からランダム(p)で出現(y)
            item.transform.position = new Vector3(10, p, 0);
        }
    }

    // アイテムボックスを生成するコルーチン
    IEnumerator p2_itemboxGenerator()
    {
        while (true)
        {
            // span秒待ってからアイテムボックスを生成
            yield return new WaitForSeconds(p2_itembox_span);

            // 20s ~ 30sのランダムでp2_itemboxが出現
            p2_itembox_span = UnityEngine.Random.Range(20f, 30f);

            // アイテムボックスの生成
            GameObject item = Instantiate(p2_itembox);

            // ランダムでy座標を決める
            float p = UnityEngine.Random.Range(-3.5f, 3.5f);

            // 画面右(x=10)からランダム(p)で出現(y)
            item.transform.position = new Vector3(10, p, 0);
        }
    }
}
