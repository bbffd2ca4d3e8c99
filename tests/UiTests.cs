// The game's own UI classes: a pop-up showing and hiding, the TV's tournament ranking and countdown.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityHost;
using Xunit;

public class UiTests
{
	/// <summary>
	/// Each test gets its own temporary data folder.
	/// </summary>
	static string Dir() { return Directory.CreateTempSubdirectory("ui").FullName; }

	[Fact]
	public void PopUpGrowsInAndShrinksAway()
	{
		Host.Reset(Dir());
		UIPopUp popUp = null;
		Host.Build(() => popUp = new GameObject("popup").AddComponent<UIPopUp>());
		// After Setup with 0.25 the pop-up stays inactive until Show.
		popUp.Setup(0.25f);
		Assert.False(popUp.gameObject.activeSelf);

		popUp.Show();
		Assert.True(popUp.gameObject.activeSelf);
		Host.Seconds(0.4f);
		// After 0.4 s the pop-up has grown to full scale, within three decimals.
		Assert.Equal(1f, popUp.transform.localScale.x, 3);

		// Hide runs after a delay of 0.5 s, so the pop-up is still active at 0.4 s and is gone
		// with scale 0 by 0.9 s.
		popUp.Invoke("Hide", 0.5f);
		Host.Seconds(0.4f);
		Assert.True(popUp.gameObject.activeSelf);
		Host.Seconds(0.5f);
		Assert.False(popUp.gameObject.activeSelf);
		Assert.Equal(0f, popUp.transform.localScale.x, 3);
	}

	[Fact]
	public void RankingTournamentShowsTheLevelsRankingAndCountsDown()
	{
		Host.Reset(Dir());
		RankingTournament.levelRanking.Clear();
		using GameServer server = GameServer.Start();
		Web.baseURL = server.BaseUrl.TrimEnd('/');
		server.Users["ann"] = new GameServer.User { deviceId = "ann", name = "Ann" };
		server.Users["bob"] = new GameServer.User { deviceId = "bob", name = "Bob" };
		GameServer.Tourney t = server.Tourneys.Values.First(x => x.level == "Level_ben10");
		t.scores["ann"] = 1500;
		// Bob's 2500 puts him ahead of Ann's 1500; the tourney ends in an hour.
		t.scores["bob"] = 2500;
		t.end = DateTime.UtcNow.AddHours(1);
		// The current user is Ann.
		UserInfo.newInfo = new NewInfo("{\"user\":{\"deviceId\":\"ann\",\"name\":\"Ann\"}}");

		RankingTournament ranking = null;
		Host.Build(() => {
			ranking = new GameObject("ranking").AddComponent<RankingTournament>();
			ranking.board = new GameObject("board");
			ranking.countdownText = new GameObject("countdown").AddComponent<TextMesh>();
			ranking.names = new[] { new GameObject("n1").AddComponent<TextMesh>(), new GameObject("n2").AddComponent<TextMesh>(), new GameObject("n3").AddComponent<TextMesh>() };
			ranking.distances = new[] { new GameObject("d1").AddComponent<TextMesh>(), new GameObject("d2").AddComponent<TextMesh>(), new GameObject("d3").AddComponent<TextMesh>() };
		});
		Assert.False(ranking.board.activeSelf);

		RankingTournament.Show("Level_ben10");
		Assert.True(Host.StepUntil(() => RankingTournament.levelRanking.ContainsKey("Level_ben10")));
		Assert.True(ranking.board.activeSelf);
		// There are three name slots but only two users, so the last slot is empty and Bob comes
		// first.
		Assert.Equal(new[] { "Bob", "Ann", "" }, ranking.names.Select(n => n.text));
		// A score of 2500 shows as 2.5 km, formatted with the current culture's "N" format.
		Assert.Equal((2.5f).ToString("N") + " Km", ranking.distances[0].text);
		// Showing the ranking also sets the user's Track to the tourney's code.
		Assert.Equal(t.code, UserInfo.newInfo.Track);

		TimeSpan left = RankingTournament.countdown;
		Assert.InRange(left.TotalSeconds, 3590, 3600);
		Host.Seconds(2.5f);
		left = left - TimeSpan.FromSeconds(2);
		// After 2.5 s the countdown has dropped by whole seconds, here 2.
		Assert.Equal(left, RankingTournament.countdown);
		// Hours are unpadded while minutes and seconds have two digits, for example 0:59:57.
		Assert.Equal(left.Hours + ":" + left.Minutes.ToString("00") + ":" + left.Seconds.ToString("00"), ranking.countdownText.text);

		RankingTournament.Hide();
		Assert.False(ranking.board.activeSelf);
		Host.Scene("Level_ben10", () => { });
		Host.Load("Level_ben10");
		// Loading the level's scene makes bob, the top scorer, the first-place user.
		Assert.Equal("bob", Tournaments.FirstPlaceUser.id);
	}
}
