// Stand-in for NGUI (the UI library): UIToggle, UIButton, UIGrid and UIScrollView. The game wires their
// events in the scene, not in code, so they keep state only; UIGrid really lays out its children.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public bool value;
}

// The game only turns it on and off (Behaviour.enabled).
public class UIButton : MonoBehaviour
{
}

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	// Puts the children, in their order, one cell apart: a row going right or a column going down.
	public void Reposition()
	{
		int i = 0;
		foreach (Transform t in transform)
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * i, 0f, z) : new Vector3(0f, -cellHeight * i, z);
			i++;
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	Vector3 start;

	void Awake() { start = transform.localPosition; }

	// Scrolls back to the start: the view returns to where the scene placed it.
	public void ResetPosition() { transform.localPosition = start; }
}
