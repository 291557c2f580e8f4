/*
 * On a raycast click, hits the touched GameCell with the attackNum of the jinBi0 entry in the game
 * status data.
 */
using UnityEngine;

public class OnClickStartGame : TouchClickBase
{

    GameCell gameCell;

    public override void OnClick(RaycastHit hit)
    {
        base.OnClick(hit);
        gameCell = hit.transform.GetComponent<GameCell>();
        gameCell.onClick(GameStatus.Instance.gameStatusData.GetDataValue("jinBi0").GetNumberValue("attackNum"));
    }
}
