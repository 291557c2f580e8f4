/*
 * Registers the LevelMap scene, a GameScene builder that only adds a Back button, and the
 * SetLevel, Icon and Image prefabs. Node lays out the level objects in a row under one Levels
 * parent, and the camera's GoToLevel is pointed at that parent. The SetLevel layer connects its
 * slider to changeNum, one button to StartGame, and a second button to UIController popping the
 * layer by its name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The jigsaw level map, the round's set-up layer with its shape icons and pieces, and the
// round's placeholder screen.
public static partial class Host
{
    static void RegisterLevelMap()
    {
        SceneManager.Register("LevelMap", () =>
        {
            var levels = Obj("Levels").transform;
            // Call order fixes positions at x 0, 4, 8 and 12; Level2 needs "1", Level3 needs
            // "ipaFullGame", and Level4 is the only one with notOpen set.
            Node(levels, "1", false);
            Node(levels, "2", false, "1");
            Node(levels, "3", false, "ipaFullGame");
            Node(levels, "4", true);
            var camera = MainCamera();
            camera.Add<GoToLevel>(g => g.target = levels);
            camera.Add<TouchMoveCamera2D>();
            camera.Add<OnClickLevel>();
            var loading = Obj("PuzzleLoading", null, 0, -4);
            var pieces = new[] { Obj("Piece1", loading.transform), Obj("Piece2", loading.transform), Obj("Piece3", loading.transform) };
            loading.Add<PuzzleLoading>(p => p.puzzles = pieces);
            Back();
        });
        // The jigsaw round is not among the files: GameScene is a blank placeholder with a Back
        // button.
        SceneManager.Register("GameScene", Back);
        Resources.Register("UIPrefabs/SetLevel", () =>
        {
            var layer = Layer("SetLevel").Sound();
            var t = layer.transform;
            var imageBase = Obj("ImageBase", t, ui: true);
            ((RectTransform)imageBase.transform).sizeDelta = new Vector2(400, 300);
            Obj("Image", imageBase.transform, ui: true).Add<Image>();
            var content = Obj("Content", t, ui: true);
            content.Add<GridLayoutGroup>(g => g.spacing = new Vector2(10, 0));
            var slider = Obj("Count", t, ui: true).Add<Slider>();
            var setLevel = layer.Add<SetLevel>(s =>
            {
                s.scrollViewContent = (RectTransform)content.transform;
                s.cellTarget = (RectTransform)Obj("Cells", t, ui: true).transform;
                s.slider = slider;
                s.numText = Label("CountText", t);
                s.openMaterial = new Material(Shader.Find("UI/Default")) { name = "Open" };
            });
            // The slider's new value is ignored; every change calls changeNum(true).
            slider.onValueChanged.AddListener(v => setLevel.changeNum(true));
            Btn("StartRound", t, setLevel.StartGame);
            // "SetLevel" matches the name Layer gives this layer object.
            Btn("CloseSetLevel", t, () => UIController.Instance.Pop("SetLevel"));
            return layer;
        });
        Resources.Register("UIPrefabs/Icon", () =>
        {
            var icon = Obj("Icon", ui: true);
            icon.Add<Icon>(i =>
            {
                i.image = icon.Add<Image>();
                i.button = icon.Add<Button>();
                // The Lock child starts inactive.
                i.lockObj = Obj("Lock", icon.transform, ui: true).Off();
            });
            return icon;
        });
        Resources.Register("UIPrefabs/Image", () =>
        {
            var piece = Obj("Piece", ui: true);
            piece.Add<Image>();
            return piece;
        });
    }

    static void Node(Transform levels, string num, bool notOpen, params string[] needs)
    {
        // x is four times the number of nodes already under Levels when this node is made.
        var node = Obj("Level" + num, levels, levels.childCount * 4);
        node.Add<SpriteRenderer>();
        node.Add<BoxCollider>();
        node.Add<LevelStatus>(l =>
        {
            l.num = num;
            l.notOpen = notOpen;
            l.needConditions = new List<string>(needs);
        });
    }
}
