using UnityEngine;

/// <summary>
/// Each tap (the pointer pressed and let go on the same spot) casts a ray from the main camera
/// through the pointer; a hit calls OnClick.
/// </summary>
public class TouchClickBase : MonoBehaviour
{
    Vector3 downPosition;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            downPosition = Input.mousePosition;
        }
        RaycastHit hit;
        if (Input.GetMouseButtonUp(0) && Input.mousePosition == downPosition &&
            Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
        {
            OnClick(hit);
        }
    }

    public virtual void OnClick(RaycastHit hit)
    {
    }
}
