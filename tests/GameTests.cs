/*
 * Plays the game end to end through Program.Start and Program.Run, then checks what it printed and
 * what the scene holds. xUnit builds a new Game for each test, and the Game sends Console output
 * to its own buffer, resets the static menu choices and music holder, and starts the game at the
 * splash. Dispose puts the real console back. Tests drive the game with text commands such as
 * wait, click, press and release, then read the printed sound and ad calls, scene objects,
 * animator clips and static counters. Static state carries over from test to test, so the assembly
 * runs one test at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays a new game through the start, from the splash on, and reads what it prints.</summary>
public abstract class Game : IDisposable
{
    // The seed whose first coin sends a new melee enemy straight at the player.
    protected const int Chase = 2;
    /// <summary>
    /// The real console is kept so that Dispose can restore it. Without that, later output would
    /// still go into this test's buffer.
    /// </summary>
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();

    protected Game()
    {
        // Output is redirected before Program.Start so that the splash's SDK and ad calls are
        // captured. The statics reset below outlive each test instance and would otherwise start
        // the game with the previous test's character, map and music holder.
        Console.SetOut(output);
        MenuControl.indexnv = 0;
        MenuControl.indexmap = 0;
        AudioControl.Instance = null;
        Program.Start();
    }

    public void Dispose() { Console.SetOut(console); }

    /// <summary>Runs the commands and gives back what they printed.</summary>
    protected string Run(params string[] commands)
    {
        // Only the text printed by these commands is returned. If 100 characters were already in
        // the buffer and the commands print 20 more, Substring(100) gives just those 20.
        int from = output.GetStringBuilder().Length;
        foreach (var command in commands) Program.Run(command);
        return output.ToString().Substring(from);
    }

    /// <summary>
    /// Everything printed since construction, the splash included.
    /// </summary>
    protected string Printed => output.ToString();

    /// <summary>
    /// The first wait lets the splash finish and the menu load. Clicking nv0 then picks the
    /// unlocked first character, and the last wait lets the fight level load.
    /// </summary>
    protected void Fight() { Run("wait 1", "click nv0 clickMe", "wait 0.1"); }

    protected bool Until(Func<bool> done, float seconds)
    {
        // Polls in 0.1 second steps for roughly seconds/0.1 steps. Checking once more after the
        // loop means a condition met on the last wait still counts.
        for (float t = 0; t < seconds && !done(); t += 0.1f) Run("wait 0.1");
        return done();
    }

    protected static PlayerControl Player => PlayerControl.Instance;
    protected static GameObject Find(string name) => Program.Find(name);
    /// <summary>
    /// The hp bar's x scale, which is 1 when full. The tests show each hit taking off a third.
    /// </summary>
    protected static float Fill => Find("hpBar").transform.localScale.x;
    protected static string Clip(GameObject o) => o.GetComponent<Animator>().clip;
    /// <summary>
    /// Counts non-overlapping occurrences. For example, "a,b,a" split on "a" gives "", ",b," and
    /// "", which is 3 pieces and so 2 occurrences.
    /// </summary>
    protected static int Count(string text, string part) => text.Split(part).Length - 1;
    protected static bool Shown(GameObject o) => o.activeInHierarchy;

    protected static List<EnemyControl> Enemies() =>
        Engine.Scene.Select(o => o.GetComponent<EnemyControl>()).Where(e => e != null && e.enemyState != EnemyControl.EnemyState.die).ToList();

    /// <summary>An enemy from the fight's own prefab (0 melee, 1 thrower), placed from the player.</summary>
    protected static GameObject Spawn(int kind, float dx, float dy)
    {
        var enemy = UnityEngine.Object.Instantiate(GameManager.Instance.Enemy[kind]);
        // dx and dy are an offset from the player, so a positive dx places the enemy to the
        // player's right.
        enemy.transform.position = Player.transform.position + new Vector3(dx, dy);
        return enemy;
    }

    /// <summary>
    /// Three hits take the bar from 1 to 2/3, then 1/3, then 0.
    /// </summary>
    protected static void Die() { for (int i = 0; i < 3; i++) Player.hit(); }
}

public class Jobs : Game
{
    [Fact]
    public void Splash_starts_the_sdk_and_loads_the_menu_after_it_finishes()
    {
        Run("wait 0.5");
        string splash = Printed;
        Assert.Equal(4, Count(splash, "a.a.AdConfig.setDefaultAds(currentActivity, "));
        Assert.Contains("a.a.B.a(currentActivity, 3, a.a.RequestListener)", splash);
        Assert.Contains("Advertisement.Initialize(", splash);
        Assert.Contains("a.a.AdConfig.loadAndShowAds(start_app, currentActivity)", splash);
        Assert.Contains("a.a.AdConfig.loadExitAds(currentActivity)", splash);
        // At 0.5 seconds the splash is still level 0; by 0.8 seconds in total the menu, level 1,
        // has loaded.
        Assert.Equal(0, Application.loadedLevel);
        Run("wait 0.3");
        Assert.Equal(1, Application.loadedLevel);

        // An SDK that answers during its start call still gets the start ad and the menu.
        AndroidJavaClass.answerAtOnce = true;
        // The finally block clears the flag so that later tests get an SDK that answers only
        // afterwards. The count of two below covers this start plus the one in the constructor.
        try { Program.Start(); }
        finally { AndroidJavaClass.answerAtOnce = false; }
        Run("wait 0.8");
        Assert.Equal(2, Count(Printed, "loadAndShowAds(start_app"));
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void Music_plays_once_and_lives_on_while_sounds_reach_master_audio()
    {
        Fight();
        Run("press Space", "wait 0.3");
        // The bg sound plays once and stays at one even after scene 0 reloads, and only one music
        // object exists afterwards.
        Assert.Equal(1, Count(Printed, "MasterAudio.PlaySound(bg)"));
        Assert.Contains("MasterAudio.PlaySound(attack1)", Printed);
        Assert.Same(AudioControl.Instance.gameObject, Find("music"));
        SceneManager.LoadScene(0);
        Run("wait 0.1");
        Assert.Equal(1, Count(Printed, "MasterAudio.PlaySound(bg)"));
        Assert.Single(Engine.Scene, o => o.name == "music");
    }

    [Fact]
    public void Menu_locks_characters_until_their_video_finished()
    {
        Run("wait 1");
        Func<string[]> sprites = () => new[] { 0, 1, 2 }.Select(i => Find("nv" + i).GetComponent<UISprite>().spriteName).ToArray();
        Assert.Equal(new[] { "nv0", "nv1_lock", "nv2_lock" }, sprites());
        // Clicking a locked character leaves the menu on level 1. Only a finished rewarded video
        // opens the fight as that character, and the character then shows unlocked back on the
        // menu.
        Run("click nv2 clickMe", "wait 0.1");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Contains("Advertisement.Show(rewardedVideo)", Run("click video clickVideo", "wait 0.1"));
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(2, Player._ani.GetFloat("player"));
        Run("click Player home", "wait 0.1");
        Assert.Equal(new[] { "nv0", "nv1_lock", "nv2" }, sprites());
    }

    [Fact]
    public void Waves_follow_the_map_and_passing_the_finish_wins()
    {
        Fight();
        Run("press RightArrow");
        var waves = new List<int>();
        // Each pass waits up to 30 seconds for a wave or the win panel. It checks that the wave's
        // enemies appear 7 to 8 units from the camera and that the camera holds still for 1.6
        // seconds, then kills every enemy with a 9-point hit.
        while (Until(() => Enemies().Count > 0 || Shown(Player.win), 30) && !Shown(Player.win))
        {
            float camera = Camera.main.transform.position.x;
            Assert.InRange(Math.Abs(Enemies()[0].transform.position.x - camera), 7, 8);
            Run("wait 1.6");
            Assert.Equal(camera, Camera.main.transform.position.x);
            waves.Add(Enemies().Count);
            Enemies().ForEach(e => e.hit(9));
        }
        // map0 is 4,2,2,3,3: entries 2 and 3 are waves, entry 4 (countMap) is skipped.
        Assert.Equal(new[] { 2, 3 }, waves);
        Assert.Equal(30, Find("dich(Clone)").transform.position.x);
        Assert.Contains("a.a.AdConfig.loadAndShowAds(game_over, currentActivity)", Printed);
    }

    [Fact]
    public void Arrows_move_the_player_at_one_speed_within_its_bounds_with_the_camera()
    {
        Fight();
        var player = Player.transform;
        Run("press RightArrow", "wait 1");
        Assert.Equal("player_move", Clip(Player.gameObject));
        Assert.Equal(0, player.position.x, 1);
        Assert.Equal(0, player.eulerAngles.y);
        Assert.True(Camera.main.transform.position.x > 1.5f);
        Run("press UpArrow", "wait 1");
        Assert.Equal(-0.7f, player.position.y, 3);
        float camera = Camera.main.transform.position.x;
        // The player is placed 2 right of the camera and walked left for 4 seconds. The player
        // faces 180 and stops at the camera's x minus 6, while the camera stays put.
        player.position = new Vector3(camera + 2, player.position.y);
        Run("release UpArrow", "release RightArrow", "press LeftArrow", "wait 4");
        Assert.Equal(180, player.eulerAngles.y);
        Assert.Equal(camera, Camera.main.transform.position.x);
        Assert.Equal(Camera.main.transform.position.x - 6, player.position.x, 3);
        Run("release LeftArrow", "wait 0.1");
        Assert.Equal("player_idle", Clip(Player.gameObject));
    }

    [Fact]
    public void A_strike_hurts_each_enemy_on_its_ray_once()
    {
        Fight();
        // Two enemies stand in front along the strike's ray and one stands behind. The single
        // attack sound should bring two Ehit sounds, and the enemy behind should not take the hit.
        var near = Spawn(0, 0.6f, 0);
        var far = Spawn(0, 1f, 0);
        var behind = Spawn(0, -1f, 0);
        string strike = Run("press Space", "wait 0.3");
        Assert.Equal(1, Count(strike, "PlaySound(attack1)"));
        Assert.Equal(2, Count(strike, "PlaySound(Ehit)"));
        Assert.Equal("hit", Clip(near));
        Assert.Equal("hit", Clip(far));
        Assert.NotEqual("hit", Clip(behind));
    }

    [Fact]
    public void The_melee_enemy_swings_at_the_player_flinches_and_dies_counted()
    {
        Fight();
        // The seed is set before Spawn so that the new enemy's first random choice is to chase the
        // player.
        UnityEngine.Random.InitState(Chase);
        var enemy = Spawn(0, 3, 0);
        Assert.Contains("PlaySound(knife)", Run("wait 3"));
        Assert.Equal(2f / 3, Fill, 3);
        var control = enemy.GetComponent<EnemyControl>();
        // A 1-point hit makes the enemy flinch with a hit effect. A 5-point hit then kills it,
        // raising countCurrentEnemy to 1, and the enemy leaves the scene within a second.
        control.hit(1);
        Assert.Equal("hit", Clip(enemy));
        Assert.NotNull(Find("Effhit(Clone)"));
        control.hit(5);
        Assert.Equal("die", Clip(enemy));
        Assert.Equal(1, GameManager.Instance.countCurrentEnemy);
        Assert.Contains("PlaySound(Ehit)", Printed);
        Assert.Contains("PlaySound(Edie)", Printed);
        Run("wait 1");
        Assert.DoesNotContain(enemy, Engine.Scene);
    }

    [Fact]
    public void The_thrower_throws_a_bottle_that_turns_to_fire_then_runs_off_and_dies_counted()
    {
        Fight();
        var thrower = Spawn(1, 4, 0);
        Assert.True(Until(() => Find("chai(Clone)") != null, 4));
        // The bottle's x is read when it first appears. The fire should land 2.5 to 3.5 units left
        // of that point.
        float x = Find("chai(Clone)").transform.position.x;
        Assert.True(Until(() => Find("lua(Clone)") != null, 1.2f));
        Assert.InRange(x - Find("lua(Clone)").transform.position.x, 2.5f, 3.5f);
        Assert.True(Fill < 1);
        Assert.True(Until(() => !Engine.Scene.Contains(thrower), 10));
        Assert.Equal(1, GameManager.Instance.countCurrentEnemy);
    }

    [Fact]
    public void Hits_shrink_the_bar_and_declining_the_revive_ends_the_game()
    {
        Fight();
        Run("press RightArrow");
        // While the right arrow is held, the hit clip gives way to the move clip within 0.5
        // seconds. A third hit opens the revive panel and sets timeScale to 0, and closing the
        // panel shows the game-over panel with its ad.
        Player.hit();
        Assert.Equal(2f / 3, Fill, 3);
        Assert.Equal("player_hit", Clip(Player.gameObject));
        Run("wait 0.5");
        Assert.Equal("player_move", Clip(Player.gameObject));
        Player.hit();
        Player.hit();
        Assert.True(Shown(Player.hs));
        Assert.Equal(0, Time.timeScale);
        string end = Run("click Player CloseHs", "wait 1.2");
        Assert.False(Shown(Player.hs));
        Assert.True(Shown(Player.ove));
        Assert.Contains("a.a.AdConfig.loadAndShowAds(game_over, currentActivity)", end);
    }

    [Fact]
    public void Next_replay_home_and_escape_leave_the_fight_as_asked()
    {
        Fight();
        // Next raises indexmap from 0 to 1, but at 10 it leaves the index at 10. Replay keeps the
        // map and reloads level 2, and Escape shows the back-to-menu ad and returns to level 1.
        Run("click Player next", "wait 0.1");
        Assert.Equal(1, MenuControl.indexmap);
        MenuControl.indexmap = 10;
        Run("click Player next", "wait 0.1");
        Assert.Equal(10, MenuControl.indexmap);
        Assert.Equal(9, GameManager.Instance.countMap);
        Run("click Player replay", "wait 0.1");
        Assert.Equal(10, MenuControl.indexmap);
        Assert.Equal(2, Application.loadedLevel);
        Assert.Contains("a.a.AdConfig.loadAndShowAds(back_to_menu, currentActivity)", Run("press Escape", "wait 0.1"));
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void Background_tiles_follow_the_scene_and_add_the_next_as_the_camera_nears()
    {
        Fight();
        Func<float[]> tiles = () => Engine.Scene.Where(o => o.GetComponent<bgControl>() != null).Select(o => o.transform.position.x).OrderBy(x => x).ToArray();
        // Tiles sit 7.3 apart. Two seconds of walking right brings the camera near enough for a
        // third tile at 14.6.
        Assert.Equal(new[] { 0f, 7.3f }, tiles());
        Assert.Equal("bg1", Find("bg").GetComponent<SpriteRenderer>().sprite.name);
        Run("press RightArrow", "wait 2");
        Assert.Equal(new[] { 0f, 7.3f, 14.6f }, tiles());
    }
}

public class Rules : Game
{
    [Fact]
    public void A_silent_sdk_still_loads_the_menu_after_six_seconds()
    {
        // NO_NETWORK makes the SDK stay silent. The menu then loads only once the six-second
        // fallback passes: not at 5.9 seconds, but by 6.1.
        Environment.SetEnvironmentVariable("NO_NETWORK", "1");
        try { Program.Start(); }
        finally { Environment.SetEnvironmentVariable("NO_NETWORK", null); }
        Assert.DoesNotContain("start_app", Run("wait 5.9"));
        Assert.Equal(0, Application.loadedLevel);
        Run("wait 0.2");
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void The_revive_is_offered_at_the_first_death_only()
    {
        Fight();
        Die();
        // The first revive refills the bar, hides the panel and moves the player to the nothing
        // layer for about a second. The second death then goes straight to the die clip and the
        // game-over panel, with no revive offered.
        Run("click Player hsFunction", "wait 0.1");
        Assert.Equal(1, Fill);
        Assert.False(Shown(Player.hs));
        Assert.Equal(LayerMask.NameToLayer("nothing"), Player.gameObject.layer);
        Run("wait 1");
        Assert.Equal(LayerMask.NameToLayer("player"), Player.gameObject.layer);
        Die();
        Assert.False(Shown(Player.hs));
        Assert.Equal("player_die", Clip(Player.gameObject));
        Run("wait 1.2");
        Assert.True(Shown(Player.ove));
    }

    [Fact]
    public void A_rewarded_video_that_did_not_finish_gives_nothing()
    {
        Run("wait 1", "click nv1 clickMe");
        // With a skipped video, nothing is unlocked and the menu stays. Later in the fight, a
        // skipped revive video leaves the game paused with the revive panel shown and the bar at
        // 0.
        Advertisement.result = ShowResult.Skipped;
        Run("click video clickVideo", "wait 0.1");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(0, PlayerPrefs.GetInt("unlock1"));
        Run("click nv0 clickMe", "wait 0.1");
        Die();
        Run("click Player hsFunction", "wait 0.5");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown(Player.hs));
        Assert.Equal(0, Fill);
    }

    [Fact]
    public void Holding_space_loops_the_combo_and_letting_go_ends_it_resuming_a_held_arrow()
    {
        Fight();
        var clips = new List<string>();
        Run("press Space");
        // 90 waits of 0.02 seconds cover 1.8 seconds. Recording only clip changes shows the held
        // combo looping 1, 2, 3, 1, 2.
        for (int i = 0; i < 90; i++)
        {
            Run("wait 0.02");
            if (clips.LastOrDefault() != Clip(Player.gameObject)) clips.Add(Clip(Player.gameObject));
        }
        Assert.Equal(new[] { "player_attack1", "player_attack2", "player_attack3", "player_attack1", "player_attack2" }, clips);
        // The arrow is pressed before Space is released, so the held arrow's move clip takes over
        // when the combo ends.
        Run("press RightArrow", "release Space", "wait 0.5");
        Assert.Equal("player_move", Clip(Player.gameObject));
        Run("release RightArrow", "wait 0.1");
        Assert.Equal("player_idle", Clip(Player.gameObject));
    }

    [Fact]
    public void The_strike_ray_takes_the_enemy_layer_only_so_a_dead_enemy_counts_once()
    {
        Fight();
        var dead = Spawn(0, 0.6f, 0);
        var other = Spawn(0, 1f, 0);
        // Layer 0 takes this enemy off the ray's layer. The other enemy is already dying, so the
        // strike should make no Ehit or Edie sound, and the count stays at the 1 from the 5-point
        // kill.
        other.layer = 0;
        Run("wait 0.02");
        dead.GetComponent<EnemyControl>().hit(5);
        string strike = Run("press Space", "wait 0.3");
        Assert.Equal(0, Count(strike, "PlaySound(Ehit)") + Count(strike, "PlaySound(Edie)"));
        Assert.Equal(1, GameManager.Instance.countCurrentEnemy);
    }

    [Fact]
    public void The_melee_enemy_swings_only_within_0_7_by_0_2()
    {
        Fight();
        UnityEngine.Random.InitState(Chase);
        // The enemy starts 2 right of and 0.6 above the player. Once it leaves the run state, its
        // gap to the player's center must be just inside 0.7 by 0.2.
        var enemy = Spawn(0, 2, 0.6f);
        Run("wait 0.02");
        Assert.True(Until(() => enemy.GetComponent<EnemyControl>().enemyState != EnemyControl.EnemyState.run, 3));
        Vector3 gap = enemy.transform.position - Player.center.position;
        Assert.InRange(Math.Abs(gap.x), 0.66f, 0.7f);
        Assert.InRange(Math.Abs(gap.y), 0.16f, 0.2f);
    }
}
