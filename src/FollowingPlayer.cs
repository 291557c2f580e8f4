using UnityEngine;

/// <summary>
/// Moves toward its target once it has one.
/// </summary>
public class FollowingPlayer : MonoBehaviour
{
    public Transform target;
    public float speed = 2;

    void Update()
    {
        if (target)
        {
            transform.position = Vector3.Lerp(transform.position, target.position, speed * Time.deltaTime);
        }
    }
}
