// Stand-in for the SwipeControl plugin: swipe selectors, SwipeControlClassic and SwipeControl.
// A finger (touch 0, read through the mouse functions) put down in the control's area and drawn
// sideways moves smoothValue by one for every partWidth pixels, leftwards towards higher values.
// On release currentValue moves by the whole parts dragged, clamped to 0..maxValue (wrapped when
// infinite), and smoothValue eases to it over the next frames.
using UnityEngine;

public class SwipeControlClassic : MonoBehaviour
{
	public int currentValue;
	public float smoothValue;
	public int maxValue;
	public float partWidth = 100f;
	public bool infinite;
	// The area where a drag may start, seen through the main camera; none means the whole screen.
	public Collider mouseColl;
	// Edge clicks are not modelled; the game turns them off.
	public bool clickEdgeToSwitch;

	private bool dragging;
	private float startX;
	private float startSmooth;

	public int getCurrent { get { return currentValue; } }

	public void Setup()
	{
		currentValue = Mathf.Clamp(currentValue, 0, maxValue);
		smoothValue = currentValue;
	}

	public void resetSmoothValue() { smoothValue = currentValue; }

	void Update()
	{
		if (Input.GetMouseButtonDown(0) && InArea())
		{
			dragging = true;
			startX = Input.mousePosition.x;
			startSmooth = smoothValue;
		}
		if (dragging)
		{
			smoothValue = startSmooth + (startX - Input.mousePosition.x) / partWidth;
			if (Input.GetMouseButton(0)) return;
			dragging = false;
			int target = currentValue + Mathf.RoundToInt(smoothValue - startSmooth);
			if (infinite)
			{
				currentValue = (target % (maxValue + 1) + maxValue + 1) % (maxValue + 1);
				smoothValue += currentValue - target;
			}
			else currentValue = Mathf.Clamp(target, 0, maxValue);
		}
		float step = Mathf.Max(Mathf.Abs(currentValue - smoothValue) * 8f, 1f) * Time.deltaTime;
		smoothValue = Mathf.MoveTowards(smoothValue, currentValue, step);
	}

	bool InArea()
	{
		RaycastHit hit;
		return mouseColl == null || mouseColl.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity);
	}
}

// SwipeVertical requires a SwipeControl and drives it as a SwipeControlClassic, so here every
// SwipeControl is a classic one.
public class SwipeControl : SwipeControlClassic
{
}
