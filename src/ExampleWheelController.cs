/*
 * Spins a rigidbody wheel with the up and down arrow keys, and passes its spin to a material as a
 * clamped motion amount.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    public float acceleration;
    public Renderer motionVectorRenderer; // This will receive the motion vector velocity override

    Rigidbody m_Rigidbody;

    static class Uniforms
    {
        /// <summary>
        /// The shader property ID is looked up once and reused every frame.
        /// </summary>
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // The spin cap is raised to 100, the same figure the motion amount is divided by.
        m_Rigidbody.maxAngularVelocity = 100f;
    }

    // Simple input manager
    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
            m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0f, 0f), ForceMode.Acceleration);
        else if (Input.GetKey(KeyCode.DownArrow))
            m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0f, 0f), ForceMode.Acceleration);

        // Motion verctors override
        float motionAmount = -m_Rigidbody.angularVelocity.x / 100f;

        if (motionVectorRenderer)
        {
            // The amount is the negative x angular velocity over 100, held to ±0.25: at -30 rad/s
            // it would be 0.3, so 0.25 is sent.
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(motionAmount, -.25f, .25f));
        }
    }
}
