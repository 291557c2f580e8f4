/*
 * Registers the Farm scene and the GetJinBi and Energy prefabs, each as a builder that makes its
 * objects in code and fills component fields through Add's setter callback, right after
 * AddComponent. Plot and Card are per-item builders called in loops by the Farm builder. One Plots
 * transform is the parent of all four plots and is also handed to the MofaCell as its target. The
 * Coins, Pending, Gems and level labels come from the shared BindLabel and LevelLabel helpers, and
 * Back adds the return button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The idle farm: plots, coin and gem cards, the magic cell, Feng, labels and the collect button;
// the prefabs of the coin layer and of the energy pickup.
public static partial class Host
{
    static void RegisterFarm()
    {
        SceneManager.Register("Farm", () =>
        {
            MainCamera().Add<OnClickStartGame>();
            var plots = Obj("Plots").transform;
            // Four plots; Plot puts plot i at x = i * 2 - 3, so they sit at -3, -1, 1 and 3.
            for (int i = 0; i < 4; i++)
            {
                Plot(i, plots);
            }
            // Coin cards get type 0 and gem cards type 1; the index restarts for each kind, giving
            // CoinCard0 to CoinCard2 and GemCard0 to GemCard1.
            for (int i = 0; i < 3; i++)
            {
                Card("CoinCard", i, 0);
            }
            for (int i = 0; i < 2; i++)
            {
                Card("GemCard", i, 1);
            }
            var mofa = Obj("Mofa", null, 0, 3);
            // MofaShow is built inactive as a child of Mofa and is handed to the MofaCell as obj.
            var mofaShow = Obj("MofaShow", mofa.transform).Off();
            mofa.Add<MofaCell>(m =>
            {
                m.index = 0;
                m.obj = mofaShow;
                m.target = plots;
            });
            var feng = Obj("Feng", null, 0, 4);
            var fengShow = Obj("FengShow", feng.transform);
            feng.Add<Feng>(f =>
            {
                f.index = 1;
                f.obj = fengShow;
                // The three Feng children sit at local x -4, 0 and 4 under FengShow.
                f.objs = new[] { Obj("Feng0", fengShow.transform, -4).transform, Obj("Feng1", fengShow.transform).transform, Obj("Feng2", fengShow.transform, 4).transform };
            });
            // Only the Coins label passes isAnim as true.
            BindLabel("Coins", "jinBi", true);
            BindLabel("Pending", "jinBiEx");
            BindLabel("Gems", "zuanShi");
            LevelLabel();
            var collect = Btn("Collect", null, null);
            // The GetJinBi component goes on the Collect button's own object, and its Get method
            // becomes the click listener.
            collect.onClick.AddListener(collect.gameObject.Add<GetJinBi>().Get);
            Back();
        });
        Resources.Register("UIPrefabs/GetJinBi", () =>
        {
            var layer = Layer("GetJinBi");
            // The JinBiText label is created inside the setter and assigned to the layer
            // component's text field.
            var get = layer.Add<GetJinBiLayer>(l => l.text = Label("JinBiText", layer.transform));
            Btn("TakeJinBi", layer.transform, get.Get);
            return layer;
        });
        Resources.Register("Prefabs/Energy", () =>
        {
            // Off while built, so the inspector values are in place before Awake, as in Unity.
            var energy = Obj("Energy").Off();
            energy.Add<SpriteRenderer>();
            energy.Add<Rigidbody>();
            energy.Add<GameCellEnergy>(e =>
            {
                // Bounds span x -8 to 8 and y -5 to 5, with z 0 on both corners.
                e.minVec3 = new Vector3(-8, -5);
                e.maxVec3 = new Vector3(8, 5);
            });
            energy.SetActive(true);
            return energy;
        });
    }

    static void Plot(int i, Transform plots)
    {
        // Plot i is placed at x = i * 2 - 3; for i = 0 that gives -3.
        var plot = Obj("Plot" + i, plots, i * 2 - 3);
        plot.Add<BoxCollider>(b => b.size = new Vector3(1.5f, 1.5f, 1));
        var ground = plot.Add<SpriteRenderer>();
        var anim = plot.Add<Animation>();
        var zhiWu = Obj("ZhiWu" + i, plot.transform);
        var zhiWuEx = Obj("ZhiWuEx" + i, zhiWu.transform);
        // The progress bar JinDuEx sits 0.6 below the plot, and its fill JinDu is a child of the
        // bar.
        var bar = Obj("JinDuEx" + i, plot.transform, 0, -0.6f);
        var fill = Obj("JinDu" + i, bar.transform);
        var water = Obj("Water" + i, plot.transform);
        plot.Add<GameCell>(c =>
        {
            c.dikuaiSprite = ground;
            c.ZhiWuT = zhiWu.transform;
            c.ZhiWuTEx = zhiWuEx.transform;
            // The plant sprite renderer goes on ZhiWuEx, the child of ZhiWu, not on ZhiWu itself.
            c.zhiWuSprite = zhiWuEx.Add<SpriteRenderer>();
            c.jinDuTEx = bar.transform;
            c.jinDuT = fill.transform;
            c.jinDuSprite = fill.Add<SpriteRenderer>();
            c.water = water;
            c.anim = anim;
        });
    }

    static void Card(string kind, int i, int type)
    {
        var name = kind + i;
        var card = Obj(name, ui: true);
        var t = card.transform;
        var buy = Obj(name + "Buy", t, ui: true);
        card.Add<CardCell>(c =>
        {
            c.index = i;
            c.type = type;
            c.sprite = Obj(name + "Image", t, ui: true).Add<Image>();
            c.spriteB = buy.Add<Image>();
            c.spriteA = Obj(name + "Arrow", t, ui: true).Add<Image>();
            c.spriteM = Obj(name + "Money", t, ui: true).Add<Image>();
            c.lvT = Label(name + "Lv", t);
            c.needT = Label(name + "Need", t);
            c.attackT = Label(name + "Attack", t);
            // The listener is added inside the setter, so the Buy button calls onClidk on this
            // same CardCell.
            buy.Add<Button>().onClick.AddListener(c.onClidk);
        });
    }
}
