/*
 * Runs the title screen. Start clears ButtonPush and plays the title music. Each button is guarded
 * by ButtonPush, so only one press counts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TitleDirector : MonoBehaviour
{
    [SerializeField] AudioClip[] gamestart = new AudioClip[3];
    [SerializeField] AudioClip TitleBGM;
    [SerializeField] AudioClip cursor;

    AsyncOperation async;

    [SerializeField] GameObject loadUI;

    void Start()
    {
        GameDirector.ButtonPush = false;
        GameDirector.instance.CheckAudioReference();
        GameDirector.instance.PlaySE(TitleBGM);
    }

    void Update()
    {

    }

    /// <summary>
    /// Sets startsetup so StageDirector.Start resets the whole run, then shows the load UI and
    /// loads the game scene asynchronously.
    /// </summary>
    public void NextScene()
    {
        if (GameDirector.ButtonPush == false)
        {
            GameDirector.ButtonPush = true;

            int gamestartvoice = Random.Range(0, gamestart.Length);
            GameDirector.instance.PlayOneShotSE(gamestart[gamestartvoice]);

            GameDirector.startsetup = true;
            GameDirector.vsmode = false;
            loadUI.SetActive(true);
            StartCoroutine("LoadData");
        }
    }

    public void option_button()
    {
        if (GameDirector.ButtonPush == false)
        {
            GameDirector.ButtonPush = true;

            // vsmode is true for the VS option scene and false for a normal game.
            GameDirector.vsmode = true;
            GameDirector.instance.PlayOneShotSE(cursor);

            SceneManager.LoadScene("VSOptionScene");
        }
    }

    IEnumerator LoadData()
    {
        async = SceneManager.LoadSceneAsync("GameScene_01");

        // Yields every frame until the async load finishes.
        while (!async.isDone)
        {
            yield return null;
        }
    }

}
