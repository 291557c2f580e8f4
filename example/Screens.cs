/*
 * Builds StartScene, the four platformer level screens, the Effects screen, and the UI layers and
 * prefabs they load. BindLabel and LevelLabel create root Text labels bound to a data key through
 * BindNum or BindLvNum. All four LevelScreen entries share the single BuildLevel builder, so their
 * content is identical. The Effects builder hands private fields to UnderwaterUI and VignettesUI
 * through Field and has each Dropdown's change call the component's OnChange.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// StartScene, the platformer's levels, the effects screen, and the layers they push.
public static partial class Host
{
    static void BindLabel(string name, string dataName, bool isAnim = false)
    {
        // The label is created as a root object with no parent.
        var text = Label(name, null);
        text.gameObject.Add<BindNum>(b =>
        {
            b.tex = text;
            b.dataName = dataName;
            b.isAnim = isAnim;
        });
    }

    static void LevelLabel()
    {
        var text = Label("Level", null);
        text.gameObject.Add<BindLvNum>(b =>
        {
            b.tex = text;
            b.dataName = "level";
        });
    }

    static void RegisterLayers()
    {
        SceneManager.Register("StartScene", () =>
        {
            var game = Obj("Game");
            game.Add<LoadGame>();
            var cont = game.Add<ContinueGame>();
            var levels = game.Add<LevelController>();
            Btn("Continue", null, () => cont.StartGame());
            Btn("Restart", null, cont.ReStartGame);
            Btn("ToFarm", null, () => levels.LoadScene("Farm"));
            Btn("ToLevelMap", null, () => levels.LoadScene("LevelMap"));
            Btn("ToEffects", null, () => levels.LoadScene("Effects"));
            BindLabel("Gems", "zuanShi");
            LevelLabel();
        });
        Resources.Register("UIPrefabs/SelectGameLevel", () =>
        {
            var layer = Layer("SelectGameLevel");
            var cont = layer.Add<ContinueGame>();
            // Easy, Normal and Hard pass 1, 2 and 3 to SetGameLevel.
            Btn("Easy", layer.transform, () => cont.SetGameLevel(1));
            Btn("Normal", layer.transform, () => cont.SetGameLevel(2));
            Btn("Hard", layer.transform, () => cont.SetGameLevel(3));
            return layer;
        });
        Resources.Register("UIPrefabs/OverLayer", () =>
        {
            var layer = Layer("OverLayer");
            var t = layer.transform;
            layer.Add<OverLayer>(o =>
            {
                o.dieText = Label("DieText", t);
                o.gameLevelText = Label("GameLevelText", t);
                o.reLiveText = Label("ReliveText", t);
                o.rePlayText = Label("ReplayText", t);
            });
            // ReliveButton and ContinueGame sit on the layer object itself, beside OverLayer.
            var relive = layer.Add<ReliveButton>();
            var cont = layer.Add<ContinueGame>();
            var diamond = Btn("ReliveDiamond", t, relive.ReliveDiamond).gameObject;
            var ad = Btn("ReliveAd", t, relive.ReliveAd).gameObject;
            Btn("Replay", t, cont.RePlayer);
            // The list holds the diamond button first and the ad button second.
            layer.Add<ReliveButtonShow>(s => s.buttons = new List<GameObject> { diamond, ad });
            return layer;
        });
        Resources.Register("UIPrefabs/OverLayerEx", () =>
        {
            var layer = Layer("OverLayerEx");
            var cont = layer.Add<ContinueGame>();
            Btn("Next", layer.transform, () => cont.StartGame());
            return layer;
        });
        Resources.Register("UIPrefabs/OverLayerEx2", () =>
        {
            var layer = Layer("OverLayerEx2");
            Btn("Again", layer.transform, layer.Add<ContinueGame>().ReStartGame);
            return layer;
        });
        Resources.Register("UIPrefabs/Hint", () =>
        {
            var layer = Layer("Hint");
            Label("HintText", layer.transform);
            Btn("HintOk", layer.transform, () => { });
            return layer;
        });
        Resources.Register("UIPrefabs/SelectHint", () =>
        {
            var layer = Layer("SelectHint");
            Label("SelectText", layer.transform);
            Label("SelectNoText", Btn("SelectNo", layer.transform, () => { }).transform);
            Label("SelectYesText", Btn("SelectYes", layer.transform, () => { }).transform);
            return layer;
        });
    }

    static void RegisterLevels()
    {
        Resources.Register("Prefabs/Cloud", () =>
        {
            var cloud = Obj("Cloud").Sound();
            cloud.Add<DestroyCloud>();
            return cloud;
        });
        Resources.Register("Prefabs/Ball", () =>
        {
            var ball = Obj("Ball");
            // A Ball is given a time of 2.
            ball.Add<AutoRecycle>(r => r.time = 2);
            return ball;
        });
        // Registers LevelScreen1 to LevelScreen4, all with the same builder.
        for (int i = 1; i <= 4; i++)
        {
            SceneManager.Register("LevelScreen" + i, BuildLevel);
        }
    }

    static void BuildLevel()
    {
        var player = Obj("Player").Sound();
        player.tag = "Player";
        player.Add<Rigidbody2D>();
        player.Add<BoxCollider2D>();
        player.Add<Animator>();
        var groundCheck = Obj("GroundCheck", player.transform, 0, -0.5f);
        var die = Obj("DieTrigger", player.transform);
        die.Add<CircleCollider2D>(c => c.isTrigger = true);
        die.Add<PlayerDieTrigger>();
        player.Add<PlayerController>(p =>
        {
            p.groundCheck = groundCheck.transform;
            // The mask 1 << 8 selects layer 8, which Ground is put on below; the two values must
            // change together.
            p.whatIsGround = 1 << 8;
            p.maxSpeed = 400;
        });
        MainCamera().Add<SMoothmovement>(s =>
        {
            s.player = player;
            s.smoothTimeX = 0.2f;
        });
        // Ground is centred at x 10 and is 60 wide, spanning x -20 to 40 at y -1, under the Enemy
        // at 6, the checkpoints at 0 and 12 and the Flag at 20.
        var ground = Obj("Ground", null, 10, -1);
        ground.layer = 8;
        ground.Add<BoxCollider2D>(b => b.size = new Vector2(60, 1));
        Trigger("Enemy", "Enemy", 6);
        for (int i = 1; i <= 2; i++)
        {
            // Checkpoint i sits at x = (i - 1) * 12, giving 0 and 12; each has an inactive Marker
            // one unit above it.
            var checkpoint = Trigger("Checkpoint" + i, "ReliveTarget", (i - 1) * 12).Sound();
            var marker = Obj("Marker" + i, checkpoint.transform, 0, 1).Off();
            checkpoint.Add<ReliveTarget>(r => r.obj = marker);
        }
        // The Player starts inside Checkpoint1: Unity's first physics step reports that contact.
        var first = Find("Checkpoint1");
        Engine.Later(() =>
        {
            // As with the touch command, each side gets OnTriggerEnter2D with the other's
            // Collider2D.
            Touch(player, first, null);
            Touch(first, player, null);
        });
        Trigger("Flag", "Over", 20);
        var fly = Obj("Fly", null, 18, 3);
        var follow = fly.Add<FollowingPlayer>();
        fly.Add<GetFly>(g =>
        {
            g.fp = follow;
            g.target = player.transform;
        });
        var cannon = Obj("Cannon", null, 8, 2);
        cannon.Add<BallAttack>(b =>
        {
            b.target = cannon.transform;
            b.path = "Prefabs/Ball";
            b.time = 3;
        });
        // Left and Right set walkSpeed to -1 and 1; Jump and Fall set isJump and isFall.
        Phone("Left", p => p.walkSpeed = -1);
        Phone("Right", p => p.walkSpeed = 1);
        Phone("Jump", p => p.isJump = true);
        Phone("Fall", p => p.isFall = true);
    }

    static GameObject Trigger(string name, string tag, float x)
    {
        var g = Obj(name, null, x, 0);
        g.tag = tag;
        g.Add<BoxCollider2D>(b => b.isTrigger = true);
        return g;
    }

    static void Phone(string name, System.Action<PlayerControllerPhone> set)
    {
        // Add infers PlayerControllerPhone from set, so the setter fills the new component.
        Obj(name, ui: true).Add(set);
    }

    static void RegisterEffects()
    {
        SceneManager.Register("Effects", () =>
        {
            var cubeA = Obj("CubeA", null, -2, 0).transform;
            var cubeB = Obj("CubeB", null, 2, 0).transform;
            Obj("Basics").Add<Basics>(b =>
            {
                b.cubeA = cubeA;
                b.cubeB = cubeB;
            });
            var target = Obj("SeqTarget", null, 0, -3).transform;
            Obj("Sequences").Add<Sequences>(s => s.target = target);
            var wheel = Obj("Wheel", null, 0, 3);
            wheel.Add<Rigidbody>();
            // The same renderer, with a Standard material named Wheel, is handed to the controller
            // as motionVectorRenderer.
            var look = wheel.Add<MeshRenderer>(r => r.sharedMaterial = new Material(Shader.Find("Standard")) { name = "Wheel" });
            wheel.Add<ExampleWheelController>(w =>
            {
                w.acceleration = 10;
                w.motionVectorRenderer = look;
            });
            var water = Switch("WaterSwitch", "WaterCaption");
            var waterUI = water.gameObject.Add<UnderwaterUI>();
            // Water0 starts active; Water1 and Water2 start inactive.
            var waters = new List<GameObject> { Obj("Water0"), Obj("Water1").Off(), Obj("Water2").Off() };
            Field(waterUI, "options", waters);
            water.onValueChanged.AddListener(v => waterUI.OnChange());
            var vignette = Switch("VignetteSwitch", "VignetteCaption");
            var vignetteUI = vignette.gameObject.Add<VignettesUI>();
            var image = Obj("VignetteImage", ui: true).Off().Add<Image>();
            Field(vignetteUI, "image", image);
            // The first vignette option is null; the other two are loaded from Textures.
            Field(vignetteUI, "options", new List<Sprite> { null, Resources.Load<Sprite>("Textures/Vignette1"), Resources.Load<Sprite>("Textures/Vignette2") });
            vignette.onValueChanged.AddListener(v => vignetteUI.OnChange());
            var sign = Obj("Sign", null, 5, 0);
            sign.Add<InScreenShow>(s => s.obj = new List<GameObject> { Obj("SignText", sign.transform), Obj("SignLight", sign.transform) });
            Back();
        });
    }

    static Dropdown Switch(string name, string caption)
    {
        // The caption Label is created as a child of the Dropdown it labels.
        return Obj(name, ui: true).Add<Dropdown>(d => d.captionText = Label(caption, d.transform));
    }
}
