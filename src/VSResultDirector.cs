/*
 * Shows the outcome of a versus round, using the lives and scores left in GameDirector's static
 * fields. Start runs lifeResult if either player's life is 0 or below, and timeResult otherwise.
 * Both coroutines reveal the lives and then the scores, each with a cursor sound. lifeResult gives
 * the win to the player still alive. timeResult first turns every remaining life into 50000 points
 * and then compares the scores. The three buttons appear at the end, and the shared ButtonPush
 * flag makes only the first press act.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class VSResultDirector : MonoBehaviour
{
    GameObject p1_lifeText, p1_scoreText;
    GameObject p2_lifeText, p2_scoreText;
    GameObject winText;
    [SerializeField]
    GameObject replayButton, optionButton, titleButton;
    [SerializeField]
    Image winpImage;
    [SerializeField]
    private AudioClip drum;
    [SerializeField]
    private AudioClip ResultBGM;
    [SerializeField]
    private AudioClip drawBGM;
    [SerializeField]
    private AudioClip cursor;
    [SerializeField]
    private AudioClip coin;
    [SerializeField]
    private AudioClip arema;
    [SerializeField]
    private AudioClip tadaima;
    [SerializeField]
    private Sprite[] winpImagebox = new Sprite[2];
    [SerializeField]
    private AudioClip[]gamestart = new AudioClip[7];
    AsyncOperation async;
    [SerializeField]
    GameObject loadUI;
    private float upspeed;

    // Start is called before the first frame update
    void Start()
    {
        // Reset so that each of the buttons can act, but only the first press counts.
        GameDirector.ButtonPush=false;

        p1_scoreText = GameObject.Find("p1_score");
        p1_lifeText = GameObject.Find("p1_life");
        p2_scoreText = GameObject.Find("p2_score");
        p2_lifeText = GameObject.Find("p2_life");
        winText = GameObject.Find("winner");

        winpImage.enabled=false;

        GameDirector.instance.CheckAudioReference();
        GameDirector.instance.PlayOneShotSE(tadaima);
        // A life-based ending takes precedence over the score comparison.
        if(GameDirector.p1_life<=0 || GameDirector.p2_life<=0){
            StartCoroutine("lifeResult");
        }else{
            StartCoroutine("timeResult");
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    IEnumerator lifeResult(){
        yield return new WaitForSeconds(1.5f);
        GameDirector.instance.PlaySE(drum);
        
        GameDirector.instance.PlayOneShotSE(cursor);
        p1_lifeText.GetComponent<Text>().text=GameDirector.p1_life.ToString("D2");
        p2_lifeText.GetComponent<Text>().text=GameDirector.p2_life.ToString("D2");

        yield return new WaitForSeconds(1.0f);
        GameDirector.instance.PlayOneShotSE(cursor);
        p1_scoreText.GetComponent<Text>().text=GameDirector.p1_score.ToString("D8");
        p2_scoreText.GetComponent<Text>().text=GameDirector.p2_score.ToString("D8");

        yield return new WaitForSeconds(1.5f);

        // The player left alive wins. Any other combination, such as both at zero or below, is a
        // draw.
        if (GameDirector.p1_life<=0&&GameDirector.p2_life>0){
            GameDirector.instance.PlaySE(ResultBGM);
            winpImage.enabled=true;
            // winpImagebox index 0 is the player 1 win image, index 1 the player 2 win image and
            // index 2 the draw image, which matches the score branch in timeResult.
            winpImage.sprite = winpImagebox[1];
            winText.GetComponent<Text>().text="WINNER!!";
        }else if (GameDirector.p2_life<=0&&GameDirector.p1_life>0){
            GameDirector.instance.PlaySE(ResultBGM);
            winpImage.enabled=true;
            winpImage.sprite = winpImagebox[0];
            winText.GetComponent<Text>().text="WINNER!!";
        }else{
            GameDirector.instance.PlaySE(drawBGM);
            winpImage.enabled=true;
            winpImage.sprite = winpImagebox[2];
            winText.GetComponent<Text>().text="DRAW";
        }

        GameDirector.instance.PlayOneShotSE(arema);
        yield return new WaitForSeconds(1.0f);
        replayButton.SetActive(true);
        optionButton.SetActive(true);
        titleButton.SetActive(true);
    }

    IEnumerator timeResult(){
        yield return new WaitForSeconds(1.5f);
        GameDirector.instance.PlaySE(drum);
        
        GameDirector.instance.PlayOneShotSE(cursor);
        p1_lifeText.GetComponent<Text>().text=GameDirector.p1_life.ToString("D2");
        p2_lifeText.GetComponent<Text>().text=GameDirector.p2_life.ToString("D2");

        yield return new WaitForSeconds(1.0f);
        GameDirector.instance.PlayOneShotSE(cursor);
        p1_scoreText.GetComponent<Text>().text=GameDirector.p1_score.ToString("D8");
        p2_scoreText.GetComponent<Text>().text=GameDirector.p2_score.ToString("D8");
        
        yield return new WaitForSeconds(1.0f);

        upspeed=0.2f;
        // Each remaining life becomes 50000 points, so 3 lives add 150000 while the life text
        // counts down 02, 01, 00. The delay shrinks by 5% per life (0.2, 0.19, 0.1805 seconds). A
        // life of 0 or less skips the loop.
        for(int i=GameDirector.p1_life;i>0;i--){
            GameDirector.p1_life--;
            GameDirector.instance.PlayOneShotSE(coin);
            p1_lifeText.GetComponent<Text>().text=GameDirector.p1_life.ToString("D2");
            GameDirector.p1_score+=50000;
            p1_scoreText.GetComponent<Text>().text=GameDirector.p1_score.ToString("D8");
            yield return new WaitForSeconds(upspeed);
            upspeed*=0.95f;
        }

        yield return new WaitForSeconds(0.5f);

        upspeed=0.2f;
        for(int i=GameDirector.p2_life;i>0;i--){
            GameDirector.p2_life--;
            GameDirector.instance.PlayOneShotSE(coin);
            p2_lifeText.GetComponent<Text>().text=GameDirector.p2_life.ToString("D2");
            GameDirector.p2_score+=50000;
            p2_scoreText.GetComponent<Text>().text=GameDirector.p2_score.ToString("D8");
            yield return new WaitForSeconds(upspeed);
            upspeed*=0.95f;
        }

        yield return new WaitForSeconds(1.5f);

        // Scores are compared only after both life bonuses have been added.
        if(GameDirector.p1_score>GameDirector.p2_score){
            GameDirector.instance.PlaySE(ResultBGM);
            winpImage.enabled=true;
            winpImage.sprite = winpImagebox[0];
            winText.GetComponent<Text>().text="WINNER!!";
        }else if(GameDirector.p1_score<GameDirector.p2_score){
            GameDirector.instance.PlaySE(ResultBGM);
            winpImage.enabled=true;
            winpImage.sprite = winpImagebox[1];
            winText.GetComponent<Text>().text="WINNER!!";
        }else{
            GameDirector.instance.PlaySE(drawBGM);
            winpImage.enabled=true;
            winpImage.sprite = winpImagebox[2];
            winText.GetComponent<Text>().text="DRAW";
        }

        GameDirector.instance.PlayOneShotSE(arema);
        yield return new WaitForSeconds(1.0f);
        replayButton.SetActive(true);
        optionButton.SetActive(true);
        titleButton.SetActive(true);
    }
    
    /// <summary>
    /// Plays a random start voice, shows the loading UI and reloads the versus scene asynchronously
    /// through LoadData.
    /// </summary>
    public void retry_button(){
        if(!GameDirector.ButtonPush){
            GameDirector.ButtonPush=true;
            int rnd = Random.Range(0, gamestart.Length);
            GameDirector.instance.PlayOneShotSE(gamestart[rnd]);
            loadUI.SetActive(true);
            StartCoroutine("LoadData");
        }
    }

    public void option_button(){
        if(!GameDirector.ButtonPush){
            GameDirector.ButtonPush=true;
            GameDirector.instance.PlayOneShotSE(cursor);
            SceneManager.LoadScene("VSOptionScene");
        }
    }

    public void title_button(){
        if(!GameDirector.ButtonPush){
            GameDirector.ButtonPush=true;
            GameDirector.instance.PlayOneShotSE(cursor);
            SceneManager.LoadScene("TitleScene");
        }
    }

    /// <summary>
    /// Polls once per frame until the load finishes. The new scene replaces this one when the load
    /// completes.
    /// </summary>
    IEnumerator LoadData(){
        async = SceneManager.LoadSceneAsync("VSModeScene");
        while (!async.isDone){
            yield return null;
        }
    }

}
