/*
 * Drives the level setup screen: it shows the chosen level image scaled to fit, builds a row of
 * shape icons and previews the image cut into square puzzle pieces. Start must run InitImage
 * first, because every grid calculation reads spriteSize. After that it builds the icons, selects
 * the first shape and resets the slider. changeNum and changeForm both end in updateCell, which
 * recycles the old pieces and builds new ones. StartGame checks that the shape is unlocked, stores
 * the grid and shape, and changes scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SetLevel : MonoBehaviour
{
    public RectTransform scrollViewContent;
    public RectTransform cellTarget;
    public Slider slider;
    public Text numText;


    AudioManagerBase audioManager;

    string formName;


    /// <summary>
    /// Number of shape icons, keyed from form0 to form(formNum - 1).
    /// </summary>
    public int formNum = 12;
    /// <summary>
    /// minNum and maxNum bound the piece count on the shorter image side, and changeNum maps the
    /// slider onto that range.
    /// </summary>
    public int minNum = 2;
    public int maxNum = 9;

    float cutNum = 0;
    Vector3 spriteSize;

    /// <summary>
    /// rowNum counts pieces along x and rankNum along y. cellWidth and cellHeight are always set
    /// equal, as one square piece's side in sprite units.
    /// </summary>
    int rowNum;
    int rankNum;
    float cellWidth;
    float cellHeight;
    float cellScale;
    float spScale;

    public Material openMaterial;

    /// <summary>
    /// subSize is the part of the image that whole pieces leave uncovered. subVector is the offset
    /// that centres the piece grid. updateCell recomputes both.
    /// </summary>
    Vector2 subSize = new Vector2();

    int form;

    Vector3 subVector = new Vector3();

    DataBase SelectLevelData;

    bool isChangePlay;

    void Start()
    {
        audioManager = transform.GetComponent<AudioManagerBase>();
        SelectLevelData = DataManager.Instance.getData("SelectLevelData");
        InitImage();
        InitScrollView();
        changeForm(scrollViewContent.GetChild(0).GetComponent<Icon>());
        ResetCellNum();

    }

    void InitImage()
    {
        var level = SelectLevelData.GetStringValue("Level");
        var imageBase = transform.Find("ImageBase");
        var image = imageBase.Find("Image");
        var imageCpt = image.GetComponent<Image>();
        var sp = LoadObjManager.Instance.GetLoadObj<Sprite>("Textures/Level_" + level);
        imageCpt.sprite = sp;
        // A finished level (value 1) or ipaAllLevel set to 1 gives the preview image openMaterial.
        if (DataManager.Instance.getData("levelData").GetNumberValue(level) == 1 ||
             DataManager.Instance.getData("levelData").GetNumberValue("ipaAllLevel") == 1)
        {
            imageCpt.material = openMaterial;
        }
        imageCpt.SetNativeSize();
        spriteSize = sp.bounds.size;

        // Width sets the scale when the rect is relatively narrower than the sprite, and height
        // sets it otherwise. For example, with a 400×300 rect and a 4×2 sprite, 1.33 ≤ 2, so
        // spScale = 400 / 100 / 4 = 1.
        spScale = 1;
        var rect = imageBase.GetComponent<RectTransform>().rect;
        if (rect.width / rect.height <= spriteSize.x / spriteSize.y)
        {
            spScale = rect.width / 100 / spriteSize.x;
        }
        else
        {
            spScale = rect.height / 100 / spriteSize.y;
        }

        image.localScale = new Vector3(spScale, spScale, 1);

    }

    void InitScrollView()
    {
        GridLayoutGroup gridLayoutGroup = scrollViewContent.GetComponent<GridLayoutGroup>();
        // Fits formNum cells of 100 plus gaps and padding. For example, 12 icons with spacing 10
        // and padding 20 on each side give 110 + 1200 + 40 = 1350.
        float width = gridLayoutGroup.spacing.x * (formNum - 1) + 100 * formNum + gridLayoutGroup.padding.left + gridLayoutGroup.padding.right;

        scrollViewContent.sizeDelta = new Vector2(width, scrollViewContent.sizeDelta.y);

        for (int i = 0; i < formNum; i++)
        {
            var icon = GameObjManager.Instance.GetGameObj("UIPrefabs/Icon", scrollViewContent).GetComponent<Icon>();
            // Each icon gets the key "form" + i, which changeForm parses back into the shape
            // index, and changeForm as its callback.
            icon.Reset("form" + i, changeForm);
        }
        DataManager.Instance.getData("levelData").Bind(ChangeLevelData);
    }

    void ChangeLevelData(DataBase data)
    {
        if (data.initBind || data.ChangeDic.ContainsKey("ipaAllForm"))
        {
            var levelBase = DataManager.Instance.getData("levelData");
            double freeForm = levelBase.GetNumberValue("freeForm");
            bool ipaAllForm = levelBase.GetNumberValue("ipaAllForm") == 1;
            int tIndex = 0;
            foreach (RectTransform t in scrollViewContent)
            {
                // Icons at positions from freeForm onward show a lock unless ipaAllForm is 1. With
                // freeForm 1, as LoadGame sets it, only the first icon stays open.
                if (!ipaAllForm && tIndex >= freeForm)
                {
                    t.GetComponent<Icon>().ShowLock();
                }
                else
                {
                    t.GetComponent<Icon>().HideLock();
                }
                tIndex++;
            }
        }
    }

    void changeForm(Icon icon)
    {
        foreach (RectTransform t in scrollViewContent)
        {
            t.GetComponent<Icon>().setIconColor(new Color(0.7f, 0.7f, 0.7f));
        }
        icon.setIconColor(new Color(1, 1, 1));
        // For example, "form3" becomes 3 once the four-letter prefix is removed.
        form = int.Parse(icon.key.Remove(0, "form".Length));
        formName = icon.GetName();
        updateCell();
    }

    void updateCell()
    {
        GameObjManager.Instance.RecycleObjAllByKey("UIPrefabs/Image");
        // For a 5×3 sprite with 5×3 pieces of side 1, subSize is (0,0) and subVector is (200,100).
        // Piece centres then run from -200 to 200 in x and from -100 to 100 in y, so the grid is
        // centred on cellTarget.
        subSize = new Vector2(spriteSize.x - rowNum * cellWidth, spriteSize.y - rankNum * cellHeight);
        subVector = new Vector3(spriteSize.x - cellWidth - subSize.x, spriteSize.y - cellHeight - subSize.y, 0) * 50;
        // Shape 0 uses one plain sprite for every piece, and any other index builds interlocking
        // pieces.
        switch (form)
        {
            case 0:
                Load0();
                break;
            default:
                Load1();
                break;
        }
    }

    public void changeNum(bool play)
    {
        int tRowNum = rowNum;
        int tRankNum = rankNum;
        // slider 0..1 maps to minNum..maxNum pieces on the short side, for example 0.5 with 2..9
        // gives floor(5.5) = 5.
        rowNum = rankNum = Mathf.FloorToInt((maxNum - minNum) * slider.value + minNum);

        // The shorter side gets exactly that many pieces, and the longer side gets as many whole
        // pieces as fit. For example, a 4×3 sprite with 5 gives a side of 0.6 and rowNum
        // floor(6.67) = 6, leaving 0.4 uncovered.
        if (spriteSize.x >= spriteSize.y)
        {
            cellHeight = cellWidth = spriteSize.y / rankNum;
            rowNum = Mathf.FloorToInt(spriteSize.x / cellWidth);
        }
        else
        {
            cellWidth = cellHeight = spriteSize.x / rowNum;
            rankNum = Mathf.FloorToInt(spriteSize.y / cellHeight);
        }

        // A slider move that keeps the same grid stops here, so the sound, the count text and the
        // rebuild happen only on a real change.
        if (tRowNum == rowNum && tRankNum == rankNum)
        {
            return;
        }
        // The first grid change that gets this far is silent, and each later one plays the sound.
        if (isChangePlay)
        {
            audioManager.play();
        }
        isChangePlay = true;

        numText.text = (rowNum * rankNum) + "";

        updateCell();
    }

    void ResetCellNum()
    {
        // Sets the slider to one step of the (maxNum - minNum) range, for example 1/7 for 2..9.
        slider.value = 1.0f / (maxNum - minNum);
    }

    GameObject GetPuzzleCell(int w, int h, Sprite sp)
    {

        var itemObj = GameObjManager.Instance.GetGameObj("UIPrefabs/Image", cellTarget);
        Image image = itemObj.GetComponent<Image>();

        image.sprite = sp;

        image.SetNativeSize();

        var vector = new Vector3(cellWidth * w, cellHeight * h, 0);

        itemObj.transform.localScale = new Vector3(cellScale, cellScale, 1);
        // Piece (w, h) lies w and h cell sides from the first piece, scaled by 100 and shifted
        // back by subVector.
        itemObj.transform.localPosition = vector * 100 - subVector;


        return itemObj;
    }


    void Load0()
    {
        var sp = LoadObjManager.Instance.GetLoadObj<Sprite>("Textures/Puzzle0/puzzle_s");
        cellScale = cellWidth / 1.1f;

        for (int w = 0; w < rowNum; w++)
        {
            for (int h = 0; h < rankNum; h++)
            {
                GetPuzzleCell(w, h, sp);
            }
        }
    }


    void Load1()
    {
        // ranks[h] holds the right edge of the previous column's piece in row h, and half carries
        // piece h's down edge into piece h + 1's up edge. Negating these makes each tab (1) meet a
        // blank (-1). Outer edges stay 0, because ranks starts at 0 and half is reset for each
        // column.
        var half = 0;
        List<int> ranks = new List<int>();
        for (int i = 0; i < rankNum; i++)
        {
            ranks.Add(0);
        }

        if (spriteSize.x >= spriteSize.y)
        {
            // For example, 3 covered units split into 5 pieces give 3 / 0.68 / 5 ≈ 0.88.
            cellScale = (spriteSize.y - subSize.y) / 0.68f / rankNum;
        }
        else
        {
            cellScale = (spriteSize.x - subSize.x) / 0.68f / rowNum;
        }

        int maxRow = rowNum - 1;
        int maxRank = rankNum - 1;
        for (int w = 0; w < rowNum; w++)
        {
            half = 0;
            for (int h = 0; h < rankNum; h++)
            {
                var leftHalf = -ranks[h];
                var upHalf = -half;
                // Random.Range(1, 3) with ints returns 1 or 2, so each inner edge is -1 or 1 with
                // equal chance.
                var rightHalf = w == maxRow ? 0 : Random.Range(1, 3) == 1 ? -1 : 1;
                var downHalf = h == maxRank ? 0 : Random.Range(1, 3) == 1 ? -1 : 1;
                half = downHalf;
                ranks[h] = rightHalf;
                // The edges go into the path in down, right, up, left order. For example, form 2
                // with edges -1, 1, 0, 0 loads "Textures/Puzzle2/puzzle_s_-1100".
                var sp = LoadObjManager.Instance.GetLoadObj<Sprite>(string.Format("Textures/Puzzle{0}/puzzle_s_{1}{2}{3}{4}", form, downHalf, rightHalf, upHalf, leftHalf));
                GetPuzzleCell(w, h, sp);
            }
        }
    }

    private void OnDestroy()
    {
        // Returns every preview piece and icon to the pool and undoes the bind made in
        // InitScrollView.
        GameObjManager.Instance.RecycleObjAllByKey("UIPrefabs/Image");
        GameObjManager.Instance.RecycleObjAllByKey("UIPrefabs/Icon");
        DataManager.Instance.getData("levelData").Unbind(ChangeLevelData);
    }

    public void StartGame()
    {
        DataBase levelData = DataManager.Instance.getData("levelData");
        double freeForm = levelData.GetNumberValue("freeForm");
        bool ipaAllForm = levelData.GetNumberValue("ipaAllForm") == 1;
        // Uses the same lock rule as ChangeLevelData. A locked shape pushes a select hint with
        // BuyAllForm as its callback instead of starting.
        if (!ipaAllForm && form >= freeForm)
        {
            UIController.Instance.PushSelectHint("needFinishLevel", BuyAllForm, "需要购买图形", new string[] { "2.99$", formName, formName }, "购买", "去看广告");
        }
        else
        {
            StartGameEx();
        }
    }

    void StartGameEx()
    {
        // The grid size and shape index are stored in SelectLevelData before the switch to
        // GameScene.
        SelectLevelData.SetNumberValue("numX", rowNum);
        SelectLevelData.SetNumberValue("numY", rankNum);
        SelectLevelData.SetNumberValue("form", form);
        GallaTec.Utils.GoToScreen("GameScene");
    }

    /// <summary>
    /// Only YSE acts: it shows a reward ad, and a successful ad starts the game through StartGameEx
    /// with the locked shape.
    /// </summary>
    private void BuyAllForm(SelectStatus b)
    {
        if (b == SelectStatus.NO)
        {

        }
        else if (b == SelectStatus.YSE)
        {
            ADManager.Instance.ShowRewardAd(HandleShowResult);
        }
    }

    void HandleShowResult(bool result)
    {
        if (result)
        {
            StartGameEx();
        }
    }
}
