/*
 * Declares only TTSQueueMode, whose two values are Flush (0) and Add (1).
 */
using UnityEngine;

public enum TTSQueueMode
{
	Flush,
	Add
}
