using UnityEngine;

/// <summary>
/// Dragging the pointer moves the camera the other way, so the map follows the finger.
/// </summary>
public class TouchMoveCamera2D : MonoBehaviour
{
    Vector3 anchorPointer;
    Vector3 anchorPosition;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            UpdatePosition();
        }
        else if (Input.GetMouseButton(0))
        {
            var moved = Input.mousePosition - anchorPointer;
            transform.position = new Vector3(anchorPosition.x - moved.x, anchorPosition.y - moved.y, transform.position.z);
        }
    }

    /// <summary>
    /// Anchors the drag at the camera's and the pointer's current positions.
    /// </summary>
    public void UpdatePosition()
    {
        anchorPointer = Input.mousePosition;
        anchorPosition = transform.position;
    }
}
