/*
 * Runs one farm plot: Init loads saved progress and sets the goal from the game level. onClick
 * adds progress, moves the bar and credits "jinBiEx" up to the goal. Once the goal is reached,
 * Update plays a short burst of sprites and then hides the plant and bar.
 */
using UnityEngine;
using Telmevio;

public class GameCell : MonoBehaviour
{
    public double level = 0;
    public double maxLevel = 8;
    public int spLevel = 1;
    public SpriteRenderer dikuaiSprite;
    public SpriteRenderer zhiWuSprite;
    public Transform ZhiWuT;
    public Transform ZhiWuTEx;
    public Transform jinDuTEx;
    public Transform jinDuT;
    public SpriteRenderer jinDuSprite;

    public GameObject water;
    public Animation anim;

    bool isOver = false;
    string cellName;

    float animTime = 0.1f;
    int overIndex = 1;

    #region 初始化
    void Start()
    {
        Init();
    }

    public bool Init()
    {
        // The save key comes from the plot's place among its siblings, so reordering plots changes
        // which saved value each one loads.
        cellName = "diKuai" + this.transform.GetSiblingIndex();

        level = EncryptionManager.GetDouble(cellName, 0);
        // The stored value is cleared right after reading, so progress survives only if ReadySave
        // writes it back before the next save.
        EncryptionManager.SetDouble(cellName, 0);
        // The goal doubles with each game level: level 3 gives maxLevel 8.
        maxLevel = System.Math.Pow(2, GameStatus.Instance.gameStatusData.GetNumberValue("level"));

        // k picks the plant sprite; when k % 6 is 4 or 5, water is shown.
        int k = Mathf.FloorToInt(17 * Random.value);
        int index = k % 6;
        water.SetActive(index == 4 || index == 5);
        zhiWuSprite.sprite = LoadObjManager.Instance.GetLoadObj<Sprite>(string.Format("Textures/zhiwu/zw_{0}", k));


        if (level >= maxLevel)
        {
            isOver = true;
        }
        else
        {
            isOver = false;
        }

        ZhiWuT.gameObject.SetActive(!isOver);
        jinDuTEx.gameObject.SetActive(!isOver);
        // Adding 0 draws the bar and sets the plant size for the loaded progress without crediting
        // anything.
        onClick(0);
        return isOver;
    }

    public void ReadySave()
    {
        EncryptionManager.SetDouble(cellName, level);
    }

    private void updateSprite()
    {

    }
    #endregion
    /// <summary>
    /// 给每个种地加点击
    /// </summary>
    public void onClick(double num)
    {
        if (isOver)
        {
            return;
        }

        if (num > 0 && DataManager.Instance.getData("GameStatus").GetNumberValue("GameHint") == 1)
        {
            DataManager.Instance.getData("GameStatus").SetNumberValue("GameHint", 2);
        }

        level += num;
        float per = (float)(level / maxLevel);
        if (per > 1)
        {
            per = 1;
        }

        // The bar is at most 0.8 wide and moves left as it shrinks, so its left edge stays put: at
        // per 0.5 it is 0.4 wide at x -0.2.
        jinDuSprite.size = new Vector2(per * 0.8f, 0.1f);
        jinDuT.localPosition = new Vector3((1 - per) * -0.4f, jinDuT.localPosition.y);

        double jinbi = GameStatus.Instance.gameStatusData.GetNumberValue("jinBiEx");
        if (per > 0.999f)
        {

            // Only the part that fits under the goal is credited: with maxLevel 8, level 6 and num
            // 5, level becomes 11 and 5 - 3 = 2 is added.
            GameStatus.Instance.gameStatusData.SetNumberValue("jinBiEx", jinbi + (num - (level - maxLevel)));
            Over();
            return;
        }
        else
        {
            GameStatus.Instance.gameStatusData.SetNumberValue("jinBiEx", jinbi + num);
            anim.Play();
            // The plant grows in thirds only when the goal is above 10; smaller goals show it at
            // full size.
            if (per < 0.333f && maxLevel > 10)
            {
                ZhiWuTEx.localScale = new Vector3(0.3f, 0.3f, 0.3f);
            }
            else if (per < 0.666f && maxLevel > 10)
            {
                ZhiWuTEx.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            }
            else
            {
                ZhiWuTEx.localScale = new Vector3(1f, 1f, 1f);
            }
        }
    }

    protected void Over()
    {
        overIndex = 1;
        // Setting animTime to the frame length makes Update show the first burst frame right away.
        animTime = 0.05f;

        isOver = true;
    }


    /// <summary>
    /// 颜色改变
    /// </summary>
    /// <param name="color"></param>
    public void SetColor(Color color)
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (!isOver)
        {
            return;
        }

        // A plot that Init already finds complete has its bar hidden, so no burst plays for it.
        if (!jinDuTEx.gameObject.activeSelf)
        {
            return;
        }

        // Frames bz_1 to bz_3 are shown 0.05 s apart; after the third, the plant and bar are
        // hidden.
        if (animTime >= 0.05f)
        {
            if (overIndex > 3)
            {
                ZhiWuT.gameObject.SetActive(false);
                jinDuTEx.gameObject.SetActive(false);
                return;
            }

            animTime -= 0.05f;
            zhiWuSprite.sprite = LoadObjManager.Instance.GetLoadObj<Sprite>(string.Format("Textures/baoz/bz_{0}", overIndex));
            overIndex++;
        }
        else
        {
            animTime += Time.deltaTime;
        }

    }
}
