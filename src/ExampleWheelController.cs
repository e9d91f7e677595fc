/*
 * Spins a Rigidbody wheel about its local X axis from arrow-key input and passes its spin speed to
 * a material property on an optional renderer.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
	public float acceleration;
	public Renderer motionVectorRenderer;

	Rigidbody m_Rigidbody;

	static class Uniforms
	{
		internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
	}

	void Start()
	{
		m_Rigidbody = GetComponent<Rigidbody>();
		// Raises the angular velocity cap to 100 so the wheel can spin faster than Unity's default
		// limit.
		m_Rigidbody.maxAngularVelocity = 100f;
	}

	void Update()
	{
		if (Input.GetKey(KeyCode.UpArrow))
		{
			// VelocityChange ignores mass, and Up wins when both keys are held.
			m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0f, 0f), ForceMode.VelocityChange);
		}
		else if (Input.GetKey(KeyCode.DownArrow))
		{
			m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0f, 0f), ForceMode.VelocityChange);
		}

		// For example, an angular velocity of -20 on X gives 0.2, and beyond ±25 the clamp below
		// holds the value at ±0.25.
		var value = -m_Rigidbody.angularVelocity.x / 100f;

		if (motionVectorRenderer)
		{
			motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(value, -0.25f, 0.25f));
		}
	}
}
