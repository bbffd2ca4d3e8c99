// The start: login against the server stand-in, the main menu, its settings, the name selector and
// Web.QUERY's retries.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityHost;
using Xunit;

public class StartTests
{
	/// <summary>
	/// These fields are static so the scene builders in Scenes can hand objects to the tests;
	/// loaded records scene names in loading order.
	/// </summary>
	static readonly List<string> loaded = new List<string>();
	static UIResponse response;
	static Renderer black;
	static MainMenuManager menu;
	static UISettings settings;
	static UILabel label;

	/// <summary>
	/// Creates an empty object with this name under the parent; the tests later reach these objects
	/// through Find by the same names.
	/// </summary>
	static GameObject Child(Component parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	// The scenes as their files hold them; each notes its loading.
	static void Scenes()
	{
		Scene.Fresh();
		// Fresh resets the world, but these statics live across tests, so they are cleared here as
		// well.
		loaded.Clear();
		UserInfo.newInfo = null;
		UserInfo.systemConfig = null;
		Host.Scene("Login", () => {
			loaded.Add("Login");
			Login login = new GameObject("login").AddComponent<Login>();
			// Fill gives Login its referenced objects; black and the response start hidden so the
			// test can see Login turn them on.
			Scene.Fill(login);
			(black = Host.Get<Renderer>(login, "black")).enabled = false;
			(response = Host.Get<UIResponse>(login, "loginResponse")).gameObject.SetActive(false);
			// Hidden here so that the assertion at 173 shows it was Login that enabled the reload
			// button.
			Host.Get<GameObject>(response, "btnReload").SetActive(false);
		});
		Host.Scene("ObvanorLoader", () => { loaded.Add("ObvanorLoader"); new GameObject("loader").AddComponent<ObvanorLoader>(); });
		Host.Scene("Obvanor", () => loaded.Add("Obvanor"));
		Host.Scene("MainMenu", () => {
			loaded.Add("MainMenu");
			menu = new GameObject("menu").AddComponent<MainMenuManager>();
			Scene.Fill(menu);
			// Fill created popUpSettings as a UIPopUp; UISettings is added to that same object.
			settings = Host.Get<UIPopUp>(menu, "popUpSettings").gameObject.AddComponent<UISettings>();
			Scene.Fill(settings);
			// Eight language sprites; with English the settings page is expected to show langs[1].
			settings.langs = Enumerable.Range(0, 8).Select(i => new Sprite(new Texture2D(4, 4))).ToArray();
			Child(settings.music, "SoundMusic");
			Child(settings.effects, "SoundEffects");
			// The Arabic button sits at local y -40, which is where the rollover must end up after
			// ChangeLanguage.
			Child(settings, "Arabic").transform.localPosition = new Vector3(0f, -40f, 0f);
			label = Child(Host.Get<GameObject>(menu, "buttons").transform, "label").AddComponent<UILabel>();
			// Localized by id, so this label's text changes when the language changes.
			label.gameObject.AddComponent<UITextLocalized>().id = "txConnectionError";
		});
	}

	[Fact]
	public void LoginWithTheServerDownOffersAReloadThatCreatesTheUserAndOpensTheMainMenu()
	{
		Scenes();
		// The server creates the user under this device name.
		SystemInfo.deviceName = "Ann's phone";
		GameServer down = GameServer.Start();
		// Starting and then stopping a server gives an address with nothing listening, so the
		// first login fails with no connection.
		down.Stop();
		Web.baseURL = down.BaseUrl.TrimEnd('/');
		Host.Load("Login");
		Assert.True(Host.StepUntil(() => response.gameObject.activeSelf));
		Assert.True(Host.Get<GameObject>(response, "btnReload").activeSelf);
		Assert.Equal("No connection.\nCheck your internet and try again.", Host.Get<UILabel>(response, "textResponse").text);
		Assert.Null(UserInfo.newInfo);

		using GameServer server = GameServer.Start();
		Web.baseURL = server.BaseUrl.TrimEnd('/');
		// The reload tries again against the second server's address.
		response.OnClickReload();
		Assert.True(Host.StepUntil(() => UserInfo.newInfo != null));
		Assert.False(response.gameObject.activeSelf);
		// The server keys users by the device's unique identifier.
		GameServer.User u = server.Users[SystemInfo.deviceUniqueIdentifier];
		Assert.Equal("Ann's phone", u.name);
		Assert.Equal(u.name, UserInfo.newInfo.UserName);
		Assert.Equal(u.primaryMoney, UserInfo.newInfo.PrimaryCoins);
		Assert.True(Host.StepUntil(() => loaded.Last() == "MainMenu"));
		Assert.Equal(new[] { "Login", "ObvanorLoader", "MainMenu" }, loaded);
		Assert.Equal(5000, UserInfo.systemConfig.PackSerie);
		Assert.Equal(3600, UserInfo.systemConfig.TimeRechargeMoney);
		Assert.True(black.enabled);
	}

	[Fact]
	public void MainMenuTweensInOpensItsPagesQuitsAndPlays()
	{
		Scenes();
		Host.Load("MainMenu");
		Transform logo = Host.Get<GameObject>(menu, "logo").transform, buttons = Host.Get<GameObject>(menu, "buttons").transform;
		// Right after loading, the logo is near y 1. After 0.9 s the buttons are at y -1, and
		// after a further 0.7 s both are at the origin.
		Assert.InRange(logo.position.y, 0.9f, 1f);
		Host.Seconds(0.9f);
		Assert.Equal(-1f, buttons.position.y);
		Host.Seconds(0.7f);
		Assert.Equal(Vector3.zero, logo.position);
		Assert.Equal(Vector3.zero, buttons.position);

		menu.OpenPrivacy();
		Assert.Equal("showWebView http://www.kidschannel-uk.example/privacy-policy", EtceteraAndroid.calls.Last());
		LocalizationManager.NewLanguage(SystemLanguage.Portuguese);
		menu.OpenPrivacy();
		// English is restored before the assertion, so a failing check still leaves English in
		// place for later tests.
		LocalizationManager.NewLanguage(SystemLanguage.English);
		Assert.Equal("showWebView http://m.kidschannel-br.example/t/politica_privacidad_pt.html", EtceteraAndroid.calls.Last());
		menu.MoreGames();
		Assert.Equal(new[] { "https://play.google.com/store/apps/developer?id=Kids+Channel" }, Application.openedURLs);
		// Escape on the main menu sets Application.quit.
		Host.Press(KeyCode.Escape);
		Assert.True(Application.quit);

		// Play goes through ObvanorLoader into Obvanor, as the expected load order shows.
		menu.Play();
		Assert.True(Host.StepUntil(() => loaded.Last() == "Obvanor"));
		Assert.Equal(new[] { "MainMenu", "ObvanorLoader", "Obvanor" }, loaded);
	}

	[Fact]
	public void SettingsWriteTheVolumesAndApplyTheLanguage()
	{
		Scenes();
		Host.Load("MainMenu");
		Assert.Equal("No connection.\nCheck your internet and try again.", label.text);
		menu.OpenSettings(null);
		// One step lets the opened page set its language sprite and switches.
		Host.Step();
		Assert.Same(settings.langs[1], settings.langSprite.sprite2D);
		Assert.True(settings.music.value);
		settings.music.value = false;
		GameObject knob = settings.music.transform.Find("SoundMusic").gameObject;
		settings.OnSwitchChange(knob);
		// Turning music off writes 0 to MusicVolume and leaves SoundVolume at 1.
		Assert.Equal(0f, PlayerPrefs.GetFloat("MusicVolume"));
		Assert.Equal(1f, PlayerPrefs.GetFloat("SoundVolume"));
		Host.Seconds(0.2f);
		// After 0.2 s the knob has slid to x -26.
		Assert.Equal(-26f, knob.transform.localPosition.x);
		settings.effects.value = false;
		settings.OnSwitchChange(settings.effects.transform.Find("SoundEffects").gameObject);
		Assert.Equal(0f, PlayerPrefs.GetFloat("SoundVolume"));

		settings.ChangeLanguage(settings.transform.Find("Arabic").gameObject);
		// Two steps move the rollover to the Arabic button's position.
		Host.Step(2);
		Assert.Equal(new Vector3(-163f, -40f, 0f), settings.rollover.transform.localPosition);
		settings.ClickChangeLanguage();
		Assert.Equal(SystemLanguage.Arabic, LocalizationManager.Language);
		// Confirming the language reloads MainMenu through ObvanorLoader, so three loads are
		// recorded.
		Assert.True(Host.StepUntil(() => loaded.Count == 3));
		// The label text is copied before English is restored, and the copy is then checked
		// against the Arabic text.
		string text = label.text;
		LocalizationManager.NewLanguage(SystemLanguage.English);
		Assert.Equal(new[] { "MainMenu", "ObvanorLoader", "MainMenu" }, loaded);
		Assert.Equal("حاول مرة أخرى\nلا يوجد اتصال بالإنترنت", text);
	}

	[Fact]
	public void NameSelectorFillsMovesAndStoresTheName()
	{
		Scene.Fresh();
		GameServer server = GameServer.Start();
		UITutorial tutorial = null;
		foreach (string last in new[] { "Star", "Thunder" })
		{
			// The first pass runs with the server stopped and expects Star after twelve Ups. The
			// second pass starts a new server and expects Thunder.
			if (last == "Star") server.Stop(); else server = GameServer.Start();
			Web.baseURL = server.BaseUrl.TrimEnd('/');
			NameSelector s = null;
			Host.Build(() => {
				EditionManager hub = new GameObject("hub").AddComponent<EditionManager>();
				hub.enabled = false;
				hub.obvanor = new GameObject("obvanor");
				tutorial = hub.tutorial = new GameObject("tutorial").AddComponent<UITutorial>();
				Scene.Fill(tutorial);
				Host.Get<GameObject>(tutorial, "tutPlay").SetActive(false);
				s = new GameObject("names").AddComponent<NameSelector>();
				Scene.Fill(s);
				// Each of Selectors1 to Selectors3 gets Up and Down children, which ChangeName
				// receives by path.
				for (int i = 1; i <= 3; i++) { Child(Child(s, "Selectors" + i).transform, "Up"); Child(s.transform.Find("Selectors" + i), "Down"); }
			});
			UILabel[] t = { Host.Get<UILabel>(s, "textName1"), Host.Get<UILabel>(s, "textName2"), Host.Get<UILabel>(s, "textName3") };
			Assert.True(Host.StepUntil(() => t[2].text != ""));
			// Waits until the third label is filled, then requires three different names.
			Assert.Equal(3, t.Select(x => x.text).Distinct().Count());
			for (int i = 0; i < 12; i++) s.ChangeName(s.transform.Find("Selectors1/Up").gameObject);
			Assert.Equal(last, t[0].text);
			for (int i = 0; i < 12; i++) s.ChangeName(s.transform.Find("Selectors1/Down").gameObject);
			// Twelve Downs undo the twelve Ups and bring the first name back to Super.
			Assert.Equal("Super", t[0].text);
			s.Done();
			// Done joins the three shown names with spaces and stores the result under MyName.
			Assert.Equal("Super " + t[1].text + " " + t[2].text, PlayerPrefs.GetString("MyName"));
			Assert.False(s.gameObject.activeSelf);
			// tutPlay shows only on the pass with the server stopped, and OnClickOkay is called on
			// that pass.
			Assert.Equal(last == "Star", Host.Get<GameObject>(tutorial, "tutPlay").activeSelf);
			if (last == "Star") tutorial.OnClickOkay();
		}
		// With exactly three names served, each label must get a different one.
		server.Settings["names"] = new JsonObject { ["en"] = new JsonArray("Ann", "Bo", "Cy") };
		NameSelector three = null;
		Host.Build(() => { three = new GameObject("three").AddComponent<NameSelector>(); Scene.Fill(three); });
		Assert.True(Host.StepUntil(() => Host.Get<UILabel>(three, "textName3").text != ""));
		Assert.Equal(3, new[] { "textName1", "textName2", "textName3" }.Select(n => Host.Get<UILabel>(three, n).text).Distinct().Count());
		three.gameObject.SetActive(false);
		server.Stop();
		// After the selector is hidden and the server stopped, MouseUpdate must not be left
		// locked.
		Assert.False(MouseUpdate.Locked);
	}

	[Fact]
	public void QueryRetriesAFailingAddressThenReportsOnce()
	{
		Scene.Fresh();
		// Port 0 lets the system choose a free port.
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int hits = 0, errors = 0, answers = 0;
		// Every connection is answered with an HTTP 500 and an empty body. The accept loop runs on
		// another thread, so hits is counted with Interlocked.
		_ = Task.Run(async () => { while (true) { using TcpClient c = await l.AcceptTcpClientAsync(); Interlocked.Increment(ref hits); c.GetStream().Read(new byte[4096]); c.GetStream().Write(Encoding.ASCII.GetBytes("HTTP/1.1 500 Error\r\nContent-Length: 0\r\n\r\n")); } });
		Loading loading = null;
		Web web = null;
		Host.Build(() => { web = new GameObject("web").AddComponent<Web>(); loading = new GameObject("loading").AddComponent<Loading>(); Scene.Fill(loading); });
		web.StartCoroutine(Web.QUERY("http://" + l.LocalEndpoint + "/api/config", null, a => answers++, e => errors++, Web.method.GET));
		// The loading overlay shows as soon as QUERY starts.
		Assert.True(loading.gameObject.activeSelf);
		Assert.True(Host.StepUntil(() => errors > 0));
		// Ten extra steps show that no further requests or error callbacks follow.
		Host.Step(10);
		l.Stop();
		// Five requests reach the address, the error callback runs once, the answer callback never
		// runs, and loading is hidden again.
		Assert.Equal(5, hits);
		Assert.Equal(1, errors);
		Assert.Equal(0, answers);
		Assert.False(loading.gameObject.activeSelf);
	}
}
