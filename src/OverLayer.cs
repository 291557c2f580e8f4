/*
 * On start, fills the game-over texts with localized labels followed by the die count, the
 * GameLevel label, the relive count and the replay count, all read from EncryptionManager.
 */
using UnityEngine;
using UnityEngine.UI;
public class OverLayer : MonoBehaviour
{
    public Text dieText;
    public Text gameLevelText;

    public Text reLiveText;
    public Text rePlayText;

    void Start()
    {
        dieText.text = LocalizationManager.Instance.GetLocalizedValue("死亡次数", null) + " : " + EncryptionManager.GetInt("DieNum", 0) + "";
        string str = "简单";
        // GameLevel 2 and 3 select the second and third label string. Any other value, including
        // the default 0, keeps the first.
        int strLevel = EncryptionManager.GetInt("GameLevel", 0);
        if (strLevel == 2)
        {
            str = "普通";
        }
        else if (strLevel == 3)
        {
            str = "困难";
        }
        gameLevelText.text = LocalizationManager.Instance.GetLocalizedValue("游戏难度", null) + " : " + str;

        reLiveText.text = LocalizationManager.Instance.GetLocalizedValue("复活次数", null) + " : " + EncryptionManager.GetInt("ReliveNum", 0) + "";
        rePlayText.text = LocalizationManager.Instance.GetLocalizedValue("重新玩次数", null) + " : " + EncryptionManager.GetInt("RePlayerNum", 0) + "";
    }

}
