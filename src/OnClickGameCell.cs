/*
 * Touch handler that runs TouchClickBase's click behaviour and adds nothing of its own.
 */
using UnityEngine;

public class OnClickGameCell : TouchClickBase
{
    public override void OnClick(RaycastHit hit)
    {
        base.OnClick(hit);
    }
}
