/*
 * A racer's race state: the stars kept in UserInfo.Coins (mainMoney), the coins taken in this
 * race (money), and the place among GM's players by how far each is along the track (z).
 */
using System;
using UnityEngine;

public class PlayerProperties : MonoBehaviour {

	public GameObject character;
	public Vector3 characterOPos { get; private set; }

	public Action<int, int> mainMoneyChange { get; set; }
	public Action<Vector3, bool> gotCoin { get; set; }
	public Action<Vector3> gotMainMoney { get; set; }
	public Action<int, int> positionChange { get; set; }

	public int startMainMoney { get; private set; }
	public int money { get; private set; }
	public int position { get; private set; }
	public int finalPosition { get; set; }
	public bool inSpecial { get; set; }
	public Vector3 startPos { get; set; }
	public Vector3 endPos { get; set; }

	/// <summary>
	/// Reads and writes the stored coin count directly; each set raises mainMoneyChange with the
	/// new and the old value.
	/// </summary>
	public int mainMoney {
		get {
			return UserInfo.Coins;
		}
		set {
			int oldMoney = UserInfo.Coins;
			UserInfo.Coins = value;
			if (mainMoneyChange != null)
				mainMoneyChange(UserInfo.Coins, oldMoney);
		}
	}

	public float percentage {
		// Fraction of the track covered: with originPoint 100, trackDistance 1000 and z 350 it is
		// 0.25.
		get { return (transform.position.z - GM.instance.originPoint) / GM.instance.trackDistance; }
	}

	public float distanceFromMain {
		// Positive when this racer is ahead of the main player.
		get { return transform.position.z - GM.instance.mainPlayer.transform.position.z; }
	}

	void Awake () {
		characterOPos = character.transform.localPosition;
		startMainMoney = mainMoney;
		endPos = transform.position;
		// -1 means no place yet, so the first Update always differs and raises positionChange.
		position = -1;
		// Only coins that are not the main item count toward this race's money.
		gotCoin += (Vector3 coinPos, bool mainItem) => {
			if (!mainItem)
				money++;
		};
	}

	void Update () {
		float z = transform.position.z;
		// endPos keeps the furthest point reached along z.
		if (z > endPos.z)
			endPos = transform.position;

		int newPosition = 0;
		// Place counts racers strictly ahead, so 0 is first and racers level on z share a place;
		// with others at z 10 and 20 and this one at 15, it is 1.
		foreach (PlayerBase player in GM.instance.players)
			if (player.transform.position.z > z)
				newPosition++;

		if (newPosition != position) {
			int oldPosition = position;
			position = newPosition;
			if (positionChange != null)
				positionChange(position, oldPosition);
		}
	}
}
