// Game mode, tournaments, challenges, rankings against the server stand-in; the scene loaders and level pickers.
using System.Linq;
using UnityEngine;
using UnityHost;
using Xunit;

public class ModeTests
{
	/// <summary>
	/// S returns a new 1x1 sprite on every call. The tests compare sprites by reference with
	/// Assert.Same, so each slot they fill must hold its own instance for those checks to tell the
	/// arrows and icons apart.
	/// </summary>
	static Sprite S() { return new Sprite(new Texture2D(1, 1)); }

	/// <summary>
	/// Registers a scene under the given name whose setup makes a GameObject of that same name
	/// carrying a T, so loading that scene later brings T into play.
	/// </summary>
	static void On<T>(string scene) where T : Component { Host.Scene(scene, () => new GameObject(scene).AddComponent<T>()); }

	/// <summary>
	/// Advances host time, then checks which scene is loaded. Calls come in pairs that bracket a
	/// delayed load: 5.9s still on "Loader", then 0.2s more and the target is in, so the delay ends
	/// between 5.9s and 6.1s.
	/// </summary>
	static void Wait(float seconds, string scene) { Host.Seconds(seconds); Assert.Equal(scene, Application.loadedLevelName); }

	/// <summary>
	/// Starts a local GameServer and points Web.baseURL at it. Each name becomes a user keyed by
	/// its lowercased form, so "Me" is user "me". The current user is device "me" with one tourney
	/// notification pending.
	/// </summary>
	static GameServer Server(params string[] names)
	{
		GameServer s = GameServer.Start();
		// The trailing slash is stripped here and at every later spot that repoints Web.baseURL,
		// so all requests build their URLs the same way.
		Web.baseURL = s.BaseUrl.TrimEnd('/');
		foreach (string n in names) s.Users[n.ToLower()] = new GameServer.User { deviceId = n.ToLower(), name = n };
		// The single pending notification is what the claim test later expects to fall to 0 once
		// the reward is paid.
		UserInfo.newInfo = new NewInfo("{\"user\":{\"deviceId\":\"me\",\"tourneyNotifications\":1}}");
		return s;
	}

	[Fact]
	public void TournamentsListTheUsersTourneysAndAClaimPaysAfterARetry()
	{
		Scene.Fresh();
		using GameServer server = Server("Me");
		// TR-004 gets a score and one reward of 40000 and is then ended, which makes it the
		// claimable tourney. TR-001 keeps running.
		server.Tourneys["TR-004"].scores["me"] = 700;
		server.Tourneys["TR-004"].rewards = new[] { 40000 };
		server.EndTourney("TR-004");
		server.Tourneys["TR-001"].scores["me"] = 500;
		// A stored last position of 3 for TR-001: with a current rank of 1, the row should show
		// the "up" arrow, since 1 is better than 3.
		CryptoPlayerPrefs.SetInt("TR-001-LastPosition", 3);
		Tournaments ts = null;
		Tournament p = null;
		UIResponse resp = null;
		// The Tournament on "item" is the template that Tournaments copies once per tourney.
		// Copies are found later by using the tourney code as the child name.
		Host.Build(() => {
			ts = new GameObject("tournaments").AddComponent<Tournaments>();
			ts.container = new GameObject("grid", typeof(UIGrid));
			p = new GameObject("item").AddComponent<Tournament>();
			p.myParent = ts;
			Scene.Fill(p);
			p.positionUp = S(); p.positionEqual = S(); p.positionDown = S(); p.sprtHaveReward = S(); p.sprtHaveNoReward = S();
			p.icons = new[] { S(), S(), S(), S() };
			ts.item = p.gameObject;
			Scene.Fill(resp = new GameObject("response").AddComponent<UIResponse>());
		});
		// The response popup is set up before the list loads, so a failed request later has a
		// popup with a reload button to show.
		resp.Setup();
		resp.GetComponent<UIPopUp>().Setup(0.25f);
		Assert.True(Host.StepUntil(() => ts.container.transform.childCount == 4));
		Tournament t1 = ts.container.transform.Find("TR-001").GetComponent<Tournament>(), t4 = ts.container.transform.Find("TR-004").GetComponent<Tournament>();
		// TR-001 shows reward "0" at rank 1. The ended TR-004 shows its 40000 reward, also at rank
		// 1.
		Assert.Equal(new[] { "0", "1", "40000", "1" }, new[] { t1.textReward.text, t1.textPosition.text, t4.textReward.text, t4.textPosition.text });
		// In these two rows the icon index is the code's number minus one: TR-001 uses icons[0]
		// and TR-004 uses icons[3].
		Assert.Same(p.icons[0], t1.iconTV.sprite2D);
		Assert.Same(p.icons[3], t4.iconTV.sprite2D);
		Assert.Same(p.positionUp, t1.iconPosition.sprite2D);
		Assert.False(t4.iconPosition.gameObject.activeSelf);
		Assert.Same(p.sprtHaveReward, t4.iconBGReward.sprite2D);
		Assert.Same(p.sprtHaveNoReward, t1.iconBGReward.sprite2D);
		Assert.True(t4.buttonClaim.activeSelf);
		Assert.False(t1.buttonClaim.activeSelf);

		// A server that is started and stopped at once leaves a URL where nothing answers, so the
		// claim request fails.
		GameServer dead = GameServer.Start();
		dead.Stop();
		Web.baseURL = dead.BaseUrl.TrimEnd('/');
		int coins = UserInfo.Coins;
		// The failed claim must open the response popup with its reload button and must leave the
		// coins untouched.
		t4.ClaimReward();
		Assert.True(Host.StepUntil(() => resp.gameObject.activeSelf));
		Assert.True(Host.Get<GameObject>(resp, "btnReload").activeSelf);
		Assert.Equal(coins, UserInfo.Coins);

		// Reload retries the claim against the live server. The ended tourney then leaves the list
		// (4 rows to 3), its 40000 coins are added, and the server's notification list is emptied.
		Web.baseURL = server.BaseUrl.TrimEnd('/');
		resp.OnClickReload();
		Assert.True(Host.StepUntil(() => ts.container.transform.childCount == 3));
		Assert.Equal(coins + 40000, UserInfo.Coins);
		Assert.Equal(0, UserInfo.newInfo.NumberOfNotifications);
		Assert.Null(ts.container.transform.Find("TR-004"));
		Assert.Empty(server.Notifications);
	}

	[Fact]
	public void PositionArrowComparesWithTheLastPositionAndUnrankedForgetsIt()
	{
		Scene.Fresh();
		Tournament t = null;
		Host.Build(() => { Scene.Fill(t = new GameObject("TR-002").AddComponent<Tournament>()); t.positionUp = S(); t.positionEqual = S(); t.positionDown = S(); });
		// Each pair is a position to load and the arrow it must show. Traced: 4 with no stored
		// position gives up; 4 again vs 4 gives equal; 2 vs 4 gives up (lower is better); 6 vs 2
		// gives down; 0 is unranked, so the arrow hides, keeps its down sprite and the stored key
		// is deleted; 9 then gives up because no last position remains.
		foreach ((int pos, Sprite arrow) in new[] { (4, t.positionUp), (4, t.positionEqual), (2, t.positionUp), (6, t.positionDown), (0, t.positionDown), (9, t.positionUp) })
		{
			t.LoadPosition(pos);
			Assert.Same(arrow, t.iconPosition.sprite2D);
			// A rank above zero shows the arrow and keeps the stored key. Zero or below shows the
			// cost-to-play object instead.
			Assert.Equal(pos > 0, t.iconPosition.gameObject.activeSelf);
			Assert.Equal(pos <= 0, t.costToPlay.activeSelf);
			Assert.Equal(pos > 0, CryptoPlayerPrefs.HasKey("TR-002-LastPosition"));
		}
	}

	[Fact]
	public void AFailedTourneyListRetriesAndATappedTourneyShowsItsRankingUntilClosed()
	{
		Scene.Fresh();
		// Registers the ObvanorLoader scene before anything loads. The test's end expects the
		// "Obvanor" scene after the second Close.
		On<ObvanorLoader>("ObvanorLoader");
		using GameServer server = Server("Me", "Ann", "Bob", "Cy");
		server.Tourneys["TR-001"].scores = new() { ["me"] = 500, ["ann"] = 2500, ["bob"] = 1234, ["cy"] = 3000 };
		server.Tourneys["TR-003"].scores["bob"] = 700;
		// The first tourney request goes to a dead server, so the list fails before the reload at
		// the live one.
		GameServer dead = GameServer.Start();
		dead.Stop();
		Web.baseURL = dead.BaseUrl.TrimEnd('/');
		GameModeManager gm = null;
		Tournaments ts = null;
		Host.Build(() => {
			gm = new GameObject("mode").AddComponent<GameModeManager>();
			// gm.ranking and gm.rankingGeneral are the same object: rankingGeneral is the
			// GameObject and ranking its UIRanking. It starts inactive until a tourney is tapped.
			UIRanking r = gm.ranking = (gm.rankingGeneral = new GameObject("ranking", typeof(UIPopUp))).AddComponent<UIRanking>();
			r.gameObject.SetActive(false);
			Scene.Fill(gm);
			Scene.Fill(r);
			Scene.Fill(r.item.AddComponent<UIRankingItem>());
			r.container.AddComponent<UIGrid>();
			r.container.transform.parent = new GameObject("view", typeof(UIScrollView)).transform;
			// The response starts hidden. Its turning active is how the failed first request is
			// detected.
			gm.response.gameObject.SetActive(false);
			Scene.Fill(ts = new GameObject("tournaments").AddComponent<Tournaments>());
			ts.container.AddComponent<UIGrid>();
			Scene.Fill(ts.item.AddComponent<Tournament>());
			ts.item.GetComponent<Tournament>().icons = new Sprite[4];
		});
		Assert.True(Host.StepUntil(() => gm.response.gameObject.activeSelf));
		Assert.True(Host.Get<GameObject>(gm.response, "btnReload").activeSelf);
		Web.baseURL = server.BaseUrl.TrimEnd('/');
		gm.response.OnClickReload();
		Assert.True(Host.StepUntil(() => ts.container.transform.childCount == 4));

		// Each expected row is rank, name and the server score divided by 1000 with two decimals
		// plus " km", best first. For example, 2500 becomes "2.50 km" and 1234 becomes "1.23 km".
		// The expectation is formatted in the current culture like the real text.
		foreach ((string code, string rows) in new[] { ("TR-001", $"#1 Cy {3f:0.00} km|#2 Ann {2.5f:0.00} km|#3 Bob {1.234f:0.00} km|#4 Me {0.5f:0.00} km|"), ("TR-003", $"#1 Bob {0.7f:0.00} km|") })
		{
			ts.container.transform.Find(code).GetComponent<Tournament>().OpenRanking();
			Assert.True(Host.StepUntil(() => gm.ranking.container.transform.childCount > 0));
			// The half second lets the popup open before its scale is compared with one.
			Host.Seconds(0.5f);
			Assert.Equal(rows, string.Concat(gm.ranking.container.GetComponentsInChildren<UIRankingItem>().Select(i => $"{i.textPosition.text} {i.textName.text} {i.textScore.text}|")));
			Assert.True(gm.ranking.transform.localScale == Vector3.one);
			Assert.False(gm.selectScreen.activeSelf);
			// Closing the ranking must clear every row and deactivate the popup, so the next
			// tourney's rows start from an empty container.
			gm.ranking.Close();
			Host.Seconds(0.5f);
			Assert.Equal(0, gm.ranking.container.transform.childCount);
			Assert.False(gm.rankingGeneral.activeSelf);
		}
		// The first Close brings back the select screen. The second leaves the mode, and 0.1s
		// later "Obvanor" is loaded.
		gm.Close();
		Assert.True(gm.selectScreen.activeSelf);
		gm.Close();
		Wait(0.1f, "Obvanor");
	}

	[Fact]
	public void RankingTournamentGivesTheRaceItsFirstPlace()
	{
		Scene.Fresh();
		using GameServer server = Server("Me", "Bob");
		server.Tourneys["TR-001"].scores["me"] = 900;
		server.Tourneys["TR-001"].scores["bob"] = 2500;
		// levelRanking is static and outlives a test, so it is cleared first. Otherwise the wait
		// below could pass on an old entry.
		RankingTournament.levelRanking.Clear();
		// With no name or distance meshes, only the first-place fields are filled and checked.
		Host.Build(() => { RankingTournament tv = new GameObject("tv").AddComponent<RankingTournament>(); Scene.Fill(tv); tv.names = tv.distances = new TextMesh[0]; });
		RankingTournament.Show("Level_ben10");
		Assert.True(Host.StepUntil(() => RankingTournament.levelRanking.ContainsKey("Level_ben10")));

		// The three static fields of GM are nulled here and again at the end, so nothing from
		// another test is set when GM.finishGame is invoked, and nothing leaks out.
		GM.startGame = GM.finishGame = GM.countdown = null;
		GameGUI gui = null;
		GuiEndRanking end = null;
		Host.Scene("Level_ben10", () => {
			Scene.Fill(gui = new GameObject("gui").AddComponent<GameGUI>());
			Host.Set(gui, "objects", new ShowAndHideAnim[0]);
			Scene.Fill(end = new GameObject("end").AddComponent<GuiEndRanking>());
			// The "gm" object stays inactive while its components are added. Its private instance
			// and mainPlayer fields are set by hand.
			GameObject g = new GameObject("gm");
			g.SetActive(false);
			GM gm = g.AddComponent<GM>();
			Host.Set(gm, "instance", gm);
			Host.Set(gm, "mainPlayer", g.AddComponent<PlayerBase>());
			g.AddComponent<PlayerProperties>();
		});
		Host.Load("Level_ben10");
		// Bob's 2500 appears as 2.5 formatted with "N" plus " Km", for example "2.50 Km" where the
		// decimal mark is a dot.
		string km = 2.5f.ToString("N") + " Km";
		Assert.Equal(new[] { "Bob", km }, new[] { Host.Get<TextMesh>(gui, "firstPlaceName").text, Host.Get<TextMesh>(gui, "firstPlaceDistance").text });
		// The end screen gets the same leader once it is set up and GM.finishGame is invoked.
		end.Setup();
		GM.finishGame();
		Assert.Equal(new[] { "Bob", km }, new[] { Host.Get<TextMesh>(end, "firstPlaceName").text, Host.Get<TextMesh>(end, "firstPlaceDistance").text });
		GM.startGame = GM.finishGame = GM.countdown = null;
	}

	[Fact]
	public void ChallengesAskCreateAndSwitchViewsAndTheSpinStartsTheLevel()
	{
		Scene.Fresh();
		using GameServer server = Server("Me", "Ann");
		// Challenge 4711 belongs to the user and 4712 to Ann. The search must pick Ann's, shown by
		// 4712's opponent becoming "me".
		server.Challenges.Add(new GameServer.Challenge { id = 4711, deviceId = "me" });
		server.Challenges.Add(new GameServer.Challenge { id = 4712, deviceId = "ann" });
		Challenges c = null;
		UISpin spin = null;
		Host.Build(() => {
			Scene.Fill(c = new GameObject("challenges").AddComponent<Challenges>());
			c.buttons = new[] { new GameObject("b0"), new GameObject("b1") };
			spin = c.levelsSpin.AddComponent<UISpin>();
			spin.pop = new GameObject("pop").AddComponent<UIPopUp>();
			c.levelsSpin.SetActive(false);
		});
		// Waits until the user's own challenge, id 4711, shows up in the debug log. This marks the
		// initial fetch as done.
		Assert.True(Host.StepUntil(() => Debug.lines.Any(l => l.Contains("\"id\":4711"))));
		c.SearchForChallenge();
		Assert.True(Host.StepUntil(() => c.levelsSpin.activeSelf));
		Assert.Equal("me", server.Challenges[1].opponentId);

		// MenuTournaments and BackTournaments flip the two buttons and the challenge and claim
		// containers as opposite pairs.
		c.MenuTournaments();
		Assert.Equal(new[] { false, true, false, true }, new[] { c.buttons[0].activeSelf, c.buttons[1].activeSelf, c.containerChallenges.gameObject.activeSelf, c.containerClaim.gameObject.activeSelf });
		c.BackTournaments();
		Assert.Equal(new[] { true, false, true, false }, new[] { c.buttons[0].activeSelf, c.buttons[1].activeSelf, c.containerChallenges.gameObject.activeSelf, c.containerClaim.gameObject.activeSelf });

		// After EndSpin the spin stays open at 1.9s and is gone by 2.1s.
		spin.pop.Setup(0.25f);
		spin.EndSpin();
		Host.Seconds(1.9f);
		Assert.True(spin.gameObject.activeSelf);
		Assert.True(spin.pop.gameObject.activeSelf);
		Host.Seconds(0.2f);
		Assert.False(spin.gameObject.activeSelf);
		// The static isAChallenge flag is cleared before Close, so the check after Close proves
		// that Close set it. It is cleared again afterwards so later tests start with it false.
		Challenges.isAChallenge = false;
		spin.Close();
		Wait(0.1f, "Level_RegularS_2");
		Assert.True(Challenges.isAChallenge);
		Challenges.isAChallenge = false;
	}

	[Fact]
	public void LoadersLoadTheirScenesAfterTheirWaits()
	{
		Scene.Fresh();
		On<Loader>("Loader");
		On<AvatarLoader>("AvatarLoader");
		On<BackToMenu>("BackToMenu");
		// Loader.Load goes to the Loader scene and reaches the target between 5.9s and 6.1s.
		// AvatarLoader and BackToMenu each move on between 1.4s and 1.6s.
		Loader.Load("Ice_kingdom");
		Wait(5.9f, "Loader");
		Wait(0.2f, "Ice_kingdom");
		Host.Load("AvatarLoader");
		Wait(1.4f, "AvatarLoader");
		Wait(0.2f, "AvatarBuilder");
		Host.Load("BackToMenu");
		Wait(1.4f, "BackToMenu");
		Wait(0.2f, "NewMenu");
	}

	[Fact]
	public void SceneHubButtonsLoadTheirLevelsThroughTheLoader()
	{
		Scene.Fresh();
		On<Loader>("Loader");
		string[] buttons = { "btnGumball", "btnIceKingdom", "btnBen10", "btnRegular" };
		string[] levels = { "Level_gumball_2", "Ice_kingdom", "Level_ben10", "Level_RegularS_2" };
		// buttons[i] must lead to levels[i]. The hub is rebuilt each pass because every load
		// replaces the scene.
		for (int i = 0; i < 4; i++)
		{
			SceneHUB hub = null;
			Host.Build(() => { Scene.Camera(); Scene.Fill(hub = new GameObject("hub").AddComponent<SceneHUB>()); });
			BasicButton b = Host.Get<BasicButton>(hub, buttons[i]);
			// The button is moved to a fixed spot, and one step passes before the tap so the tap
			// lands on its new position.
			b.transform.position = new Vector3(2f, 1f, 0f);
			Host.Step();
			Host.TapOn(b);
			Wait(0.1f, "Loader");
			Wait(6f, levels[i]);
		}
	}

	[Fact]
	public void LevelSelectorListsTheLevelsAndAClickLoadsOne()
	{
		Scene.Fresh();
		Host.Build(() => new GameObject("selector").AddComponent<LevelSelector>());
		// Two steps let the selector draw. GUI.drawn holds the labels in draw order.
		Host.Step(2);
		Assert.Equal(new[] { "Level_gumball_2", "Level_ben10", "Ice_kingdom", "Level_RegularS_2" }, GUI.drawn);
		// Centred horizontally, 100 pixels below the top of the screen: the tap loads the second
		// listed level, "Level_ben10".
		Host.Tap(new Vector2(Screen.width / 2, Screen.height - 100));
		Wait(0.1f, "Level_ben10");
	}

	[Fact]
	public void IntroVideoPlaysTheMovieAndMovesOnSoonerOnATap()
	{
		Scene.Fresh();
		Handheld.moviesPlayed.Clear();
		// MaxWait is set to 3s, so without a tap the intro moves to "NewMenu" between 2.9s and
		// 3.1s.
		Host.Scene("Intro", () => Host.Set(new GameObject("intro").AddComponent<IntroVideo>(), "MaxWait", 3f));
		Host.Load("Intro");
		Assert.Equal(new[] { "CnLogoMov.mov" }, Handheld.moviesPlayed);
		Wait(2.9f, "Intro");
		Wait(0.2f, "NewMenu");
		// On a second load, a tap cuts the wait and the menu is in within 0.1s.
		Host.Load("Intro");
		Host.Tap(Vector2.one);
		Wait(0.1f, "NewMenu");
	}

	[Fact]
	public void LoadingShowsTurnsAndHidesItsSpinner()
	{
		Scene.Fresh();
		Loading l = null;
		Host.Build(() => Scene.Fill(l = new GameObject("loading").AddComponent<Loading>()));
		Assert.False(l.gameObject.activeSelf);
		Loading.Show(true);
		Host.Step(2);
		Assert.True(l.gameObject.activeSelf);
		// eulerAngles reports z in 0 to 360, so 354 is a turn of -6 degrees from zero after two
		// steps.
		Assert.Equal(354f, Host.Get<Transform>(l, "spinner").eulerAngles.z, 2);
		// Hiding takes effect at once, with no step between Show(false) and the check.
		Loading.Show(false);
		Assert.False(l.gameObject.activeSelf);
	}
}
