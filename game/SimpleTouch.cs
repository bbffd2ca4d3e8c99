/*
 * Per-pointer record refilled by Mouse each Update: raw touch, start, current, delta, total and
 * end positions, ray hits with their count, phase, and colliders at press, now and release.
 */
using UnityEngine;

public class SimpleTouch
{
	public int touchID = 5;

	public Touch touch;

	public Vector2 beganPos = Vector2.zero;

	public Vector2 currentPos = Vector2.zero;

	public Vector2 deltaPos = Vector2.zero;

	public Vector2 distPos = Vector2.zero;

	public Vector2 endPos = Vector2.zero;

	public RaycastHit hit;

	public RaycastHit[] hits;

	public int collisionCount;

	public float distPosMag;

	public TouchPhase state = TouchPhase.Stationary;

	public Collider beganColl;

	public Collider currentColl;

	public Collider endColl;

	public bool isTouch;
}
