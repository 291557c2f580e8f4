/*
 * Checks the building blocks the game relies on: DataBase bindings, the Timer queue, the
 * GameObjManager pool, EncryptionManager storage, Utils number formatting and screen loading, and
 * UIController layers and hints. Most tests start a Game to set up the scene and singletons, then
 * advance frames with Do. DataBase and NumFormat are tested without a game.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RulesTests
{
    [Fact]
    public void DataBaseBindsWithInitThenChangedKeysOnlyUntilUnbound()
    {
        var data = new DataBase();
        data.SetNumberValue("a", 1);
        var calls = new List<string>();
        // Each call records initBind, the changed keys and the current value of a.
        System.Action<DataBase> callback = d => calls.Add(d.initBind + ":" + string.Join(",", d.ChangeDic.Keys) + ":" + d.GetNumberValue("a"));
        data.Bind(callback);
        data.SetNumberValue("a", 2);
        data.SetStringValue("s", "x");
        data.Unbind(callback);
        data.SetNumberValue("a", 3);
        // Bind fires once right away with initBind true and no changed keys, then once per set
        // with only that key, and never after Unbind.
        Assert.Equal(new[] { "True::1", "False:a:2", "False:s:2" }, calls);
        // An unknown name gives null rather than throwing.
        Assert.Null(DataManager.Instance.getData("missing"));
    }

    [Fact]
    public void TimerWaitsAFrameKeepsOrderAndSurvivesAScreenChange()
    {
        var game = new Game();
        var order = new List<string>();
        // Delays registered out of order still run in due-time order, and a zero delay waits for
        // the next frame instead of running inline.
        Timer.Instance.DelayInvoke(0.1f, () => order.Add("late"));
        Timer.Instance.DelayInvoke(0.04f, () => order.Add("soon"));
        Timer.Instance.DelayInvoke(0, () => order.Add("next"));
        Assert.Empty(order);
        // The click runs a frame and changes screen, and pending delays survive the change.
        game.Do("click ToFarm");
        Assert.Equal(new[] { "next" }, order);
        game.Do("wait 0.2");
        Assert.Equal(new[] { "next", "soon", "late" }, order);
    }

    [Fact]
    public void PoolHandsOutRecycledObjectsAndRecyclesOnlyOneKey()
    {
        new Game();
        var pool = GameObjManager.Instance;
        // Recycling a key deactivates only that key's objects; the next request reuses the same
        // object, reactivated and moved, while a key that was not recycled gets a new object.
        var cloud = pool.GetGameObj("Prefabs/Cloud", Vector3.zero, Quaternion.identity);
        var ball = pool.GetGameObj("Prefabs/Ball", null);
        pool.RecycleObjAllByKey("Prefabs/Cloud");
        Assert.False(cloud.activeSelf);
        Assert.True(ball.activeSelf);
        Assert.Same(cloud, pool.GetGameObj("Prefabs/Cloud", new Vector3(2, 0), Quaternion.identity));
        Assert.True(cloud.activeSelf);
        Assert.Equal(2, cloud.transform.position.x);
        Assert.NotSame(ball, pool.GetGameObj("Prefabs/Ball", null));
    }

    [Fact]
    public void SavedValuesSurviveARestartAndAreNotStoredPlain()
    {
        var game = new Game();
        EncryptionManager.SetDouble("zuanShi", 12.5);
        EncryptionManager.SetInt("level", 3);
        EncryptionManager.Save();
        // The raw storage file must not contain the saved value in plain text.
        var stored = File.ReadAllText(Path.Combine(game.Storage, "PlayerPrefs.json"));
        Assert.DoesNotContain("12.5", stored);
        // A new Game on the same storage reloads the values, a missing key returns the caller's
        // default, and the Level label shows the loaded level.
        new Game(game.Storage);
        Assert.Equal(12.5, EncryptionManager.GetDouble("zuanShi", 0));
        Assert.Equal(3, EncryptionManager.GetInt("level", 0));
        Assert.Equal(7, EncryptionManager.GetInt("missing", 7));
        Assert.Equal("Lv: 3", Game.Get<Text>("Level").text);
    }

    [Fact]
    public void NumFormatUsesUnitsFromAThousand()
    {
        // Below 1000 no unit is added; 1500 becomes 1.5K, 2500000 becomes 2.50M, and T is the
        // largest unit, so 4e15 shows as 4000T.
        Assert.Equal("999.0", GallaTec.Utils.NumFormat(999, "f1"));
        Assert.Equal("1.5K", GallaTec.Utils.NumFormat(1500, "f1"));
        Assert.Equal("2.50M", GallaTec.Utils.NumFormat(2500000, "f2"));
        Assert.Equal("3T", GallaTec.Utils.NumFormat(3e12, "f0"));
        Assert.Equal("4000T", GallaTec.Utils.NumFormat(4e15, "f0"));
    }

    [Fact]
    public void GoToScreenLoadsOnlyAnotherScreenUnlessForced()
    {
        var game = new Game();
        var marker = Game.Find("Continue");
        // Going to the current screen without force keeps its objects, and force reloads it and
        // destroys them; after Back, Farm counts as another screen and loads again.
        GallaTec.Utils.GoToScreen("StartScene");
        game.Do("wait 0.02");
        Assert.True(marker);
        GallaTec.Utils.GoToScreen("StartScene", true);
        game.Do("wait 0.02");
        Assert.False(marker);
        GallaTec.Utils.GoToScreen("Farm");
        game.Do("wait 0.02\nclick Back");
        GallaTec.Utils.GoToScreen("Farm");
        game.Do("wait 0.02");
        Assert.Equal("Farm", GameStatus.Instance.gameStatusData.GetStringValue("GameScreenName"));
        Assert.True(Game.Find("Plots"));
    }

    [Fact]
    public void LayersPopAndHintsShowTextAndAnswer()
    {
        var game = new Game();
        var ui = UIController.Instance;
        var layer = ui.Push("OverLayerEx");
        ui.Pop("OverLayerEx");
        // A popped layer is destroyed once the next frame runs.
        game.Do("wait 0.02");
        Assert.False(layer);
        // A second PushHint with a key already shown is ignored, so one Hint root remains with the
        // first formatted text.
        ui.PushHint("k", "need {0} gems", new[] { "5" }, true);
        ui.PushHint("k", "again", null, true);
        Assert.Equal("need 5 gems", Game.Get<Text>("HintText").text);
        Assert.Single(Engine.Roots, r => r.name == "Hint");
        var answers = new List<SelectStatus>();
        // The callback receives the clicked button as NO or YSE, and HintOk then closes the
        // remaining hint, so no Hint objects remain.
        ui.PushSelectHint("s", answers.Add, "buy?", null, "no", "yes");
        Assert.Equal("yes", Game.Get<Text>("SelectYesText").text);
        game.Do("click SelectNo");
        ui.PushSelectHint("s", answers.Add, "buy?", null, "no", "yes");
        game.Do("click SelectYes\nclick HintOk");
        Assert.Equal(new[] { SelectStatus.NO, SelectStatus.YSE }, answers);
        Assert.DoesNotContain(Engine.Roots, r => r.name.Contains("Hint"));
    }
}
