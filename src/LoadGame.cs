using UnityEngine;

/// <summary>
/// The game's loader on StartScene: creates the level map's data sets when they are missing and
/// starts the ad manager once.
/// </summary>
public class LoadGame : MonoBehaviour
{
    void Start()
    {
        if (DataManager.Instance.getData("levelData") == null)
        {
            // The plain square shape is free.
            DataManager.Instance.addData("levelData").SetNumberValue("freeForm", 1);
        }
        DataManager.Instance.addData("SelectLevelData");
        if (ADManager.instance == null)
        {
            ADManager.Init();
        }
    }
}
