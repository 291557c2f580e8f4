/*
 * Moves this camera object over the level marker that matches levelData's NowLevel, both when it
 * binds and whenever NowLevel changes. Start binds ChageData and OnDestroy unbinds it.
 */
using UnityEngine;

public class GoToLevel : MonoBehaviour
{
    public Transform target;

    void Start()
    {
        DataManager.Instance.getData("levelData").Bind(ChageData);
    }

    public void ChageData(DataBase data)
    {
        if (data.initBind || data.ChangeDic.ContainsKey("NowLevel"))
        {
            GoToNowLevel();
        }
    }

    private void OnDestroy()
    {
        DataManager.Instance.getData("levelData").Unbind(ChageData);
    }

    public void GoToNowLevel()
    {
        // Only direct children of target are searched, and the first matching num wins. z is kept
        // and TouchMoveCamera2D is refreshed. With no match the position stays as it is.
        var nowLevel = DataManager.Instance.getData("levelData").GetStringValue("NowLevel");
        foreach (Transform item in target)
        {
            LevelStatus level = item.GetComponent<LevelStatus>();
            if (level && level.num == nowLevel)
            {
                this.transform.position = new Vector3(item.position.x, item.position.y, this.transform.position.z);
                this.transform.GetComponent<TouchMoveCamera2D>().UpdatePosition();
                break;
            }
        }
    }

}
