/*
 * Names the states a button can report around a press and roll-over.
 */
using UnityEngine;

public enum ButtonClickStates
{
	Normal,
	StartPress,
	RollOver,
	RoolOff,
	Press,
	EndPress,
	EndPressRollOver
}
