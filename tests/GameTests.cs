// One test a job of shared/JOBS.md, through the scene that the start builds and the commands it
// reads, then the branches the jobs rest on. The engine's state is static, so the tests run in turn.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit builds a new instance for each test, so every test gets its own save file from the field
/// initializer, and Dispose removes it afterwards.
/// </summary>
public class GameTests : IDisposable
{
    private readonly string _prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");

    /// <summary>
    /// File.Delete does nothing for a file that was never written, so tests that save nothing still
    /// clean up without error.
    /// </summary>
    public void Dispose() => File.Delete(_prefs);

    // A new start with this test's own save file, and obstacles drawn in the same order each time.
    private Game Start()
    {
        UnityEngine.Random.InitState(7);
        return new Game(_prefs);
    }

    private static void Run(Game game, params string[] commands)
    {
        // The replies are dropped. Tests that check a reply call game.Do directly.
        foreach (var command in commands) game.Do(command);
    }

    // The start as the README runs it, fed the commands; answers its printed lines.
    private string[] StartProcess(params string[] commands)
    {
        // Runs the assembly that holds Game as its own program, and hands it this test's save file
        // through PLAYERPREFS_FILE, so a second call is a fresh process reading what the first one
        // saved.
        var info = new ProcessStartInfo("dotnet", typeof(Game).Assembly.Location) { RedirectStandardInput = true, RedirectStandardOutput = true };
        info.Environment["PLAYERPREFS_FILE"] = _prefs;
        using var process = Process.Start(info);
        process.StandardInput.Write(string.Join("\n", commands) + "\n");
        // Closing input lets the program reach the end of its commands. The output is read before
        // WaitForExit so that a full pipe cannot block the child.
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        // If the output ends in a newline, the last element is empty, which is why the final state
        // line of a run is read at [^2].
        return output.Split('\n');
    }

    [Fact]
    public void StartOpensTheMenuOnTheStartCameraWithTheShopBuilt()
    {
        var game = Start();
        string state = game.State();
        Assert.Contains("camera start", state);
        Assert.Contains("menu open", state);
        Assert.Contains("score 1 hidden", state);
        Assert.Contains("coins 0 shown", state);
        // Splitting the shop reply leaves a piece after its final newline, so six pieces mean five
        // skin lines.
        Assert.Equal(5, game.Do("shop").Split('\n').Length - 1);
    }

    [Fact]
    public void ClosingTheMenuShowsTheGameAndOpeningItAfterACrashShowsTheMenu()
    {
        var game = Start();
        Assert.Contains("score 1 shown | best 0 | coins 0 shown | player shown Default | camera main | menu closed", game.Do("play"));
        // The score starts at 1 and gains a point for each whole second, so 2.1 seconds give 3,
        // which the crash keeps as best.
        Run(game, "wait 2.1", "crash");
        Assert.Contains("player hidden", game.State());
        // After a crash, opening the menu shows the player again with the Default skin and goes
        // back to the start camera.
        Assert.Contains("score 3 hidden | best 3 | coins 0 shown | player shown Default | camera start | menu open", game.Do("menu"));
    }

    [Fact]
    public void PlayingAddsAPointASecondAndScrollsTheBackground()
    {
        var game = Start();
        Run(game, "play", "wait 3");
        Assert.Contains("score 4 shown", game.State());
        // The range expects the texture to have scrolled about 0.3 after three seconds of play.
        Assert.InRange(game.Background.material.mainTextureOffset.x, 0.3f, 0.31f);
    }

    [Fact]
    public void TenPointsChangeTheBackgroundMusicAndSpeed()
    {
        var game = Start();
        // Nine seconds take the score from 1 to 10, the point where the music turns to Theme2 and
        // the Desert background starts to fade in from below full brightness.
        Run(game, "play", "wait 9");
        string state = game.State();
        Assert.Contains("score 10", state);
        Assert.Contains("music Theme2 playing", state);
        Assert.Contains("background Desert 0.", state);
        Run(game, "wait 1.5");
        // By now the newest obstacle moves at -2.8, faster than the -2 of the first obstacles.
        Assert.Equal(-2.8f, game.Obstacles.Cast<Transform>().Last().GetComponent<Rigidbody2D>().velocity.x, 3);
        // The fade ends at full brightness, not past it.
        Assert.Contains("background Desert 1.00", game.State());
    }

    [Fact]
    public void ObstaclesSpawnAtTheSpawnerMovingLeftAndGoOnStartAndGameOver()
    {
        var game = Start();
        Run(game, "play", "wait 2");
        var obstacle = Assert.Single(game.Obstacles.Cast<Transform>());
        Assert.Equal(game.Spawner.transform.position.x, obstacle.position.x);
        // After two seconds there is exactly one obstacle, placed at the spawner's x and moving
        // left at the starting speed.
        Assert.Equal(-2f, obstacle.GetComponent<Rigidbody2D>().velocity.x);
        Run(game, "menu");
        // A new game from the menu starts with no leftover obstacles, and a later game over clears
        // them as well.
        Assert.Contains("obstacles []", game.Do("play"));
        Run(game, "wait 2", "crash");
        Assert.Contains("obstacles []", game.State());
    }

    [Fact]
    public void SlimesAndProjectilesFollowTheBackgroundAndARockSpins()
    {
        var game = Start();
        Run(game, "play", "wait 9");
        var before = game.Obstacles.Cast<Transform>().Select(obstacle => obstacle.gameObject.name).ToList();
        Run(game, "wait 9.5");
        // Skipping before.Count children relies on the older obstacles staying first, so only
        // those spawned after score 10 are checked.
        var after = game.Obstacles.Cast<Transform>().Skip(before.Count).ToList();
        Assert.DoesNotContain(before, name => name.StartsWith("BlueSlime") || name.StartsWith("Rock"));
        Assert.DoesNotContain(after, obstacle => obstacle.gameObject.name.StartsWith("GreenSlime") || obstacle.gameObject.name.StartsWith("Arrow"));
        var rock = after.First(obstacle => obstacle.gameObject.name == "Rock(Clone)");
        float angle = rock.eulerAngles.z;
        game.Wait(0.1f);
        // A tenth of a second turns the rock by 50 degrees, wrapped at 360: an angle of 340
        // becomes (340 + 50) % 360 = 30.
        Assert.Equal((angle + 50) % 360, rock.eulerAngles.z);
        // Once game over clears the rock, its spin ends without an error.
        var error = new StringWriter();
        // Debug messages go to standard error, so capturing it here lets the test look for the
        // error text after the crash.
        Console.SetError(error);
        Run(game, "crash", "wait 1");
        Assert.DoesNotContain("MissingReferenceException", error.ToString());
    }

    [Fact]
    public void AnObstacleReachingTheDestroyerIsRemovedWhole()
    {
        var game = Start();
        Assert.Equal("no obstacle", game.Do("offscreen"));
        Run(game, "play", "wait 2");
        Assert.Contains("obstacles []", game.Do("offscreen"));
    }

    [Fact]
    public void StompingBouncesThePlayerAndKillsTheEnemy()
    {
        var game = Start();
        Run(game, "play", "wait 2");
        // The animator is kept from before the stomp, so its triggers can still be read after the
        // enemy is removed.
        var animator = game.Obstacles.GetComponentInChildren<Animator>();
        // The stomped enemy's dying body ends no game.
        game.Player.SendMessage("OnTriggerEnter2D", game.Obstacles.GetComponentInChildren<EnemyHead>().GetComponent<Collider2D>());
        // The body hit comes after the head hit, and the player stays active, so the stomped enemy
        // no longer counts as a danger.
        game.Player.SendMessage("OnTriggerEnter2D", animator.GetComponent<Collider2D>());
        Assert.True(game.Player.activeSelf);
        string state = game.Do("stomp");
        // The stomp bounces the player upward at 2.5, sets the enemy's Die trigger and removes the
        // enemy.
        Assert.Equal(2.5f, game.Player.GetComponent<Rigidbody2D>().velocity.y);
        Assert.Contains("Die", animator.triggers);
        Assert.Contains("player shown", state);
        Assert.Contains("obstacles []", state);
        // The next enemy's body still does.
        Run(game, "wait 2");
        // Two more seconds bring a new enemy whose body still ends the game, so the crash hides
        // the player.
        Assert.Contains("player hidden", game.Do("crash"));
    }

    [Fact]
    public void CrashingEndsTheGameAndKeepsTheBestScore()
    {
        var game = Start();
        Run(game, "play", "wait 4", "crash");
        // Four seconds take the score from 1 to 5, which becomes the best.
        Assert.Contains("score 5 shown | best 5 | coins 0 shown | player hidden", game.State());
        float offset = game.Background.material.mainTextureOffset.x;
        Run(game, "wait 2");
        Assert.Contains("score 5", game.State());
        // Two seconds after game over change neither the score nor the scroll offset, so both stop
        // at the crash.
        Assert.Equal(offset, game.Background.material.mainTextureOffset.x);
        // A lower score is no new best.
        Run(game, "menu", "play", "wait 2", "crash");
        Assert.Contains("score 2 shown | best 5", game.State());
        // A later run scoring 2 leaves the saved best under ConfigData_MaxScore at 5.
        Assert.Equal(5, PlayerPrefs.GetInt("ConfigData_MaxScore"));
    }

    [Fact]
    public void ACoinAddsOneAndIsSavedAtOnce()
    {
        var game = Start();
        Assert.Contains("coins 1 shown", game.Do("coin"));
        Assert.Equal(1, PlayerPrefs.GetInt("ConfigData_Money"));
        // The coin adds one to the count, is saved at once, and leaves no Coin(Clone) root behind.
        Assert.DoesNotContain(SceneManager.GetActiveScene().GetRootGameObjects(), root => root.name == "Coin(Clone)");
    }

    [Fact]
    public void TheShopSellsAndChoosesSkins()
    {
        var game = Start();
        // Skins are listed in order with prices 2, 4, 6 and 8. Only Default is unlocked, and it is
        // the one chosen.
        Assert.Equal(new[] { "Default: Выбрано, lock hidden, JT ", "Knight: 2$, lock shown, JT УП --", "Mage: 4$, lock shown, JT УП ++",
            "Archer: 6$, lock shown, JT УП -", "Archer2: 8$, lock shown, JT УП +" }, game.Do("shop").Split('\n').Take(5));
        Run(game, "coin", "click Knight");
        // One coin is short of Knight's price of 2, so the click leaves Knight locked and the coin
        // unspent.
        Assert.Contains("Knight: 2$, lock shown", game.Do("shop"));
        Assert.Contains("coins 1", game.State());
        Run(game, "coin", "click Knight");
        // With two coins the click buys Knight: it unlocks, the count drops to 0, and the owned
        // skins are saved as JSON.
        Assert.Contains("Knight: Выбрать, lock hidden", game.Do("shop"));
        Assert.Contains("coins 0", game.State());
        Assert.Contains("\"Knight\":true", PlayerPrefs.GetString("ConfigData_AvailableSkins"));
        // Clicking an owned skin chooses it. Knight, second in the list, is saved as skin 1.
        Assert.Contains("player shown Knight", game.Do("click Knight"));
        Assert.Contains("Default: Выбрать, lock hidden, JT \nKnight: Выбрано", game.Do("shop"));
        Assert.Equal(1, PlayerPrefs.GetInt("ConfigData_CurrentSkin"));
    }

    [Fact]
    public void ProgressAndVolumeComeBackAtTheNextStart()
    {
        // The first run buys Knight with two of its three coins, chooses it, sets the volume, and
        // crashes after two seconds with a score of 3.
        var first = StartProcess("coin", "coin", "coin", "click Knight", "click Knight", "volume -30", "play", "wait 2", "crash");
        var lines = StartProcess("shop");
        // Splitting a line such as "score 3 hidden | best 3 | ..." on " | " gives "best 3" at
        // index 1. The next start must show that best again, with one coin and Knight worn.
        Assert.Contains(first[^2].Split(" | ")[1] + " | coins 1 shown | player shown Knight", lines[0]);
        Assert.Contains("slider -30 toggle on | MasterMusic -30", lines[0]);
        // The program prints a state line before any command, so after lines[1] for Default comes
        // the Knight line at lines[2].
        Assert.Equal("Knight: Выбрано, lock hidden, JT УП --", lines[2]);
    }

    [Fact]
    public void TheMusicSliderAndToggleFollowEachOther()
    {
        var game = Start();
        // The slider value is saved as MusicSettings. Setting it to -80 turns the toggle off,
        // turning music on sets the volume to 0, and turning it off sets -80.
        Assert.Contains("slider -30 toggle on | MasterMusic -30", game.Do("volume -30"));
        Assert.Equal(-30f, PlayerPrefs.GetFloat("MusicSettings"));
        Assert.Contains("slider -80 toggle off | MasterMusic -80", game.Do("volume -80"));
        Assert.Contains("slider 0 toggle on | MasterMusic 0", game.Do("music on"));
        Assert.Contains("slider -80 toggle off | MasterMusic -80", game.Do("music off"));
    }

    [Fact]
    public void PauseStopsTimeAndContinueLetsItRun()
    {
        var game = Start();
        Run(game, "play", "pause", "wait 3");
        Assert.Contains("score 1 shown", game.State());
        // While paused, time is 0, so three seconds add no points and no obstacles, and the music
        // stays on Theme1, paused.
        Assert.Contains("music Theme1 paused | obstacles [] | time 0 pause shown", game.State());
        Assert.Contains("music Theme1 playing | obstacles [] | time 1 pause hidden", game.Do("continue"));
        Run(game, "wait 2");
        // Continue sets time back to 1, so two more seconds take the score from 1 to 3.
        Assert.Contains("score 3 shown", game.State());
    }

    [Fact]
    public void DeletingTheSaveStartsFreshAndResetRebuildsTheShop()
    {
        var game = Start();
        Run(game, "coin", "coin", "click Knight", "coin", "delete");
        // After delete, a new start reading the same save file has no coins.
        Assert.Contains("coins 0", Start().State());
        game = Start();
        Run(game, "coin", "coin", "click Knight", "reset");
        // Reset locks Knight again and sets the coins to 0.
        Assert.Contains("Knight: 2$, lock shown", game.Do("shop"));
        Assert.Contains("coins 0", game.State());
    }

    [Fact]
    public void SpeedAndIntervalStopAtTheirLimits()
    {
        var game = Start();
        Run(game, "play", "wait 40");
        int count = game.Obstacles.Cast<Transform>().Count();
        // After 40 seconds the newest obstacle moves at -4, the speed limit.
        Assert.Equal(-4f, game.Obstacles.Cast<Transform>().Last().GetComponent<Rigidbody2D>().velocity.x);
        Run(game, "wait 10");
        // Ten more seconds add exactly ten obstacles, one a second, so the spawn interval no
        // longer shrinks.
        Assert.Equal(count + 10, game.Obstacles.Cast<Transform>().Count());
    }

    [Fact]
    public void TheSpeedLimitIsNeverBelowTheStartingSpeed()
    {
        var game = Start();
        // Sets the private limit to 1, below the starting speed of 2, then sends OnValidate as the
        // editor would after an inspector change.
        typeof(Spawner).GetField("_enemySpeedLimit", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(game.Spawner, 1f);
        game.Spawner.gameObject.SendMessage("OnValidate");
        Run(game, "play", "wait 11");
        // Eleven seconds pass the speed-up at score 10, yet the newest obstacle still moves at -2,
        // the starting speed.
        Assert.Equal(-2f, game.Obstacles.Cast<Transform>().Last().GetComponent<Rigidbody2D>().velocity.x);
    }
}
