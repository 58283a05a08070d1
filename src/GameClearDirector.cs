/*
 * Plays the clear music and voice through the persistent GameDirector, shows a background after
 * 2.5 s, and returns to the title on a click or Enter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameClearDirector : MonoBehaviour
{
    public AudioClip GameClearBGM;
    public AudioClip GameClearVoice;

    [SerializeField]
    GameObject gameclear_background;

    void Start()
    {
        Time.timeScale = 1.0f;
        // Rebinds GameDirector's AudioSource in case its Start has not run yet, so the two play
        // calls below have a source.
        GameDirector.instance.CheckAudioReference();

        GameDirector.instance.PlaySE(GameClearBGM);

        GameDirector.instance.PlayOneShotSE(GameClearVoice);

        StartCoroutine("arema");

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0)||Input.GetKeyDown(KeyCode.Return))
        {
            SceneManager.LoadScene("TitleScene");
        }
    }

    private IEnumerator arema()
    {
        yield return new WaitForSeconds(2.5f);

        gameclear_background.SetActive(true);
    }

}
