/*
 * Spawns four kinds of pickup prefabs at x = 10 and a random height, each from its own endless
 * coroutine loop. Start draws the first delay for the item06 loop. ItemGeneratorStart then waits
 * two seconds and launches all four loops. Each loop waits its current span and draws a new span
 * for the next wait, so the field values only set the first delay. The item06 loop also stops once
 * GameDirector.bosscount is no longer zero.
 */
using UnityEngine;
using System.Collections;

public class ItemGenerator : MonoBehaviour
{

    public GameObject Item01Prefab;
    public GameObject Item02Prefab;
    public GameObject Item03Prefab;
    public GameObject Item06Prefab;
    /// <summary>
    /// First delay only. With the 2 s start delay the first spawn comes near 12 s, and later waits
    /// are redrawn between 30 and 60 s.
    /// </summary>
    float item01_span = 10f; //ビールの出現間隔
    float item02_span = 30f; //やなぎの出現間隔
    float item03_span = 20f; //イチローの出現間隔
    float item06_span;//1upダッフルの出現間隔

    // Use this for initialization
    void Start()//初期化処理
    {
        item06_span = Random.Range(30f, 60f);
        StartCoroutine("ItemGeneratorStart");

    }

    IEnumerator ItemGeneratorStart()
    {
        yield return new WaitForSeconds(2f);

        StartCoroutine("item01Generator"); //ビール
        StartCoroutine("item02Generator"); //やなぎ
        StartCoroutine("item03Generator"); //イチロー
        StartCoroutine("item06Generator");//1upダッフル
    }

    IEnumerator item01Generator() //ビール
    {
        while (true)
        {
            yield return new WaitForSeconds(item01_span); //指定秒数分待つ
            // The new span is drawn right after the wait, so it sets the next delay rather than
            // this spawn.
            item01_span = Random.Range(30f, 60f);

            GameObject item01 = Instantiate(Item01Prefab);
            // Random.Range with floats includes both ends, so heights run from -3.5 to 4.
            float line = Random.Range(-3.5f, 4f);
            item01.transform.position = new Vector3(10, line, 0f);
        }
    }

    IEnumerator item02Generator() //やなぎ
    {
        while (true)
        {
            yield return new WaitForSeconds(item02_span); //指定秒数分待つ
            item02_span = Random.Range(60f, 90f);

            GameObject item02 = Instantiate(Item02Prefab);
            float line = Random.Range(-3.5f, 4f);
            item02.transform.position = new Vector3(10, line, 0f);
        }
    }

    IEnumerator item03Generator() //イチロー
    {
        while (true)
        {
            yield return new WaitForSeconds(item03_span); //指定秒数分待つ
            item03_span = Random.Range(30f, 60f);

            GameObject item03 = Instantiate(Item03Prefab);
            float line = Random.Range(-3.5f, 4f);
            item03.transform.position = new Vector3(10, line, 0f);
        }
    }

    IEnumerator item06Generator() //1upダッフル
    {
        // The boss count is tested only before each wait, so a spawn that is already waiting still
        // happens if the count changes during the wait.
        while (GameDirector.bosscount == 0)//ボスが死ぬまでチャンスがある
		{
            yield return new WaitForSeconds(item06_span); //指定秒数分待つ
            item06_span = Random.Range(60f, 120f);

            GameObject item06 = Instantiate(Item06Prefab);
            float line = Random.Range(-3.5f, 4f);
            item06.transform.position = new Vector3(10, line, 0f);
        }
    }
}
