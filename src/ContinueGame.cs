/*
 * Starts, restarts and resumes play runs through GameStatus. It stores the next level and force
 * flag in static fields, so a later SetGameLevel from the level select screen still plays with
 * them. It also saves counters through EncryptionManager and logs Firebase analytics events.
 */
using UnityEngine;
using GallaTec;
using DG.Tweening;
using UnityEngine.UI;

public class ContinueGame : MonoBehaviour
{

    /// <summary>
    /// Static, so the values set by StartGame or ReStartGame are shared with any other instance
    /// that later calls PlayGame.
    /// </summary>
    static int level = 0;
    static bool force = false;
    public void StartGame(bool force = false)
    {
        // The next level is the saved level plus one; a saved level of 0 means a fresh run, which
        // opens the level select screen first.
        level = (int)GameStatus.Instance.gameStatusData.GetNumberValue("level") + 1;
        ContinueGame.force = force;

        if (level == 1)
        {
            UIController.Instance.Push("SelectGameLevel");
        }
        else
        {
            PlayGame();
        }
    }

    /// <summary>
    /// Clears the saved level and the replay, relive and death counters, then opens the level
    /// select screen at level 1.
    /// </summary>
    public void ReStartGame()
    {
        force = false;
        level = 1;

        EncryptionManager.SetInt("level", 0);
        EncryptionManager.SetInt("RePlayerNum", 0);
        EncryptionManager.SetInt("ReliveNum", 0);
        EncryptionManager.SetInt("DieNum", 0);
        EncryptionManager.Save();

        GameStatus.Instance.gameStatusData.SetNumberValue("level", 0);
        UIController.Instance.Push("SelectGameLevel");

        // Analytics exceptions are caught and ignored, so a failed log does not stop the restart.
        try
        {
            Firebase.Analytics.FirebaseAnalytics.LogEvent("game_play", "restart", GameStatus.Instance.gameStatusData.GetNumberValue("level"));
        }
        catch (System.Exception e)
        {

        }
    }

    /// <summary>
    /// Saves the chosen difficulty both in memory and in storage before play begins.
    /// </summary>
    public void SetGameLevel(int gameLevel)
    {
        GameStatus.Instance.gameStatusData.SetNumberValue("GameLevel", gameLevel);
        // 存储到本地
        EncryptionManager.SetInt("GameLevel", gameLevel);
        EncryptionManager.Save();

        try
        {
            Firebase.Analytics.FirebaseAnalytics.LogEvent("game_play", "game_level", gameLevel);
        }
        catch (System.Exception e)
        {

        }
        PlayGame();
    }


    public void PlayGame()
    {
        GameStatus.Instance.StartGame(level, force);
    }

    /// <summary>
    /// Resumes the current level: the target resets to startTarget, the game-over layer closes, the
    /// player status is set to 1, and the replay count goes up.
    /// </summary>
    public void RePlayer()
    {
        GameStatus.Instance.target = GameStatus.Instance.startTarget;
        UIController.Instance.Pop("OverLayer");
        GameStatus.Instance.SetPlayerStatus(1);
        EncryptionManager.SetInt("RePlayerNum", EncryptionManager.GetInt("RePlayerNum", 0) + 1);
        EncryptionManager.Save();

        try
        {
            Firebase.Analytics.FirebaseAnalytics.LogEvent("game_play", "replay", GameStatus.Instance.gameStatusData.GetNumberValue("level"));
        }
        catch (System.Exception e)
        {

        }
    }

}
