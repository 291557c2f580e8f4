/*
 * Holds the game's shared status as a lazily created singleton over a "GameStatus" data set. The
 * first read of Instance runs Init, which registers that data set and seeds it with the start
 * screen name, with values read through EncryptionManager (using defaults when nothing is stored),
 * and with fixed start values for PlayerStatus and dieNum. Components read and write these numbers
 * through gameStatusData and keep checkpoint Transforms in target and startTarget.
 */
using UnityEngine;

public class GameStatus
{

    public static string virsion = "1";

    public DataBase gameStatusData;

    public static GameStatus instance;

    public Transform target;
    public Transform startTarget;

    public int maxLevel = 4;

    public static GameStatus Instance
    {
        get
        {
            if (instance == null)
            {
                Init();
            }
            return instance;
        }
    }

    public static void Init()
    {
        instance = new GameStatus();
        instance.gameStatusData = DataManager.Instance.addData("GameStatus");
        instance.gameStatusData.SetStringValue("GameScreenName", "StartScene");
        instance.gameStatusData.SetNumberValue("isOver", EncryptionManager.GetDouble("isOver", 0));
        instance.gameStatusData.SetNumberValue("zuanShi", EncryptionManager.GetDouble("zuanShi", 5));
        instance.gameStatusData.SetNumberValue("level", EncryptionManager.GetDouble("level", 0));
        instance.gameStatusData.SetNumberValue("GameLevel", EncryptionManager.GetDouble("GameLevel", 3));
        instance.gameStatusData.SetNumberValue("PlayerStatus", 3);
        instance.gameStatusData.SetNumberValue("dieNum", 1);
    }



    public void SetPlayerStatus(int status)
    {
        gameStatusData.SetNumberValue("PlayerStatus", status);
    }

    public void Reward()
    {

    }

    public void StartGame(int level, bool force = false)
    {
        // Clearing target lets the first checkpoint touched in the new level become startTarget
        // again, as ReliveTarget does when target is null.
        target = null;
        GallaTec.Utils.GoToScreen("LevelScreen" + level, force);
    }

    public void SaveGame()
    {


    }

    public void Over()
    {

    }
}
