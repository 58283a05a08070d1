/*
 * Drives the versus screens (option, match and result) and asserts on GameDirector's static fields
 * and on scene text and images. Options reaches the option scene from the title; Match builds on
 * it by setting lives and time and pressing start, so each match test begins in VSModeScene with
 * known values. Result writes lives and scores straight into GameDirector, loads the result scene
 * and returns the winner text with the winner image name. Use arms one item flag and presses
 * action for a single step.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The versus mode: options, match and result.
/// </summary>
public class VersusTests
{
    /// <summary>
    /// Looked up by name on each read, so it always finds the player of the current scene.
    /// </summary>
    static GameObject P1 { get { return GameObject.Find("p1_player"); } }
    static GameObject P2 { get { return GameObject.Find("p2_player"); } }

    static void Options()
    {
        // The zeroes are replaced on the option screen, which shows 3, 3 and 180.
        GameDirector.o_p1life = 0;
        GameDirector.o_p2life = 0;
        GameDirector.o_timer = 0;
        Play.Load("TitleScene");
        Play.Click("TitleDirector", "option_button");
        Assert.True(GameDirector.vsmode);
        // One step lets the switch to VSOptionScene take place.
        Engine.Step();
    }

    static void Match(int p1Life, int p2Life, float time)
    {
        Options();
        // Set after the option screen has written its own values, so these are the ones
        // start_button carries into the match.
        GameDirector.o_p1life = p1Life;
        GameDirector.o_p2life = p2Life;
        GameDirector.o_timer = time;
        Play.Click("VS_OptionDirector", "start_button");
        Engine.Step();
    }

    /// <summary>
    /// Presses one option button the given number of times.
    /// </summary>
    static void Click(string method, int times)
    {
        for (int i = 0; i < times; i++)
        {
            Play.Click("VS_OptionDirector", method);
        }
    }

    [Fact]
    public void Options_keep_lives_and_time_in_bounds_and_start_the_match()
    {
        // Lives run from 1 to 99, and time from 10 to 990 in steps of 10 or 60.
        Options();
        Assert.Equal("VSOptionScene", Engine.SceneName);
        Assert.Equal(("03", "03", "180"), (Play.Text("p1_life"), Play.Text("p2_life"), Play.Text("timer")));
        // Ten +10 presses from 3 would reach 103 but stop at 99; +1 then leaves 99 and -1 gives
        // 98.
        Click("p1_plus10_button", 10);
        Assert.Equal((99, "99"), (GameDirector.o_p1life, Play.Text("p1_life")));
        Click("p1_plus1_button", 1);
        Click("p1_minus1_button", 1);
        Assert.Equal(98, GameDirector.o_p1life);
        // Ten -10 presses from 98 would go below zero and stop at the bottom; one -1 more still
        // leaves 1, shown as "01".
        Click("p1_minus10_button", 10);
        Click("p1_minus1_button", 1);
        Assert.Equal((1, "01"), (GameDirector.o_p1life, Play.Text("p1_life")));
        // p2: 3 + 1 = 4, -10 stops at 1, +10 gives 11.
        Click("p2_plus1_button", 1);
        Click("p2_minus10_button", 1);
        Click("p2_plus10_button", 1);
        Assert.Equal(11, GameDirector.o_p2life);

        // 180 + 14 × 60 would be 1020 and stops at 990; +10 stays 990.
        Click("time_plus60_button", 14);
        Click("time_plus10_button", 1);
        Assert.Equal((990f, "990"), (GameDirector.o_timer, Play.Text("timer")));
        // Seventeen -60 presses would drop below zero; with the final -10 the time ends at 10,
        // shown as "010".
        Click("time_minus60_button", 17);
        Click("time_minus10_button", 1);
        Assert.Equal((10f, "010"), (GameDirector.o_timer, Play.Text("timer")));
        Click("time_plus10_button", 1);
        Click("time_minus10_button", 1);
        Click("time_plus60_button", 1);
        Click("time_minus60_button", 1);
        Assert.Equal(10f, GameDirector.o_timer);

        // One button sets the enemy spans to 1 and 2, the other to 3 and 4; the last choice is the
        // one the match uses.
        Play.Click("VS_OptionDirector", "enemy_dai_button");
        Assert.Equal((1f, 2f), (GameDirector.o_vsminenemyspan, GameDirector.o_vsmaxenemyspan));
        Play.Click("VS_OptionDirector", "enemy_shou_button");
        Assert.Equal((3f, 4f), (GameDirector.o_vsminenemyspan, GameDirector.o_vsmaxenemyspan));

        Play.Click("VS_OptionDirector", "start_button");
        Engine.Step();
        Assert.Equal("VSModeScene", Engine.SceneName);
        // The match shows lives as "×01" and "×11", and the timer in three digits.
        Assert.Equal(("×01", "×11", "010"), (Play.Text("p1_life"), Play.Text("p2_life"), Play.Text("p1_timer")));
        Assert.Equal((3f, 4f), (GameDirector.VS_minenemyspan, GameDirector.VS_maxenemyspan));

        // From the option scene, title_button goes back to the title.
        Options();
        Play.Click("VS_OptionDirector", "title_button");
        Assert.Equal("TitleScene", Engine.SceneName);
    }

    [Fact]
    public void The_match_counts_down_scores_per_player_and_pauses()
    {
        Match(3, 3, 120);
        Assert.Equal("Ready", Play.Text("timeupText"));
        Assert.Equal("120", Play.Text("p2_timer"));
        // "Ready" changes to "Go!!" within 2.5 s.
        Play.Wait(2.5f);
        Assert.Equal("Go!!", Play.Text("timeupText"));

        GameObject enemy = Play.Script<VS_EnemyGenerator>("VS_EnemyGenerator").VS_enemyprefab1[0];
        Play.Spawn(enemy, 8f, P1.transform.position.y);
        // Steps up to 150 frames until p1's shots kill the enemy coming along p1's row.
        for (int frame = 0; frame < 150 && GameDirector.p1_score == 0; frame++)
        {
            Engine.Step();
        }
        // The kill scores only for p1, and the score text shows eight digits one step later.
        Assert.Equal((100, 0), (GameDirector.p1_score, GameDirector.p2_score));
        Engine.Step();
        Assert.Equal("00000100", Play.Text("p1_score"));

        // An enemy on P2 takes p2 from 3 to 2 and leaves p1 at 3.
        Play.Spawn(enemy, P2.transform.position.x, P2.transform.position.y);
        Engine.Step();
        Assert.Equal((3, 2), (GameDirector.p1_life, GameDirector.p2_life));
        Play.Spawn(enemy, P1.transform.position.x, P1.transform.position.y);
        Engine.Step();
        // A dodge inside the two seconds after a hit does not end the safety early.
        Engine.Press("1P_Escape");
        Engine.Press("2P_Escape");
        Play.Wait(0.4f);
        Assert.True(GameDirector.p1_invincible && GameDirector.p2_invincible);

        // While paused p1_timer does not change; after resuming it moves on within 2 s.
        Program.Do(new[] { "press", "start" });
        Assert.True(GameObject.Find("pauseUI").activeSelf);
        string timer = Play.Text("p1_timer");
        Play.Wait(2f);
        Assert.Equal(timer, Play.Text("p1_timer"));
        Program.Do(new[] { "press", "start" });
        Play.Wait(2f);
        Assert.NotEqual(timer, Play.Text("p1_timer"));
    }

    [Fact]
    public void An_item_box_gives_an_item_after_4_seconds()
    {
        Match(3, 3, 120);
        // Touching the item box sets p2_item and shows the get image at once.
        Play.Spawn(Play.Script<VS_ItemGenerator>("VS_ItemGenerator").p2_itembox, P2.transform.position.x, P2.transform.position.y);
        Engine.Step();
        Assert.True(GameDirector.p2_item);
        Assert.True(Play.Script<Image>("p2_itemgetimage").enabled);
        Play.Wait(4f);
        // After 4 s exactly one of the five item flags is set, and the icon sprite is numbered
        // from 1: item n shows "p2_itemImagebox[n]".
        bool[] items = { GameDirector.p2_item_01, GameDirector.p2_item_02, GameDirector.p2_item_03, GameDirector.p2_item_04, GameDirector.p2_item_05 };
        Assert.Single(items, held => held);
        Image icon = Play.Script<Image>("p2_itemImage");
        Assert.True(icon.enabled);
        Assert.Equal("p2_itemImagebox[" + (System.Array.IndexOf(items, true) + 1) + "]", icon.sprite.name);
    }

    /// <summary>
    /// Arms p1_item together with one item flag, then holds action for one step; the flag must be
    /// cleared once the item is used.
    /// </summary>
    static void Use(ref bool item)
    {
        GameDirector.p1_item = true;
        item = true;
        Engine.Hold("1P_Action");
        Engine.Step();
        Engine.Release("1P_Action");
        Assert.False(item);
    }

    [Fact]
    public void Items_1_to_5_do_what_the_director_says()
    {
        Match(3, 3, 120);
        GameObject enemy = Play.Script<VS_EnemyGenerator>("VS_EnemyGenerator").VS_enemyprefab1[0];
        // No enemy or item comes at random: a hit or a pick-up would change what the items do.
        Object.Destroy(GameObject.Find("VS_EnemyGenerator"));
        Object.Destroy(GameObject.Find("VS_ItemGenerator"));
        // Item 1 sets shotup, fills its gauge and makes the volley three bullets.
        Use(ref GameDirector.p1_item_01);
        Assert.True(GameDirector.p1_shotup);
        Assert.InRange(Play.Fill("p1_item_01"), 0.99f, 1f);
        Assert.Equal(3, Play.NextVolley("p1_bullet"));

        // Item 2 sets p1_speed to 0.225.
        Use(ref GameDirector.p1_item_02);
        Assert.Equal(0.225f, GameDirector.p1_speed);
        Assert.InRange(Play.Fill("p1_item_02"), 0.99f, 1f);

        // Item 3 fires a 36-bullet volley with invincibility that ends within 1.6 s.
        Use(ref GameDirector.p1_item_03);
        Assert.True(GameDirector.p1_invincible);
        Assert.Equal(36, Play.NextVolley("p1_bullet"));
        Play.Wait(1.6f);
        Assert.False(GameDirector.p1_invincible);

        // Item 4 keeps p1 invincible long enough that an enemy spawned on p1 takes no life over
        // 4.8 s; it ends by 5.1 s.
        Use(ref GameDirector.p1_item_04);
        Assert.True(GameDirector.p1_invincible);
        Play.Spawn(enemy, P1.transform.position.x, P1.transform.position.y);
        Play.Wait(4.8f);
        Assert.Equal(3, GameDirector.p1_life);
        Play.Wait(0.3f);
        Assert.False(GameDirector.p1_invincible);

        Use(ref GameDirector.p1_item_05);
        var barrage = new System.Collections.Generic.HashSet<GameObject>();
        // Collects each distinct p1_subshot object seen over 400 steps, so an object that lasts
        // several frames counts once; item 5 produces seven.
        for (int frame = 0; frame < 400; frame++)
        {
            barrage.UnionWith(Play.Tagged("p1_subshot"));
            Engine.Step();
        }
        Assert.Equal(7, barrage.Count);
        Assert.False(GameDirector.p1_item);
    }

    [Fact]
    public void The_last_life_lost_ends_the_match()
    {
        // p1 has one life, so the first hit ends the match and the result scene follows within 2
        // s.
        Match(1, 2, 120);
        Play.Spawn(Play.Script<VS_EnemyGenerator>("VS_EnemyGenerator").VS_enemyprefab1[0], P1.transform.position.x, P1.transform.position.y);
        Engine.Step();
        Assert.True(GameDirector.gameoverflag);
        Assert.Equal(0, GameDirector.p1_life);
        Play.Wait(2f);
        Assert.Equal("VSResultScene", Engine.SceneName);
    }

    [Fact]
    public void Time_up_ends_the_match()
    {
        // A 10 s match shows "TIME UP" just after 10 s and reaches the result scene within 3 s
        // more.
        Match(3, 3, 10);
        Play.Wait(10.1f);
        Assert.Equal("TIME UP", Play.Text("timeupText"));
        Play.Wait(3f);
        Assert.Equal("VSResultScene", Engine.SceneName);
    }

    /// <summary>
    /// Waits 9 s so that the result display has finished and titleButton is active.
    /// </summary>
    static string Result(int p1Life, int p2Life, int p1Score, int p2Score)
    {
        GameDirector.p1_life = p1Life;
        GameDirector.p2_life = p2Life;
        GameDirector.p1_score = p1Score;
        GameDirector.p2_score = p2Score;
        Play.Load("VSResultScene");
        Play.Wait(9f);
        Assert.True(GameObject.Find("titleButton").activeSelf);
        return Play.Text("winner") + " " + Play.Script<Image>("winpImage").sprite.name;
    }

    /// <summary>
    /// When both players still have lives, each life is worth 50000 points and the higher total
    /// wins.
    /// </summary>
    [Fact]
    public void Time_up_turns_each_life_into_50000_points_and_the_higher_score_wins()
    {
        // p1: 3 × 50000 = 150000; p2: 2 × 50000 + 40000 = 140000, so p1 wins with image 0, and the
        // lives show as "00" after conversion.
        Assert.Equal("WINNER!! winpImagebox[0]", Result(3, 2, 0, 40000));
        Assert.Equal(("00150000", "00140000"), (Play.Text("p1_score"), Play.Text("p2_score")));
        Assert.Equal(("00", "00"), (Play.Text("p1_life"), Play.Text("p2_life")));
        // 50000 against 50100: p2 wins with image 1.
        Assert.Equal("WINNER!! winpImagebox[1]", Result(1, 1, 0, 100));
        // 100000 against 100000: a draw with image 2.
        Assert.Equal("DRAW winpImagebox[2]", Result(2, 1, 0, 50000));
    }

    /// <summary>
    /// When a player's lives are 0 or below, the other player wins whatever the scores, and lives
    /// are shown without conversion.
    /// </summary>
    [Fact]
    public void Lives_out_names_the_one_with_lives_left_and_the_buttons_go_where_they_say()
    {
        // p1 has 0 lives, so p2 wins although p1 has the higher score.
        Assert.Equal("WINNER!! winpImagebox[1]", Result(0, 2, 900, 0));
        Assert.Equal(("00", "02"), (Play.Text("p1_life"), Play.Text("p2_life")));
        // -1 counts as out just as 0 does; both out gives a draw.
        Assert.Equal("WINNER!! winpImagebox[0]", Result(1, -1, 0, 0));
        Assert.Equal("DRAW winpImagebox[2]", Result(0, 0, 0, 0));

        // retry_button goes back to VSModeScene, option_button to VSOptionScene and title_button
        // to TitleScene.
        Play.Click("VSResultDirector", "retry_button");
        Engine.Step();
        Assert.Equal("VSModeScene", Engine.SceneName);
        Result(0, 1, 0, 0);
        Play.Click("VSResultDirector", "option_button");
        Assert.Equal("VSOptionScene", Engine.SceneName);
        Result(0, 1, 0, 0);
        Play.Click("VSResultDirector", "title_button");
        Assert.Equal("TitleScene", Engine.SceneName);
    }
}
