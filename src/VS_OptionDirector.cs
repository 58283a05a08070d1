/*
 * Runs the versus option screen: button handlers edit the shared GameDirector values for each
 * player's starting life, the match time and the enemy spawn span range, and two buttons leave the
 * scene. Start fills any zero value with its default and writes the current numbers into the
 * p1_life, p2_life and timer texts, which the buttons later update. The start button loads
 * VSModeScene asynchronously behind a load panel, and VS_EnemyGenerator copies the o_vs spawn
 * values into its live ones.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class VS_OptionDirector : MonoBehaviour
{

    // スタートを押したときに鳴らすSE満遍
    [SerializeField]
    private AudioClip[] gamestart = new AudioClip[7];

    // 各ライフを表示するテキストを格納する変数
    private GameObject p1_lifeText;
    private GameObject p2_lifeText;
    private GameObject timerText;

    [SerializeField]
    private AudioClip cursor;
    [SerializeField]
    private AudioClip error;
    [SerializeField]
    private AudioClip OptionBGM;

    // 非同期
    private AsyncOperation async;

    // Loadパネル
    [SerializeField]
    private GameObject loadUI;


    // Start is called before the first frame update
    void Start()
    {
        // BGM
        GameDirector.instance.CheckAudioReference();

        GameDirector.instance.PlaySE(OptionBGM);
        // ButtonPush is a static GameDirector value, so it is cleared here to let start_button
        // work again after returning to this screen.
        GameDirector.ButtonPush = false;

        // 各ライフを表示するテキストを取得
        p1_lifeText = GameObject.Find("p1_life");
        // Found by GameObject name at startup; objects named p1_life, p2_life and timer must exist
        // in the scene with a Text component.
        p2_lifeText = GameObject.Find("p2_life");

        // タイマーの反映
        timerText = GameObject.Find("timer");

        // 初期条件
        if (GameDirector.o_timer == 0)
        {
            // Zero means unset, so defaults apply: 180 seconds, 3 lives each and a 2.0 to 3.0
            // second spawn span; values already chosen survive a return to this screen.
            GameDirector.o_timer = 180;
        }

        if (GameDirector.o_p1life == 0)
        {
            GameDirector.o_p1life = 3;
        }

        if (GameDirector.o_p2life == 0)
        {
            GameDirector.o_p2life = 3;
        }

        if (GameDirector.o_vsminenemyspan == 0)
        {
            GameDirector.o_vsminenemyspan = 2.0f;
        }

        if (GameDirector.o_vsmaxenemyspan == 0)
        {
            GameDirector.o_vsmaxenemyspan = 3.0f;
        }

        // UIの数値反映
        p1_lifeText.GetComponent<Text>().text = (GameDirector.o_p1life).ToString("D2");
        // D2 pads lives to two digits (3 shows as 03), and 000 pads the timer to three (60 shows
        // as 060).
        p2_lifeText.GetComponent<Text>().text = (GameDirector.o_p2life).ToString("D2");
        timerText.GetComponent<Text>().text = GameDirector.o_timer.ToString("000");
    }

    // Update is called once per frame
    void Update()
    {
    }

    // ---p1---
    // 各ライフに対して計算を行う
    public void p1_plus1_button()
    {
        // Lives stay between 1 and 99; a button that can't move the value plays the error clip
        // instead.
        if (GameDirector.o_p1life < 99)
        {
            // 加算
            GameDirector.o_p1life++;

            // 加算した数字を反映
            p1_lifeText.GetComponent<Text>().text = (GameDirector.o_p1life).ToString("D2");
            GameDirector.instance.PlayOneShotSE(cursor);
        }
        else
        {
            // 上限に達している場合音を鳴らす
            GameDirector.instance.PlayOneShotSE(error);
        }
    }
    public void p1_plus10_button()
    {
        // +10 applies below 90, otherwise the value snaps to the 99 cap: 89 becomes 99 by adding,
        // 95 snaps to 99, and at 99 only the error sounds.
        if (GameDirector.o_p1life < 90)
        {
            // 加算
            GameDirector.o_p1life += 10;

            // 加算した数字を反映
            p1_lifeText.GetComponent<Text>().text = (GameDirector.o_p1life).ToString("D2");
            GameDirector.instance.PlayOneShotSE(cursor);

        }
        else if (GameDirector.o_p1life != 99)
        {
            GameDirector.o_p1life = 99;

            // 加算した数字を反映
            p1_lifeText.GetComponent<Text>().text = (GameDirector.o_p1life).ToString("D2");
            GameDirector.instance.PlayOneShotSE(cursor);
        }
        else
        {
            // 上限に達している場合音を鳴らす
            GameDirector.instance.PlayOneShotSE(error);
        }
    }

    public void p1_minus1_button()
    {
        if (GameDirector.o_p1life > 1)
        {
            // 減算
            GameDirector.o_p1life--;

            // 減算した数字を反映
            p1_lifeText.GetComponent<Text>().text = (GameDirector.o_p1life).ToString("D2");
            GameDirector.instance.PlayOneShotSE(cursor);
        }
        else
        {
            // 下限に達している場合音を鳴らす
            GameDirector.instance.PlayOneShotSE(error);
        }
    }

    public void p1_minus10_button()
    {
        // -10 applies above 10, otherwise the value snaps to the floor of 1: 11 becomes 1 by
        // subtracting, 10 or 5 snap to 1, and at 1 only the error sounds.
        if (GameDirector.o_p1life > 10)
        {
            // 減算
            GameDirector.o_p1life -= 10;

            // 減算した数字を反映
            p1_lifeText.GetComponent<Text>().text = (GameDirector.o_p1life).ToString("D2");
            GameDirector.instance.PlayOneShotSE(cursor);
        }
        else if (GameDirector.o_p1life != 1)
        {
            GameDirector.o_p1life = 1;

            // 減算した数字を反映
            p1_lifeText.GetComponent<Text>().text = (GameDirector.o_p1life).ToString("D2");
            GameDirector.instance.PlayOneShotSE(cursor);
        }
        else
        {
            // 下限に達している場合音を鳴らす
            GameDirector.instance.PlayOneShotSE(error);
        }
    }

    // ---p2---
    // 各ライフに対して計算を行う
    public void p2_plus1_button()
    {
        // Same 1 to 99 rules as the p1 handlers, applied to o_p2life and its text.
        if (GameDirector.o_p2life < 99)
        {
            // 加算
            GameDirector.o_p2life++;

            // 加算した数字を反映
            p2_lifeText.GetComponent<Text>().text = (GameDirector.o_p2life).ToString("D2");
            GameDirector.instance.PlayOneShotSE(cursor);
        }
        else
        {
            // 上限に達している場合音を鳴らす
            GameDirector.instance.PlayOneShotSE(error);
        }
    }
    public void p2_plus10_button()
    {
        if (GameDirector.o_p2life < 90)
        {
            // 加算
            GameDirector.o_p2life += 10;

            // 加算した数字を反映
            p2_lifeText.GetComponent<Text>().text = (GameDirector.o_p2life).ToString("D2");
            GameDirector.instance.PlayOneShotSE(cursor);
        }
        else if (GameDirector.o_p2life != 99)
        {
            GameDirector.o_p2life = 99;

            // 加算した数字を反映
            p2_lifeText.GetComponent<Text>().text = (GameDirector.o_p2life).ToString("D2");
            GameDirector.instance.PlayOneShotSE(cursor);
        }
        else
        {
            // 上限に達している場合音を鳴らす
            GameDirector.instance.PlayOneShotSE(error);
        }
    }

    public void p2_minus1_button()
    {
        if (GameDirector.o_p2life > 1)
        {
            // 減算
            GameDirector.o_p2life--;

            // 減算した数字を反映
            p2_lifeText.GetComponent<Text>().text = (GameDirector.o_p2life).ToString("D2");
            GameDirector.instance.PlayOneShotSE(cursor);
        }
        else
        {
            // 下限に達している場合音を鳴らす
            GameDirector.instance.PlayOneShotSE(error);
        }
    }

    public void p2_minus10_button()
    {
        if (GameDirector.o_p2life > 10)
        {
            // 減算
            GameDirector.o_p2life -= 10;

            // 減算した数字を反映
            p2_lifeText.GetComponent<Text>().text = (GameDirector.o_p2life).ToString("D2");
            GameDirector.instance.PlayOneShotSE(cursor);
        }
        else if (GameDirector.o_p2life != 1)
        {
            GameDirector.o_p2life = 1;

            // 減算した数字を反映
            p2_lifeText.GetComponent<Text>().text = (GameDirector.o_p2life).ToString("D2");
            GameDirector.instance.PlayOneShotSE(cursor);
        }
        else
        {
            // 下限に達している場合音を鳴らす
            GameDirector.instance.PlayOneShotSE(error);
        }
    }

    public void time_plus10_button()
    {
        // Match time stays between 10 and 990 seconds; since every change is a step of 10 or 60 or
        // a snap to 10 or 990, starting from the default 180 it stays a multiple of 10.
        if (GameDirector.o_timer < 990)
        {
            // 加算
            GameDirector.o_timer += 10;

            // 加算した数字を反映
            timerText.GetComponent<Text>().text = (GameDirector.o_timer).ToString("000");
            GameDirector.instance.PlayOneShotSE(cursor);
        }
        else
        {
            // 上限に達している場合音を鳴らす
            GameDirector.instance.PlayOneShotSE(error);
        }
    }
    public void time_plus60_button()
    {
        // +60 applies below 930, otherwise it snaps to 990: 900 becomes 960, 950 becomes 990, and
        // at 990 only the error sounds.
        if (GameDirector.o_timer < 930)
        {
            // 加算
            GameDirector.o_timer += 60;

            // 加算した数字を反映
            timerText.GetComponent<Text>().text = (GameDirector.o_timer).ToString("000");
            GameDirector.instance.PlayOneShotSE(cursor);
        }
        else if (GameDirector.o_timer != 990)
        {
            GameDirector.o_timer = 990;

            // 加算した数字を反映
            timerText.GetComponent<Text>().text = (GameDirector.o_timer).ToString("000");
            GameDirector.instance.PlayOneShotSE(cursor);
        }
        else
        {
            // 上限に達している場合音を鳴らす
            GameDirector.instance.PlayOneShotSE(error);
        }
    }

    public void time_minus10_button()
    {
        if (GameDirector.o_timer > 10)
        {
            // 減算
            GameDirector.o_timer -= 10;

            // 減算した数字を反映
            timerText.GetComponent<Text>().text = (GameDirector.o_timer).ToString("000");
            GameDirector.instance.PlayOneShotSE(cursor);
        }
        else
        {
            // 下限に達している場合音を鳴らす
            GameDirector.instance.PlayOneShotSE(error);
        }
    }
    public void time_minus60_button()
    {
        // -60 applies above 60, otherwise it snaps to 10: 70 becomes 10, 60 snaps to 10, and at 10
        // only the error sounds.
        if (GameDirector.o_timer > 60)
        {
            // 減算
            GameDirector.o_timer -= 60;

            // 減算した数字を反映
            timerText.GetComponent<Text>().text = (GameDirector.o_timer).ToString("000");
            GameDirector.instance.PlayOneShotSE(cursor);
        }
        else if (GameDirector.o_timer != 10)
        {
            GameDirector.o_timer = 10;

            // 減算した数字を反映
            timerText.GetComponent<Text>().text = (GameDirector.o_timer).ToString("000");
            GameDirector.instance.PlayOneShotSE(cursor);
        }
        else
        {
            // 下限に達している場合音を鳴らす
            GameDirector.instance.PlayOneShotSE(error);
        }
    }

    /// <summary>
    /// These three buttons set the spawn span range VS_EnemyGenerator starts from:
    /// enemy_shou_button 3 to 4 seconds, enemy_chuu_button 2 to 3 (the default), enemy_dai_button 1
    /// to 2; no text on this screen changes.
    /// </summary>
    public void enemy_shou_button()
    {
        GameDirector.o_vsminenemyspan = 3.0f;
        GameDirector.o_vsmaxenemyspan = 4.0f;
        GameDirector.instance.PlayOneShotSE(cursor);
    }
    public void enemy_chuu_button()
    {
        GameDirector.o_vsminenemyspan = 2.0f;
        GameDirector.o_vsmaxenemyspan = 3.0f;
        GameDirector.instance.PlayOneShotSE(cursor);
    }
    public void enemy_dai_button()
    {
        GameDirector.o_vsminenemyspan = 1.0f;
        GameDirector.o_vsmaxenemyspan = 2.0f;
        GameDirector.instance.PlayOneShotSE(cursor);
    }

    // シーン遷移ボタン
    public void start_button()
    {
        // ButtonPush blocks repeated presses from starting a second load while the first is under
        // way.
        if (GameDirector.ButtonPush == false)
        {
            GameDirector.ButtonPush = true;

            // スタートSEの満遍
            int num = UnityEngine.Random.Range(0, gamestart.Length);

            // num ranges from 0 to gamestart.Length - 1, so each start clip is equally likely.
            GameDirector.instance.PlayOneShotSE(gamestart[num]);

            // The load panel is shown before LoadData begins the scene load.
            loadUI.SetActive(true);
            StartCoroutine("LoadData");
        }
    }

    public void title_button()
    {
        GameDirector.instance.PlayOneShotSE(cursor);
        // Loads TitleScene synchronously right after the cursor sound starts, without the
        // ButtonPush guard.
        SceneManager.LoadScene("TitleScene");
    }

    IEnumerator LoadData()
    {
        // LoadSceneAsync starts loading VSModeScene, which by default activates as soon as loading
        // finishes; the loop yields once per frame until isDone.
        async = SceneManager.LoadSceneAsync("VSModeScene");

        while (!async.isDone)
        {
            yield return null;
        }
    }
}
