/*
 * Runs the upgrade shop shown between stages. It displays score and lives, spends score on
 * upgrades kept in GameDirector's static fields, and loads the next stage. Items 01 to 07 each
 * have a pair of methods: clearitemNN_Event only writes the description with the current price and
 * remaining count, while clearitemNN_button makes the purchase and then rewrites that same
 * description. A purchase needs enough score and a remaining count, or for the life item fewer
 * than 99 lives. It then lowers the count, changes one gameplay value, subtracts the price and,
 * for items 01 to 07, raises the price. NextStage_button advances GameDirector.stage once and
 * loads the game scene in the background behind a loading screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class StageClearDirector : MonoBehaviour
{
    [SerializeField] private GameObject setsumeiText;
    [SerializeField] private GameObject scoreText;
    [SerializeField] private GameObject p1lifeText;
    [SerializeField] AudioClip bgm;
    [SerializeField] AudioClip coin2;//購入音
    [SerializeField] AudioClip error;//起動ボタンを押したとか
    /// <summary>
    /// NextStage_button picks one clip at random from however many are assigned in the inspector;
    /// the 7 only sets the default size.
    /// </summary>
    [SerializeField] AudioClip[] gamestart = new AudioClip[7];//ゲーム起動
    /// <summary>
    /// Handle of the scene load started in LoadData, polled until it finishes.
    /// </summary>
    AsyncOperation async;
    [SerializeField] private GameObject loadUI;//ロード画面

    // Start is called before the first frame update
    void Start()
    {
        // Reset on each entry to the shop so NextStage_button works once per visit. As a static
        // field it would otherwise keep its value across scene loads.
        GameDirector.ButtonPush = false;
        GameDirector.instance.PlaySE(bgm); //背景音楽再生
        // D9 zero-pads the integer score to nine digits, so 12345 shows as SCORE 000012345.
        // Likewise D2 shows 5 lives as × 05.
        scoreText.GetComponent<Text>().text = "SCORE " + GameDirector.score.ToString("D9");//スコア表示
        p1lifeText.GetComponent<Text>().text = "× " + GameDirector.p1_life.ToString("D2");//p1ライフ表示
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void clearitem01_Event()//ビールゲージ
    {
        // Only updates the description; nothing is bought or charged. This text is repeated in
        // clearitem01_button after a purchase, so the two must be changed together.
        if (GameDirector.clearitem01_count > 0)
        {
            setsumeiText.GetComponent<Text>().text = "ビールゲージの減少スピードが遅くなります\n(" + GameDirector.clearitem01_price + " スコア消費)\nあと" + GameDirector.clearitem01_count + "回強化できます";
        }
        else
        {
            setsumeiText.GetComponent<Text>().text = "これ以上強化できません";
        }
    }

    public void clearitem02_Event()//p1スピード制御
    {
        if (GameDirector.clearitem02_count > 0)
        {
            // The price shown is the one the next purchase will charge, read fresh on each call.
            setsumeiText.GetComponent<Text>().text = "ビーバーの移動スピードが速くなります\n(" + GameDirector.clearitem02_price + " スコア消費)\nあと" + GameDirector.clearitem02_count + "回強化できます";
        }
        else
        {
            setsumeiText.GetComponent<Text>().text = "これ以上強化できません";
        }
    }

    public void clearitem03_Event()//かじり木ボムゲージ
    {
        if (GameDirector.clearitem03_count > 0)
        {
            setsumeiText.GetComponent<Text>().text = "かじり木ゲージの増加スピードが速くなります\n(" + GameDirector.clearitem03_price + " スコア消費)\nあと" + GameDirector.clearitem03_count + "回強化できます";
        }
        else
        {
            setsumeiText.GetComponent<Text>().text = "これ以上強化できません";
        }
    }

    public void clearitem04_Event()
    {
        if (GameDirector.clearitem04_count > 0)
        {
            setsumeiText.GetComponent<Text>().text = "かじり木ボムの時間が延長されます\n(" + GameDirector.clearitem04_price + " スコア消費)\nあと" + GameDirector.clearitem04_count + "回強化できます";
        }
        else
        {
            setsumeiText.GetComponent<Text>().text = "これ以上強化できません";
        }
    }

    public void clearitem05_Event()//サブショット時間延長
    {
        if (GameDirector.clearitem05_count > 0)
        {
            setsumeiText.GetComponent<Text>().text = "サブショットの時間が延長されます\n(" + GameDirector.clearitem05_price + " スコア消費)\nあと" + GameDirector.clearitem05_count + "回強化できます";
        }
        else
        {
            setsumeiText.GetComponent<Text>().text = "これ以上強化できません";
        }
    }

    public void clearitem06_Event()//サブショット数延長
    {
        if (GameDirector.clearitem06_count > 0)
        {
            setsumeiText.GetComponent<Text>().text = "サブショットの弾が増加します\n(" + GameDirector.clearitem06_price + " スコア消費)\nあと" + GameDirector.clearitem06_count + "回強化できます";
        }
        else
        {
            setsumeiText.GetComponent<Text>().text = "これ以上強化できません";
        }
    }

    public void clearitem07_Event()//サブショット・人間弾正常延長
    {
        if (GameDirector.clearitem07_count > 0)
        {
            setsumeiText.GetComponent<Text>().text = "ビーバーとサブショットの弾の威力が強化されます\n(" + GameDirector.clearitem07_price + " スコア消費)\nあと" + GameDirector.clearitem07_count + "回強化できます";
        }
        else
        {
            setsumeiText.GetComponent<Text>().text = "これ以上強化できません";
        }
    }

    public void clearitem08_Event()
    {
        // The life item has no purchase count, so its text leaves out the remaining-upgrades line,
        // and its price never changes.
        setsumeiText.GetComponent<Text>().text = "ビーバーのライフが１回復します\n(" + GameDirector.clearitem08_price + " スコア消費)";
    }

    public void NextStage_Event()
    {
        // Only describes; the actual stage change happens in NextStage_button.
        setsumeiText.GetComponent<Text>().text = "強化を終了して次のステージへ！\nレッツビーバー！";
    }

    public void clearitem01_button()//ビールゲージ
    {
        // Both score and remaining count must pass. For example, with price 1000 and score 2500,
        // the first purchase leaves 1500 and sets the price to 2000, so a second purchase fails
        // for lack of score.
        if (GameDirector.score >= GameDirector.clearitem01_price && GameDirector.clearitem01_count > 0)
        {
            GameDirector.clearitem01_count--;
            // Each purchase lowers GameDirector.poweruptime by 0.02.
            GameDirector.poweruptime -= 0.02f;
            GameDirector.score -= GameDirector.clearitem01_price;
            // The price doubles after each purchase, so a price of P becomes 2P, then 4P. Items 03
            // to 07 follow the same rule.
            GameDirector.clearitem01_price *= 2;
            scoreText.GetComponent<Text>().text = "SCORE " + GameDirector.score.ToString("D9");
            GameDirector.instance.PlayOneShotSE(coin2);
            // When the last count is used, the description switches to the no-more-upgrades
            // message at once.
            if (GameDirector.clearitem01_count > 0)
            {
                setsumeiText.GetComponent<Text>().text = "ビールゲージの減少スピードが遅くなります\n(" + GameDirector.clearitem01_price + " スコア消費)\nあと" + GameDirector.clearitem01_count + "回強化できます";
            }
            else
            {
                setsumeiText.GetComponent<Text>().text = "これ以上強化できません";
            }
        }
        else if (GameDirector.score >= GameDirector.clearitem01_price && GameDirector.clearitem01_count <= 0)
        {
            // Reached only with enough score. When the count is used up and the score is also
            // short, the else branch shows the not-enough-score message instead.
            setsumeiText.GetComponent<Text>().text = "これ以上強化できません";
            GameDirector.instance.PlayOneShotSE(error);
        }
        else
        {
            setsumeiText.GetComponent<Text>().text = "スコアが足りません";
            GameDirector.instance.PlayOneShotSE(error);
        }
    }
    public void clearitem02_button()//p1スピード制御
    {
        if (GameDirector.score >= GameDirector.clearitem02_price && GameDirector.clearitem02_count > 0)
        {
            GameDirector.clearitem02_count--;
            // PlayerController.FixedUpdate multiplies the input axis by p1_speed each physics
            // step, so each purchase adds 0.025 units per step at full tilt.
            GameDirector.p1_speed += 0.025f;
            GameDirector.score -= GameDirector.clearitem02_price;
            // Unlike the other items, this price rises by a fixed step: P becomes P + 10000, then
            // P + 20000.
            GameDirector.clearitem02_price += 10000;
            scoreText.GetComponent<Text>().text = "SCORE " + GameDirector.score.ToString("D9");
            GameDirector.instance.PlayOneShotSE(coin2);
            if (GameDirector.clearitem02_count > 0)
            {
                setsumeiText.GetComponent<Text>().text = "ビーバーの移動スピードが速くなります\n(" + GameDirector.clearitem02_price + " スコア消費)\nあと" + GameDirector.clearitem02_count + "回強化できます";
            }
            else
            {
                setsumeiText.GetComponent<Text>().text = "これ以上強化できません";
            }
        }
        else if (GameDirector.score >= GameDirector.clearitem02_price && GameDirector.clearitem02_count <= 0)
        {
            setsumeiText.GetComponent<Text>().text = "これ以上強化できません";
            GameDirector.instance.PlayOneShotSE(error);
        }
        else
        {
            setsumeiText.GetComponent<Text>().text = "スコアが足りません";
            GameDirector.instance.PlayOneShotSE(error);
        }
    }
    public void clearitem03_button()//かじり木ボムアイテムゲージ
    {
        if (GameDirector.score >= GameDirector.clearitem03_price && GameDirector.clearitem03_count > 0)
        {
            GameDirector.clearitem03_count--;
            // Each purchase adds 0.01 to GameDirector.bombupspeed.
            GameDirector.bombupspeed += 0.01f;
            GameDirector.score -= GameDirector.clearitem03_price;
            GameDirector.clearitem03_price *= 2;
            scoreText.GetComponent<Text>().text = "SCORE " + GameDirector.score.ToString("D9");
            GameDirector.instance.PlayOneShotSE(coin2);
            if (GameDirector.clearitem03_count > 0)
            {
                setsumeiText.GetComponent<Text>().text = "かじり木ゲージの増加スピードが速くなります\n(" + GameDirector.clearitem03_price + " スコア消費)\nあと" + GameDirector.clearitem03_count + "回強化できます";
            }
            else
            {
                setsumeiText.GetComponent<Text>().text = "これ以上強化できません";
            }
        }
        else if (GameDirector.score >= GameDirector.clearitem03_price && GameDirector.clearitem03_count <= 0)
        {
            setsumeiText.GetComponent<Text>().text = "これ以上強化できません";
            GameDirector.instance.PlayOneShotSE(error);
        }
        else
        {
            setsumeiText.GetComponent<Text>().text = "スコアが足りません";
            GameDirector.instance.PlayOneShotSE(error);
        }
    }

    public void clearitem04_button()
    {
        if (GameDirector.score >= GameDirector.clearitem04_price && GameDirector.clearitem04_count > 0)
        {
            GameDirector.clearitem04_count--;
            // PlayerController.BombShot waits GameDirector.bombtime seconds, so each purchase
            // lengthens the bomb by 0.25 s.
            GameDirector.bombtime += 0.25f;
            GameDirector.score -= GameDirector.clearitem04_price;
            GameDirector.clearitem04_price *= 2;
            scoreText.GetComponent<Text>().text = "SCORE " + GameDirector.score.ToString("D9");
            GameDirector.instance.PlayOneShotSE(coin2);
            if (GameDirector.clearitem04_count > 0)
            {
                setsumeiText.GetComponent<Text>().text = "かじり木ボムの時間が延長されます\n(" + GameDirector.clearitem04_price + " スコア消費)\nあと" + GameDirector.clearitem04_count + "回強化できます";
            }
            else
            {
                setsumeiText.GetComponent<Text>().text = "これ以上強化できません";
            }
        }
        else if (GameDirector.score >= GameDirector.clearitem04_price && GameDirector.clearitem04_count <= 0)
        {
            setsumeiText.GetComponent<Text>().text = "これ以上強化できません";
            GameDirector.instance.PlayOneShotSE(error);
        }
        else
        {
            setsumeiText.GetComponent<Text>().text = "スコアが足りません";
            GameDirector.instance.PlayOneShotSE(error);
        }
    }

    public void clearitem05_button()//サブショット時間延長
    {
        if (GameDirector.score >= GameDirector.clearitem05_price && GameDirector.clearitem05_count > 0)
        {
            GameDirector.clearitem05_count--;
            // Each purchase adds 10 to GameDirector.subshottime.
            GameDirector.subshottime += 10f;
            GameDirector.score -= GameDirector.clearitem05_price;
            GameDirector.clearitem05_price *= 2;
            scoreText.GetComponent<Text>().text = "SCORE " + GameDirector.score.ToString("D9");
            GameDirector.instance.PlayOneShotSE(coin2);
            if (GameDirector.clearitem05_count > 0)
            {
                setsumeiText.GetComponent<Text>().text = "サブショットの時間が延長されます\n(" + GameDirector.clearitem05_price + " スコア消費)\nあと" + GameDirector.clearitem05_count + "回強化できます";
            }
            else
            {
                setsumeiText.GetComponent<Text>().text = "これ以上強化できません";
            }
        }
        else if (GameDirector.score >= GameDirector.clearitem05_price && GameDirector.clearitem05_count <= 0)
        {
            setsumeiText.GetComponent<Text>().text = "これ以上強化できません";
            GameDirector.instance.PlayOneShotSE(error);
        }
        else
        {
            setsumeiText.GetComponent<Text>().text = "スコアが足りません";
            GameDirector.instance.PlayOneShotSE(error);
        }
    }

    public void clearitem06_button()//サブショット回数延長
    {
        if (GameDirector.score >= GameDirector.clearitem06_price && GameDirector.clearitem06_count > 0)
        {
            GameDirector.clearitem06_count--;
            // Each purchase lowers GameDirector.subshotInterval by 0.05, and the count caps how
            // many times that can happen.
            GameDirector.subshotInterval -= 0.05f;
            GameDirector.score -= GameDirector.clearitem06_price;
            GameDirector.clearitem06_price *= 2;
            scoreText.GetComponent<Text>().text = "SCORE " + GameDirector.score.ToString("D9");
            GameDirector.instance.PlayOneShotSE(coin2);
            if (GameDirector.clearitem06_count > 0)
            {
                setsumeiText.GetComponent<Text>().text = "サブショットの弾が増加します\n(" + GameDirector.clearitem06_price + " スコア消費)\nあと" + GameDirector.clearitem06_count + "回強化できます";
            }
            else
            {
                setsumeiText.GetComponent<Text>().text = "これ以上強化できません";
            }
        }
        else if (GameDirector.score >= GameDirector.clearitem06_price && GameDirector.clearitem06_count <= 0)
        {
            setsumeiText.GetComponent<Text>().text = "これ以上強化できません";
            GameDirector.instance.PlayOneShotSE(error);
        }
        else
        {
            setsumeiText.GetComponent<Text>().text = "スコアが足りません";
            GameDirector.instance.PlayOneShotSE(error);
        }
    }
    public void clearitem07_button()//サブショット・人間弾正常延長
    {
        if (GameDirector.score >= GameDirector.clearitem07_price && GameDirector.clearitem07_count > 0)
        {
            GameDirector.clearitem07_count--;
            // Each purchase raises GameDirector.shotpower by one.
            GameDirector.shotpower++;
            GameDirector.score -= GameDirector.clearitem07_price;
            GameDirector.clearitem07_price *= 2;
            scoreText.GetComponent<Text>().text = "SCORE " + GameDirector.score.ToString("D9");
            GameDirector.instance.PlayOneShotSE(coin2);
            if (GameDirector.clearitem07_count > 0)
            {
                setsumeiText.GetComponent<Text>().text = "ビーバーとサブショットの弾の威力が強化されます\n(" + GameDirector.clearitem07_price + " スコア消費)\nあと" + GameDirector.clearitem07_count + "回強化できます";
            }
            else
            {
                setsumeiText.GetComponent<Text>().text = "これ以上強化できません";
            }
        }
        else if (GameDirector.score >= GameDirector.clearitem07_price && GameDirector.clearitem07_count <= 0)
        {
            setsumeiText.GetComponent<Text>().text = "これ以上強化できません";
            GameDirector.instance.PlayOneShotSE(error);
        }
        else
        {
            setsumeiText.GetComponent<Text>().text = "スコアが足りません";
            GameDirector.instance.PlayOneShotSE(error);
        }
    }

    public void clearitem08_button()
    {
        // Limited by the 99-life cap instead of a count, which keeps the D2 life text at two
        // digits. The price stays the same after each purchase.
        if (GameDirector.score >= GameDirector.clearitem08_price && GameDirector.p1_life < 99)
        {
            if (GameDirector.p1_life < 99)
            {
                GameDirector.p1_life++;
            }
            GameDirector.score -= GameDirector.clearitem08_price;
            scoreText.GetComponent<Text>().text = "SCORE " + GameDirector.score.ToString("D9");
            setsumeiText.GetComponent<Text>().text = "ビーバーのライフが１回復します\n(" + GameDirector.clearitem08_price + " スコア消費)";
            // Only this item changes lives, so only this handler refreshes the life text.
            p1lifeText.GetComponent<Text>().text = "× " + GameDirector.p1_life.ToString("D2");
            GameDirector.instance.PlayOneShotSE(coin2);
        }
        else if (GameDirector.score >= GameDirector.clearitem08_price && GameDirector.p1_life >= 99)
        {
            // Shown only when the score is enough and lives are at 99. A short score takes the
            // else branch instead.
            setsumeiText.GetComponent<Text>().text = "これ以上回復できません";
            GameDirector.instance.PlayOneShotSE(error);
        }
        else
        {
            setsumeiText.GetComponent<Text>().text = "スコアが足りません";
            GameDirector.instance.PlayOneShotSE(error);
        }
    }

    public void NextStage_button()//ステージ進行制御
    {
        if (!GameDirector.ButtonPush)
        {
            // The flag stays set until the next shop Start, so repeated clicks while loading do
            // nothing.
            GameDirector.ButtonPush = true;//多重起動を防ぐ処理
            // Random.Range with ints excludes the upper bound, giving an index from 0 to Length -
            // 1. An empty array would leave no valid index.
            int num = Random.Range(0, gamestart.Length);//音声をランダムに選ぶ
            GameDirector.instance.PlayOneShotSE(gamestart[num]);//ゲームスタートの音声入れ込み
            GameDirector.stage++;
            loadUI.SetActive(true); //ステージ進行中はロード画面表示する
            StartCoroutine("LoadData");
        }
    }

    IEnumerator LoadData()
    {
        // The same scene is loaded for every stage. GameDirector.stage, raised just before, and
        // the purchased upgrade values carry over because static fields survive a scene load.
        async = SceneManager.LoadSceneAsync("GameScene_01");
        // Yielding null checks once per frame until the load is done.
        while (!async.isDone)
        {
            yield return null;
        }
    }
}
