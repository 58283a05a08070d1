/*
 * Shows the final score beside a high score saved in PlayerPrefs, saving and highlighting a new
 * record, and offers buttons to return to the title or retry. The static GameDirector.ButtonPush
 * flag is cleared in Start so that only the first button press acts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOverDirector : MonoBehaviour
{
    public AudioClip[] gameover = new AudioClip[3];

    public AudioClip GameOverBGM;

    [SerializeField]
    private AudioClip[] gamestart = new AudioClip[7];

    GameObject scoreText;

    GameObject HighScore;

    string key = "HIGH SCORE";
    int highScore;

    AsyncOperation async;
    [SerializeField]
    private GameObject loadUI;

    void Start()
    {
        GameDirector.ButtonPush = false;

        Time.timeScale = 1.0f;

        scoreText = GameObject.Find("Score");

        HighScore = GameObject.Find("HighScore");

        GameDirector.instance.PlaySE(GameOverBGM);

        // Integer Range leaves out its upper bound, so any clip in the array can be chosen.
        int voice = Random.Range(0, gameover.Length);
        GameDirector.instance.PlayOneShotSE(gameover[voice]);

        highScore = PlayerPrefs.GetInt(key, 0);
        // D9 zero-pads to nine digits, so 1234 shows as 000001234.
        scoreText.GetComponent<Text>().text = "SCORE  " + GameDirector.score.ToString("D9");

        HighScore.GetComponent<Text>().text = "HIGH SCORE　" + highScore.ToString("D9");

        if (GameDirector.score > highScore)
        {
            highScore = GameDirector.score;
            PlayerPrefs.SetInt(key, highScore);
            HighScore.GetComponent<Text>().color = Color.yellow;
            HighScore.GetComponent<Text>().text = "HIGH SCORE　" + highScore.ToString("D9");


        }



    }

    void Update()
    {

        // Holding A and C together deletes the saved record; the text already on screen is not
        // updated.
        if(Input.GetKey(KeyCode.A)&&Input.GetKey(KeyCode.C)){
            PlayerPrefs.DeleteKey(key);
        }

    }

    public void title_button()
    {
        if (GameDirector.ButtonPush == false)
        {
            GameDirector.ButtonPush = true;

            SceneManager.LoadScene("TitleScene");
        }

    }
    public void retly_button()
    {
        if (GameDirector.ButtonPush == false)
        {
            GameDirector.ButtonPush = true;

            int voice = Random.Range(0, gamestart.Length);
            GameDirector.instance.PlayOneShotSE(gamestart[voice]);

            GameDirector.startsetup = true;

            loadUI.SetActive(true);

            // Loads the game scene asynchronously while loadUI stays visible.
            StartCoroutine("LoadData");



        }
    }

    IEnumerator LoadData()
    {
        async = SceneManager.LoadSceneAsync("GameScene_01");

        // Yields one frame at a time until the load reports done.
        while (!async.isDone)
        {
            yield return null;
        }
    }
}
