/*
 * Shows a named value from the shared game status data, either at once or as a short count-up over
 * several frames when isAnim is set, and unbinds on destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using GallaTec;

public class BindNum : MonoBehaviour
{
    public Text tex;
    public string dataName;
    public bool isAnim = false;
    public bool isFormat = true;
    /// <summary>
    /// Value shown when the last animation finished; it starts at 0, so the first animated update
    /// counts up from 0.
    /// </summary>
    private double lastNum = 0;
    private double addNum = 0;
    private bool isAnimed = false;
    private int index = 1;
    private void Start()
    {
        GameStatus.Instance.gameStatusData.Bind(Change);
    }

    void Change(DataBase data)
    {
        if (data.initBind || data.ChangeDic.ContainsKey(dataName))
        {
            if (!isAnim)
            {
                tex.text = GetNumStr(data.GetNumberValue(dataName));
            }
            else
            {
                isAnimed = true;
                index = 1;
                // The step divides the gap by 11, but Update only draws steps 1 to 9 and then
                // jumps to the final value: going from 0 to 110, it shows 10, 20 … 90, then 110.
                addNum = (data.GetNumberValue(dataName) - lastNum) / (10 + 1);
            }
        }
    }


    void Update()
    {
        if (isAnimed)
        {
            if (index < 10)
            {
                tex.text = GetNumStr(lastNum + addNum * index);
                index++;
            }
            else
            {
                lastNum = GameStatus.Instance.gameStatusData.GetNumberValue(dataName);
                isAnimed = false;
                tex.text = GetNumStr(GameStatus.Instance.gameStatusData.GetNumberValue(dataName));
            }
        }
    }

    /// <summary>
    /// With isFormat the number goes through Utils.NumFormat with "f1"; otherwise it is printed as
    /// a whole number.
    /// </summary>
    string GetNumStr(double num)
    {
        if (isFormat)
        {
            return Utils.NumFormat(num, "f1");
        }
        return num.ToString("f0");
    }

    private void OnDestroy()
    {
        GameStatus.Instance.gameStatusData.Unbind(Change);
    }
}
