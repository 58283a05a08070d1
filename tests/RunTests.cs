/*
 * Plays whole stretches of a run through the Play helpers and checks scene names, UI texts, sounds
 * and GameDirector's static counters. The tests set GameDirector's static fields directly to reach
 * a situation: a stage, a loop, a life count, a score or a shot power. They then step the engine
 * frame by frame. The helpers build on one another: TwoBosses and ClearStage4 start a run, reload
 * GameScene_01 with the new values and call TimeUp, and BeatTheBosses then shoots down whatever
 * bosses are live. GameDirector's state is static and outlives scene loads, so a test sets what it
 * relies on after NewRun or Shop.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Bosses, stage clear, the shop, game over and game clear.
/// </summary>
public class RunTests
{
    /// <summary>
    /// Runs out the stage's timer and waits for its first boss.
    /// </summary>
    static void TimeUp()
    {
        // A timer just above zero runs out in the next frame, and the timer text turns to "BOSS"
        // at once. "WARNING" shows 7.1 seconds later, and the last 5 seconds let the first boss
        // arrive.
        GameDirector.timer = 0.01f;
        Engine.Step();
        Assert.Equal("BOSS", Play.Text("timerText"));
        Play.Wait(7.1f);
        Assert.Equal("WARNING", Play.Text("otherText"));
        Play.Wait(5f);
    }

    /// <summary>
    /// Small and at the bottom edge, the player neither shoots a boss down nor meets an item.
    /// </summary>
    static void StandAside()
    {
        // Play.Load releases every button and zeroes every axis, so this input stays held only
        // until the next Load. A test that reloads the scene after StandAside must call it again.
        Engine.Hold("1P_Small");
        Engine.Axis("1P_Y", -1f);
    }

    /// <summary>
    /// Shoots each boss down with player bullets.
    /// </summary>
    static void BeatTheBosses()
    {
        GameObject shot = GameObject.Find("p1_Player").GetComponent<PlayerController>().p1_shotPrefab.gameObject;
        // The loop gives up after 3000 frames or at game over, and the assertion below then fails
        // if any boss is left.
        for (int frame = 0; frame < 3000 && GameDirector.gameoverflag == false; frame++)
        {
            // Tagged is read afresh each frame, so a boss that arrives later is shot too. A bullet
            // is copied straight onto the boss, so hits don't depend on aiming.
            foreach (GameObject boss in Play.Tagged("boss"))
            {
                Play.Spawn(shot, boss.transform.position.x, boss.transform.position.y);
            }
            Engine.Step();
        }
        Assert.Empty(Play.Tagged("boss"));
    }

    /// <summary>
    /// A stage of the second loop, where two bosses come, up to the first boss.
    /// </summary>
    static void TwoBosses()
    {
        Play.NewRun();
        // 99 lives keep the player alive through the boss fight. The scene is reloaded afterwards
        // so that it starts with these values.
        GameDirector.p1_life = 99;
        GameDirector.stagecount = 2;
        Play.Load("GameScene_01");
        StandAside();
        TimeUp();
    }

    [Fact]
    public void The_last_boss_down_clears_the_stage()
    {
        TwoBosses();
        // Instantiate names copies with "(Clone)", so this is a spawned copy of the first boss
        // prefab. A second boss joins within 3 seconds, and bosscount then reads 2.
        Assert.Equal("Boss01Controller(Clone)", Assert.Single(Play.Tagged("boss")).name);
        Assert.Equal("bossBGM[0]", Play.Sound());
        Play.Wait(3f);
        Assert.Equal(2, Play.Tagged("boss").Length);
        Assert.Equal(2, GameDirector.bosscount);

        int score = GameDirector.score;
        BeatTheBosses();
        // Each boss here adds 100 to the score, so the two give score + 200.
        Assert.Equal(score + 2 * 100, GameDirector.score);
        Play.Wait(3f);
        Assert.Equal("STAGE CLEAR", Play.Text("otherText"));
        Play.Wait(2f);
        Assert.Equal("StageClearScene", Engine.SceneName);
    }

    [Fact]
    public void A_boss_shot_down_before_the_next_one_comes_does_not_clear_the_stage()
    {
        TwoBosses();
        GameObject first = Assert.Single(Play.Tagged("boss"));
        GameObject shot = GameObject.Find("p1_Player").GetComponent<PlayerController>().p1_shotPrefab.gameObject;
        // Only the first boss is shot, for at most 50 frames, until it leaves Engine.Live.
        // Contains compares references, since GameObject does not override equality.
        for (int frame = 0; frame < 50 && Engine.Live.Contains(first); frame++)
        {
            Play.Spawn(shot, first.transform.position.x, first.transform.position.y);
            Engine.Step();
        }
        Assert.DoesNotContain(first, Engine.Live);
        Play.Wait(3f);
        Assert.Single(Play.Tagged("boss"));
        // bosscount matches the one boss still live, as it read 2 with two bosses in the test
        // above, and the game goes on.
        Assert.Equal(1, GameDirector.bosscount);
        Assert.False(GameDirector.gameoverflag);
    }

    static int EnemyScore(GameObject enemy)
    {
        // GetField returns null when the first MonoBehaviour on the enemy has no private instance
        // field of this name, and GetValue then throws. The value must be an int, or the cast
        // throws.
        MonoBehaviour script = enemy.GetComponent<MonoBehaviour>();
        return (int)script.GetType().GetField("EnemyScore", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(script);
    }

    [Fact]
    public void With_bought_shot_power_every_enemy_and_boss_dies_and_scores_once()
    {
        Play.NewRun();
        // Above every HP (200 at most), so the first bullet takes it below zero; the second must not kill again.
        GameDirector.shotpower = 1000;
        EnemyGenerator generator = Play.Script<EnemyGenerator>("EnemyGenerator");
        StageDirector director = Play.Script<StageDirector>("StageDirector");
        // m_bossprefab is private, so it is read by reflection. Distinct drops enemy prefabs
        // listed in more than one generator array before the bosses are appended, so each prefab
        // spawns once. The targets stand in a column at x = 10, from y = -3.5 up in steps of 0.5,
        // so the 15th stands at -3.5 + 14 × 0.5 = 3.5.
        GameObject[] bosses = (GameObject[])typeof(StageDirector).GetField("m_bossprefab", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(director);
        GameObject[] targets = generator.m_enemyprefab1.Concat(generator.m_enemyprefab2).Concat(generator.m_enemyprefab3)
            .Concat(generator.m_enemyprefab4).Distinct().Concat(bosses)
            .Select((prefab, i) => Play.Spawn(prefab, 10f, -3.5f + i * 0.5f)).ToArray();
        Assert.Equal(15, targets.Length);
        // The expected score counts each target's EnemyScore exactly once.
        int score = GameDirector.score + targets.Sum(EnemyScore);
        GameObject shot = GameObject.Find("p1_Player").GetComponent<PlayerController>().p1_shotPrefab.gameObject;
        Engine.Step();
        foreach (GameObject target in targets)
        {
            Play.Spawn(shot, target.transform.position.x, target.transform.position.y);
            Play.Spawn(shot, target.transform.position.x, target.transform.position.y);
        }
        // Two bullets sit on every target for this one frame. All targets must be gone and the
        // score must match the sum, so a second hit on an already dying target adds nothing.
        Engine.Step();
        Assert.DoesNotContain(targets, Engine.Live.Contains);
        Assert.Equal(score, GameDirector.score);
    }

    static void ClearStage4()
    {
        Play.NewRun();
        GameDirector.p1_life = 99;
        // Stage 4 is the one whose clear leads to the game clear. A one-HP cap lets BeatTheBosses
        // finish quickly.
        GameDirector.stage = 4;
        Play.Load("GameScene_01");
        GameDirector.enemymaxhp = 1;
        TimeUp();
        BeatTheBosses();
        Play.Wait(5.1f);
        Assert.True(GameObject.Find("clearUI").activeSelf);
        Assert.Equal("gameclear_bgm", Play.Sound());
        // After the clear, stage is back to 0, stagecount to 2 and enemymaxhp to 3.
        Assert.Equal((0, 2, 3), (GameDirector.stage, GameDirector.stagecount, GameDirector.enemymaxhp));
        Play.Wait(2.5f);
        Assert.True(GameObject.Find("gameclear_background").activeSelf);
    }

    [Fact]
    public void Stage_4_cleared_shows_the_clear_UI_whose_button_opens_the_shop()
    {
        ClearStage4();
        // The clear button changes the scene at once, with no frame stepped.
        Play.Click("StageDirector", "clear_button");
        Assert.Equal("StageClearScene", Engine.SceneName);
        Engine.Step();
        Play.Click("StageClearDirector", "NextStage_button");
        Engine.Step();
        Assert.Equal(1, GameDirector.stage);
        Assert.Equal("STAGE 01", Play.Text("otherText"));
        // Moving on from the shop leaves stage 1, and enemymaxhp at 2, one below its value just
        // after the clear.
        Assert.Equal(2, GameDirector.enemymaxhp);
    }

    [Fact]
    public void Stage_4_cleared_returns_to_the_title_on_Enter()
    {
        ClearStage4();
        // No frame is stepped, so the press has already changed the scene when Do returns.
        Program.Do(new[] { "press", "Return" });
        Assert.Equal("TitleScene", Engine.SceneName);
    }

    [Fact]
    public void Enemy_max_HP_rises_after_each_60_seconds_of_stage_time()
    {
        Play.NewRun();
        GameDirector.p1_life = 99;
        // 59.9 seconds leave enemymaxhp at 0. The next 0.2 seconds cross the 60-second mark and
        // raise it to 1.
        Play.Wait(59.9f);
        Assert.Equal(0, GameDirector.enemymaxhp);
        Play.Wait(0.2f);
        Assert.Equal(1, GameDirector.enemymaxhp);
    }

    [Fact]
    public void The_last_life_lost_is_game_over()
    {
        Play.NewRun();
        GameDirector.p1_life = 1;
        GameObject player = GameObject.Find("p1_Player");
        // An enemy copy placed right on the player hits it in the next frame, and with one life
        // left that frame sets gameoverflag.
        Play.Spawn(Play.Script<EnemyGenerator>("EnemyGenerator").m_enemyprefab1[0], player.transform.position.x, player.transform.position.y);
        Engine.Step();
        Assert.True(GameDirector.gameoverflag);
        Assert.Equal("GAME OVER", Play.Text("otherText"));
        Play.Wait(3f);
        Assert.Equal("GameOverScene", Engine.SceneName);
    }

    [Fact]
    public void Game_over_keeps_a_higher_score_deletes_it_on_A_and_C_and_retries()
    {
        // The stored high score is removed first, so the first game over with 500 stores it. A
        // later 300 leaves it at 500. Scores are shown zero-padded to nine digits.
        PlayerPrefs.DeleteKey("HIGH SCORE");
        GameDirector.score = 500;
        Play.Load("GameOverScene");
        Assert.Equal("SCORE  000000500", Play.Text("Score"));
        Assert.Equal("HIGH SCORE　000000500", Play.Text("HighScore"));
        GameDirector.score = 300;
        Play.Load("GameOverScene");
        Assert.Equal("HIGH SCORE　000000500", Play.Text("HighScore"));
        Assert.Equal(500, PlayerPrefs.GetInt("HIGH SCORE", 0));

        // Holding A and C together for one frame deletes the stored high score.
        Engine.Hold("A");
        Engine.Hold("C");
        Engine.Step();
        Assert.Equal(0, PlayerPrefs.GetInt("HIGH SCORE", 0));

        Play.Click("GameOverDirector", "retly_button");
        Engine.Step();
        Assert.Equal("GameScene_01", Engine.SceneName);
        // Retrying resets the run to stage 1, five lives and a score of 0.
        Assert.Equal((1, 5, 0), (GameDirector.stage, GameDirector.p1_life, GameDirector.score));

        Play.Load("GameOverScene");
        Play.Click("GameOverDirector", "title_button");
        Assert.Equal("TitleScene", Engine.SceneName);
    }

    static void Shop(int score)
    {
        Play.NewRun();
        GameDirector.score = score;
        Play.Load("StageClearScene");
    }

    [Fact]
    public void A_purchase_takes_its_price_and_raises_it()
    {
        // The first item costs 200000 here: 500000 − 200000 = 300000. Its price rises to 400000
        // and the count drops from 4 to 3, and the description shows both new numbers.
        Shop(500000);
        Play.Click("StageClearDirector", "clearitem01_button");
        Assert.Equal((300000, 400000, 3), (GameDirector.score, GameDirector.clearitem01_price, GameDirector.clearitem01_count));
        Assert.Equal(0.08f, GameDirector.poweruptime, 4);
        Assert.Equal("SCORE 000300000", Play.Text("scoreText"));
        Assert.Equal("ビールゲージの減少スピードが遅くなります\n(400000 スコア消費)\nあと3回強化できます", Play.Text("setsumeiText"));

        Play.Click("StageClearDirector", "clearitem02_button");
        // The second item costs 10000 (300000 → 290000), and its price doubles to 20000. Float
        // values are compared to four decimal places.
        Assert.Equal((290000, 20000, 7), (GameDirector.score, GameDirector.clearitem02_price, GameDirector.clearitem02_count));
        Assert.Equal(0.175f, GameDirector.p1_speed, 4);
    }

    [Fact]
    public void A_purchase_is_refused_when_the_score_is_short_or_the_item_maxed()
    {
        Shop(20000);
        Play.Click("StageClearDirector", "clearitem01_button");
        Assert.Equal("スコアが足りません", Play.Text("setsumeiText"));
        Assert.Equal((20000, 4), (GameDirector.score, GameDirector.clearitem01_count));

        // The score is set to 100000 after the first click, so the final check shows only that the
        // second click, made at count 0, charges nothing.
        GameDirector.clearitem06_count = 1;
        Play.Click("StageClearDirector", "clearitem06_button");
        Assert.Equal("これ以上強化できません", Play.Text("setsumeiText"));
        GameDirector.score = 100000;
        Play.Click("StageClearDirector", "clearitem06_button");
        Assert.Equal("これ以上強化できません", Play.Text("setsumeiText"));
        Assert.Equal((100000, 0), (GameDirector.score, GameDirector.clearitem06_count));
    }

    [Fact]
    public void The_life_purchase_stops_at_99()
    {
        Shop(1000000);
        GameDirector.p1_life = 98;
        Play.Click("StageClearDirector", "clearitem08_button");
        Assert.Equal("× 99", Play.Text("p1lifeText"));
        Play.Click("StageClearDirector", "clearitem08_button");
        Assert.Equal("これ以上回復できません", Play.Text("setsumeiText"));
        // One life is bought for 100000 (1000000 → 900000). The refused second click charges
        // nothing, and life stays at 99.
        Assert.Equal((99, 900000), (GameDirector.p1_life, GameDirector.score));
    }

    [Fact]
    public void The_next_stage_button_counts_once()
    {
        Shop(0);
        StageClearDirector shop = Play.Script<StageClearDirector>("StageClearDirector");
        // Both calls fall in the same frame. loadUI shows at once, and two frames later the game
        // scene is loaded with stage 2 and "02" shown, so the second call did not count again.
        shop.NextStage_button();
        shop.NextStage_button();
        Assert.True(GameObject.Find("loadUI").activeSelf);
        Engine.Run(2 * Engine.FrameSeconds);
        Assert.Equal("GameScene_01", Engine.SceneName);
        Assert.Equal(2, GameDirector.stage);
        Assert.Equal("02", Play.Text("stageText"));
    }
}
