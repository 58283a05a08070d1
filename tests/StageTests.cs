/*
 * Drives the single-player game through a scripted Unity runtime and asserts on the shared static
 * state of GameDirector and on text, gauges and live objects in the scene. Each test starts from a
 * scene load or Play.NewRun, then moves time forward with Play.Wait, Engine.Step or Engine.Run and
 * feeds input through Engine and Program.Do. GameDirector's static fields carry lives, score,
 * stage and flags between scenes, so several tests set them before a load. The test that changes
 * the resolution restores 1920x1080 so that later tests see the usual screen size.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StageTests
{
    /// <summary>
    /// Looked up by name on every read, so it always points at the player of the scene loaded now.
    /// </summary>
    static GameObject Player { get { return GameObject.Find("p1_Player"); } }

    /// <summary>
    /// Picks the enemy prefab set for a stage from the scene's EnemyGenerator; stage 1 to 4 map to
    /// index 0 to 3, and any other value throws IndexOutOfRangeException.
    /// </summary>
    static GameObject[] StageSet(int stage)
    {
        EnemyGenerator generator = Play.Script<EnemyGenerator>("EnemyGenerator");
        return new[] { generator.m_enemyprefab1, generator.m_enemyprefab2, generator.m_enemyprefab3, generator.m_enemyprefab4 }[stage - 1];
    }

    /// <summary>
    /// Only the first of two title buttons takes effect, so the order of the two calls decides the
    /// mode.
    /// </summary>
    [Fact]
    public void Title_starts_a_new_run_and_only_the_first_press_counts()
    {
        // Values left over from an earlier run, which the new run must replace.
        GameDirector.score = 1234;
        GameDirector.p1_life = 1;
        GameDirector.stage = 3;
        Play.Load("TitleScene");
        TitleDirector title = Play.Script<TitleDirector>("TitleDirector");
        // NextScene comes first here, so the option_button press after it is ignored and vsmode
        // stays false.
        title.NextScene();
        title.option_button();
        Assert.False(GameDirector.vsmode);
        Engine.Run(2 * Engine.FrameSeconds);
        // After two frames the new run has started at stage 1 with 5 lives, score 0 and the life
        // text "×05".
        Assert.Equal("GameScene_01", Engine.SceneName);
        Assert.Equal(1, GameDirector.stage);
        Assert.Equal(5, GameDirector.p1_life);
        Assert.Equal(0, GameDirector.score);
        Assert.Equal("×05", Play.Text("Life"));

        Play.Load("TitleScene");
        title = Play.Script<TitleDirector>("TitleDirector");
        // Reversed order: option_button wins, vsmode turns on and the single-player setup never
        // starts.
        title.option_button();
        title.NextScene();
        Assert.True(GameDirector.vsmode);
        Assert.False(GameDirector.startsetup);
    }

    [Fact]
    public void GameDirector_stays_one_and_switches_the_screen()
    {
        Play.Load("TitleScene");
        GameDirector first = GameDirector.instance;
        // A second load of the title keeps the first GameDirector, and only one object with that
        // component stays live.
        Play.Load("TitleScene");
        Assert.Same(first, GameDirector.instance);
        Assert.Single(Engine.Live, go => go.GetComponent<GameDirector>() != null);

        bool full = Screen.fullScreen;
        // Escape switches between 960x540 and 1920x1080, so two presses return to the full size; F
        // flips fullscreen the same way.
        Program.Do(new[] { "press", "Escape" });
        Assert.Equal((960, 540), (Screen.width, Screen.height));
        Program.Do(new[] { "press", "Escape" });
        Assert.Equal((1920, 1080), (Screen.width, Screen.height));
        Program.Do(new[] { "press", "F" });
        Assert.NotEqual(full, Screen.fullScreen);
        Program.Do(new[] { "press", "F" });
        Assert.Equal(full, Screen.fullScreen);
    }

    [Fact]
    public void Stage_shows_its_HUD_counts_down_and_pauses()
    {
        // The HUD opens with "STAGE 01", and the score shows as nine zero-padded digits.
        Play.NewRun();
        Assert.Equal("STAGE 01", Play.Text("otherText"));
        Assert.Equal("01", Play.Text("stageText"));
        Assert.Equal("000000000", Play.Text("Score"));
        Play.Wait(2.5f);
        Assert.Equal("Go!!", Play.Text("otherText"));
        Play.Wait(1.5f);
        Assert.Equal("", Play.Text("otherText"));
        // After 2.5 s plus 1.5 s the timer reads 116, four seconds below 120, and the bomb gauge
        // has begun to fill.
        Assert.Equal("116", Play.Text("timerText"));
        Assert.InRange(Play.Fill("BombGauge"), 0.079f, 0.083f);

        // Start opens pauseUI; during the 3 s wait neither timer nor gauge moves.
        Program.Do(new[] { "press", "start" });
        Assert.True(GameObject.Find("pauseUI").activeSelf);
        string paused = Play.Text("timerText");
        float gauge = Play.Fill("BombGauge");
        Play.Wait(3f);
        Assert.Equal(paused, Play.Text("timerText"));
        Assert.Equal(gauge, Play.Fill("BombGauge"));

        Program.Do(new[] { "press", "start" });
        Assert.Null(GameObject.Find("pauseUI"));
        // Once resumed, ten seconds take the timer from 116 to 106, so the paused 3 s were not
        // counted.
        Play.Wait(10f);
        Assert.Equal("106", Play.Text("timerText"));
    }

    [Fact]
    public void Player_moves_inside_the_bounds_and_dodges()
    {
        Play.NewRun();
        Engine.Axis("1P_X", 1f);
        Engine.Axis("1P_Y", 1f);
        Play.Wait(2.5f);
        // Holding both axes long enough stops the player exactly at the bounds (8, 4.1), and the
        // opposite direction stops at (-8, -4.1).
        Assert.Equal((8f, 4.1f), (Player.transform.position.x, Player.transform.position.y));
        Engine.Axis("1P_X", -1f);
        Engine.Axis("1P_Y", -1f);
        Play.Wait(3f);
        Assert.Equal((-8f, -4.1f), (Player.transform.position.x, Player.transform.position.y));

        // A dodge makes the player invincible at once; invincibility ends within 0.4 s while
        // p1_escape stays set until about 2.4 s.
        Engine.Press("1P_Escape");
        Engine.Step();
        Assert.True(GameDirector.p1_invincible);
        Play.Wait(0.4f);
        Assert.False(GameDirector.p1_invincible);
        Assert.True(GameDirector.p1_escape);
        Play.Wait(2f);
        Assert.False(GameDirector.p1_escape);
    }

    [Fact]
    public void Player_fires_one_shot_three_after_a_power_up_and_none_while_small()
    {
        Play.NewRun();
        Assert.Equal(1, Play.NextVolley("playerbullet"));
        // Dropping the power-up item onto the player collects it on the next step and fills its
        // gauge.
        Play.Spawn(Play.Script<ItemGenerator>("ItemGenerator").Item01Prefab, Player.transform.position.x, Player.transform.position.y);
        Engine.Step();
        Assert.True(GameDirector.p1_powerup);
        Assert.InRange(Play.Fill("PowerupGauge"), 0.99f, 1f);
        Assert.Equal(3, Play.NextVolley("playerbullet"));

        // Holding 1P_Small shrinks the player to scale 0.4 and stops all shots, even with the
        // power-up.
        Engine.Hold("1P_Small");
        Engine.Step();
        Assert.Equal(0.4f, Player.transform.localScale.x);
        Assert.Equal(0, Play.NextVolley("playerbullet"));
        Engine.Release("1P_Small");

        // The power-up has run out by these 9 s, and the volley is back to one bullet.
        Play.Wait(9f);
        Assert.False(GameDirector.p1_powerup);
        Assert.Equal(1, Play.NextVolley("playerbullet"));
    }

    [Fact]
    public void A_hit_costs_one_life_then_two_seconds_of_safety()
    {
        Play.NewRun();
        // First enemy of stage 1, spawned on the player so that it hits on the next step.
        GameObject enemy = StageSet(1)[0];
        Play.Spawn(enemy, Player.transform.position.x, Player.transform.position.y);
        Engine.Step();
        Assert.Equal(4, GameDirector.p1_life);
        // A second hit at once still leaves 4 lives, because of the safety after the first hit.
        Play.Spawn(enemy, Player.transform.position.x, Player.transform.position.y);
        Engine.Step();
        Assert.Equal(4, GameDirector.p1_life);

        // A dodge, then a bomb near the end of the two seconds, ends neither safety early.
        Engine.Press("1P_Escape");
        Play.Wait(0.4f);
        Assert.True(GameDirector.p1_invincible);
        Play.Wait(1.3f);
        // The bomb item is picked up about 1.7 s after the hit, and holding action fires the bomb,
        // which clears p1_bomb.
        Play.Spawn(Play.Script<ItemGenerator>("ItemGenerator").Item03Prefab, Player.transform.position.x, Player.transform.position.y);
        Engine.Hold("1P_Action");
        Play.Wait(0.4f);
        Assert.False(GameDirector.p1_bomb);
        Assert.True(GameDirector.p1_invincible);
        Engine.Release("1P_Action");
        Play.Wait(0.4f);
        // At about 2.5 s after the first hit the safety is over, so this hit takes lives from 4 to
        // 3.
        Play.Spawn(enemy, Player.transform.position.x, Player.transform.position.y);
        Engine.Step();
        Assert.Equal(3, GameDirector.p1_life);
        // The life text follows the count only one step later.
        Engine.Step();
        Assert.Equal("×03", Play.Text("Life"));
    }

    [Fact]
    public void Items_give_a_life_the_bomb_and_a_drone()
    {
        Play.NewRun();
        ItemGenerator items = Play.Script<ItemGenerator>("ItemGenerator");
        Vector3 at = Player.transform.position;
        // The life item raises lives from 5 to 6.
        Play.Spawn(items.Item06Prefab, at.x, at.y);
        Engine.Step();
        Assert.Equal(6, GameDirector.p1_life);

        Play.Spawn(items.Item03Prefab, at.x, at.y);
        // The bomb item fills the bomb gauge to 1 and sets p1_bomb; firing it sends a 36-bullet
        // volley and makes the player invincible.
        Engine.Run(2 * Engine.FrameSeconds);
        Assert.Equal(1f, Play.Fill("BombGauge"));
        Assert.True(GameDirector.p1_bomb);
        Engine.Hold("1P_Action");
        Assert.Equal(36, Play.NextVolley("playerbullet"));
        Assert.True(GameDirector.p1_invincible);
        Assert.False(GameDirector.p1_bomb);
        Engine.Release("1P_Action");
        // Within 0.6 s the bomb's invincibility has ended and the shot is a single bullet again.
        Play.Wait(0.6f);
        Assert.False(GameDirector.p1_invincible);
        Assert.Equal(1, Play.NextVolley("playerbullet"));

        // The drone item sets p1_subshot to 1, adds one SubShotController object and switches the
        // music to subshotbgm.
        Play.Spawn(items.Item02Prefab, at.x, at.y);
        Engine.Run(2 * Engine.FrameSeconds);
        Assert.Equal(1, GameDirector.p1_subshot);
        Assert.Single(Engine.Live, go => go.GetComponent<SubShotController>() != null);
        Assert.Equal("subshotbgm", Play.Sound());
    }

    [Fact]
    public void An_enemy_killed_by_player_bullets_adds_its_score()
    {
        Play.NewRun();
        // The enemy starts at x = 8 on the player's row, so the player's shots hit it before it
        // can reach the player: score 100, lives still 5.
        Play.Spawn(StageSet(1)[0], 8f, Player.transform.position.y);
        Play.Wait(2.5f);
        Assert.Equal(100, GameDirector.score);
        Assert.Equal("000000100", Play.Text("Score"));
        Assert.Equal(5, GameDirector.p1_life);
    }

    [Fact]
    public void Spawners_fill_the_stage_with_its_enemies_apples_and_items()
    {
        Play.NewRun();
        // Setting stage before loading GameScene_01 makes the spawners use the stage 3 set.
        GameDirector.stage = 3;
        Play.Load("GameScene_01");
        // A small player fires nothing, so spawned enemies survive to be counted.
        Engine.Hold("1P_Small");
        // Unity names instantiated copies with a "(Clone)" suffix, which is how live enemies are
        // matched to the prefab set.
        string[] set3 = StageSet(3).Select(prefab => prefab.name + "(Clone)").ToArray();
        Play.Wait(7.1f);
        Assert.Contains(Play.Tagged("enemy"), go => set3.Contains(go.name));
        Assert.All(Play.Tagged("enemy"), go => Assert.Contains(go.name, set3));
        // By 10.3 s enemytype is 1 with one drone item on the field; by 12.3 s enemytype is 2 with
        // one item and one falling apple.
        Play.Wait(3.2f);
        Assert.Equal(1, GameDirector.enemytype);
        Assert.Single(Play.Tagged("subshotitem"));
        Play.Wait(2f);
        Assert.Equal(2, GameDirector.enemytype);
        Assert.Single(Play.Tagged("item"));
        GameObject apple = Assert.Single(Play.Tagged("enemybullet"), go => go.GetComponent<apple_Controller>() != null);
        float y = apple.transform.position.y;
        Engine.Step();
        // The apple's y drops after one step, and it has left the scene within 1.5 s.
        Assert.True(apple.transform.position.y < y);
        Play.Wait(1.5f);
        Assert.DoesNotContain(apple, Engine.Live);
    }

    [Fact]
    public void A_drone_fires_stops_enemy_bullets_and_leaves_after_subshottime()
    {
        Play.NewRun();
        // Set before the pickup so the drone leaves after 3 s.
        GameDirector.subshottime = 3f;
        // The small player fires nothing, so the single playerbullet volley that follows comes
        // from the drone.
        Engine.Hold("1P_Small");
        Vector3 at = Player.transform.position;
        Play.Spawn(Play.Script<ItemGenerator>("ItemGenerator").Item02Prefab, at.x, at.y);
        Engine.Run(2 * Engine.FrameSeconds);
        GameObject drone = Engine.Live.Single(go => go.GetComponent<SubShotController>() != null);
        Assert.Equal(1, Play.NextVolley("playerbullet"));

        // A stage 1 enemy bullet placed on the drone is gone after one step.
        GameObject bullet = StageSet(1)[1].GetComponent<Enemy02Controller>().e_shotPrefab.gameObject;
        GameObject shot = Play.Spawn(bullet, drone.transform.position.x, drone.transform.position.y);
        Engine.Step();
        Assert.DoesNotContain(shot, Engine.Live);

        // After subshottime the drone is gone, p1_subshot is 0 and the music is back to bgm01.
        Play.Wait(3f);
        Assert.DoesNotContain(drone, Engine.Live);
        Assert.Equal(0, GameDirector.p1_subshot);
        Assert.Equal("bgm01", Play.Sound());
    }

    [Fact]
    public void The_background_wraps_and_the_camera_letterboxes_a_4_to_3_screen()
    {
        // At 1440x1080 the camera keeps a 16:9 view: 1440 wide gives 810 high, 810 / 1080 = 0.75
        // of the height, leaving 0.125 above and below.
        Screen.SetResolution(1440, 1080, false, 60);
        try
        {
            Play.NewRun();
            Rect rect = Camera.main.rect;
            Assert.Equal((0f, 0.125f, 1f, 0.75f), (rect.x, rect.y, rect.width, rect.height));
        }
        finally
        {
            // Resets the screen size that the other tests expect.
            Screen.SetResolution(1920, 1080, false, 60);
        }
        Play.Wait(7.2f);
        // After 7.2 s the BG1 background sits between x 17 and 17.7.
        Assert.InRange(GameObject.Find("BG1").transform.position.x, 17f, 17.7f);
    }
}
