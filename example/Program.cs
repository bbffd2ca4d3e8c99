// The start: the host's part that the Unity player does on a phone. It starts the game server
// stand-in, points the game at it, registers the scenes the game loads, loads Login and steps
// frames, printing what the game did until it stands in the main menu.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using UnityEngine;
using UnityHost;

static class Program
{
	/// <summary>
	/// Creates a named object parented under parent, so each scene builder below can hang the
	/// pieces a component expects off one root.
	/// </summary>
	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	static int Main()
	{
		using GameServer server = GameServer.Start();
		// Gives the host a fresh temporary folder created for this run.
		Host.Reset(Directory.CreateTempSubdirectory("game-example").FullName);
		// The trailing slash is trimmed because callers append paths that begin with a slash, such
		// as "/api/get_tourneys".
		Web.baseURL = server.BaseUrl.TrimEnd('/');
		// Every HttpClient made without its own proxy now sends through the local server, except
		// requests to local addresses, which BypassProxyOnLocal sends direct.
		HttpClient.DefaultProxy = new WebProxy(server.BaseUrl) { BypassProxyOnLocal = true };
		Console.WriteLine("Game server stand-in at " + server.BaseUrl);

		// Each builder makes the objects of one scene and fills the components' fields by name
		// through Host.Set, as an authored scene would.
		Host.Scene("Login", () => {
			GameObject popUp = new GameObject("Response");
			UIResponse response = popUp.AddComponent<UIResponse>();
			Host.Set(response, "btnReload", Child(popUp, "Reload"));
			Host.Set(response, "textResponse", Child(popUp, "Text").AddComponent<UILabel>());
			Host.Set(response, "sprtResponse", Child(popUp, "Badge").AddComponent<UI2DSprite>());
			// The response pop-up starts hidden, and Login reaches it only through loginResponse.
			popUp.SetActive(false);
			GameObject root = new GameObject("Login");
			Login login = root.AddComponent<Login>();
			Host.Set(login, "loginResponse", response);
			Host.Set(login, "transitionIn", Child(root, "TransitionIn").AddComponent<CMTransition>());
			Host.Set(login, "transitionOut", Child(root, "TransitionOut").AddComponent<CMTransition>());
			Renderer black = Child(root, "Black").AddComponent<MeshRenderer>();
			black.enabled = false;
			Host.Set(login, "black", black);
		});
		Host.Scene("ObvanorLoader", () => new GameObject("Loader").AddComponent<ObvanorLoader>());
		Host.Scene("MainMenu", () => {
			GameObject root = new GameObject("MainMenu");
			MainMenuManager menu = root.AddComponent<MainMenuManager>();
			Transform logo = Child(root, "Logo").transform, buttons = Child(root, "Buttons").transform;
			// Logo and buttons start off-center at y 2 and -2, so the two position prints after
			// loading show whether the menu moved them.
			logo.position = new Vector3(0f, 2f, 0f);
			buttons.position = new Vector3(0f, -2f, 0f);
			Host.Set(menu, "logo", logo.gameObject);
			Host.Set(menu, "buttons", buttons.gameObject);
			Host.Set(menu, "popUpSettings", Child(root, "Settings").AddComponent<UIPopUp>());
		});

		Application.LoadLevel("Login");
		// Starts empty so that the first loaded scene's name differs from it and is printed.
		string level = "";
		bool user = false, config = false;
		bool done = Host.StepUntil(() => {
			if (Application.loadedLevelName != level)
				Console.WriteLine("Scene loaded: " + (level = Application.loadedLevelName) + " (at " + Time.time.ToString("0.00") + " s)");
			// The assignment runs only while user is false, so the user line prints once, on the
			// first frame UserInfo.newInfo is set; config works the same way for
			// UserInfo.systemConfig.
			if (!user && (user = UserInfo.newInfo != null))
			{
				NewInfo u = UserInfo.newInfo;
				Console.WriteLine("User created: name \"" + u.UserName + "\", device " + u.DeviceID + ", level " + u.Level + ", primary money " + u.PrimaryCoins
					+ ", secondary money " + u.SecondaryCoins + ", tourneys won " + u.TournamentsWon + ", challenges won " + u.ChallengesWon
					+ ", money recharge in " + u.TimeRechargeMoney + " s, notifications " + u.NumberOfNotifications + ", unlocked " + u.UnlockedGame);
			}
			if (!config && (config = UserInfo.systemConfig != null))
			{
				SystemConfig c = UserInfo.systemConfig;
				Console.WriteLine("Config read: date " + c.CurrentDate + ", app version " + c.AppVersion + ", packs " + c.Pack1 + "/" + c.Pack2 + "/" + c.Pack3
					+ ", serie pack " + c.PackSerie + ", skates " + c.SkateCategory1 + "/" + c.SkateCategory2 + "/" + c.SkateCategory3 + ", continue " + c.ContinueValue
					+ ", money limit " + c.LimitPrimaryMoney + ", recharge " + c.TimeRechargeMoney + " s, full money " + c.PricePrimaryMoneyFull);
			}
			// Stepping stops once MainMenu is the loaded scene; done comes back false if it never
			// gets there.
			return level == "MainMenu";
		}, 30f);
		if (!done)
		{
			Console.WriteLine("Stopped in scene " + level);
			// A nonzero exit code marks that the main menu was not reached.
			return 1;
		}
		// Found by the names the MainMenu builder gave them.
		Transform logo = GameObject.Find("Logo").transform, buttons = GameObject.Find("Buttons").transform;
		Console.WriteLine("Main menu: logo at " + logo.position + ", buttons at " + buttons.position);
		Host.Seconds(2f);
		Console.WriteLine("Main menu after 2 s: logo at " + logo.position + ", buttons at " + buttons.position);
		return 0;
	}
}
