/*
 * Calls the overridable Collision hook whenever a 2D collider tagged "Player" enters this object's
 * trigger.
 */
using UnityEngine;

public class PlayerCollisionBase : MonoBehaviour
{

    protected void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Player")
        {
            Collision();
        }
    }

    protected virtual void Collision()
    {

    }
}
