/*
 * Shows an amount with one decimal place. On Get, it adds that amount to jinBi and pops the
 * "GetJinBi" layer. Init must run first to set the amount.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class GetJinBiLayer : MonoBehaviour
{
    public double jinBi;
    public Text text;
    public void Init(double jinb)
    {
        jinBi = jinb;
        text.text = GallaTec.Utils.NumFormat(jinb, "f1");
    }
    public void Get()
    {
        GameStatus.Instance.gameStatusData.SetNumberValue("jinBi", GameStatus.Instance.gameStatusData.GetNumberValue("jinBi") + jinBi);
        UIController.Instance.Pop("GetJinBi");

    }
}
