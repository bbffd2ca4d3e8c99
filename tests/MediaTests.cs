// The 002 part's media and network jobs: banners, splash screens, ads, sound, buttons, image effects
// and the small helpers, each run from its start (against the server stand-in where it fetches).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using UnityEngine;
using UnityHost;
using Xunit;

public class MediaTests
{
	/// <summary>
	/// Each button is a GameObject with a BoxCollider at the given world position, so Host.TapOn
	/// can hit it through the camera.
	/// </summary>
	static T Button<T>(string name, Vector3 pos) where T : Component
	{
		GameObject g = new GameObject(name, typeof(BoxCollider));
		g.transform.position = pos;
		// If T is BasicButton itself, the next line finds that component and adds no second one;
		// any other T gets a new BasicButton with an empty colliders list.
		T c = g.AddComponent<T>();
		(g.GetComponent<BasicButton>() ?? g.AddComponent<BasicButton>()).colliders = new List<Collider>();
		return c;
	}

	/// <summary>
	/// The id is also the backupID, which names the banner's cache file: id "s" uses Banners.xml
	/// and id "t" uses Bannert.xml, as read and written below.
	/// </summary>
	static ElrovoBanner Banner(string id, float y)
	{
		ElrovoBanner b = Button<ElrovoBanner>(id, new Vector3(0f, y, 0f));
		b.gameObject.AddComponent<MeshRenderer>();
		b.backupID = id;
		return b;
	}

	/// <summary>
	/// True only once every given banner has a main texture on its material.
	/// </summary>
	static bool Loaded(params ElrovoBanner[] bs) { return bs.All(b => b.renderer.material.mainTexture != null); }

	[Fact]
	public void BannersLoadCacheFallBackShowHideMoreAndOpenTheirLink()
	{
		Scene.Fresh();
		using GameServer srv = GameServer.Start();
		string u = srv.BaseUrl;
		ElrovoManager m = null;
		Host.Build(() => {
			Scene.Camera();
			m = new GameObject("elrovo").AddComponent<ElrovoManager>();
			// The splash has both orientations set and the about banners only landscape.
			m.splash = new ElrovoManager.UrlElrovo { AndroidPortrait = u + "p.xml", AndroidLandscape = u + "splash.xml" };
			m.about1 = new ElrovoManager.UrlElrovo { AndroidLandscape = u + "about1.xml" };
			m.about2 = new ElrovoManager.UrlElrovo { AndroidLandscape = u + "about2.xml" };
			m.banner = Banner("s", 0f);
			m.bannerAbout1 = Banner("a1", 3f);
			m.bannerAbout2 = Banner("a2", -3f);
			m.background = new GameObject("back", typeof(BoxCollider), typeof(MeshRenderer));
			m.background.transform.position = new Vector3(0f, 0f, 1f);
			m.background.transform.localScale = new Vector3(20f, 12f, 1f);
			m.background.renderer.material.color = new Color(0f, 0f, 0f, 0.5f);
			m.buttonClose = Button<BasicButton>("close", new Vector3(-7f, 4f, 0f));
			m.buttonMore = Button<BasicButton>("more", new Vector3(7f, 4f, 0f));
		});
		Assert.True(Host.StepUntil(() => Loaded(m.banner, m.bannerAbout1, m.bannerAbout2)));
		// The expected scale of 6.4 by 2 matches a 640 by 200 image at one unit per 100 pixels.
		Assert.Equal(640, m.banner.renderer.material.mainTexture.width);
		Assert.Equal(6.4f, m.banner.transform.localScale.x, 4);
		Assert.Equal(2f, m.banner.transform.localScale.y, 4);
		// Loading alone leaves the banner hidden, without a working collider, and the More button
		// inactive, until Show.
		Assert.False(m.banner.renderer.enabled || m.banner.collider.enabled || m.buttonMore.gameObject.activeSelf);
		string cache = Path.Combine(Application.persistentDataPath, "Banners.xml");
		// The reply saved under backupID "s" is kept in good, so the checks below can show that
		// later failures do not rewrite it.
		string good = File.ReadAllText(cache);
		Assert.Contains("<Root>" + u + "images/splash_640x200.png</Root>", good);

		ElrovoManager.Show();
		Assert.True(m.banner.renderer.enabled && m.banner.collider.enabled && m.buttonClose.gameObject.activeSelf);
		// Half a second after Show, the background's alpha is expected at 0.25, half of the 0.5 it
		// was built with.
		Host.Seconds(0.5f);
		Assert.Equal(0.25f, m.background.renderer.material.color.a, 2);
		Host.TapOn(m.banner);
		Host.Step();
		// A tap opens the banner's promo link through EtceteraAndroid and tints the banner to
		// three quarters of white.
		Assert.Equal("showWebView " + u + "promo/splash", EtceteraAndroid.calls.Last());
		Assert.Equal(Color.white * 0.75f, m.banner.renderer.material.color);
		// More swaps the splash banner for the two about banners.
		Host.TapOn(m.buttonMore);
		Host.Step();
		Assert.False(m.banner.renderer.enabled);
		Assert.True(m.bannerAbout1.renderer.enabled && m.bannerAbout2.collider.enabled);
		Host.TapOn(m.buttonClose);
		// After Close and one second, the banners, Close button and background collider are off
		// and the background is fully transparent.
		Host.Seconds(1f);
		Assert.False(m.bannerAbout1.renderer.enabled || m.buttonClose.gameObject.activeSelf || m.background.collider.enabled);
		Assert.Equal(0f, m.background.renderer.material.color.a);

		// A failed fetch and a reply that is not XML both read the cache; without a cache nothing loads.
		ElrovoBanner failed = null, notXml = null, none = null;
		// failed and notXml share id "s" and so the cache written above, while none uses id "n",
		// which has no cache file.
		Host.Build(() => { failed = Banner("s", 0f); notXml = Banner("s", 0f); none = Banner("n", 0f); });
		failed.Load(u + "missing");
		notXml.Load(u + "api/config");
		none.Load(u + "missing");
		Assert.True(Host.StepUntil(() => Loaded(failed, notXml)));
		// Ten more frames give none time to load late, so the assertion below can show that it
		// never does.
		Host.Step(10);
		Assert.True(failed.enabled && notXml.enabled);
		Assert.False(none.enabled || Loaded(none));
		// Neither a failed fetch nor a reply that is not XML may change the cached file.
		Assert.Equal(good, File.ReadAllText(cache));

		// A cached copy with a tag right after <Banner> and no closing tag still gives its link.
		ElrovoBanner cut = null;
		Host.Build(() => cut = Banner("t", 0f));
		// The cached copy for id "t" holds only the opening tags and a URL.
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "Bannert.xml"), "<?xml?><Banner><URL>" + u + "promo/t</URL>");
		cut.Load(u + "missing");
		Assert.True(Host.StepUntil(() => cut.enabled));
	}

	[Fact]
	public void SplashKeepsItselfByAspectShowsTheBannerAndATapOpensItsUrl()
	{
		Scene.Fresh();
		// A portrait screen of 480 by 800 gives an aspect of 0.6.
		Screen.width = 480; Screen.height = 800;
		using GameServer srv = GameServer.Start();
		// HttpClient.DefaultProxy is process-wide, so the old value is put back in finally even
		// when an assertion fails.
		IWebProxy old = HttpClient.DefaultProxy;
		HttpClient.DefaultProxy = new WebProxy(srv.BaseUrl) { BypassProxyOnLocal = true };
		try
		{
			SplashIphone_Code phone = null;
			SplashIpad_Code pad = null;
			Host.Build(() => {
				Scene.Camera();
				phone = new GameObject("phone").AddComponent<SplashIphone_Code>();
				pad = new GameObject("pad").AddComponent<SplashIpad_Code>();
				pad.transform.position = new Vector3(0f, 0f, 50f);
			});
			Assert.True(Host.StepUntil(() => phone.renderer.material.mainTexture != null));
			// At this aspect the iPad splash is expected to have removed itself, while the iPhone
			// one stays and loads.
			Assert.True(pad == null);
			Assert.Equal(480, phone.renderer.material.mainTexture.height);
			Assert.Equal(Color.white, phone.renderer.material.color);
			Assert.True(phone.collider.enabled);
			// The server counts exactly one view of splash_iphone for this splash.
			Assert.Equal(1, srv.BannerViews["splash_iphone"]);
			Host.TapOn(phone);
			Assert.Contains("http://banners.example/promo/splash_iphone", Application.openedURLs);
		}
		finally { HttpClient.DefaultProxy = old; }
	}

	[Fact]
	public void AdsStartTheServiceAndAskForAppOpenAndPushWhenSet()
	{
		Scene.Fresh();
		// Clearing the static call log first leaves only the calls made by the two components
		// built here.
		Playhaven.calls.Clear();
		Host.Build(() => {
			foreach (bool push in new[] { false, true })
			{
				PlayhavenMonoBehavior p = new GameObject("ads").AddComponent<PlayhavenMonoBehavior>();
				p.androidAppToken = "tok"; p.androidAppSecret = "sec"; p.gcmProjectNumber = "42";
				p.registerForPushNotifications = push;
			}
		});
		Host.Step();
		// Calls come in creation order: each component calls init and requestAppOpen, and only the
		// one with registerForPushNotifications set adds that request.
		Assert.Equal(new[] { "init tok sec 42", "requestAppOpen", "init tok sec 42", "requestAppOpen", "registerForPushNotifications" }, Playhaven.calls);
	}

	[Fact]
	public void VolumesReachTheirSourcesAndPlaySoundPlaysNamedClips()
	{
		Scene.Fresh();
		AudioSource[] mu = null, fx = null, ig = null;
		Host.Build(() => {
			mu = new GameObject("music", typeof(AudioSource), typeof(AudioSource), typeof(MusicStatic)).GetComponents<AudioSource>();
			fx = new GameObject("fx", typeof(AudioSource), typeof(AudioSource), typeof(SoundEffectsStatic)).GetComponents<AudioSource>();
			ig = new GameObject("ingame", typeof(AudioSource), typeof(SoundEffectInGame)).GetComponents<AudioSource>();
		});
		MusicStatic.Volume = 0.3f;
		SoundEffectsStatic.Volume = 0.6f;
		SoundEffectInGame.Volume = 0.5f;
		// The five volumes are in the order of the concatenated sources: two music sources, two
		// effect sources, then the one in-game source.
		Assert.Equal(new[] { 0.3f, 0.3f, 0.6f, 0.6f, 0.3f }, mu.Concat(fx).Concat(ig).Select(s => s.volume));

		PlaySound.Play("ButtonGeneric");
		// PlaySound plays its clip as a one-shot on an AudioSource of a GameObject named
		// PlaySound, found here by that name.
		Assert.Equal("ButtonGeneric", GameObject.Find("PlaySound").GetComponent<AudioSource>().lastOneShot.name);
	}

	static AudioClip Clip(string name, float length = 1f) { return new AudioClip { name = name, length = length }; }

	[Fact]
	public void GameSongAndSoundPlayerPlayAndSwitchTheirClips()
	{
		Scene.Fresh();
		AudioClip[] c = { Clip("c0"), Clip("c1"), Clip("c2"), Clip("c3") };
		AudioSource[] song = null;
		SoundPlayer player = null;
		Host.Build(() => {
			song = new GameObject("song", typeof(AudioSource), typeof(AudioSource)).GetComponents<AudioSource>();
			// Both song sources sit on the GameSong object: PlaySound uses the first and
			// PlaySoundOnce the second.
			song[0].gameObject.AddComponent<GameSong>().songs = new[] { c[0], c[1] };
			player = new GameObject("player").AddComponent<SoundPlayer>();
			player.srcMusicas = player.gameObject.AddComponent<AudioSource>();
			player.srcSFX = player.gameObject.AddComponent<AudioSource>();
			player.Musicas = c;
			player.SFXs = new[] { Clip("hit"), Clip("jump") };
			player.Qual_Musica_Inicial = 2;
		});
		Host.Step();
		GameSong.PlaySound(0);
		Assert.True(song[0].isPlaying && song[0].loop && song[0].clip == c[0]);
		Assert.False(song[1].isPlaying);
		// Index 9 is past the two songs, and c1 is still expected to play once, without looping,
		// on the second source.
		GameSong.PlaySoundOnce(9);
		Assert.True(song[1].isPlaying && !song[1].loop && song[1].clip == c[1]);
		// With the first source's volume at zero, one frame is enough for it to stop.
		song[0].volume = 0f;
		Host.Step();
		Assert.False(song[0].isPlaying);

		// Qual_Musica_Inicial 2 makes c2 the first song.
		Assert.True(player.srcMusicas.isPlaying && player.srcMusicas.clip == c[2]);
		// Two N presses from c2 go to c3 and then wrap round the four clips to c0.
		Host.Press(KeyCode.N);
		Host.Press(KeyCode.N);
		Assert.Same(c[0], player.srcMusicas.clip);
		// The clips last one second, and the player is still expected to be playing at 1.5
		// seconds.
		Host.Seconds(1.5f);
		Assert.True(player.srcMusicas.isPlaying);
		player.changeSFX("jump");
		Assert.True(player.srcSFX.isPlaying && player.srcSFX.clip.name == "jump");
		// With the music volume at zero, PlaySound does not start the song.
		MusicStatic.Volume = 0f;
		GameSong.PlaySound(0);
		Assert.False(song[0].isPlaying);
	}

	[Fact]
	public void UIMusicPlaysOnlyInItsLevels()
	{
		Scene.Fresh();
		AudioSource a = null;
		// Loading Menu builds a second UIMusic, and the assertion after the load expects only one
		// UIMusic to remain.
		Host.Scene("Menu", () => new GameObject("again", typeof(AudioSource), typeof(UIMusic)));
		Host.Scene("Race", () => { });
		Host.Build(() => {
			a = new GameObject("ui", typeof(AudioSource)).GetComponent<AudioSource>();
			a.playOnAwake = false;
			a.clip = Clip("menu");
			a.loop = true;
			Host.Set(a.gameObject.AddComponent<UIMusic>(), "MusicInLevels", new[] { "Menu" });
		});
		Host.Load("Menu");
		Host.Step();
		Assert.True(a.isPlaying);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<UIMusic>());
		Host.Load("Race");
		Assert.False(a.isPlaying);
	}

	[Fact]
	public void LevelMusicFadesItsClipsWithTheRace()
	{
		Scene.Fresh();
		// GM's events are static, so handlers left by other tests are cleared first and again at
		// the end.
		GM.startGame = GM.finishGame = GM.pause = GM.unpause = GM.continueGame = null;
		AudioClip start = Clip("start"), level = Clip("level"), end = Clip("end");
		GameObject g = null;
		Host.Build(() => {
			GameObject gm = new GameObject("GM");
			// The GM object stays inactive, and its instance and mainPlayer are written by name
			// instead.
			gm.SetActive(false);
			GM race = gm.AddComponent<GM>();
			Host.Set(race, "instance", race);
			Host.Set(race, "mainPlayer", gm.AddComponent<PlayerFallCheck>());
			g = new GameObject("music");
			LevelMusic lm = g.AddComponent<LevelMusic>();
			// Each clip and each 0.5 second fade is written into LevelMusic's members by name.
			foreach (var f in new (string, object)[] { ("startMusic", start), ("levelMusic", level), ("endMusic", end),
				("startMusicFadeIn", 0.5f), ("startMusicFadeOut", 0.5f), ("levelMusicFadeIn", 0.5f), ("levelMusicFadeOut", 0.5f), ("endMusicFadeIn", 0.5f) })
				Host.Set(lm, f.Item1, f.Item2);
		});
		// Finds the AudioSource on the music object playing the given clip, or null once that
		// source has been removed.
		Func<AudioClip, AudioSource> src = clip => g.GetComponents<AudioSource>().FirstOrDefault(s => s.clip == clip);
		Host.Seconds(0.6f);
		Assert.True(src(start).isPlaying);
		Assert.Equal(0.2f, src(start).volume, 3);
		// Starting the race removes the start music's source and starts the level music looping.
		GM.startGame();
		Host.Seconds(0.6f);
		Assert.Null(src(start));
		Assert.True(src(level).isPlaying && src(level).loop);
		Assert.Equal(0.2f, src(level).volume, 3);
		// Pause fades the level music to zero, and unpause brings it back to 0.2 within 0.6
		// seconds.
		GM.pause();
		Host.Seconds(0.6f);
		Assert.Equal(0f, src(level).volume, 3);
		GM.unpause();
		Host.Seconds(0.6f);
		Assert.Equal(0.2f, src(level).volume, 3);
		MusicStatic.Volume = 0f;
		// With the music volume at zero, the end music gets its source and 0.2 volume at finish
		// but does not play.
		GM.finishGame();
		Host.Seconds(0.6f);
		Assert.Null(src(level));
		Assert.False(src(end).isPlaying);
		Assert.Equal(0.2f, src(end).volume, 3);
		GM.startGame = GM.finishGame = GM.pause = GM.unpause = GM.continueGame = null;
	}

	[Fact]
	public void ButtonsAnimateOnTheirStatesAndClicks()
	{
		Scene.Fresh();
		ButtonAnimation anim = null;
		ButtonAnimaction grow = null;
		ButtonEvent ev = null;
		PauseButton pause = null;
		Host.Build(() => {
			Scene.Camera();
			anim = Button<ButtonAnimation>("anim", new Vector3(-6f, 0f, 0f));
			grow = Button<ButtonAnimaction>("grow", new Vector3(-2f, 0f, 0f));
			ev = Button<ButtonEvent>("event", new Vector3(2f, 0f, 0f));
			pause = Button<PauseButton>("pause", new Vector3(6f, 0f, 0f));
			// Each iTweenEvent[] field of ButtonEvent gets one event on its own GameObject, named
			// after the field, that moves it to Vector3.up at once.
			foreach (FieldInfo f in typeof(ButtonEvent).GetFields().Where(f => f.FieldType == typeof(iTweenEvent[])))
			{
				iTweenEvent e = new GameObject(f.Name).AddComponent<iTweenEvent>();
				e.values = iTween.Hash("position", Vector3.up, "time", 0f);
				f.SetValue(ev, new[] { e });
			}
		});
		// Lists, sorted by name, the events that have moved to Vector3.up, that is, the ones that
		// have fired.
		Func<string> moved = () => string.Join(" ", UnityEngine.Object.FindObjectsOfType<iTweenEvent>().Where(e => e.transform.position == Vector3.up).Select(e => e.name).OrderBy(n => n));
		int clicks = 0, paused = 0;
		anim.onClick += () => clicks++;
		GM.pause = () => paused++;

		// The click is reported only after the press animation, so none has been counted yet at
		// the moment of the tap.
		Host.TapOn(anim);
		Assert.Equal(0, clicks);
		Host.Seconds(0.6f);
		Assert.Equal(1, clicks);
		Assert.Equal(Vector3.one, anim.transform.localScale);
		// The first button is tapped and destroyed before its delay ends, then a new button is
		// tapped, and the count is expected to rise by one in all.
		Host.TapOn(anim);
		UnityEngine.Object.Destroy(anim.gameObject);
		Host.Build(() => anim = Button<ButtonAnimation>("next", new Vector3(-6f, 3f, 0f)));
		anim.onClick += () => clicks++;
		Host.TapOn(anim);
		Host.Seconds(0.6f);
		Assert.Equal(2, clicks);

		// Holding the press grows the button to 1.2, and releasing it shrinks it back to 1.
		Host.Down(0, Host.ScreenPoint(grow.transform.position));
		Host.Seconds(0.3f);
		Assert.Equal(1.2f, grow.transform.localScale.x, 3);
		Host.Up(0);
		Host.Seconds(0.3f);
		Assert.Equal(1f, grow.transform.localScale.x, 3);

		Host.TapOn(ev);
		Host.Step(3);
		Assert.Equal("onEndPress onNormal onPress onStartPress", moved());
		// Dragging off the button adds onRollOff, and dragging back adds onRollOver and
		// onEndPressRollOover.
		Host.Drag(Host.ScreenPoint(ev.transform.position), Host.ScreenPoint(ev.transform.position + Vector3.up * 3f));
		Host.Step(3);
		Assert.Equal("onEndPress onNormal onPress onRollOff onStartPress", moved());
		Host.Drag(Host.ScreenPoint(ev.transform.position + Vector3.up * 3f), Host.ScreenPoint(ev.transform.position));
		Host.Step(3);
		Assert.Equal("onEndPress onEndPressRollOover onNormal onPress onRollOff onRollOver onStartPress", moved());

		// The pause button blocks its BasicButton until about 0.4 seconds have passed, then calls
		// GM.pause once.
		Host.TapOn(pause);
		Assert.True(pause.GetComponent<BasicButton>().block);
		Host.Seconds(0.4f);
		Assert.False(pause.GetComponent<BasicButton>().block);
		Assert.Equal(1, paused);
		GM.pause = null;
	}

	[Fact]
	public void ImageEffectsPassEachFrameThroughTheirMaterial()
	{
		Scene.Fresh();
		var cams = new List<Camera>();
		Host.Build(() => {
			foreach (Type t in new[] { typeof(TwirlEffect), typeof(VortexEffect), typeof(SepiaToneEffect) })
			{
				GameObject g = new GameObject(t.Name, typeof(Camera));
				((ImageEffectBase)g.AddComponent(t)).shader = Shader.Find(t.Name);
				// Each camera renders into its own 64 by 64 texture, which records the blits made
				// into it.
				g.camera.targetTexture = new RenderTexture(64, 64, 0);
				cams.Add(g.camera);
			}
		});
		Host.Step(2);
		RenderTexture[] rt = cams.Select(c => c.targetTexture).ToArray();
		// Two frames give two blits into each texture, each with the effect's material and a
		// screen-sized source.
		Assert.All(rt, r => Assert.Equal(2, r.blits));
		Assert.Equal(new[] { "TwirlEffect", "VortexEffect", "SepiaToneEffect" }, rt.Select(r => r.lastMaterial.shader.name));
		Assert.All(rt, r => Assert.Equal(Screen.width, r.lastSource.width));
		// The twirl angle is expected as 50 degrees in radians.
		Assert.Equal(50f * Mathf.Deg2Rad, rt[0].lastMaterial.GetFloat("_Angle"), 4);
		Assert.Equal(0.3f, rt[0].lastMaterial.GetFloat("_RadiusX"));
		Assert.Equal(0.4f, rt[1].lastMaterial.GetFloat("_RadiusY"));
	}

	[Fact]
	public void HelpersAnswerAndLeanTesterReportsATimeout()
	{
		Scene.Fresh();
		// The first line of BI.txt is accepted, and the same line with one extra character is not.
		string bi = File.ReadAllLines(Path.Combine(Resources.root, "BI.txt"))[0];
		Assert.True(BIReader.IsBI(bi));
		Assert.False(BIReader.IsBI(bi + "x"));

		Assert.True(InternetCheck.Check());
		Application.internetReachability = NetworkReachability.NotReachable;
		Assert.False(InternetCheck.Check());
		// Reachability is set back so that later checks that need the network see it again.
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		LeanTest.testsFinished = false;
		// With a 0.5 second timeout, the message is absent at 0.4 seconds and present at 0.6.
		Host.Build(() => new GameObject("tester").AddComponent<LeanTester>().timeout = 0.5f);
		Host.Seconds(0.4f);
		Assert.DoesNotContain("<b>Tests timed out!</b>", Debug.lines);
		Host.Seconds(0.2f);
		Assert.Contains("<b>Tests timed out!</b>", Debug.lines);

		// AnimationExtensions with no clip name plays the default clip.
		Animation a = null;
		Host.Build(() => {
			a = new GameObject("animated", typeof(Animation)).animation;
			a.AddClip(new AnimationClip("Idle", 1f), "Idle");
			Host.Set(a.gameObject.AddComponent<AnimationExtensions>(), "anim", a);
		});
		Host.Seconds(0.5f);
		Assert.True(a.IsPlaying("Idle"));
		// After 0.5 seconds of the one-second Idle clip, about half of it has played.
		Assert.Equal(0.5f, a["Idle"].normalizedTime, 1);
	}

	[Fact]
	public void ScreenFitHelpersScaleAndPlaceForTheScreen()
	{
		Scene.Fresh();
		// At 1024 by 600, the screen's aspect is about 1.7067 and its inverse about 0.5859.
		Screen.width = 1024; Screen.height = 600;
		var o = new Dictionary<string, Component>();
		Action<Type[]> make = types => Host.Build(() => {
			foreach (Type t in types)
				o[t.Name] = new GameObject(t.Name, t == typeof(Aspect) || t == typeof(AspectSet) ? new[] { typeof(Camera) } : new Type[0]).AddComponent(t);
		});
		Host.Build(() => Scene.Camera());
		make(new[] { typeof(Aspect), typeof(AspectSet), typeof(AspectInverse), typeof(AspectInverseSet), typeof(AspectXY), typeof(AspectY),
			typeof(Reconfigure), typeof(KeepImageInProportion), typeof(TestLiquidDesign) });
		((AspectSet)o["AspectSet"]).aspect = 1.4f;
		Reconfigure r = (Reconfigure)o["Reconfigure"];
		r.scale = true;
		r.positionDirection = Vector3.right;
		Host.Step();
		Func<string, float> x = n => o[n].transform.localScale.x;
		Assert.Equal(1.5f, o["Aspect"].camera.aspect);
		Assert.Equal(1.4f, o["AspectSet"].camera.aspect);
		// AspectInverse scales x by about 0.5859 times 1.5, about 0.8789, and AspectInverseSet by
		// 0.5859 divided by 0.75, about 0.7813.
		Assert.Equal(0.6f / 1.024f * 1.5f, x("AspectInverse"), 4);
		Assert.Equal(0.6f / 1.024f / 0.75f, x("AspectInverseSet"), 4);
		// AspectXY adds two thirds of the aspect's excess over 1.5: 1 plus 0.2067 times 2/3, about
		// 1.1378; AspectY scales y by 1.7067 divided by 1.6, about 1.0667.
		Assert.Equal(1f + (1.024f / 0.6f - 1.5f) * 2f / 3f, x("AspectXY"), 4);
		Assert.Equal(1.024f / 0.6f / 1.6f, o["AspectY"].transform.localScale.y, 4);
		// Reconfigure adds the gap between 1.5 and 0.5859, about 0.9141, to its scale and moves
		// that far along positionDirection.
		Assert.Equal(1f + (1.5f - 0.6f / 1.024f), x("Reconfigure"), 4);
		Assert.Equal(1.5f - 0.6f / 1.024f, r.transform.position.x, 4);
		Assert.Equal(1.024f / 0.6f / 0.75f, o["TestLiquidDesign"].transform.position.x, 4);
		// These four components are expected to have removed themselves after their first frame.
		Assert.True(o["AspectSet"] == null && o["AspectInverseSet"] == null && r == null && o["KeepImageInProportion"] == null);

		// In portrait the aspect becomes 0.75, and AspectInverse scales x by 0.75 divided by
		// 0.5859, which is 1.28.
		Screen.width = 600; Screen.height = 1024;
		make(new[] { typeof(Aspect), typeof(AspectInverse) });
		Host.Step();
		Assert.Equal(0.75f, o["Aspect"].camera.aspect);
		Assert.Equal(0.75f / (0.6f / 1.024f), x("AspectInverse"), 4);
	}
}
