/*
 * Turns a held on-screen button into PlayerController calls. While the pointer is down, a jump
 * button jumps once, a fall button falls once, and any other button walks at walkSpeed every
 * frame. Releasing the button or leaving it clears the hold and the once-only flags, and stops
 * walking for walk buttons.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerControllerPhone : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    public PlayerController controller;

    public bool isJump;

    public bool isFall;

    public int walkSpeed;

    public bool isJumpEnd;
    public bool isFallEnd;

    private bool isDown;

    void Start()
    {
        // Looks up the scene object named "Player" at start, replacing any controller assigned
        // before.
        controller = GameObject.Find("Player").GetComponent<PlayerController>();
    }

    void Update()
    {
        if (isDown)
        {
            if (isJump)
            {
                if (!isJumpEnd)
                {
                    controller.Jump();
                    isJumpEnd = true;
                }
            }
            else if (isFall)
            {
                if (!isFallEnd)
                {
                    controller.Fall();
                    isFallEnd = true;
                }
            }
            else
            {
                controller.Walk(walkSpeed);
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isDown = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        TouchEnd();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TouchEnd();
    }

    private void TouchEnd()
    {
        isDown = false;
        isJumpEnd = false;
        isFallEnd = false;
        if (!isJump && !isFall)
        {
            controller.Walk(0);
        }
    }
}
