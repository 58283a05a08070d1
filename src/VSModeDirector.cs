/*
 * Runs a two-player versus round. Start resets each player's state in the static GameDirector
 * fields, finds the HUD objects by name, plays a random BGM and starts the Ready/Go coroutine. On
 * each frame, Update copies scores and lives into their texts only when they change, drains the
 * power-up gauges and ends each effect when its gauge empties, toggles pause, and counts the round
 * timer down. A pickup runs p1_vsitem or p2_vsitem, which rolls a random item after a delay, and
 * p1_itemgo or p2_itemgo later applies it. When five seconds remain, timeResult plays a countdown
 * and then loads the result scene, unless gameoverflag is already set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class VSModeDirector : MonoBehaviour
{
    GameObject p1_player,p2_player;
    GameObject p1_item01_Gauge,p1_item02_Gauge,p1_item03_Gauge,p2_item01_Gauge,p2_item02_Gauge,p2_item03_Gauge;
    GameObject p1_lifeText,p1_scoreText;
    GameObject p2_lifeText,p2_scoreText;
    GameObject p1_timerText,p2_timerText;
    /// <summary>
    /// Last timer value written to the two timer texts.
    /// </summary>
    float oldtime;
    /// <summary>
    /// Last values written to the HUD texts. They start at 0, so a score of 0 is not written until
    /// it changes, but a starting life of 3 is written on the first frame.
    /// </summary>
    int p1_oldScore,p1_oldLife,p2_oldScore,p2_oldLife;
    SpriteRenderer p1_sr,p2_sr;
    public Image p1_itemImage,p2_itemImage;
    /// <summary>
    /// The item roll starts at index 1, so entry 0 of each sprite array is never shown.
    /// </summary>
    public Sprite[] p1_itemImagebox = new Sprite[5];
    public Sprite[] p2_itemImagebox = new Sprite[5];
    [SerializeField]
    private Image p1_itemgetimage;
    [SerializeField]
    private Image p2_itemgetimage;
    [SerializeField]
    GameObject timeupText;
    [SerializeField]
    private AudioClip itemget;
    [SerializeField]
    private AudioClip time;
    [SerializeField]
    private AudioClip timeup;
    /// <summary>
    /// Item 5 spawns one entry per second and reads indexes 0 to 6, so each array needs seven
    /// entries.
    /// </summary>
    public GameObject[] p1_subshotbox = new GameObject[7];
    public GameObject[] p2_subshotbox = new GameObject[7];
    /// <summary>
    /// Makes sure timeResult is started only once per round.
    /// </summary>
    bool timeupflag = false;
    [SerializeField]
    private AudioClip[]playstart = new AudioClip[3];
    [SerializeField]
    private AudioClip[]vs_bgm = new AudioClip[5];
    [SerializeField]
    GameObject pauseUI;
    void Start()
    {
        // The held-item icon and the item-get banner stay hidden until p1_vsitem or p2_vsitem
        // shows them.
        p1_itemImage.enabled=false;
        p2_itemImage.enabled=false;

        p1_itemgetimage.enabled=false;
        p2_itemgetimage.enabled=false;

        // Cleared here so that timeResult can end this round.
        GameDirector.gameoverflag=false;

        p1_player = GameObject.Find("p1_player");
        p2_player = GameObject.Find("p2_player");

        p1_item01_Gauge = GameObject.Find("p1_item_01");
        p1_item02_Gauge = GameObject.Find("p1_item_02");
        p1_item03_Gauge = GameObject.Find("p1_item_03");
        p2_item01_Gauge = GameObject.Find("p2_item_01");
        p2_item02_Gauge = GameObject.Find("p2_item_02");
        p2_item03_Gauge = GameObject.Find("p2_item_03");

        p1_item01_Gauge.GetComponent<Image>().fillAmount=0.0f;
        p1_item02_Gauge.GetComponent<Image>().fillAmount=0.0f;
        p1_item03_Gauge.GetComponent<Image>().fillAmount=0.0f;
        p2_item01_Gauge.GetComponent<Image>().fillAmount=0.0f;
        p2_item02_Gauge.GetComponent<Image>().fillAmount=0.0f;
        p2_item03_Gauge.GetComponent<Image>().fillAmount=0.0f;

        // A stored life count of 0 falls back to 3 lives.
        if (GameDirector.o_p1life == 0) {
            GameDirector.o_p1life = 3;
        }
        // The GameDirector fields are static and outlive the scene, so every effect flag is reset
        // here to stop one round's power-ups carrying into the next.
        GameDirector.p1_life=GameDirector.o_p1life;
        GameDirector.p1_speed=0.15f;
        GameDirector.p1_score=0;
        GameDirector.p1_item=false;
        GameDirector.p1_invincible=false;
        GameDirector.p1_small=false;
        GameDirector.p1_mutekiitem=false;
        GameDirector.p1_item_01=false;
        GameDirector.p1_item_02=false;
        GameDirector.p1_item_03=false;
        GameDirector.p1_item_04=false;
        GameDirector.p1_item_05=false;
        GameDirector.p1_shotup=false;
        GameDirector.p1_speedup=false;

        p1_sr=p1_player.GetComponent<SpriteRenderer>();

        if (GameDirector.o_p2life == 0) {
            GameDirector.o_p2life = 3;
        }
        GameDirector.p2_life=GameDirector.o_p2life;
        GameDirector.p2_speed=0.15f;
        GameDirector.p2_score=0;
        GameDirector.p2_item=false;
        GameDirector.p2_invincible=false;
        GameDirector.p2_small=false;
        GameDirector.p2_mutekiitem=false;
        GameDirector.p2_item_01=false;
        GameDirector.p2_item_02=false;
        GameDirector.p2_item_03=false;
        GameDirector.p2_item_04=false;
        GameDirector.p2_item_05=false;
        GameDirector.p2_shotup=false;
        GameDirector.p2_speedup=false;

        p2_sr=p2_player.GetComponent<SpriteRenderer>();
        
        p1_scoreText = GameObject.Find("p1_score");
        p1_lifeText = GameObject.Find("p1_life");
        p2_scoreText = GameObject.Find("p2_score");
        p2_lifeText = GameObject.Find("p2_life");
        p1_timerText = GameObject.Find("p1_timer");
        p2_timerText = GameObject.Find("p2_timer");

        // The BGM index is 0 to Length-1, because the int overload of Random.Range excludes its
        // maximum.
        GameDirector.instance.CheckAudioReference();
        int rnd = Random.Range(0, vs_bgm.Length);
        GameDirector.instance.PlaySE(vs_bgm[rnd]);

        timeupflag=false;

        // The coroutine is started by its name string, so the name must match the method VSStart
        // exactly.
        StartCoroutine("VSStart");
    }

    void Update()
    {

        // Text is rewritten only on change. D8 pads the score to eight digits, so 1500 becomes
        // "00001500".
        if(p1_oldScore!=GameDirector.p1_score){
            p1_scoreText.GetComponent<Text>().text=GameDirector.p1_score.ToString("D8");
            p1_oldScore=GameDirector.p1_score;
        }
        if (p1_oldLife!=GameDirector.p1_life){
            // A negative life is not shown, and the old value is kept, so this check repeats every
            // frame until life is 0 or above again.
            if (GameDirector.p1_life >= 0) {
                p1_lifeText.GetComponent<Text>().text="×"+GameDirector.p1_life.ToString("D2");
                p1_oldLife=GameDirector.p1_life;
            }
        }
        if(p2_oldScore!=GameDirector.p2_score){
            p2_scoreText.GetComponent<Text>().text=GameDirector.p2_score.ToString("D8");
            p2_oldScore=GameDirector.p2_score;
        }
        if (p2_oldLife!=GameDirector.p2_life){
            if (GameDirector.p2_life >= 0) {
                p2_lifeText.GetComponent<Text>().text="×"+GameDirector.p2_life.ToString("D2");
                p2_oldLife=GameDirector.p2_life;
            }
        }

        // The gauge drains at 0.075 per second, so a full gauge set by p1_itemgo lasts about 13.3
        // seconds (1 / 0.075). When it empties, the shot returns to normal.
        if (GameDirector.p1_shotup==true){
            p1_item01_Gauge.GetComponent<Image>().fillAmount -= 0.075f * Time.deltaTime;
            if (p1_item01_Gauge.GetComponent<Image>().fillAmount <= 0.0f){
                GameDirector.p1_shotup = false;
                // Called after shotup is cleared, so p1_shotChange picks the normal shot.
                p1_player.GetComponent<p1_Controller>().p1_shotChange();
            }
        }
        if (GameDirector.p2_shotup==true){
            p2_item01_Gauge.GetComponent<Image>().fillAmount -= 0.075f * Time.deltaTime;
            if (p2_item01_Gauge.GetComponent<Image>().fillAmount <= 0.0f){
                GameDirector.p2_shotup = false;
                p2_player.GetComponent<p2_Controller>().p2_shotChange();
            }
        }
        // When the speed gauge empties, speed goes back to the base 0.15 that Start set.
        if(GameDirector.p1_speedup==true){
            p1_item02_Gauge.GetComponent<Image>().fillAmount -= 0.075f * Time.deltaTime;
            if (p1_item02_Gauge.GetComponent<Image>().fillAmount <= 0.0f){
                GameDirector.p1_speedup = false;
                GameDirector.p1_speed=0.15f;
            }
        }
        if(GameDirector.p2_speedup==true){
            p2_item02_Gauge.GetComponent<Image>().fillAmount -= 0.075f * Time.deltaTime;
            if (p2_item02_Gauge.GetComponent<Image>().fillAmount <= 0.0f){
                GameDirector.p2_speedup = false;
                GameDirector.p2_speed=0.15f;
            }
        }

        // Gauge 3 only displays invincibility and does not control it. It drains at 0.2 per
        // second, so a full gauge lasts 5 seconds, which matches the wait in item04action.
        if(p1_item03_Gauge.GetComponent<Image>().fillAmount>0.0f){
            p1_item03_Gauge.GetComponent<Image>().fillAmount -= 0.2f * Time.deltaTime;
        }
        if(p2_item03_Gauge.GetComponent<Image>().fillAmount>0.0f){
            p2_item03_Gauge.GetComponent<Image>().fillAmount -= 0.2f * Time.deltaTime;
        }
        
        // Pausing sets timeScale to 0, which makes Time.deltaTime 0, so the gauges and timer stop.
        // WaitForSeconds uses scaled time, so the coroutines stop too. Update keeps running, which
        // lets the same button unpause.
        if (Input.GetButtonDown("start")){
            if(GameDirector.pause==false){
                Time.timeScale=0.0f;
                pauseUI.SetActive(true);
                GameDirector.pause=true;
            }else{
                Time.timeScale=1.0f;
                pauseUI.SetActive(false);
                GameDirector.pause=false;
            }
        }
        TimerController();
    }

    void TimerController() {
        // Once the timer reaches 0 it stops counting down and is no longer redrawn.
        if (GameDirector.timer <= 0.0f) {
            return;
        }
        GameDirector.timer -= Time.deltaTime;

        if (GameDirector.timer != oldtime) {
            // The custom format "000" rounds and pads, so 42.7 shows as "043" and 4.2 shows as
            // "004".
            p1_timerText.GetComponent<Text>().text=GameDirector.timer.ToString("000");
            p2_timerText.GetComponent<Text>().text=GameDirector.timer.ToString("000");
            oldtime = GameDirector.timer;

            // At 5 seconds left, timeResult starts once. Its five one-second beeps carry the round
            // to about zero before TIME UP.
            if (GameDirector.timer <= 5 && !timeupflag) {
                timeupflag = true;
                StartCoroutine("timeResult");
            }
        }
    }


    /// <summary>
    /// Marks player 1 as holding an item, shows the item-get banner for 4 seconds, then rolls an
    /// index from 1 to Length-1. The int overload of Random.Range excludes the array length. The
    /// sprite at that index is shown and the matching p1_item_0N flag is set.
    /// </summary>
    public IEnumerator p1_vsitem(){
        GameDirector.p1_item=true;
        GameDirector.instance.PlayOneShotSE(itemget);
        p1_itemgetimage.enabled=true;
        yield return new WaitForSeconds(4.0f);
        p1_itemgetimage.enabled=false;
        p1_itemImage.enabled=true;
        int rnd = Random.Range(1,p1_itemImagebox.Length);
        p1_itemImage.sprite = p1_itemImagebox[rnd];
        if (rnd==1){
            GameDirector.p1_item_01=true;
        }else if(rnd==2){
            GameDirector.p1_item_02=true;
        }else if(rnd==3){
            GameDirector.p1_item_03=true;
        }else if(rnd==4){
            GameDirector.p1_item_04=true;
        }else if(rnd==5){
            GameDirector.p1_item_05=true;
        }
        
    }

    /// <summary>
    /// Applies an item by pattern number. Patterns 1 to 3 hide the icon at once. Patterns 4 and 5
    /// keep it shown until their coroutine ends.
    /// </summary>
    public void p1_itemgo(int p1_pattern){
        if(p1_pattern==1){
            p1_itemImage.enabled=false;
            // The flag must be set before p1_shotChange runs, so that it picks the upgraded shot.
            GameDirector.p1_shotup = true;
            p1_player.GetComponent<p1_Controller>().p1_shotChange();
            p1_item01_Gauge.GetComponent<Image>().fillAmount=1.0f;
        }
        if(p1_pattern==2){
            p1_itemImage.enabled=false;
            GameDirector.p1_speedup = true;
            // 0.225 is 1.5 times the base speed of 0.15.
            GameDirector.p1_speed=0.225f;
            p1_item02_Gauge.GetComponent<Image>().fillAmount=1.0f;
        }
        if(p1_pattern==3){
            p1_itemImage.enabled=false;
        }
        if(p1_pattern==4){
            StartCoroutine("p1_item04action");
        }
        if(p1_pattern==5){
            StartCoroutine("p1_item05action");
        }
    }

    /// <summary>
    /// Makes player 1 invincible for 5 seconds and draws the sprite at half alpha meanwhile.
    /// Afterwards it restores full alpha and clears the held-item state so a new item can be taken.
    /// </summary>
    IEnumerator p1_item04action(){
        GameDirector.p1_mutekiitem=true;
        GameDirector.p1_invincible=true;
        p1_sr.color = new Color(1, 1, 1, 0.5f);
        p1_item03_Gauge.GetComponent<Image>().fillAmount=1.0f;
        yield return new WaitForSeconds(5.0f);
        p1_sr.color = new Color(1, 1, 1, 1.0f);
        GameDirector.p1_invincible=false;
        GameDirector.p1_item=false;
        GameDirector.p1_mutekiitem=false;
        p1_itemImage.enabled=false;
    }

    IEnumerator p1_item05action(){
        // Spawns seven shots one second apart along the top edge (y = 6) at random x between -8
        // and 8. The item clears after about 7 seconds.
        for (int i=0;i<7;i++){
            var obj=p1_subshotbox[i];
            float y = 6.0f;
            float x = Random.Range(-8.0f, 8.0f);
            var shot = Instantiate(obj);
            shot.transform.position = new Vector3(x,y, 0f);
            yield return new WaitForSeconds(1.0f);
        }
        GameDirector.p1_item=false;
        p1_itemImage.enabled=false;
    }



    public IEnumerator p2_vsitem(){
        GameDirector.p2_item=true;
        GameDirector.instance.PlayOneShotSE(itemget);
        p2_itemgetimage.enabled=true;
        yield return new WaitForSeconds(4.0f);
        p2_itemgetimage.enabled=false;
        p2_itemImage.enabled=true;
        int rnd = Random.Range(1,p2_itemImagebox.Length);
        p2_itemImage.sprite = p2_itemImagebox[rnd];
        if (rnd==1){
            GameDirector.p2_item_01=true;
        }else if(rnd==2){
            GameDirector.p2_item_02=true;
        }else if(rnd==3){
            GameDirector.p2_item_03=true;
        }else if(rnd==4){
            GameDirector.p2_item_04=true;
        }else if(rnd==5){
            GameDirector.p2_item_05=true;
        }
        
    }

    public void p2_itemgo(int p2_pattern){
        if(p2_pattern==1){
            p2_itemImage.enabled=false;
            GameDirector.p2_shotup = true;
            p2_player.GetComponent<p2_Controller>().p2_shotChange();
            p2_item01_Gauge.GetComponent<Image>().fillAmount=1.0f;
        }
        if(p2_pattern==2){
            p2_itemImage.enabled=false;
            GameDirector.p2_speedup = true;
            GameDirector.p2_speed=0.225f;
            p2_item02_Gauge.GetComponent<Image>().fillAmount=1.0f;
        }
        if(p2_pattern==3){
            p2_itemImage.enabled=false;
        }
        if(p2_pattern==4){
            StartCoroutine("p2_item04action");
        }
        if(p2_pattern==5){
            StartCoroutine("p2_item05action");
        }
    }

    IEnumerator p2_item04action(){
        GameDirector.p2_mutekiitem=true;
        GameDirector.p2_invincible=true;
        p2_sr.color = new Color(1, 1, 1, 0.5f);
        p2_item03_Gauge.GetComponent<Image>().fillAmount=1.0f;
        yield return new WaitForSeconds(5.0f);
        p2_sr.color = new Color(1, 1, 1, 1.0f);
        GameDirector.p2_invincible=false;
        GameDirector.p2_item=false;
        GameDirector.p2_mutekiitem=false;
        p2_itemImage.enabled=false;
    }

    /// <summary>
    /// Mirrors p1_item05action, but the shots spawn along the bottom edge (y = -6).
    /// </summary>
    IEnumerator p2_item05action(){
        for (int i=0;i<7;i++){
            var obj=p2_subshotbox[i];
            float x = Random.Range(-8.0f, 8.0f);
            float y = -6.0f;
            var shot = Instantiate(obj);
            shot.transform.position = new Vector3(x,y, 0f);
            yield return new WaitForSeconds(1.0f);
        }
        GameDirector.p2_item=false;
        p2_itemImage.enabled=false;
    }



    /// <summary>
    /// Shows "Ready" for 2.5 seconds, then "Go!!" with a random start voice for 1.5 seconds, then
    /// clears the text.
    /// </summary>
    public IEnumerator VSStart(){
        timeupText.GetComponent<Text>().text="Ready";
        yield return new WaitForSeconds(2.5f);
        timeupText.GetComponent<Text>().text="Go!!";
        int rnd = Random.Range(0, playstart.Length);
        GameDirector.instance.PlayOneShotSE(playstart[rnd]);
        yield return new WaitForSeconds(1.5f);
        timeupText.GetComponent<Text>().text="";
        
    }

    /// <summary>
    /// Loads the result scene two seconds after it is started.
    /// </summary>
    public IEnumerator lifeResult(){
        yield return new WaitForSeconds(2.0f);
        SceneManager.LoadScene("VSResultScene");
    }
    
    /// <summary>
    /// Plays five beeps one second apart. If gameoverflag was set during that time, the TIME UP
    /// ending and the scene load are skipped.
    /// </summary>
    public IEnumerator timeResult(){
        for (int i=0;i<5;i++){
            GameDirector.instance.PlayOneShotSE(time);
            yield return new WaitForSeconds(1.0f);
        }
        if(GameDirector.gameoverflag==false){
            GameDirector.gameoverflag=true;
            GameDirector.instance.PlayOneShotSE(timeup);
            timeupText.GetComponent<Text>().text="TIME UP";
            yield return new WaitForSeconds(3.0f);
            SceneManager.LoadScene("VSResultScene");
        }
    }

}
