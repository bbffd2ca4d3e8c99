// Stand-in for the iTween library's iTweenEvent add-on: a component describing one tween of its
// object (the iTween method in type, the arguments in values), run by Play().
using System.Collections;
using UnityEngine;

public class iTweenEvent : MonoBehaviour
{
	public enum TweenType { MoveTo, ScaleTo, RotateTo, ColorTo, FadeTo, PunchPosition, PunchRotation, PunchScale, ShakeRotation }
	public TweenType type = TweenType.MoveTo;
	public Hashtable values = new Hashtable();

	public void Play()
	{
		typeof(iTween).GetMethod(type.ToString(), new[] { typeof(GameObject), typeof(Hashtable) }).Invoke(null, new object[] { gameObject, values });
	}
}
