/*
 * Runs one stage of the shooter through static fields on GameDirector. Start resets that shared
 * state (all of it on a new run, a smaller part on every stage) and starts the opening message and
 * the enemy-hp ramp. Update redraws score and lives only when they change, fills the bomb gauge,
 * drains the power-up gauge, toggles pause and counts the stage timer down. When the timer runs
 * out, BossGenerator spawns the bosses, and each defeat goes through bossclear, which loads the
 * stage-clear scene or, after stage 4, shows the clear UI and raises the loop count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StageDirector : MonoBehaviour
{
    /// <summary>
    /// Last timer value drawn; the text is rewritten only when the timer has moved, so nothing is
    /// redrawn while paused.
    /// </summary>
    float oldtime;
    /// <summary>
    /// Makes sure BossGenerator is started only once per stage.
    /// </summary>
    bool timeupflag;

    GameObject scoreText, lifeText;

    GameObject BombGauge, PowerupGauge;

    GameObject p1_player;

    /// <summary>
    /// Both start at 0, so Update skips a score of 0; Start draws the first values itself.
    /// </summary>
    int oldScore;
    int oldLife;

    /// <summary>
    /// One of these is picked at random when "Go!!" appears.
    /// </summary>
    [SerializeField] AudioClip[] playstart = new AudioClip[3];
    [SerializeField] GameObject pauseUI;

    [SerializeField] GameObject stageText;
    [SerializeField] GameObject timerText;
    [SerializeField] GameObject otherText;

    [SerializeField] AudioClip bgm01;
    [SerializeField] AudioClip bombmax;
    [SerializeField] AudioClip lifeup;
    [SerializeField] AudioClip warningBGM;
    [SerializeField] AudioClip stageclear;
    [SerializeField] AudioClip enemyexprlosion;
    [SerializeField] AudioClip gameclear_voice;
    [SerializeField] AudioClip gameclear_bgm;
    /// <summary>
    /// Indexed by stage - 1, so stages 1 to 4 each get their own boss music.
    /// </summary>
    [SerializeField] AudioClip[] bossBGM = new AudioClip[4];

    /// <summary>
    /// Index 0 is shown while the bomb gauge fills and index 1 once it is full.
    /// </summary>
    [SerializeField] Sprite[] p1_bombGaugeImage = new Sprite[2];
    public GameObject[] m_subshotprefab = new GameObject[7];
    [SerializeField] GameObject[] m_bossprefab = new GameObject[1];

    /// <summary>
    /// Indexed by stage - 1 and given to both background renderers.
    /// </summary>
    [SerializeField] Sprite[] BGImage = new Sprite[2];
    [SerializeField] GameObject BG1, BG2;

    void Start()
    {
        p1_player = GameObject.Find("p1_Player");
        scoreText = GameObject.Find("Score");
        lifeText = GameObject.Find("Life");
        BombGauge = GameObject.Find("BombGauge");
        PowerupGauge = GameObject.Find("PowerupGauge");

        BombGauge.GetComponent<Image>().fillAmount = 0;
        PowerupGauge.GetComponent<Image>().fillAmount = 0;

        // startsetup is set by the title screen when a new game begins; this branch rebuilds the
        // whole run and then clears the flag, so later stages keep score, lives and upgrades.
        if (GameDirector.startsetup)
        {
            GameDirector.stage = 1;
            GameDirector.stagecount = 1;
            GameDirector.p1_life = 5;
            GameDirector.score = 0;

            GameDirector.p1_speed = 0.15f;
            //â?¤?‰å¼·ã?•
            GameDirector.enemymaxhp = 0;

            //ã‚ªãƒ—ã‚·ãƒ§ãƒ³â?¤?‰å¼·â?¤å€¤ãƒªã‚»ãƒƒãƒˆ
            GameDirector.clearitem01_price = 200000;
            GameDirector.clearitem02_price = 10000;
            GameDirector.clearitem03_price = 50000;
            GameDirector.clearitem04_price = 30000;
            GameDirector.clearitem05_price = 30000;
            GameDirector.clearitem06_price = 10000;
            GameDirector.clearitem07_price = 3000000;
            GameDirector.clearitem08_price = 100000;

            //æ®‹æ©Ÿâ?°â?¤æœ€å¤§æ•°ã?Œå?—ã?ˆã‚‹ãƒªã‚»ãƒƒãƒˆ
            GameDirector.clearitem01_count = 4;
            GameDirector.clearitem02_count = 8;
            GameDirector.clearitem03_count = 4;
            GameDirector.clearitem04_count = 9;
            GameDirector.clearitem05_count = 9;
            GameDirector.clearitem06_count = 7;
            GameDirector.clearitem07_count = 3;

            GameDirector.poweruptime = 0.1f;
            GameDirector.bombupspeed = 0.02f;
            GameDirector.bombtime = 0.5f;
            GameDirector.subshottime = 30f;
            GameDirector.subshotInterval = 0.45f;
            GameDirector.shotpower = 1;

            GameDirector.gameclearflag = false;

            GameDirector.startsetup = false;
        }

        // The timer is 120 seconds of scaled time. For the hp base, stagecount 1 gives 0 and
        // stagecount 2 gives 2, and the 60-second ramp adds to that.
        GameDirector.timer = 120;
        // Each loop cleared keeps its +2 on top of the stage's own rise.
        GameDirector.enemymaxhp = 2 * (GameDirector.stagecount - 1);
        GameDirector.enemytype = 1;

        GameDirector.instance.PlaySE(bgm01);
        GameDirector.bosscount = 0;
        GameDirector.p1_subshot = 0;
        GameDirector.p1_bomb = false;
        GameDirector.p1_powerup = false;
        GameDirector.p1_invincible = false;
        GameDirector.p1_small = false;
        GameDirector.p1_escape = false;
        GameDirector.gameoverflag = false;
        GameDirector.pause = false;

        // Both are started by name; the second is this class's enemymaxhp coroutine, not the
        // GameDirector field of the same name.
        StartCoroutine("StartMassage");
        StartCoroutine("enemymaxhp");

        int masu = GameDirector.stage - 1;

        BG1.GetComponent<SpriteRenderer>().sprite = BGImage[masu];
        BG2.GetComponent<SpriteRenderer>().sprite = BGImage[masu];

        // D9 pads to nine digits, so a score of 1234 shows as 000001234, and 5 lives show as ×05.
        scoreText.GetComponent<Text>().text = GameDirector.score.ToString("D9");
        lifeText.GetComponent<Text>().text = "×" + GameDirector.p1_life.ToString("D2");
        timerText.GetComponent<Text>().text = GameDirector.timer.ToString("000");

        stageText.GetComponent<Text>().text = GameDirector.stage.ToString("D2");
    }

    void Update()
    {
        if (oldScore != GameDirector.score)
        {
            scoreText.GetComponent<Text>().text = GameDirector.score.ToString("D9");
            oldScore = GameDirector.score;
        }

        // A negative life count is not drawn, so the display keeps its last value.
        if (oldLife != GameDirector.p1_life && GameDirector.p1_life >= 0)
        {
            lifeText.GetComponent<Text>().text = "×" + GameDirector.p1_life.ToString("D2");
            oldLife = GameDirector.p1_life;
        }

        // Image.fillAmount is clamped to 0..1. At a bombupspeed of 0.02 per second, an empty gauge
        // fills in 50 seconds.
        if (BombGauge.GetComponent<Image>().fillAmount < 1)  //ãƒ•ãƒ«ãƒ?ãƒ¼ã?°ä»¥ä¸‹ã?®æ™‚
        {
            BombGauge.GetComponent<Image>().fillAmount += GameDirector.bombupspeed * Time.deltaTime; //å¾?ã?«ãƒ‘ãƒ¯ãƒ¼ã‚²ãƒ¼ã‚¸ãŒè²¯ã?¾ã‚‹
        }

        // Because p1_bomb is checked first, the full sound and sprite come once per fill, not
        // every frame.
        if (GameDirector.p1_bomb == false && BombGauge.GetComponent<Image>().fillAmount >= 1)  //ãƒ•ãƒ«ãƒ?ãƒ¼ã?°ã?®æ™‚
        {
            GameDirector.instance.PlayOneShotSE(bombmax);
            BombGauge.GetComponent<Image>().sprite = p1_bombGaugeImage[1];
            GameDirector.p1_bomb = true;
        }

        // At a poweruptime of 0.1 per second, a full gauge lasts 10 seconds.
        if (GameDirector.p1_powerup == true) //æ”»æ’ƒåŠ›â?¤ä¸Šã?Œã?£ã?¦ã?„ã‚‹é?“ä¸­ã?®æ™‚ã?®å‡¦ç?† 
        {
            PowerupGauge.GetComponent<Image>().fillAmount -= GameDirector.poweruptime * Time.deltaTime; //ãƒ‘ãƒ¯ãƒ¼ã‚²ãƒ¼ã‚¸ã?ŒæŒ?ç¶šæ™‚é–“ã?«å¿œã?˜ã?¦æ¸›å°‘

            // When the gauge empties, the power-up ends and the player's PlayerController is asked
            // to change its bullet type.
            if (PowerupGauge.GetComponent<Image>().fillAmount <= 0) //æŒ?ç¶šæ™‚é–“çµ‚äº†ã?®æ™‚
            {
                GameDirector.p1_powerup = false;
                p1_player.GetComponent<PlayerController>().p1_BulletTypeChange();
            }
        }

        // A timeScale of 0 makes deltaTime 0, so the gauges, the timer and every WaitForSeconds
        // here stop. Update still runs, so the same button can unpause.
        if (Input.GetButtonDown("start"))
        {
            if (GameDirector.pause == false)
            {
                Time.timeScale = 0;
                pauseUI.SetActive(true);
                GameDirector.pause = true;
            }
            else
            {
                Time.timeScale = 1;
                pauseUI.SetActive(false);
                GameDirector.pause = false;
            }
        }

        TimerController();
    }

    void TimerController()
    {
        // Once the timer is at or below zero nothing below runs, so the boss spawn cannot start a
        // second time.
        if (GameDirector.timer <= 0) //åˆ¶é™æ™‚é–“ã?Œ0ã?«ã?ªã?£ã?Ÿæ™‚
        {
            return;
        }

        GameDirector.timer -= Time.deltaTime;
        if (GameDirector.timer != oldtime)
        {
            timerText.GetComponent<Text>().text = GameDirector.timer.ToString("000");
            oldtime = GameDirector.timer;

            // The frame that takes the timer past zero replaces the digits with BOSS and starts
            // the boss sequence.
            if (GameDirector.timer <= 0 && timeupflag == false)
            {
                timeupflag = true;
                timerText.GetComponent<Text>().color = Color.red;
                timerText.GetComponent<Text>().text = "BOSS";
                StartCoroutine("BossGenerator");
            }
        }
    }

    /// <summary>
    /// Raises the enemy hp cap by one after each 60 seconds. The timer is checked only before each
    /// wait, so the raise that lands as the timer runs out still happens.
    /// </summary>
    IEnumerator enemymaxhp()  //åˆ¶é™æ™‚é–“ä¸­æ•µã?®å¼·â?¤åŒ?
    {
        while (true)
        {
            if (GameDirector.timer <= 0)
            {
                break;
            }

            yield return new WaitForSeconds(60);
            GameDirector.enemymaxhp++;
        }
    }

    /// <summary>
    /// Adds the given amount, so a negative value drains the gauge. Below full, the sprite goes
    /// back to the filling image. The full sound plays again only after p1_bomb has been set back
    /// to false.
    /// </summary>
    public void bombGauge(float bomb)
    {
        BombGauge.GetComponent<Image>().fillAmount += bomb;

        if (BombGauge.GetComponent<Image>().fillAmount < 1)  //ãƒ•ãƒ«ãƒ?ãƒ¼ã?°ä»¥ä¸‹ã?®æ™‚
        {
            BombGauge.GetComponent<Image>().sprite = p1_bombGaugeImage[0];
        }
    }

    /// <summary>
    /// Adds to the gauge; Update drains it only while p1_powerup is true.
    /// </summary>
    public void p1_powerupGauge(float powerup)
    {
        PowerupGauge.GetComponent<Image>().fillAmount += powerup;
    }

    public void SubshotGenerator()
    {
        // Random.Range with int arguments excludes the upper bound, so each prefab in the array
        // can be chosen.
        int num = Random.Range(0, m_subshotprefab.Length);

        Instantiate(m_subshotprefab[num]);
    }

    public void enemygekiha(int enemyscore)
    {
        GameDirector.instance.PlayOneShotSE(enemyexprlosion);
        // The new score is drawn by Update on the next frame.
        GameDirector.score += enemyscore;
    }

    /// <summary>
    /// Shows STAGE and the two-digit stage number for 2.5 seconds, then "Go!!" with a random voice
    /// for 1.5 seconds, then clears the text.
    /// </summary>
    public IEnumerator StartMassage()  //ã‚²ãƒ¼ãƒ é–‹å§‹æ™‚ã?®è?§åŠ‡
    {
        otherText.GetComponent<Text>().color = Color.white;
        otherText.GetComponent<Text>().text = "STAGE " + GameDirector.stage.ToString("D2");

        yield return new WaitForSeconds(2.5f);

        otherText.GetComponent<Text>().text = "Go!!";

        int voiceplay = Random.Range(0, playstart.Length);
        GameDirector.instance.PlayOneShotSE(playstart[voiceplay]);

        yield return new WaitForSeconds(1.5f);

        otherText.GetComponent<Text>().text = "";
    }

    /// <summary>
    /// After the timer runs out, waits 7 seconds, shows WARNING with its music for 3 seconds,
    /// switches to the stage's boss music and waits 2 more seconds, then spawns one boss per loop.
    /// With stagecount 2, bosses appear 12 and 15 seconds after the timeout.
    /// </summary>
    IEnumerator BossGenerator()
    {
        yield return new WaitForSeconds(7f);

        GameDirector.instance.PlaySE(warningBGM);

        otherText.GetComponent<Text>().color = Color.yellow;
        otherText.GetComponent<Text>().text = "WARNING";

        yield return new WaitForSeconds(3f);

        otherText.GetComponent<Text>().text = "";

        int masu = GameDirector.stage - 1;

        GameDirector.instance.PlaySE(bossBGM[masu]);

        yield return new WaitForSeconds(2);

        // bosscount counts the bosses not yet beaten, those still to come too; bossclear counts it
        // down and acts only when it reaches zero.
        GameDirector.bosscount = GameDirector.stagecount;
        for (int i = 0; i < GameDirector.stagecount; i++)
        {
            GameObject boss = m_bossprefab[GameDirector.stage - 1];
            boss = Instantiate(boss);

            float posX = 5.7f;
            // Each boss is placed at x 5.7, y 0, whatever the prefab's own position.
            boss.transform.position = new Vector3(posX, 0, 0);

            yield return new WaitForSeconds(3);
        }
    }

    /// <summary>
    /// Started once for each boss defeated. With stagecount 2, the first call leaves bosscount at 1
    /// and does nothing, and the second reaches 0 and ends the stage.
    /// </summary>
    public IEnumerator bossclear()
    {
        GameDirector.bosscount--;

        if (GameDirector.bosscount == 0)
        {
            // Setting gameoverflag stops the subshots from firing during the 3-second wait.
            GameDirector.gameoverflag = true;
            yield return new WaitForSeconds(3);

            // Stages 1 to 3 go to the stage-clear scene. Stage 4 ends the loop instead.
            if (GameDirector.stage < 4)
            {
                otherText.GetComponent<Text>().color = Color.white;
                otherText.GetComponent<Text>().text = "STAGE CLEAR";
                GameDirector.instance.PlayOneShotSE(stageclear);

                yield return new WaitForSeconds(2);

                SceneManager.LoadScene("StageClearScene");
            }

            else if (GameDirector.stage == 4)
            {
                GameDirector.gameclearflag = true;
                GameDirector.ButtonPush = false;

                // The loop count and hp cap go up and stage becomes 0. The next Start recomputes
                // enemymaxhp from stagecount anyway.
                GameDirector.stagecount++;
                GameDirector.enemymaxhp += 2;

                GameDirector.stage = 0;

                yield return new WaitForSeconds(2);

                // ButtonPush was reset above, so the clear UI's button can be used once.
                clearUI.SetActive(true);

                GameDirector.instance.PlaySE(gameclear_bgm);
                GameDirector.instance.PlayOneShotSE(gameclear_voice);
            }
        }
    }

    /// <summary>
    /// Shows GAME OVER for 3 seconds, then loads the game-over scene.
    /// </summary>
    public IEnumerator gameover()
    {
        otherText.GetComponent<Text>().color = Color.white;
        otherText.GetComponent<Text>().text = "GAME OVER";
        yield return new WaitForSeconds(3);

        SceneManager.LoadScene("GameOverScene");
    }

    public AudioClip clear;
    [SerializeField] GameObject clearUI;

    public void clear_button()
    {
        // The ButtonPush guard stops repeated presses from loading the scene more than once.
        if (GameDirector.ButtonPush == false)
        {
            GameDirector.ButtonPush = true;
            GameDirector.gameclearflag = false;
            SceneManager.LoadScene("StageClearScene");
        }
    }
}
