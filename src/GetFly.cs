/*
 * Get hands target to the FollowingPlayer only when it has none, so an existing target is kept.
 */
using UnityEngine;
using UnityEngine.UI;
public class GetFly : MonoBehaviour
{
    public FollowingPlayer fp;
    public Transform target;
    public void Get()
    {
        if (fp.target == null)
            fp.target = target;
    }
}
