/*
 * Shows the player's race position as two characters: the first stays '0' and the second becomes
 * pos + 1 on each positionChange, so pos 2 shows "03".
 */
using UnityEngine;
using System.Text;

public class PositionCounter : MonoBehaviour 
{
	TextMesh text;

	StringBuilder msg = new StringBuilder("00");

	void Start()
	{
		GM.instance.mainPlayer.properties.positionChange += OnPositionChange;
		text = GetComponent<TextMesh>();
	}

	void OnPositionChange(int pos, int oldPos)
	{
		msg[1] = IntToChar(pos + 1);
		text.text = msg.ToString();
	}

	/// <summary>
	/// Values outside 0–9 fall to the default '0', so pos + 1 of 10 or more shows "00".
	/// </summary>
	public static char IntToChar(int digit)
	{
		switch (digit) 
		{
			case 0:
			default:
			return '0';
			case 1:
			return '1';
			case 2:
			return '2';
			case 3:
			return '3';
			case 4:
			return '4';
			case 5:
			return '5';
			case 6:
			return '6';
			case 7:
			return '7';
			case 8:
			return '8';
			case 9:
			return '9';
		}
	}
}
