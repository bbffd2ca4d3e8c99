/*
 * Swings this object to z 325 degrees and back, linearly, forever.
 */
using UnityEngine;

public class BalancaRabo : MonoBehaviour
{
	void Start ()
	{
		iTween.RotateTo(gameObject, iTween.Hash("z", 325f, "time", 1f, "looptype", iTween.LoopType.pingPong, "easetype", "linear"));
	}
}
