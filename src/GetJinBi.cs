/*
 * Moves the pending jinBiEx amount into jinBi and zeroes jinBiEx. It counts each collection in
 * getNum and advances GameHint from 2 to 3.
 */
using UnityEngine;
using UnityEngine.UI;
public class GetJinBi : MonoBehaviour
{
    public void Get()
    {

        GameStatus.Instance.gameStatusData.SetNumberValue("jinBi", GameStatus.Instance.gameStatusData.GetNumberValue("jinBi") + GameStatus.Instance.gameStatusData.GetNumberValue("jinBiEx"));
        GameStatus.Instance.gameStatusData.SetNumberValue("jinBiEx", 0);
        int getNum = (int)GameStatus.Instance.gameStatusData.GetNumberValue("getNum");
        // getNum is tested before it is incremented, so the interstitial shows whenever getNum
        // reads 0, 8, 16 and so on, which is every eighth collection.
        if (getNum % 8 == 0)
        {
            ADManager.Instance.ShowIntersitialAd();
        }
        getNum++;
        GameStatus.Instance.gameStatusData.SetNumberValue("getNum", getNum);
        if (DataManager.Instance.getData("GameStatus").GetNumberValue("GameHint") == 2)
        {
            DataManager.Instance.getData("GameStatus").SetNumberValue("GameHint", 3);
        }
    }
}
