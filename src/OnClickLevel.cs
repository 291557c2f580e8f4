using UnityEngine;

/// <summary>
/// A tap on a level node of the map: a ready level becomes the chosen one and its set-up layer opens.
/// </summary>
public class OnClickLevel : TouchClickBase
{
    public override void OnClick(RaycastHit hit)
    {
        base.OnClick(hit);
        LevelStatus level = hit.transform.GetComponent<LevelStatus>();
        if (level && level.IsReady())
        {
            DataManager.Instance.getData("levelData").SetStringValue("NowLevel", level.num);
            DataManager.Instance.getData("SelectLevelData").SetStringValue("Level", level.num);
            UIController.Instance.Push("SetLevel");
        }
    }
}
