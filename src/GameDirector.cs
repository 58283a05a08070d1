/*
 * Keeps one persistent audio player plus static fields that scenes and enemies share: stage setup,
 * spawn and HP tuning, flags, and per-player versus state. Awake keeps the first instance across
 * scene loads, destroys later copies, sets the frame-rate target and reseeds Random. Update
 * handles two global keys: Escape swaps between two windowed sizes, and F toggles fullscreen.
 * Other scripts play sound through instance. PlaySE replaces the current clip, while PlayOneShotSE
 * layers a sound on top.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameDirector : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; other scripts reach the shared AudioSource through it.
    /// </summary>
    public static GameDirector instance;

    //ステージ用変数//////

    //ステージ番号//
    public static int stage;

    //青蛇の数//
    public static int stagecount;

    //敵キャラのスコア//
    public static int score;

    /// <summary>
    /// Number of prefab slots EnemyGenerator picks from. enemytypechange raises it during play, up
    /// to 5.
    /// </summary>
    public static int enemytype;

    /// <summary>
    /// Extra HP added at Start by EnemyController and Enemy03Controller; Enemy04Controller does not
    /// read it.
    /// </summary>
    public static int enemymaxhp;

    //---------------------初期化必要---------------------------------//

    //--------1Pのやつ----------//

    public static int p1_subshot;
    public static bool p1_bomb;
    public static bool p1_powerup;
    public static bool p1_escape;

    //--------2Pのやつ----------//

    public static int p2_subshot;

    public static bool p2_bomb;

    public static bool p2_powerup;

    public static bool p2_escape;



    //スタート画面、プロローグ変数//

    //ゲームクリア決めフラグ//
    public static bool gameclearflag;

    //ゲームオーバー決めフラグ//
    public static bool gameoverflag;

    public static bool pause;

    /// <summary>
    /// Tracks which windowed size Escape last chose: true after switching to 960×540.
    /// </summary>
    public static bool gamen;

    /// <summary>
    /// Holds the fullscreen state that F last set; it is never read back from Screen.
    /// </summary>
    public static bool fullscreen;
    //スタートボタンを押す//

    public static bool startsetup;

    //ボスカウント//
    public static int bosscount;

    //ボタンを押したかどうかを判定するフラグ//
    public static bool ButtonPush;

    //BGM用変数//

    private AudioSource audioSource;

    //アイテムの価格//
    public static int clearitem01_price;
    public static int clearitem02_price;
    public static int clearitem03_price;
    public static int clearitem04_price;
    public static int clearitem05_price;
    public static int clearitem06_price;
    public static int clearitem07_price;
    public static int clearitem08_price;

    //クリア時所有アイテム//
    public static int clearitem01_count;
    public static int clearitem02_count;
    public static int clearitem03_count;
    public static int clearitem04_count;
    public static int clearitem05_count;
    public static int clearitem06_count;
    public static int clearitem07_count;

    public static float poweruptime;

    public static float bombupspeed;

    public static float bombtime;

    public static float subshottime;

    /// <summary>
    /// Damage each playerbullet hit deals in story mode. Enemies also use it to detect the hit that
    /// crosses zero.
    /// </summary>
    public static int shotpower;

    public static float subshotInterval;

    //----------------------対戦用初期化不要------------------------------//

    public static bool vsmode;

    public static float o_timer;

    public static int o_p1life;

    public static int o_p2life;

    public static float o_vsmaxenemyspan;

    public static float o_vsminenemyspan;

    //-----------------------初期化必要-----------------------------//

    public static float timer;
    public static float VS_maxenemyspan;
    public static float VS_minenemyspan;

    //------------------1Pのキャラクター情報------------------------//

    public static int p1_life;

    public static float p1_speed;

    public static int p1_score;

    public static bool p1_item;

    public static bool p1_invincible;

    public static bool p1_small;

    public static bool p1_shotup;

    public static bool p1_speedup;

    public static bool p1_mutekiitem;

    public static bool p1_item_01;
    public static bool p1_item_02;
    public static bool p1_item_03;
    public static bool p1_item_04;
    public static bool p1_item_05;


    //------------------2Pのキャラクター情報-------------------------//

    public static int p2_life;

    public static float p2_speed;

    public static int p2_score;

    public static bool p2_item;

    public static bool p2_invincible;

    public static bool p2_small;

    public static bool p2_shotup;

    public static bool p2_speedup;

    public static bool p2_mutekiitem;

    public static bool p2_item_01;
    public static bool p2_item_02;
    public static bool p2_item_03;
    public static bool p2_item_04;
    public static bool p2_item_05;


    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // Destroy is deferred, so this duplicate still runs the rest of Awake and reseeds
            // Random again.
            Destroy(gameObject);
        }

        Application.targetFrameRate = 60;

        // Seeded from the millisecond part of the current time, a value from 0 to 999.
        Random.InitState(System.DateTime.Now.Millisecond);

    }

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    void Update()
    {

        // The else makes each press toggle only once. Without it, the first branch would set gamen
        // and the second would undo it in the same frame.
        if (Input.GetKeyDown(KeyCode.Escape) && gamen == false)
        {
            Screen.SetResolution(960, 540, false, 60);
            gamen = true;
        }
        else if (Input.GetKeyDown(KeyCode.Escape) && gamen == true)
        {
            Screen.SetResolution(1920, 1080, false, 60);
            gamen = false;
        }

        if (Input.GetKeyDown(KeyCode.F))
        {
            if (fullscreen == false)
            {
                Screen.fullScreen = true;
                fullscreen = true;
            }
            else if (fullscreen == true)
            {
                Screen.fullScreen = false;
                fullscreen = false;
            }
        }
    }


    public void PlaySE(AudioClip clip)
    {
        // Replaces whatever clip is playing, so this call drives a single track at a time.
        audioSource.clip = clip;
        audioSource.Play();
    }

    public void PlayOneShotSE(AudioClip clip)
    {
        // Overlaps the current clip without stopping it, so several one-shots can sound at once.
        audioSource.PlayOneShot(clip);
    }

    public void CheckAudioReference()
    {
        // Lets a caller whose Start runs before this object's Start still get a source.
        if (audioSource == null)
        {
            audioSource = GetComponent<AudioSource>();
        }
    }
}
