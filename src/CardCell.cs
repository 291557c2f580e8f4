/*
 * Drives one upgrade card: Init picks the currency and the base cost and power from type and
 * index, and loads the saved level. It then publishes level, cost and power in a DataBase under
 * the card's key in the shared game status data. onClidk spends the currency to raise the level.
 * Change recolours the button whenever the balance or cost changes.
 */
using UnityEngine;
using UnityEngine.UI;
using GallaTec;

public class CardCell : MonoBehaviour
{
    public double level = 0;
    public int type = 0;
    public int index = 0;
    public Image sprite;
    public Image spriteB;
    public Image spriteA;
    public Image spriteM;
    public Text lvT;
    public Text needT;
    public Text attackT;

    public double attackNum = 0;
    public double needNum = 0;

    public double attackNumS = 0;
    public double needNumS = 0;

    string cellName;
    string str;

    DataBase data;

    void Start()
    {
        Init(index, type);
    }

    public void Init(int i, int t)
    {
        index = i;
        type = t;

        // Type 0 cards are paid in "jinBi" and type 1 cards in "zuanShi"; this name is the balance
        // key and the prefix of the save key.
        str = "jinBi";
        if (type == 1)
        {
            str = "zuanShi";
            sprite.sprite = LoadObjManager.Instance.GetLoadObj<Sprite>(string.Format("Textures/mofa/mofa_{0}", index));
            spriteM.sprite = LoadObjManager.Instance.GetLoadObj<Sprite>("Textures/zuanshi9ex");
            // Base values grow with index: a type 1 card at index 2 gets needNumS 3^2 × 0.75 =
            // 6.75 and attackNumS 1.8^2 × 0.25 = 0.81.
            needNumS = System.Math.Pow(3, index) * 0.75;
            attackNumS = System.Math.Pow(1.8, index) * 0.25;
        }
        else
        {
            sprite.sprite = LoadObjManager.Instance.GetLoadObj<Sprite>(string.Format("Textures/shuihu/penhu_{0}", index));
            needNumS = System.Math.Pow(5.65, index) * 0.75;
            attackNumS = System.Math.Pow(3.5, index) * 0.25;
        }
        cellName = str + index;

        level = EncryptionManager.GetDouble(cellName, 0);
        // The first card of each type has base values of 1 and starts at level 1 when nothing is
        // saved, so it always counts as owned.
        if (index == 0)
        {
            needNumS = 1;
            attackNumS = 1;

            if (level == 0)
            {
                level = 1;
            }
        }

        if (level > 0)
        {
            spriteA.sprite = LoadObjManager.Instance.GetLoadObj<Sprite>("Textures/jiantou66");
        }

        // The DataBase is stored under keys such as "zuanShi2", where other components (Feng, for
        // one) bind to it to read "level".
        data = new DataBase();
        GameStatus.Instance.gameStatusData.SetDataValue(cellName, data);

        updateStatus();
        // Binding after updateStatus means the first Change call already compares against the
        // computed needNum.
        GameStatus.Instance.gameStatusData.Bind(Change);
    }

    private void OnDestroy()
    {
        GameStatus.Instance.gameStatusData.Unbind(Change);
    }

    public void updateStatus()
    {
        // Cost and power add an exponential term to the base: at level 10, 1.09^10 ≈ 2.37, so the
        // card at index 0 costs about 3.37.
        needNum = needNumS + System.Math.Pow(1.09, level);
        attackNum = attackNumS + System.Math.Pow(1.035, level);
        data.SetNumberValue("level", level);
        data.SetNumberValue("needNum", needNum);
        data.SetNumberValue("attackNum", attackNum);

        lvT.text = "Lv." + level.ToString("f0");
        needT.text = Utils.NumFormat(needNum, "f1");
        attackT.text = Utils.NumFormat(attackNum, "f2");
    }

    /// <summary>
    /// On purchase, the level rises and updateStatus computes the next cost first; the balance is
    /// then reduced by the previous needNum, so the button is recoloured against the new cost. The
    /// level and balance are saved.
    /// </summary>
    public void onClidk()
    {
        if (needT.text == "MAX")
        {
            return;
        }

        double num = GameStatus.Instance.gameStatusData.GetNumberValue(str);
        if (num >= needNum)
        {
            double cost = needNum;
            level += 1;

            // A GameHint of 3 moves to 4 on the first upgrade.
            if (DataManager.Instance.getData("GameStatus").GetNumberValue("GameHint") == 3)
            {
                DataManager.Instance.getData("GameStatus").SetNumberValue("GameHint", 4);
            }

            if (level == 1)
            {
                spriteA.sprite = LoadObjManager.Instance.GetLoadObj<Sprite>("Textures/jiantou66");
            }

            updateStatus();
            GameStatus.Instance.gameStatusData.SetNumberValue(str, num - cost);
            EncryptionManager.SetDouble(cellName, level);
            EncryptionManager.SetDouble(str, num - cost);
            EncryptionManager.Save();
        }
    }


    /// <summary>
    /// Runs on the first bind and whenever this card's currency key changes: it turns the button
    /// yellow if the balance covers needNum, grey otherwise.
    /// </summary>
    private void Change(DataBase data)
    {
        if (data.initBind || data.ChangeDic.ContainsKey(str))
        {
            if (data.GetNumberValue(str) >= needNum)
            {
                spriteB.color = new Color(0.89f, 0.81f, 0.1f);
            }
            else
            {
                spriteB.color = new Color(0.54f, 0.54f, 0.54f);
            }
        }
    }


}
