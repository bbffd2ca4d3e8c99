/*
 * Gathers mouse and touch input once per Update into a singleton and answers queries about which
 * pointer is over which collider. Update raycasts every pointer from each camera against
 * Mouse.layer and stores the hits in reusable SimpleTouch slots (0-4 by finger id modulo 5, 5 for the mouse
 * when multi-touch is off). It lists the active slots in activeSlots and advances each slot's phase,
 * positions and colliders. The static queries only read that list, so they report the state of the
 * last Update; TouchedAnything alone raycasts on the spot.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mouse
{
	public enum States
	{
		normal,
		startPress,
		press,
		endPress
	}

	private Mouse.States mouseState;

	private int mainMouseIndex;

	private const uint HIT_BUFFER = 20u;

	/// <summary>
	/// 1024 is 1 &lt;&lt; 10, so raycasts see only layer 10.
	/// </summary>
	public static LayerMask layer = 1024;

	private SimpleTouch[] slots;

	private List<SimpleTouch> activeSlots;

	private static Mouse instance = new Mouse();

	public Camera[] cameras
	{
		get;
		set;
	}

	public static SimpleTouch GetTouch
	{
		get
		{
			// Returns the slot at mainMouseIndex, which this class never changes from 0.
			return Mouse.instance.slots[Mouse.instance.mainMouseIndex];
		}
	}

	/// <summary>
	/// Index 0 means the main slot; other values are clamped to 0..5, so 9 returns slot 5.
	/// </summary>
	public static SimpleTouch GetTouchByIndex(int index)
	{
		if (index == 0)
		{
			index = Mouse.instance.mainMouseIndex;
		}
		return Mouse.instance.slots[Mathf.Clamp(index, 0, Mouse.instance.slots.Length - 1)];
	}

	public static Mouse.States State
	{
		get
		{
			return Mouse.instance.mouseState;
		}
	}

	/// <summary>
	/// Uses the last listed slot with this touchID; 5 finds the mouse slot, whose touchID keeps its
	/// default of 5. An idle mouse rests in Canceled, so it reports endPress rather than normal.
	/// </summary>
	public static Mouse.States TouchState(int fingerID)
	{
		SimpleTouch found = null;
		int count = Mouse.instance.activeSlots.Count;
		for (int i = 0; i < count; i++)
		{
			SimpleTouch pointer = Mouse.instance.activeSlots[i];
			if (pointer.touchID == fingerID)
			{
				found = pointer;
			}
		}
		if (found == null)
		{
			return Mouse.States.normal;
		}
		switch (found.state)
		{
		case TouchPhase.Began:
			return Mouse.States.startPress;
		case TouchPhase.Moved:
		case TouchPhase.Stationary:
			return Mouse.States.press;
		case TouchPhase.Ended:
		case TouchPhase.Canceled:
			return Mouse.States.endPress;
		default:
			return Mouse.States.normal;
		}
	}

	/// <summary>
	/// Matches against every ray hit of a slot, not just the closest, and returns the first listed
	/// slot's touchID or -1.
	/// </summary>
	public static int hasCollidedTouchID(Collider coll)
	{
		int count = Mouse.instance.activeSlots.Count;
		for (int i = 0; i < count; i++)
		{
			SimpleTouch pointer = Mouse.instance.activeSlots[i];
			int collisionCount = pointer.collisionCount;
			for (int j = 0; j < collisionCount; j++)
			{
				if (pointer.hits[j].collider == coll)
				{
					return pointer.touchID;
				}
			}
		}
		return -1;
	}

	public static SimpleTouch hasCollidedTouch(Collider coll)
	{
		int count = Mouse.instance.activeSlots.Count;
		for (int i = 0; i < count; i++)
		{
			SimpleTouch pointer = Mouse.instance.activeSlots[i];
			int collisionCount = pointer.collisionCount;
			for (int j = 0; j < collisionCount; j++)
			{
				if (pointer.hits[j].collider == coll)
				{
					return pointer;
				}
			}
		}
		return null;
	}

	public static bool hasCollided(Collider coll)
	{
		return (Mouse.hasCollidedTouchID(coll) <= -1) ? false : true;
	}

	/// <summary>
	/// Compares only each slot's closest hit.
	/// </summary>
	public static int hasCollidedFirstTouchID(Collider coll)
	{
		int count = Mouse.instance.activeSlots.Count;
		for (int i = 0; i < count; i++)
		{
			SimpleTouch pointer = Mouse.instance.activeSlots[i];
			if (pointer.hit.collider == coll)
			{
				return pointer.touchID;
			}
		}
		return -1;
	}

	/// <summary>
	/// Skips slots with no ray hit this Update before comparing the closest hit.
	/// </summary>
	public static SimpleTouch hasCollidedFirstTouch(Collider coll)
	{
		int count = Mouse.instance.activeSlots.Count;
		for (int i = 0; i < count; i++)
		{
			SimpleTouch pointer = Mouse.instance.activeSlots[i];
			if (pointer.collisionCount >= 1)
			{
				if (pointer.hit.collider == coll)
				{
					return pointer;
				}
			}
		}
		return null;
	}

	public static bool hasCollidedFirst(Collider coll)
	{
		return (Mouse.hasCollidedFirstTouchID(coll) <= -1) ? false : true;
	}

	/// <summary>
	/// Raycasts now instead of reading Update's results; cameras must already be set, which Update
	/// does when none are assigned.
	/// </summary>
	public static bool TouchedAnything()
	{
		for (int i = 0; i < Mouse.instance.cameras.Length; i++)
		{
			if (Physics.Raycast(Mouse.instance.cameras[i].ScreenPointToRay(Input.mousePosition), 100f, Mouse.layer))
			{
				return true;
			}
		}
		Touch[] touches = Input.touches;
		int j = 0;
		int touchCount = touches.Length;
		while (j < touchCount)
		{
			Touch touch = touches[j];
			for (int k = 0; k < Mouse.instance.cameras.Length; k++)
			{
				if (Physics.Raycast(Mouse.instance.cameras[k].ScreenPointToRay(touch.position), 100f, Mouse.layer))
				{
					return true;
				}
			}
			j++;
		}
		return false;
	}

	/// <summary>
	/// Returns the nearest of the first length hits (all when -1); an empty array or a length of 0
	/// gives a default RaycastHit. The buffer is reused, so only the first length entries belong to the current
	/// Update.
	/// </summary>
	private RaycastHit getClosest(RaycastHit[] hits, int length = -1)
	{
		if (hits.Length <= 0 || length == 0)
		{
			return default(RaycastHit);
		}
		RaycastHit result = hits[0];
		if (length == -1)
		{
			length = hits.Length;
		}
		for (int i = 0; i < length; i++)
		{
			RaycastHit candidate = hits[i];
			if (candidate.distance < result.distance)
			{
				result = candidate;
			}
		}
		return result;
	}

	/// <summary>
	/// Six slots, each with a 20-entry hit buffer that every Update overwrites rather than
	/// reallocates.
	/// </summary>
	private Mouse()
	{
		this.slots = new SimpleTouch[6];
		this.activeSlots = new List<SimpleTouch>();
		for (int i = 0; i < this.slots.Length; i++)
		{
			this.slots[i] = new SimpleTouch();
			this.slots[i].hits = new RaycastHit[HIT_BUFFER];
		}
	}

	public void Update()
	{
		this.activeSlots.Clear();
		SimpleTouch slot = this.slots[5];
		Touch[] touches = Input.touches;
		int count = touches.Length;
		// At most five touches are read, one for each of slots 0-4.
		if (count > 5)
		{
			count = 5;
		}
		// With no cameras assigned, rays are cast from Camera.main only.
		if (this.cameras == null || this.cameras.Length < 1)
		{
			this.cameras = new Camera[]
			{
				Camera.main
			};
		}
		// Without multi-touch the mouse uses slot 5, and hits from every camera are appended into
		// its one buffer.
		if (!Input.multiTouchEnabled)
		{
			slot.collisionCount = 0;
			for (int i = 0; i < this.cameras.Length; i++)
			{
				RaycastHit[] rayHits = Physics.RaycastAll(this.cameras[i].ScreenPointToRay(Input.mousePosition), 100f, Mouse.layer);
				if (this.activeSlots != null && rayHits.Length > 0)
				{
					for (int j = 0; j < rayHits.Length; j++)
					{
						slot.hits[slot.collisionCount] = rayHits[j];
						slot.collisionCount++;
					}
				}
			}
			slot.isTouch = false;
			this.activeSlots.Add(slot);
		}
		for (int k = 0; k < count; k++)
		{
			Touch touch = touches[k];
			// Each touch's slot is chosen by its fingerId, modulo the five touch slots.
			slot = this.slots[touch.fingerId % 5];
			slot.touch = touch;
			slot.touchID = touch.fingerId;
			slot.collisionCount = 0;
			for (int l = 0; l < this.cameras.Length; l++)
			{
				RaycastHit[] rayHits = Physics.RaycastAll(this.cameras[l].ScreenPointToRay(touch.position), 100f, Mouse.layer);
				if (this.activeSlots != null && rayHits.Length > 0)
				{
					for (int m = 0; m < rayHits.Length; m++)
					{
						slot.hits[slot.collisionCount] = rayHits[m];
						slot.collisionCount++;
					}
				}
			}
			slot.isTouch = true;
			this.activeSlots.Add(slot);
		}
		count = this.activeSlots.Count;
		for (int n = 0; n < count; n++)
		{
			SimpleTouch pointer = this.activeSlots[n];
			Vector2 position = Vector2.zero;
			pointer.hit = this.getClosest(pointer.hits, pointer.collisionCount);
			// The mouse has no phase of its own, so one is emulated. While the button is held,
			// Canceled becomes Began and Began becomes Stationary. When it is released, Began,
			// Moved and Stationary become Ended and Ended becomes Canceled. A click thus runs
			// Began, then Stationary, then Ended for one frame, and then rests in Canceled.
			if (!pointer.isTouch)
			{
				if (Input.GetMouseButton(0))
				{
					switch (pointer.state)
					{
					case TouchPhase.Canceled:
						pointer.state = TouchPhase.Began;
						break;
					case TouchPhase.Began:
						pointer.state = TouchPhase.Stationary;
						break;
					}
				}
				else
				{
					switch (pointer.state)
					{
					case TouchPhase.Began:
					case TouchPhase.Moved:
					case TouchPhase.Stationary:
						pointer.state = TouchPhase.Ended;
						break;
					case TouchPhase.Ended:
						pointer.state = TouchPhase.Canceled;
						break;
					}
				}
				position = Input.mousePosition;
			}
			else
			{
				pointer.state = pointer.touch.phase;
				position = pointer.touch.position;
			}
			// Began resets the start position and colliders; Moved and Stationary update delta and
			// distance from the start; Ended and Canceled record the end position and the collider
			// under it.
			switch (pointer.state)
			{
			case TouchPhase.Began:
				pointer.beganPos = position;
				pointer.currentPos = position;
				pointer.distPos = Vector2.zero;
				pointer.distPosMag = 0f;
				pointer.beganColl = (pointer.currentColl = pointer.hit.collider);
				pointer.endColl = null;
				break;
			case TouchPhase.Moved:
			case TouchPhase.Stationary:
				pointer.deltaPos = position - pointer.currentPos;
				pointer.currentPos = position;
				pointer.distPos = position - pointer.beganPos;
				pointer.distPosMag = pointer.distPos.magnitude;
				pointer.currentColl = pointer.hit.collider;
				pointer.endColl = null;
				break;
			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				pointer.endPos = position;
				pointer.distPos = position - pointer.beganPos;
				pointer.distPosMag = pointer.distPos.magnitude;
				pointer.currentColl = null;
				pointer.endColl = pointer.hit.collider;
				break;
			}
		}
		// mouseState steps normal, startPress, press, endPress and back: endPress lasts one
		// Update, press needs startPress first, and endPress needs press first.
		if (this.mouseState == Mouse.States.endPress)
		{
			this.mouseState = Mouse.States.normal;
		}
		SimpleTouch mainSlot = this.slots[this.mainMouseIndex];
		switch (mainSlot.state)
		{
		case TouchPhase.Began:
			this.mouseState = Mouse.States.startPress;
			break;
		case TouchPhase.Moved:
		case TouchPhase.Stationary:
			if (this.mouseState == Mouse.States.startPress)
			{
				this.mouseState = Mouse.States.press;
			}
			break;
		case TouchPhase.Ended:
		case TouchPhase.Canceled:
			if (this.mouseState == Mouse.States.press)
			{
				this.mouseState = Mouse.States.endPress;
			}
			break;
		}
	}

	/// <summary>
	/// Returns the instance built by the static initializer, creating one only if the field is
	/// null.
	/// </summary>
	public static Mouse Instance
	{
		get
		{
			if (Mouse.instance == null)
			{
				Mouse.instance = new Mouse();
			}
			return Mouse.instance;
		}
	}
}
