/*
 * Each frame, turns the object's forward axis against m_Camera's view, keeping the camera's up
 * direction.
 */
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour
{
	public Camera m_Camera;

	void Update()
	{
        transform.LookAt(transform.position + m_Camera.transform.rotation * Vector3.back,
				m_Camera.transform.rotation * Vector3.up);
    }
}
