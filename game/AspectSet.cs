using UnityEngine;

/// <summary>
/// Force a specific aspect on camera.
/// </summary>

[RequireComponent(typeof(Camera))]
public class AspectSet : MonoBehaviour {
	public float aspect = 1.5f;

	void Start ()
	{
		camera.aspect = aspect;
		Destroy(this);
	}
}
