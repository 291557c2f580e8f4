/*
 * Checks the farm screen through Game sessions and through values read straight from the status
 * store: tapping plots, collecting, upgrade cards, magic and feng helpers, number labels, the coin
 * layer, pooled energy objects and plot saving. Each test builds its farm with Farm, which sets
 * the plot level before the farm is opened. This matters because the target of each plot is
 * derived from that level. Passing a session's Storage to Farm restarts with what that session
 * saved.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FarmTests
{
    static DataBase Data => GameStatus.Instance.gameStatusData;

    // A plot's target is 2^level.
    static Game Farm(double level, string storage = null)
    {
        // A null storage starts a fresh save. Setting level before ToFarm lets the plots read it
        // when the farm builds during the 0.04 s wait.
        var game = new Game(storage);
        Data.SetNumberValue("level", level);
        game.Do("click ToFarm\nwait 0.04");
        return game;
    }

    static string Text(string name) => Game.Get<Text>(name).text;

    /// <summary>
    /// Builds the level, cost and attack labels of a card as one string, for example "Lv.2 2.2
    /// 2.07".
    /// </summary>
    static string Card(string n) => Text(n + "Lv") + " " + Text(n + "Need") + " " + Text(n + "Attack");

    static float[] Xs(Transform[] objs) => objs.Select(t => t.position.x).ToArray();

    [Fact]
    public void TapFillsPlotThenFullPlotIgnoresTaps()
    {
        var game = Farm(4);
        var cell = Game.Get<GameCell>("Plot0");
        var bar = Game.Get<SpriteRenderer>("JinDu0");
        var plant = Game.Get<SpriteRenderer>("ZhiWuEx0");
        // At level 4 the target is 16, and each tap adds 2.035 pending coins. So after tap i the
        // bar is 0.8·i·2.035/16 wide, about 0.1018 for the first tap, and its left edge stays at
        // -0.4.
        var attack = 2.035;
        // The plant scale steps up as the plot fills: 0.3 for taps 1–2, 0.6 for taps 3–5 and 1 for
        // taps 6–7.
        float[] sizes = { 0.3f, 0.3f, 0.6f, 0.6f, 0.6f, 1, 1 };
        for (int i = 1; i <= 7; i++)
        {
            var pending = Game.Status("jinBiEx");
            game.Do("tap Plot0");
            Assert.Equal(attack, Game.Status("jinBiEx") - pending, 6);
            Assert.Equal(0.8f * i * attack / 16, bar.size.x, 4);
            Assert.Equal(-0.4f, bar.transform.localPosition.x - bar.size.x / 2, 4);
            Assert.Equal(sizes[i - 1], plant.transform.localScale.x);
        }
        var before = Game.Status("jinBiEx");
        game.Do("tap Plot0");
        // The eighth tap adds only what is left to reach the target: 16 − 7·2.035 = 1.755.
        Assert.Equal(16 - 7 * attack, Game.Status("jinBiEx") - before, 6);
        Assert.Equal("Textures/baoz/bz_1", plant.sprite.name);
        // The ripe plant changes from bz_1 to bz_3 within 0.3 s, and the growing plant and its bar
        // are hidden. After that, taps leave the level unchanged.
        game.Do("wait 0.3");
        Assert.Equal("Textures/baoz/bz_3", plant.sprite.name);
        Assert.False(Game.Find("ZhiWu0").activeSelf || Game.Find("JinDuEx0").activeSelf);
        var level = cell.level;
        game.Do("tap Plot0");
        Assert.Equal(level, cell.level);
    }

    [Fact]
    public void CollectMovesPendingCoinsAndTutorialSteps()
    {
        var game = Farm(3);
        // GameHint is the tutorial step. Tapping moves it from 1 to 2, collecting to 3, and the
        // first card purchase to 4.
        Data.SetNumberValue("GameHint", 1);
        game.Do("tap Plot0\ntap Plot1");
        Assert.Equal(1, Game.Find("ZhiWuEx0").transform.localScale.x);
        Assert.Equal(2, Game.Status("GameHint"));
        var pending = Game.Status("jinBiEx");
        game.Do("click Collect");
        // Collect moves every pending coin into jinBi and leaves jinBiEx at zero.
        Assert.Equal(pending, Game.Status("jinBi"));
        Assert.Equal(0, Game.Status("jinBiEx"));
        Assert.Equal(3, Game.Status("GameHint"));
        game.Do("click CoinCard0Buy");
        Assert.Equal(4, Game.Status("GameHint"));
    }

    [Fact]
    public void UpgradeNeedsItsCurrency()
    {
        var game = Farm(0);
        Data.SetNumberValue("jinBi", 4.2);
        var button = Game.Get<Image>("CoinCard0Buy");
        // An affordable buy button is yellow. After paying 2.09, the 2.11 left is below the next
        // cost of 2.2, so the button turns grey and a second click changes nothing.
        Assert.Equal(new Color(0.89f, 0.81f, 0.1f), button.color);
        game.Do("click CoinCard0Buy");
        Assert.Equal(4.2 - 2.09, Game.Status("jinBi"), 6);
        Assert.Equal("Lv.2 2.2 2.07", Card("CoinCard0"));
        Assert.Equal(new Color(0.54f, 0.54f, 0.54f), button.color);
        game.Do("click CoinCard0Buy");
        Assert.Equal("Lv.2 2.2 2.07", Card("CoinCard0"));
        Assert.Equal(4.2 - 2.09, Game.Status("jinBi"), 6);
        game.Do("click GemCard1Buy");
        // The gem card is paid in zuanShi, and the fresh save starts with 5 of them.
        Assert.Equal(5 - 3.25, Game.Status("zuanShi"), 6);
        Assert.Equal("Lv.1 3.3 1.48", Card("GemCard1"));
    }

    [Fact]
    public void BoughtLevelAndBalanceAreKept()
    {
        var game = Farm(0);
        game.Do("click GemCard1Buy\nclick Back\nclick ToFarm");
        Assert.Equal("Lv.1 3.3 1.48", Card("GemCard1"));
        // A restart with the same storage must show the gem card's bought level and the reduced
        // gem balance again.
        Farm(0, game.Storage);
        Assert.Equal(("Lv.1 3.3 1.48", 5 - 3.25), (Card("GemCard1"), Game.Status("zuanShi")));
    }

    [Fact]
    public void MagicCellOwnedFromStartHitsEveryHalfSecond()
    {
        var game = Farm(4);
        Assert.True(Game.Find("MofaShow").activeSelf);
        // The magic cell is owned from the start and adds one 2.035 hit per 0.5 s, giving 0, 2.035
        // and 4.07 at the checks.
        foreach (var hits in new[] { 0, 1, 2 })
        {
            Assert.Equal(hits * 2.035, Game.Status("jinBiEx"), 6);
            game.Do("wait 0.5");
        }
    }

    [Fact]
    public void FengDriftsWhileOwnedAndShown()
    {
        var game = Farm(0);
        var objs = Enumerable.Range(0, 3).Select(i => Game.Find("Feng" + i).transform).ToArray();
        var xs = Xs(objs);
        game.Do("wait 0.2");
        Assert.Equal(xs, Xs(objs));
        game.Do("click GemCard1Buy");
        xs = Xs(objs);
        game.Do("wait 1");
        for (int i = 0; i < 3; i++)
        {
            // Once GemCard1 is bought, Feng i drifts by 0.05·(i+1)+0.1 per second, so Feng0, Feng1
            // and Feng2 move 0.15, 0.2 and 0.25 in 1 s.
            Assert.Equal(xs[i] + 0.05 * (i + 1) + 0.1, objs[i].position.x, 0.006);
        }
        game.Do("wait 3.2");
        // After 3.2 s more, Feng2 lies between -4.8 and -4.5.
        Assert.InRange(objs[2].position.x, -4.8f, -4.5f);
        // Hiding FengShow stops the drift, even though the helper is still owned.
        Game.Find("FengShow").SetActive(false);
        xs = Xs(objs);
        game.Do("wait 0.2");
        Assert.Equal(xs, Xs(objs));
    }

    [Fact]
    public void LabelsCountUpInUnits()
    {
        var game = Farm(3);
        Assert.Equal("Lv: 3", Text("Level"));
        Data.SetNumberValue("jinBiEx", 1100);
        // Large values are shown with a unit: 1100 gives "1.1K".
        Assert.Equal("1.1K", Text("Pending"));
        game.Do("click Collect");
        // The coin label counts up from 100.0 right after the collect, reaches 900.0 after 0.16 s
        // and 1.1K after 0.18 s, while jinBi already holds the full amount.
        Assert.Equal("100.0", Text("Coins"));
        game.Do("wait 0.16");
        Assert.Equal("900.0", Text("Coins"));
        game.Do("wait 0.02");
        Assert.Equal("1.1K", Text("Coins"));
    }

    [Fact]
    public void GetJinBiLayerAddsAmountAndCloses()
    {
        var game = Farm(0);
        var layer = UIController.Instance.Push("GetJinBi").GetComponent<GetJinBiLayer>();
        layer.Init(1234.5);
        // The layer shows the amount rounded to one decimal in K units but adds the exact 1234.5.
        // Taking it destroys the layer, so the reference tests false.
        Assert.Equal("1.2K", layer.text.text);
        game.Do("click TakeJinBi");
        Assert.Equal(1234.5, Game.Status("jinBi"));
        Assert.False(layer);
    }

    [Fact]
    public void EnergyTurnsAndIsTakenBackOutsideBounds()
    {
        var game = Farm(0);
        var bounds = DataManager.Instance.addData("GameBounds");
        // Bounds of -1..1 on both axes make the energy leave them within about a second.
        bounds.SetVectorValue("min", new Vector3(-1, -1));
        bounds.SetVectorValue("max", new Vector3(1, 1));
        var pool = GameObjManager.Instance;
        var obj = pool.GetGameObj("Prefabs/Energy", Vector3.zero, Quaternion.identity);
        obj.GetComponent<GameCellEnergy>().Init(1);
        // Init(1) turns the energy to 90 degrees about z.
        Assert.Equal(90, obj.transform.eulerAngles.z, 3);
        game.Do("wait 0.9");
        Assert.True(obj.activeSelf);
        game.Do("wait 0.2");
        // Between 0.9 and 1.1 s it passes x = -1 and is deactivated back into the pool. The next
        // request for the same prefab then returns the same object.
        Assert.False(obj.activeSelf);
        Assert.True(obj.transform.position.x < -1);
        Assert.Same(obj, pool.GetGameObj("Prefabs/Energy", Vector3.zero, Quaternion.identity));
    }

    [Fact]
    public void ReadySaveKeepsPlotProgress()
    {
        var game = Farm(4);
        game.Do("tap Plot0");
        var cell = Game.Get<GameCell>("Plot0");
        var level = cell.level;
        // ReadySave puts the plot's level into the save data, and EncryptionManager.Save writes it
        // to storage, so the restart finds the tapped level.
        cell.ReadySave();
        EncryptionManager.Save();
        Farm(4, game.Storage);
        Assert.Equal(level, Game.Get<GameCell>("Plot0").level);
    }
}
