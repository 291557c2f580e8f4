/*
 * Drives the platformer by passing scripted input strings to Game.Do, then checks screen names,
 * saved values, physics velocities, pooled objects and printed UI text. Each test reuses the game
 * field, and the script constants build on each other, so Reach2AndDie is Play, then touching
 * Checkpoint2, then Die. A new Game built on game.Storage reloads from the same saved data, which
 * is how the tests show that progress and counters persist. The static helpers read live scene
 * state through Game.Find, Game.Get and Engine.Roots rather than through the game instance.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

public class PlatformerTests
{
    /// <summary>
    /// Continue then Normal starts the first level, and the short wait advances the game before
    /// later steps act on it.
    /// </summary>
    const string Play = "click Continue\nclick Normal\nwait 0.02";
    /// <summary>
    /// The one-second wait covers the whole death sequence, which DeathShowsOverLayer times at
    /// about 0.8 s before OverLayer appears.
    /// </summary>
    const string Die = "\ntouch DieTrigger Enemy\nwait 1";
    const string Reach2AndDie = Play + "\ntouch Player Checkpoint2" + Die;
    readonly Game game = new Game();

    static string Screen()
    {
        return GameStatus.Instance.gameStatusData.GetStringValue("GameScreenName");
    }

    static string At(string name)
    {
        return Game.Find(name).transform.position.ToString();
    }

    static bool On(string name)
    {
        return Game.Find(name).activeSelf;
    }

    /// <summary>
    /// With on true only active objects are counted; with on false inactive ones are counted too,
    /// so the pair of calls compares pooled copies in use with copies that exist.
    /// </summary>
    static int Count(string name, bool on)
    {
        return Engine.Roots.Count(g => g.name == name && (g.activeSelf || !on));
    }

    [Fact]
    public void ContinueAsksDifficultyThenGoesOn()
    {
        Assert.Contains("SelectGameLevel", game.Do("click Continue\nprint"));
        game.Do("click Normal");
        // Choosing Normal saves GameLevel as 2 and loads the first level screen.
        Assert.Equal(("LevelScreen1", 2), (Screen(), EncryptionManager.GetInt("GameLevel", 0)));
        Assert.Equal(0.45f, Game.Get<CircleCollider2D>("DieTrigger").radius, 4);
        game.Do("touch Player Flag\nwait 0.5");
        // A fresh Game on the same storage shows that after a difficulty was chosen and a flag
        // reached, Continue skips difficulty selection and resumes at level 2.
        Assert.DoesNotContain("SelectGameLevel", new Game(game.Storage).Do("click Continue\nprint"));
        Assert.Equal("LevelScreen2", Screen());
    }

    [Fact]
    public void RestartClearsProgress()
    {
        // Builds up every counter Restart must clear: a death after Checkpoint2, a gem revive, a
        // second death, a replay, then a flag.
        game.Do(Reach2AndDie + "\nclick ReliveDiamond" + Die + "\nclick Replay\ntouch Player Flag");
        string shown = new Game(game.Storage).Do("click Restart\nprint");
        Assert.Contains("SelectGameLevel", shown);
        Assert.Contains("Lv: 0", shown);
        foreach (var key in new[] { "level", "DieNum", "ReliveNum", "RePlayerNum" })
        {
            // The default of -1 makes this check prove each key was reset to zero, not merely
            // never written.
            Assert.Equal(0, EncryptionManager.GetInt(key, -1));
        }
    }

    [Fact]
    public void WalkRampsTurnsAndStops()
    {
        game.Do(Play + "\npress Right\nwait 0.1");
        var body = Game.Get<Rigidbody2D>("Player");
        // Speed changes by 2.16 in the first 0.1 s of pressing and also of releasing, reaches the
        // cap of 6 after 0.4 s, and after stopping, Left mirrors Right with -2.16.
        foreach (var (step, v) in new[] { ("", 2.16f), ("wait 0.3", 6f), ("release Right\nwait 0.1", 3.84f), ("wait 0.3\npress Left\nwait 0.1", -2.16f) })
        {
            game.Do(step);
            // Compared to four decimal places.
            Assert.Equal(v, body.velocity.x, 4);
        }
        // Turning left flips the sprite by setting localScale.x to -1.
        Assert.Equal(-1, Game.Find("Player").transform.localScale.x);
    }

    [Fact]
    public void JumpsTwiceUntilLandingWithPooledClouds()
    {
        game.Do(Play);
        var body = Game.Get<Rigidbody2D>("Player");
        // Two jumps are allowed before landing and each plays the Cloud sound; the second leaves
        // upward speed between 9 and 10, and a third press plays nothing.
        Assert.Contains("[sound] Cloud", game.Do("press Jump\nwait 0.2\nrelease Jump"));
        Assert.Contains("[sound] Cloud", game.Do("press Jump\nrelease Jump"));
        Assert.InRange(body.velocity.y, 9, 10);
        Assert.DoesNotContain("Cloud", game.Do("press Jump\nrelease Jump"));
        // Fall still works in the air, playing the sound and driving vertical speed below -9.
        Assert.Contains("[sound] Cloud", game.Do("press Fall\nrelease Fall"));
        Assert.True(body.velocity.y < -9);
        // One cloud is still active here and none 0.08 s later, so clouds expire on a short timer.
        game.Do("wait 0.74");
        Assert.Equal(1, Count("Cloud", true));
        game.Do("wait 0.08");
        Assert.Equal(0, Count("Cloud", true));
        // After two seconds the player has landed, so jumping is allowed again.
        Assert.Contains("[sound] Cloud", game.Do("wait 2\npress Jump\nrelease Jump"));
        Assert.DoesNotContain("[sound]", game.Do("touch Player Ground 25"));
        // At least four clouds have been spawned but only three objects exist, so expired clouds
        // are reused from the pool.
        Assert.Equal((2, 3), (Count("Cloud", true), Count("Cloud", false)));
    }

    [Fact]
    public void CheckpointBecomesTarget()
    {
        // Starting a level activates Checkpoint1 with a sound and shows Marker1.
        Assert.Contains("[sound] Checkpoint1", game.Do(Play));
        Assert.True(On("Marker1"));
        // Touching the checkpoint that is already active is silent, and its marker hides once it
        // leaves view.
        Assert.DoesNotContain("[sound]", game.Do("touch Player Checkpoint1\nsee Checkpoint1 no"));
        Assert.False(On("Marker1"));
        game.Do("see Checkpoint1 yes\nsee Checkpoint2 yes");
        // Marker2 stays hidden while Checkpoint2 is in view, because it has not been reached yet.
        Assert.Equal((true, false), (On("Marker1"), On("Marker2")));
        game.Do("touch Player Checkpoint2");
        // Reaching Checkpoint2 makes it the target, while startTarget stays Checkpoint1 for Replay
        // to use.
        Assert.Equal(("Checkpoint2", "Checkpoint1"), (GameStatus.Instance.target.name, GameStatus.Instance.startTarget.name));
    }

    [Fact]
    public void DeathShowsOverLayer()
    {
        game.Do(Play);
        // At 0.74 s the player is hidden, a cloud is shown and DieNum is already saved, but
        // OverLayer does not exist yet, so Game.Find throws.
        Assert.Contains("[sound] Player", game.Do("touch DieTrigger Enemy\nwait 0.74"));
        Assert.Equal((false, true, 1), (On("Player"), On("Cloud"), EncryptionManager.GetInt("DieNum", 0)));
        Assert.Throws<ArgumentException>(() => Game.Find("OverLayer"));
        // By 0.8 s OverLayer exists and prints the death count and the difficulty.
        string over = game.Do("wait 0.06\nprint");
        Assert.Contains("死亡次数 : 1", over);
        Assert.Contains("游戏难度 : 普通", over);
        // A death before any later checkpoint offers neither revive option.
        Assert.Equal((false, false), (On("ReliveDiamond"), On("ReliveAd")));
        // Reloading from storage confirms that DieNum was persisted.
        new Game(game.Storage);
        Assert.Equal(1, EncryptionManager.GetInt("DieNum", 0));
    }

    [Fact]
    public void ReviveCostsFiveGems()
    {
        game.Do(Reach2AndDie);
        Assert.True(On("ReliveAd"));
        game.Do("click ReliveDiamond");
        // Reviving puts the player back at Checkpoint2's position and spends five gems, leaving
        // zuanShi at 0 both in status and in storage; the default of 5 keeps a missing key from
        // passing.
        Assert.Equal((true, "(12.00, 0.00, 0.00)"), (On("Player"), At("Player")));
        Assert.Equal((0.0, 0.0), (Game.Status("zuanShi"), EncryptionManager.GetDouble("zuanShi", 5)));
        Assert.Contains("复活次数 : 1", game.Do(Die + "\nprint"));
        // With no gems left, a second revive shows a hint instead and the player stays inactive.
        Assert.Contains("物品数量不足", game.Do("click ReliveDiamond\nprint"));
        Assert.False(On("Player"));
    }

    [Fact]
    public void ReplayGoesToFirstCheckpoint()
    {
        game.Do(Play + Die + "\nclick Replay");
        // Replay respawns at startTarget's position and increments RePlayerNum.
        Assert.Equal((true, "(0.00, 0.00, 0.00)", 1), (On("Player"), At("Player"), EncryptionManager.GetInt("RePlayerNum", 0)));
        Assert.Contains("重新玩次数 : 1", game.Do(Die + "\nprint"));
        Assert.False(On("ReliveDiamond"));
    }

    [Fact]
    public void FlagOffersNextLevel()
    {
        // At 0.46 s after the flag, level is already 1 in status and storage, but OverLayerEx
        // appears only by 0.5 s.
        game.Do(Play + "\ntouch Player Flag\nwait 0.46");
        Assert.Equal((1.0, 1.0), (Game.Status("level"), EncryptionManager.GetDouble("level", 0)));
        Assert.Throws<ArgumentException>(() => Game.Find("OverLayerEx"));
        game.Do("wait 0.04\nclick Next");
        Assert.Equal("LevelScreen2", Screen());
    }

    [Fact]
    public void LastLevelEnds()
    {
        // Three flag-and-Next rounds reach the fourth level, whose flag ends the game.
        game.Do(Play + string.Concat(Enumerable.Repeat("\ntouch Player Flag\nwait 0.5\nclick Next", 3)));
        // After 5.44 s Fly rests at the origin and OverLayerEx2 is still missing; it appears 0.04
        // s later.
        game.Do("touch Player Flag\nwait 5.44");
        Assert.Equal((4.0, "(0.00, 0.00, 0.00)"), (Game.Status("level"), At("Fly")));
        Assert.Throws<ArgumentException>(() => Game.Find("OverLayerEx2"));
        game.Do("wait 0.04");
        Assert.True(On("OverLayerEx2"));
    }

    [Fact]
    public void CameraFollowsCannonFires()
    {
        game.Do(Play + "\npress Jump\nrelease Jump\nwait 0.2");
        // After a jump the camera has risen but still trails the player by at least half a unit.
        Assert.InRange(Game.Find("Main Camera").transform.position.y, 0.5f, Game.Find("Player").transform.position.y - 0.5f);
        // No Ball exists at about 2.9 s; one fires from (8, 2, 0) 0.1 s later, is gone 2 s after
        // that while the camera is back at rest, and the next shot reuses the same pooled object.
        game.Do("wait 2.7");
        Assert.Equal(0, Count("Ball", false));
        game.Do("wait 0.1");
        Assert.Equal("(8.00, 2.00, 0.00)", At("Ball"));
        game.Do("wait 2");
        Assert.Equal((0, "(0.00, 0.00, -10.00)"), (Count("Ball", true), At("Main Camera")));
        game.Do("wait 1");
        Assert.Equal((1, 1), (Count("Ball", true), Count("Ball", false)));
    }

    [Fact]
    public void LevelControllerLoadsScreen()
    {
        // The printout lists objects as "Name |", so Wheel marks the effects screen and Continue
        // the start screen.
        Assert.Contains("Wheel |", game.Do("click ToEffects\nprint"));
        Assert.Contains("Continue |", game.Do("click Back\nprint"));
    }

    [Fact]
    public void EffectsRun()
    {
        game.Do("click ToEffects\nwait 1");
        Assert.Equal(("(-4.00, 2.00, 0.00)", "(0.00, 2.00, 0.00)"), (At("CubeA"), At("CubeB")));
        game.Do("wait 5");
        Assert.Equal("(4.00, 2.00, 0.00)", At("SeqTarget"));
        game.Do("wait 4");
        Assert.Equal(("(0.00, -3.00, 0.00)", "(-2.00, 0.00, 0.00)"), (At("SeqTarget"), At("CubeA")));
        // Holding UpArrow for 0.5 s raises _MotionAmount to 0.052, and holding DownArrow for 5 s
        // brings it to -0.250.
        Assert.Contains("_MotionAmount=0.052", game.Do("key UpArrow down\nwait 0.5\nkey UpArrow up\nprint"));
        Assert.Contains("_MotionAmount=-0.250", game.Do("key DownArrow down\nwait 5\nprint"));
        // WaterSwitch picks which numbered Water object is active, and VignetteSwitch 1 shows the
        // vignette image.
        game.Do("set WaterSwitch 2\nset VignetteSwitch 1");
        Assert.Equal((false, true, true), (On("Water0"), On("Water2"), On("VignetteImage")));
        // Hiding Sign turns off SignLight, and showing it turns on SignText.
        game.Do("set VignetteSwitch 0\nsee Sign no");
        Assert.Equal((false, false), (On("VignetteImage"), On("SignLight")));
        game.Do("see Sign yes");
        Assert.True(On("SignText"));
    }

    [Fact]
    public void MaterialFactoryCaches()
    {
        // A shader must be registered before the factory can build from it; an unknown name throws
        // ArgumentException.
        Shader.Register("Hidden/Post FX/Bloom");
        var factory = new MaterialFactory();
        var bloom = factory.Get("Hidden/Post FX/Bloom");
        Assert.Equal("PostFX - Bloom", bloom.name);
        // Repeated requests for one shader return the cached material, while a different shader
        // gets its own.
        Assert.Same(bloom, factory.Get("Hidden/Post FX/Bloom"));
        Assert.NotSame(bloom, factory.Get("Standard"));
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Post FX/None"));
        factory.Dispose();
        // Dispose destroys the materials, and Unity's null check reports that only after the next
        // frame runs.
        game.Do("wait 0.02");
        Assert.False(bloom);
    }
}
