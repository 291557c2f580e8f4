/*
 * Tests the level map and its SetLevel panel through Game sessions, reading node colors, camera
 * position, panel contents and what is stored in SelectLevelData. Progress and purchases are set
 * straight in the levelData store, and the node colors are read again after each change. Starting
 * a round either loads GameScene directly or, for a locked shape, first asks for an ad. The last
 * test builds a PuzzleGameCellGroup by hand to check how it saves and restores its place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelMapTests
{
    static Game Map()
    {
        var game = new Game();
        game.Do("click ToLevelMap\nwait 0.1");
        return game;
    }

    static DataBase Data(string name)
    {
        return DataManager.Instance.getData(name);
    }

    static bool Open(string name)
    {
        // Destroyed roots test false, so only live top-level objects named name count as open.
        return Engine.Roots.Any(r => r && r.name == name);
    }

    static string Pos(string name)
    {
        return Game.Find(name).transform.position.ToString();
    }

    // W finished, G playable, O playable but not open, B locked.
    static string Nodes()
    {
        return string.Concat(Enumerable.Range(1, 4).Select(i =>
        {
            var c = Game.Get<SpriteRenderer>("Level" + i).color;
            // Red 1 reads as finished, red 0 as locked; otherwise blue 0 reads as playable but not
            // open, and anything else as playable.
            return c.r == 1 ? "W" : c.r == 0 ? "B" : c.b == 0 ? "O" : "G";
        }));
    }

    static List<Transform> Kids(string name)
    {
        // Only the direct children that are active themselves are counted, so hidden pooled cells
        // or pieces are left out.
        return Game.Find(name).transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToList();
    }

    [Fact]
    public void NodesShowStatusAndFollowTheLevelsTheyNeed()
    {
        var game = Map();
        // At start, node 2 is locked and node 4 is not open, and tapping nodes 2–4 opens no
        // SetLevel panel.
        Assert.Equal("GBGO", Nodes());
        game.Do("tap Level2\ntap Level3\ntap Level4");
        Assert.False(Open("SetLevel"));

        var levels = Data("levelData");
        // Finishing level 1 marks node 1 finished and makes node 2 playable. ipaAllLevel then
        // shows every node as finished.
        levels.SetNumberValue("1", 1);
        Assert.Equal("WGGO", Nodes());
        levels.SetNumberValue("4", 1);
        Assert.Equal("WGGW", Nodes());
        game.Do("tap Level4");
        Assert.False(Open("SetLevel"));
        levels.SetNumberValue("ipaAllLevel", 1);
        Assert.Equal("WWWW", Nodes());
    }

    [Fact]
    public void CameraGoesToNowLevelAndDragMovesItFromThere()
    {
        var game = Map();
        game.Do("drag 2 1");
        // The camera moves opposite to the drag: dragging by (2, 1) puts it at (-2, -1).
        Assert.Equal("(-2.00, -1.00, -10.00)", Pos("Main Camera"));
        Data("levelData").SetNumberValue("1", 1);
        game.Do("tap Level2");
        // Tapping Level2 centers the camera on it at (4, 0) and stores "2" as the selected level.
        // The next drag of (1, 1) starts from there and gives (3, -1).
        Assert.Equal("(4.00, 0.00, -10.00)", Pos("Main Camera"));
        Assert.Equal("2", Data("SelectLevelData").GetStringValue("Level"));
        game.Do("click CloseSetLevel\ndrag 1 1");
        Assert.Equal("(3.00, -1.00, -10.00)", Pos("Main Camera"));
    }

    [Fact]
    public void SetLevelShowsPictureShapesAndInterlockingPreview()
    {
        var game = Map();
        Data("levelData").SetNumberValue("1", 1);
        // Opening the panel plays no sound; the SetLevel sound comes only when the count or shape
        // changes.
        Assert.DoesNotContain("[sound]", game.Do("tap Level1\nwait 0.02"));
        var image = Game.Get<Image>("Image");
        Assert.Equal("Textures/Level_1", image.sprite.name);
        Assert.Equal("Open", image.material.name);
        Assert.Equal(3, image.transform.localScale.x, 3);
        var icons = Kids("Content").Select(t => t.GetComponent<Icon>()).ToList();
        // Of the 12 shape icons, only the first is unlocked and it is the one highlighted; the
        // default count is 9 pieces.
        Assert.Equal(Enumerable.Range(0, 12).Select(i => i > 0), icons.Select(c => c.lockObj.activeSelf));
        Assert.Same(icons[0], Assert.Single(icons, c => c.image.color.g == 1));
        Assert.Equal("9", Game.Get<Text>("CountText").text);
        Assert.Equal(9, Kids("Cells").Count);

        // A Count slider value of 0.5 gives 25 pieces. form3 then becomes the single highlighted
        // icon, and every piece uses the Puzzle3 set.
        Assert.Contains("[sound] SetLevel", game.Do("set Count 0.5\nclick form3"));
        Assert.Equal("25", Game.Get<Text>("CountText").text);
        Assert.Same(icons[3], Assert.Single(icons, c => c.image.color.g == 1));
        var cells = Kids("Cells");
        Assert.All(cells, t => Assert.StartsWith("Textures/Puzzle3/puzzle_s_", t.GetComponent<Image>().sprite.name));
        // down, right, up, left of each piece, by its column and row
        var e = cells.ToDictionary(t => ((int)Math.Round(t.localPosition.x / 20) + 2, (int)Math.Round(t.localPosition.y / 20) + 2),
            t => Regex.Matches(t.GetComponent<Image>().sprite.name.Split('_').Last(), "-?1|0").Select(m => int.Parse(m.Value)).ToArray());
        Assert.Equal(25, e.Count);
        foreach (var p in e)
        {
            var (w, h) = p.Key;
            var s = p.Value;
            // A side is 0 exactly on the board edge: s[0] on row 4, s[1] on column 4, s[2] on row
            // 0 and s[3] on column 0.
            Assert.Equal(new[] { h == 4, w == 4, h == 0, w == 0 }, s.Select(v => v == 0));
            // Neighbors interlock: a piece's s[2] is the negated s[0] of the piece below in row
            // order, and its s[3] is the negated s[1] of the piece to its left.
            Assert.True(h == 0 || s[2] == -e[(w, h - 1)][0]);
            Assert.True(w == 0 || s[3] == -e[(w - 1, h)][1]);
        }
    }

    [Fact]
    public void StartOnFreeShapeStoresTheRoundEveryTime()
    {
        var game = Map();
        game.Do("tap Level1\nwait 0.02\nset Count 0.5\nclick StartRound");
        Assert.Equal(("GameScene", false), (SceneManager.GetActiveScene().name, Open("SetLevel")));
        // Free shape 0 with the slider at 0.5 stores a 5 by 5 round, and the panel closes as
        // GameScene loads.
        Assert.Equal(new[] { 5.0, 5, 0 }, new[] { "numX", "numY", "form" }.Select(Data("SelectLevelData").GetNumberValue));
        game.Do("click Back\nclick ToLevelMap\nwait 0.1");
        Data("levelData").SetNumberValue("1", 1);
        Data("levelData").SetNumberValue("ipaAllForm", 1);
        game.Do("tap Level2\nwait 0.02\nclick form2\nclick StartRound");
        Assert.Equal(("GameScene", false), (SceneManager.GetActiveScene().name, Open("SetLevel")));
        // When the count is left alone in the second round, the default 3 by 3 is stored, and form
        // 2 starts without a prompt because ipaAllForm is set.
        Assert.Equal(new[] { 3.0, 3, 2 }, new[] { "numX", "numY", "form" }.Select(Data("SelectLevelData").GetNumberValue));
    }

    [Fact]
    public void StartOnLockedShapeAsksForAnAdUnlessAllShapesAreBought()
    {
        var game = Map();
        game.Do("tap Level1\nwait 0.02\nclick form3\nclick StartRound");
        // A locked shape opens SelectHint instead of starting. No closes it and stays on the map,
        // while Yes shows an ad and starts once it closes.
        Assert.True(Open("SelectHint"));
        game.Do("click SelectNo\nwait 0.2");
        Assert.Equal(("LevelMap", false), (SceneManager.GetActiveScene().name, Open("SelectHint")));
        Assert.Matches("(?s)showing.*closed", game.Do("click StartRound\nclick SelectYes\nwait 0.2"));
        Assert.Equal(("GameScene", 3.0), (SceneManager.GetActiveScene().name, Data("SelectLevelData").GetNumberValue("form")));

        game = Map();
        game.Do("tap Level1\nwait 0.02");
        Data("levelData").SetNumberValue("ipaAllForm", 1);
        // Setting ipaAllForm while the panel is open unlocks the icons at once, and form5 then
        // starts with no prompt.
        Assert.False(Game.Get<Icon>("form5").lockObj.activeSelf);
        game.Do("click form5\nclick StartRound");
        Assert.Equal(("GameScene", false), (SceneManager.GetActiveScene().name, Open("SelectHint")));
        Assert.Equal(5, Data("SelectLevelData").GetNumberValue("form"));
    }

    [Fact]
    public void LoadingPiecesToggleInTurnEvery065Seconds()
    {
        var game = Map();
        Func<string, string> on = wait =>
        {
            game.Do("wait " + wait);
            return string.Concat(Enumerable.Range(1, 3).Select(i => Game.Find("Piece" + i).activeSelf ? 1 : 0));
        };
        // The waits add up to 0.6, 1.14, 1.24 and 2.6 s after the map opened; each string gives
        // Piece1..Piece3 as 1 for active.
        Assert.Equal("011", on("0.6"));
        Assert.Equal("011", on("0.54"));
        Assert.Equal("001", on("0.1"));
        Assert.Equal("100", on("1.36"));
    }

    [Fact]
    public void CellGroupSavesAndRestoresItsPlace()
    {
        new Game();
        var board = new GameObject("Board").transform;
        // The First child makes the group's sibling index 1, so the saved index is not the default
        // 0.
        new GameObject("First").transform.SetParent(board, false);
        var group = new GameObject("Group").AddComponent<PuzzleGameCellGroup>();
        group.transform.SetParent(board, false);
        group.transform.position = new Vector3(1, 2, 3);
        var id = group.Init();
        // Each Init returns a new id.
        Assert.NotEqual(id, group.Init());
        var data = group.puzzleCellGroupData;
        // ReadySave records the sibling index and world position into puzzleCellGroupData, and
        // Reset moves the group back to that position.
        group.ReadySave();
        Assert.Equal(1, data.siblingIndex);
        Assert.Equal(new[] { 1f, 2, 3 }, data.position);
        group.transform.position = Vector3.zero;
        group.Reset(data);
        Assert.Equal("(1.00, 2.00, 3.00)", Pos("Group"));
        var cell = new GameObject("Cell");
        group.AddCell(cell);
        // AddCell keeps the object in cells.
        Assert.Equal(cell, Assert.Single(group.cells));
    }
}
