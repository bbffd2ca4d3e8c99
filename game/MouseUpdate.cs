/*
 * Configures the shared Mouse with this layer mask and these cameras, then advances it each frame
 * unless input is locked.
 */
using UnityEngine;

public class MouseUpdate : MonoBehaviour
{
	public static bool Locked = false;

	public LayerMask layerMask;

	public Camera[] cameras;

	private void Awake()
	{
		// Locked is static, so it is reset here when a new instance wakes.
		Locked = false;
		Mouse.layer = layerMask;
		Mouse.Instance.cameras = cameras;
	}

	private void Update()
	{
		if (!EditionManager.LockButtons && !Locked)
		{
			Mouse.Instance.Update();
		}
	}
}
