/*
 * Revives the player either by spending 5 zuanShi or after a reward ad reports success. Relive
 * pops the OverLayer, sets PlayerStatus to 1, saves an incremented ReliveNum and logs a Firebase
 * Analytics event with the current level. Any exception from that logging is ignored.
 */
using UnityEngine;

public class ReliveButton : MonoBehaviour
{


    public void ReliveDiamond()
    {
        var value = GameStatus.Instance.gameStatusData.GetNumberValue("zuanShi");
        // Exactly 5 is enough. With fewer, nothing is spent and a hint is pushed with "5" as its
        // argument.
        if (value >= 5)
        {
            value -= 5;
            GameStatus.Instance.gameStatusData.SetNumberValue("zuanShi", value);

            Relive();

            EncryptionManager.SetDouble("zuanShi", value);
            EncryptionManager.Save();
        }
        else
        {
            UIController.Instance.PushHint("notRelive", "物品数量不足", new string[] { "5" });
        }
    }

    public void Relive()
    {
        UIController.Instance.Pop("OverLayer");
        GameStatus.Instance.SetPlayerStatus(1);
        EncryptionManager.SetInt("ReliveNum", EncryptionManager.GetInt("ReliveNum", 0) + 1);
        EncryptionManager.Save();
        try
        {
            Firebase.Analytics.FirebaseAnalytics.LogEvent("game_play", "relive", GameStatus.Instance.gameStatusData.GetNumberValue("level"));
        }
        catch (System.Exception)
        {

        }
    }

    public void ReliveAd()
    {
        ADManager.Instance.ShowRewardAd(HandleShowResult);
    }


    void HandleShowResult(bool result)
    {
        if (result)
        {
            Relive();
        }
    }

}
