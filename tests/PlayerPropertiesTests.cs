// Race state: places by progress along the track (PositionCounter shows them), stars and coins through MainItem and ItenIndividual.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityHost;
using Xunit;

public class PlayerPropertiesTests
{
	/// <summary>
	/// Filled inside the Host.Build callback and read by the tests after Race returns; index 0 is
	/// the main racer that GM is told about.
	/// </summary>
	PlayerBase[] players = new PlayerBase[3];
	TextMesh counter;

	// Three racers on GM's list (the first is the main one), a track of 100 along z and the place counter.
	void Race()
	{
		Host.Reset(Path.Combine(Path.GetTempPath(), "race-" + System.Guid.NewGuid()));
		Host.Build(() => {
			GameObject g = new GameObject("GM");
			// Kept inactive while GM's fields are set, because Unity does not run a component's
			// Awake on an inactive object.
			g.SetActive(false);
			GM gm = g.AddComponent<GM>();
			var byTransform = new Dictionary<Transform, PlayerBase>();
			for (int i = 0; i < 3; i++) {
				GameObject p = new GameObject("Player" + i, typeof(BoxCollider));
				players[i] = p.AddComponent<GroundHit>();
				p.AddComponent<PlayerProperties>().character = new GameObject("Character");
				// Maps each racer's transform to its PlayerBase; it goes into GM's playersMovement
				// below.
				byTransform.Add(p.transform, players[i]);
			}
			gm.players = players;
			Host.Set(gm, "instance", gm);
			Host.Set(gm, "mainPlayer", players[0]);
			Host.Set(gm, "playersMovement", byTransform);
			// With a track of 100, a racer at z 20 has a percentage of 20 / 100 = 0.2, as the
			// first test checks.
			Host.Set(gm, "trackDistance", 100f);
			counter = new GameObject("Position", typeof(TextMesh), typeof(PositionCounter)).GetComponent<TextMesh>();
		});
		Host.Step();
	}

	[Fact]
	public void PlacesFollowProgressAlongTheTrack()
	{
		Race();
		var changes = new List<string>();
		PlayerProperties main = players[0].properties;
		main.positionChange += (pos, old) => changes.Add(old + ">" + pos);
		// Places are zero-based and shown one higher with two digits: place 0 reads "01" and place
		// 2 reads "03".
		Assert.Equal("01", counter.text);

		// The rivals move ahead to z 10 and z 5 while the main racer stays at z 0, so it drops to
		// place 2 and the racer at z 5 takes place 1.
		players[1].transform.position = new Vector3(2, 0, 10);
		players[2].transform.position = new Vector3(-2, 0, 5);
		Host.Step();
		Assert.Equal(2, main.position);
		Assert.Equal(1, players[2].properties.position);
		Assert.Equal("03", counter.text);

		// At z 20 the main racer leads again; the handler gets (new, old), so the log reads "0>2"
		// and then "2>0".
		players[0].transform.position = new Vector3(0, 0, 20);
		Host.Step();
		Assert.Equal(0, main.position);
		Assert.Equal(new[] { "0>2", "2>0" }, changes);
		Assert.Equal(0.2f, main.percentage, 3);
		// distanceFromMain is the rival's z minus the main racer's: 10 - 20 = -10.
		Assert.Equal(-10f, players[1].properties.distanceFromMain, 3);
		Assert.Equal(20f, main.endPos.z, 3);
	}

	[Fact]
	public void StarsAndCoinsGoToTheirCounts()
	{
		Race();
		PlayerProperties main = players[0].properties;
		var changes = new List<string>();
		main.mainMoneyChange += (money, old) => changes.Add(old + ">" + money);
		int start = UserInfo.Coins;
		Assert.Equal(start, main.startMainMoney);

		GameObject star = new GameObject("Star", typeof(MainItem));
		// A star touched by the main racer adds one to UserInfo.Coins and fires mainMoneyChange
		// once. A coin touched by the second racer raises only that racer's money, and gotCoin
		// raises the main racer's money to 1.
		Host.Send(star.GetComponent<MainItem>(), "OnTriggerEnter", players[0].collider);
		GameObject coin = new GameObject("Coin", typeof(ItenIndividual));
		Host.Send(coin.GetComponent<ItenIndividual>(), "OnTriggerEnter", players[1].collider);
		main.gotCoin(Vector3.zero, false);

		Assert.Equal(start + 1, UserInfo.Coins);
		Assert.Equal(new[] { start + ">" + (start + 1) }, changes);
		Assert.Equal(1, main.money);
		Assert.Equal(1, players[1].properties.money);
	}
}
