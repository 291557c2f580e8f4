/*
 * Shows the named value from the shared game status data as "Lv: n", cut to an int, on the first
 * bind and on each change of that key, and unbinds on destroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class BindLvNum : MonoBehaviour
{
    public Text tex;
    public string dataName;
    private void Start()
    {
        GameStatus.Instance.gameStatusData.Bind(Change);
    }

    void Change(DataBase data)
    {
        if (data.initBind || data.ChangeDic.ContainsKey(dataName))
        {
            tex.text = "Lv: " + (int)data.GetNumberValue(dataName);
        }
    }

    private void OnDestroy()
    {
        GameStatus.Instance.gameStatusData.Unbind(Change);
    }
}
