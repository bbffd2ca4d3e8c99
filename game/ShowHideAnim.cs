/*
 * Moves the object between the local position captured in Awake and that position offset by
 * hidePosition. Show and Hide tween between them; HideImd jumps at once. The selection gizmo draws
 * the offset in world space.
 */
using UnityEngine;

public class ShowHideAnim : MonoBehaviour 
{

	Vector3 showPosition;

	public float showTime;
	public Vector3 hidePosition;
	public float hideTime;

	public LeanTweenType showEasetype = LeanTweenType.easeOutQuad;
	public LeanTweenType hideEasetype = LeanTweenType.easeInQuad;

	void Awake () 
	{
		showPosition = transform.localPosition;
	}

	public void Show()
	{
		LeanTween.moveLocal(gameObject, showPosition, showTime).setEase(showEasetype);
	}

	public void Hide()
	{
		if(gameObject == null) return;
		LeanTween.moveLocal(gameObject, showPosition + hidePosition, hideTime).setEase(hideEasetype);
	}

	public void HideImd()
	{
		transform.localPosition = showPosition + hidePosition;
	}

	void OnDrawGizmosSelected () 
	{
		Gizmos.color = Color.red;
		Gizmos.DrawLine(transform.position, transform.position + hidePosition);
	}
}
