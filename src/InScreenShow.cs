/*
 * Turns each non-null listed object on when this renderer becomes visible to a camera and off when
 * it stops being visible. For a null entry it logs this object's name instead of failing.
 */
using System.Collections.Generic;
using UnityEngine;

public class InScreenShow : MonoBehaviour
{
    public List<GameObject> obj = new List<GameObject>();
    private void OnBecameVisible()
    {
        foreach (var o in obj)
        {
            if (o == null)
            {
                Debug.Log(this.gameObject.name + "___________________________________________________");
            }
            else
            {
                o.SetActive(true);
            }
        }
    }

    private void OnBecameInvisible()
    {
        foreach (var o in obj)
        {
            if (o == null)
            {
                Debug.Log(this.gameObject.name + "___________________________________________________");
            }
            else
            {
                o.SetActive(false);
            }
        }
    }
}
