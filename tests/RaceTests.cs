// The race: a level scene built once as its scene file would be (GM with its menus, the main player and
// one AI opponent, the cameras, the HUD, a track with coins, a star, a rail, a spring, an impulse, a pit
// and the finish line), then one test a job, each run from GM's Awake.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityHost;
using Xunit;
using Object = UnityEngine.Object;

public class RaceTests
{
	/// <summary>
	/// Ground is the layer of the solid track boxes and of GroundHit's mask. Gui is the only layer
	/// in MouseUpdate's mask, so a tap reaches only objects on that layer.
	/// </summary>
	const int Ground = 8, Gui = 10;
	GM gm;
	PlayerMovement me, ai;
	GameObject assets, respawn;
	GameGUI gameGUI;
	PowerUpButton turbo, wave, gold;
	TextMesh position;
	MoneyCounter money;
	BasicButton pause;
	GameEndGUI gameEnd;
	CharacterEndAnimationScore endScore;
	/// <summary>
	/// Build reads this when it makes the intro; the intro test switches it to Escape before its
	/// last Race.
	/// </summary>
	IntroAnimation.Type introType = IntroAnimation.Type.Race;

	/// <summary>
	/// Resets the scene and the static state, marks the tips seen unless told not to, runs the
	/// before hook ahead of the load, registers the three scenes and loads the level. The respawn
	/// point is added last because gm is only set once Build has run inside Host.Load.
	/// </summary>
	void Race(bool intro = false, bool tipsSeen = true, Action before = null)
	{
		Scene.Fresh();
		UserInfo.newInfo = null;
		UserInfo.doubleCoin = false;
		IM.StarsIn = IM.StartPoint.None;
		if (tipsSeen)
			foreach (string k in new[] { "TG00", "TG01", "TG02" }) PlayerPrefs.SetInt(k, 1);
		if (before != null) before();
		Host.Scene("ObvanorLoader", () => new GameObject("loader").AddComponent<ObvanorLoader>());
		Host.Scene("GameMode", () => { });
		Host.Scene("Level_ben10", () => Build(intro));
		Host.Load("Level_ben10");
		gm.respawnPoints.Add(respawn.transform);
	}

	static GameObject Box(string name, Vector3 at, Vector3 size, string tag = "Untagged", bool trigger = false, int layer = 0)
	{
		GameObject b = new GameObject(name, typeof(BoxCollider)) { tag = tag, layer = layer };
		b.transform.position = at;
		b.GetComponent<BoxCollider>().size = size;
		b.GetComponent<BoxCollider>().isTrigger = trigger;
		return b;
	}

	static GameObject Child(string name, Component parent, params Type[] types)
	{
		GameObject c = new GameObject(name, types);
		c.transform.parent = parent.transform;
		// Zeroing the local position puts the child at its parent's origin; callers move it
		// afterwards if needed.
		c.transform.localPosition = Vector3.zero;
		return c;
	}

	static void Click(BasicButton b)
	{
		// The button is on the Gui layer, which is the only layer MouseUpdate listens to, just for
		// this tap. Afterwards it goes back to layer 0, outside the mask.
		b.gameObject.layer = Gui;
		Host.TapOn(b);
		b.gameObject.layer = 0;
	}

	static void Until(Func<bool> done, float seconds = 15)
	{
		// Steps up to seconds * 60 times and stops as soon as done holds, so the default of 15
		// allows at most 900 steps. The final assert fails the test if the condition was never
		// met.
		for (int i = 0; i < seconds * 60 && !done(); i++) Host.Step();
		Assert.True(done());
	}

	static IntroAnimation.AnimationSequence Sequence(float z)
	{
		// Four points, spaced 3 apart along z from the given z. The camera track runs at x 10 and
		// height 5, and the look track runs at x 0 and height 1.
		var q = new IntroAnimation.AnimationSequence { time = 0.5f, cameraTrack = new GameObject("track").transform, cameraLookTrack = new GameObject("look").transform };
		for (int i = 0; i < 4; i++) {
			Child("" + i, q.cameraTrack).transform.position = new Vector3(10, 5, z + i * 3);
			Child("" + i, q.cameraLookTrack).transform.position = new Vector3(0, 1, z + i * 3);
		}
		return q;
	}

	/// <summary>
	/// Prefabs are children of the inactive assets object, so they stay inactive in the hierarchy.
	/// </summary>
	GameObject Prefab(string name, params Type[] types) { return Child(name, assets.transform, types); }

	// Scene.Fill, and a renderer on each filled object, as the menus' art has.
	static void Fill(Component c)
	{
		Scene.Fill(c);
		foreach (Transform t in c.GetComponentsInChildren<Transform>(true)) {
			// The filled component's own transform keeps its position; only its children are
			// pulled to their parent's origin.
			if (t != c.transform) t.localPosition = Vector3.zero;
			if (t.renderer == null && t.camera == null) t.gameObject.AddComponent<MeshRenderer>();
		}
		foreach (BasicButton b in c.GetComponentsInChildren<BasicButton>(true))
			if (b.colliders == null) b.colliders = new List<Collider>();
	}

	PlayerMovement Racer(string name, float x)
	{
		// The box sits at height 1.2, with two wheels half a unit below its centre at z +0.5 and z
		// -0.5.
		GameObject p = Box(name, new Vector3(x, 1.2f, 0), Vector3.one);
		p.AddComponent<Rigidbody>();
		WheelCollider[] wheels = new[] { 0.5f, -0.5f }.Select(z => {
			GameObject w = Child("wheel", p.transform, typeof(WheelCollider));
			w.transform.localPosition = new Vector3(0, -0.5f, z);
			return w.GetComponent<WheelCollider>();
		}).ToArray();
		p.AddComponent<WheelsGrounded>().wheels = wheels;
		PlayerMovement m = p.AddComponent<PlayerMovement>();
		Host.Set(m, "initialForce", 10f);
		Host.Set(m, "initialImpulseDelay", 0.5f);
		Host.Set(m, "force", 10f);
		// The turbo test expects a forward speed of exactly 20 during turbo and expects it to end
		// after turboTime, 0.5 s. The gold test waits out specialTime, 3 s.
		Host.Set(m, "turboForce", 20f);
		Host.Set(m, "turboTime", 0.5f);
		Host.Set(m, "turboPlusSpeed", 10f);
		Host.Set(m, "specialTime", 3f);
		Host.Set(m, "curve", new AnimationCurve(new Keyframe(0, 15)));
		PlayerJump j = p.AddComponent<PlayerJump>();
		Host.Set(j, "jumpForce", 9f);
		Host.Set(j, "airJumpForce", 9f);
		Host.Set(j, "reactivationDelay", 0.2f);
		PlayerFallCheck f = p.AddComponent<PlayerFallCheck>();
		Host.Set(f, "repositionTime", 0.5f);
		Host.Set(f, "detectDistance", 1.5f);
		// Ground checks see only the Ground layer, which every solid track box uses; the trigger
		// boxes are left out.
		p.AddComponent<GroundHit>().layer = 1 << Ground;
		Host.Set(p.AddComponent<GrindRails>(), "distanceDetect", 2f);
		Host.Set(p.AddComponent<PlayerPowerUps>(), "delayWave", 0.1f);
		p.AddComponent<PlayerProperties>().character = Child("character", p.transform);
		return m;
	}

	void Build(bool intro)
	{
		Camera gui = Scene.Camera();
		gui.transform.position = new Vector3(500, 0, -10);
		Object.FindObjectOfType<MouseUpdate>().layerMask = 1 << Gui;
		assets = new GameObject("assets");
		// Kept inactive so the prefab children below never run as live objects.
		assets.SetActive(false);

		// The track: ground, a rail strip, a spring, an impulse, a pit with an Out trigger, higher ground, the finish.
		Box("groundA", new Vector3(0, -0.5f, 32.5f), new Vector3(20, 1, 85), layer: Ground);
		// The track runs along z: groundA covers -10 to 75, the rail 75 to 90 and groundB 90 to
		// 125. The pit lies between 125 and 135, with the Out trigger below it, and groundC starts
		// at 135 with its top at 0.5. Respawn is at z 122 and the finish is at z 150.
		Box("rail", new Vector3(0, -0.5f, 82.5f), new Vector3(20, 1, 15), "Rail", layer: Ground);
		Box("groundB", new Vector3(0, -0.5f, 107.5f), new Vector3(20, 1, 35), layer: Ground);
		Box("groundC", new Vector3(0, -4.75f, 175), new Vector3(20, 10.5f, 80), layer: Ground);
		Box("out", new Vector3(0, -6, 130), new Vector3(20, 6, 10), "Out", true);
		// The block stands at x 3, in the rival's lane, over z 29.25 to 30.75; the rival test
		// expects the rival to jump between z 20 and 29.
		Box("block", new Vector3(3, 0.5f, 30), new Vector3(1.5f, 1, 1), layer: Ground);
		Spring spring = Box("spring", new Vector3(0, 0.5f, 98), new Vector3(2, 1, 1), "Spring", true).AddComponent<Spring>();
		// The spring's force of 6 shows up as the upward speed of 6 logged in the running test.
		spring.force = 6;
		Child("pad", spring);
		Box("impulse", new Vector3(0, 0.5f, 112), new Vector3(2, 0.5f, 1), "Impulse", true);
		Box("finish", new Vector3(0, 2, 150), new Vector3(20, 4, 1), "FinishLine", true);
		// The star at z 66 lies past the last coin segment, so the coin test can count all coins
		// by z 62 and then the star by z 67.
		Box("star", new Vector3(0, 1.5f, 66), Vector3.one, trigger: true).AddComponent<MainItem>();
		respawn = new GameObject("respawn");
		respawn.transform.position = new Vector3(0, 1, 122);

		// Coins: three segments laid from a template filling its whole grid.
		ItenManager items = new GameObject("items").AddComponent<ItenManager>();
		items.coin = Prefab("coin");
		GameObject template = Prefab("template", typeof(ItenSegmentDefinition));
		for (int i = 0; i < 64; i++)
			Child("c", template.transform).transform.localPosition = new Vector3(0, i % 4 - 1.5f, i / 4 - 7.5f);
		items.templates = new[] { template };
		// The segments span z 11.5 to 62.5 and are 2 wide around x 0. Three segments of 64 coins
		// make the 192 the coin test expects, and none lie on the rival's lane at x 3.
		foreach (float z in new[] { 20f, 37f, 54f }) {
			GameObject s = Box("segment", new Vector3(0, 0.5f, z), new Vector3(2, 4, 17), trigger: true);
			s.transform.parent = items.transform;
			Host.Set(s.AddComponent<ItenSegment>(), "distanceZ", 1f);
		}

		// Cameras: the rig follows the main player; the camera inside it shakes.
		GameObject rig = new GameObject("rig", typeof(CameraGameplay), typeof(CameraCountdown), typeof(CameraFinish));
		Camera gameCam = Child("gameCamera", rig.transform, typeof(Camera), typeof(CameraOffset), typeof(CameraShaker)).camera;
		foreach (var (n, v) in new (string, object)[] { ("gameCamera", gameCam), ("speed", 5f), ("maxOffset", 3f) })
			Host.Set(gameCam.GetComponent<CameraOffset>(), n, v);
		CameraGameplay cg = rig.GetComponent<CameraGameplay>();
		cg.offset = new Vector3(6, 3, -6);
		cg.follower = new GameObject("follower").transform;
		Host.Set(rig.GetComponent<CameraFinish>(), "offset", new Vector3(3, 2, 4));
		CameraCountdown cc = rig.GetComponent<CameraCountdown>();
		foreach (string n in new[] { "bar01", "bar02", "fade", "cameraEscape" })
			Host.Set(cc, n, n == "cameraEscape" ? (object)new GameObject(n).transform : new GameObject(n, typeof(MeshRenderer)));

		if (intro) {
			IntroAnimation a = new GameObject("intro").AddComponent<IntroAnimation>();
			a.gameCamera = rig;
			// One sequence starts at z 0; the presentation and the escape share another that
			// starts at z 20. An Escape intro has no presentation and runs its escape for 4 s.
			a.sequences = new[] { Sequence(0) };
			a.presentation = a.escape = Sequence(20);
			Host.Set(a, "presentationType", introType);
			if (introType == IntroAnimation.Type.Escape) { a.presentation = null; a.escape.time = 4f; }
		}

		// Racers: the main one first on GM's list, then the AI with a random look and a name.
		me = Racer("player", 0);
		cg.player = me.transform;
		ai = Racer("rival", 3);
		ai.gameObject.AddComponent<PlayerAI>();
		GameCustomObvanor look = ai.gameObject.AddComponent<GameCustomObvanor>();
		foreach (string n in new[] { "head", "face", "feets", "obvanorBachimo" }) {
			GameObject part = Child(n, ai, typeof(MeshRenderer));
			// Two materials each, since the rival test reads materials[0] for the body colour and
			// materials[1] for the eye texture.
			part.renderer.sharedMaterials = new[] { new Material((Shader)null), new Material((Shader)null) };
			// obvanorBachimo is set as a Renderer and the other parts as Transforms.
			Host.Set(look, n, n == "obvanorBachimo" ? (object)part.renderer : part.transform);
			// The skate is the first child under feets; the rival test expects two children there,
			// with the first one's renderer off.
			if (n == "feets") Child("skate", part.transform, typeof(MeshRenderer));
		}
		Child("name", ai.transform, typeof(TextMesh), typeof(AdversaryName));

		// GM with its menus, and the HUD beside it in front of the GUI camera.
		GameObject g = new GameObject("GM", typeof(GameplayAssets));
		g.transform.position = new Vector3(500, 0, 0);
		gm = g.AddComponent<GM>();
		// The main player comes first, and the rival is at index 1.
		gm.players = new PlayerBase[] { me, ai };
		GameplayAssets ga = g.GetComponent<GameplayAssets>();
		Host.Set(ga, "_starObject", Prefab("star"));
		ga.stars = Prefab("stars"); ga.dirt = Prefab("dirt"); ga.doubleJump = Prefab("doubleJump"); ga.grind = Prefab("grind"); ga.coinPlin = Prefab("plin");
		ga.propulsion = new GameplayAssets.Pair[0];
		GameObject w = Prefab("wave", typeof(BoxCollider), typeof(WavePowerUp));
		w.tag = "Wave";
		// The wave is a trigger tagged Wave that grows to scale 20 over 1 s; the power-up test
		// expects it to knock down the rival but not the player.
		w.collider.isTrigger = true;
		Host.Set(w.GetComponent<WavePowerUp>(), "finalScale", 20f);
		Host.Set(w.GetComponent<WavePowerUp>(), "time", 1f);
		gm.powerUpWave = w;
		TutorialGameplay tut = Child("tutorial", g.transform, typeof(TutorialGameplay)).GetComponent<TutorialGameplay>();
		foreach (string n in new[] { "o01", "o02", "o03" }) {
			GameObject o = Child(n, tut.transform);
			// Each tip holds a PauseText whose LocalizedText id is empty.
			Child("PauseText", o.transform, typeof(TextMesh), typeof(LocalizedText)).GetComponent<LocalizedText>().id = "";
			Host.Set(tut, n, o);
		}
		Host.Set(gm, "tutorialGameplay", tut);
		// The store is set before Fill(gm), and its own Fill comes after it through Host.Get.
		Host.Set(gm, "store", Child("store", g.transform, typeof(UIPopUp), typeof(InGameStoreManager)).GetComponent<InGameStoreManager>());
		Fill(gm);
		Fill(tut);
		// While a tip is open, time runs at 0.001, so the tip button's animation must ignore the
		// time scale for the click to finish.
		Host.Set(Host.Get<ButtonAnimation>(tut, "button"), "ignoreTimescale", true);
		Fill(Host.Get<InGameStoreManager>(gm, "store"));
		foreach (Component c in new Component[] { Host.Get<PauseMenu>(gm, "pauseMenu"), Host.Get<DeathMenu>(gm, "deathMenu") })
			Host.Set(c, "anims", new ShowAndHideIgnore[0]);
		foreach (string n in new[] { "deathMenu", "parental", "response" })
			Host.Get<Component>(gm, n).gameObject.SetActive(false);
		GUIEnd end = Host.Get<GUIEnd>(gm, "guiEnd");
		end.gameObject.AddComponent<Animator>();
		Host.Get<ParentalControl>(end, "parentalControl").gameObject.SetActive(false);

		GameObject hud = new GameObject("hud");
		hud.transform.position = new Vector3(500, 0, 0);
		money = Child("money", hud.transform, typeof(MoneyCounter)).GetComponent<MoneyCounter>();
		Host.Set(money, "animationTime", 0.5f);
		Host.Set(money, "gameCamera", gameCam);
		Host.Set(money, "coin", Prefab("flyingCoin"));
		Host.Set(money, "objectMain", Prefab("flyingStar"));
		Fill(money);
		Fill(Child("distance", hud.transform, typeof(DistanceCounter)).GetComponent<DistanceCounter>());
		position = Child("position", hud.transform, typeof(TextMesh), typeof(PositionCounter)).GetComponent<TextMesh>();
		// Buttons are made in the order Turbo, Wave, Gold, which the indexes below rely on.
		PowerUpButton[] buttons = new[] { PowerUps.Turbo, PowerUps.Wave, PowerUps.Gold }.Select(kind => {
			PowerUpButton b = Child(kind.ToString(), hud.transform, typeof(PowerUpButton)).GetComponent<PowerUpButton>();
			Host.Set(b, "powerup", kind);
			Fill(b);
			return b;
		}).ToArray();
		turbo = buttons[0]; wave = buttons[1]; gold = buttons[2];
		pause = Child("pause", hud.transform, typeof(BoxCollider), typeof(BasicButton), typeof(PauseButton)).GetComponent<BasicButton>();
		Fill(pause);
		gameGUI = Child("gameGUI", hud.transform, typeof(GameGUI)).GetComponent<GameGUI>();
		Host.Set(gameGUI, "objects", new ShowAndHideAnim[0]);
		Host.Set(gameGUI, "firstPlaceName", Child("name", Child("firstPlace", gameGUI.transform).transform, typeof(TextMesh)).GetComponent<TextMesh>());
		Fill(gameGUI);
		// The intro test expects the skip control at y 0 while the intro plays and at this hidden
		// y of -5 afterwards.
		Host.Get<ShowHideAnim>(gameGUI, "skip").hidePosition = Vector3.down * 5;
		Countdown count = Child("countdown", hud.transform, typeof(Countdown)).GetComponent<Countdown>();
		// The countdown gets three child objects, named "1", "2" and "3".
		count.counter = new[] { "1", "2", "3" }.Select(n => Child(n, count.transform)).ToArray();
		Fill(count);

		// The end screen's final place: nothing in the game calls its Setup or EnterCharacter (an animation event).
		gameEnd = Child("gameEnd", hud.transform, typeof(GameEndGUI)).GetComponent<GameEndGUI>();
		// One sprite per place; the finish test picks pos1 or pos2 by the main racer's final
		// position.
		Sprite[] places = Enumerable.Range(0, 4).Select(i => new Sprite(new Texture2D(1, 1))).ToArray();
		gameEnd.pos1 = places[0]; gameEnd.pos2 = places[1]; gameEnd.pos3 = places[2]; gameEnd.pos4 = places[3];
		Fill(gameEnd);
		gameEnd.Setup();
		endScore = Child("endScore", hud.transform, typeof(CharacterEndAnimationScore)).GetComponent<CharacterEndAnimationScore>();
		endScore.character = Child("character", endScore, typeof(Animation)).animation;
		// Each clip lasts 1 s; the finish test expects End_1_In for first place and End_2 for
		// second.
		foreach (string n in new[] { "End_1_In", "End_1_Loop", "End_2", "End_3_In", "End_3_Loop" })
			endScore.character.AddClip(new AnimationClip(n, 1f), n);
	}

	[Fact]
	public void TheIntroLeadsToTheCountdownAndTheStartAndSkipCancelsIt()
	{
		// The same check runs without and then with the skip button pressed.
		foreach (bool skip in new[] { false, true }) {
			Race(intro: true);
			var at = new Dictionary<string, float>();
			GM.presetPlayers += () => at["present"] = Time.time;
			GM.countdown += () => at["countdown"] = Time.time;
			float z = me.transform.position.z, zAtStart = 0;
			GM.startGame += () => { at["start"] = Time.time; zAtStart = me.transform.position.z; };
			Transform skipAnim = Host.Get<ShowHideAnim>(gameGUI, "skip").transform;
			Host.Seconds(0.2f);
			Assert.Equal(0f, skipAnim.localPosition.y, 2);
			if (skip) Click(Host.Get<BasicButton>(gameGUI, "skipButton"));
			Host.Seconds(6f);
			// Skipping drops the presentation event, and the countdown comes at about 0.27 s
			// instead of 1.02 s. The start always follows 4 s after the countdown, and the player
			// has not moved along z by then.
			Assert.Equal(skip ? new[] { "countdown", "start" } : new[] { "present", "countdown", "start" }, at.Keys);
			Assert.Equal(skip ? 0.27f : 1.02f, at["countdown"], 0.05f);
			Assert.Equal(4f, at["start"] - at["countdown"], 0.1f);
			Assert.Equal(-5f, skipAnim.localPosition.y, 2);
			Assert.True(Object.FindObjectOfType<CameraGameplay>().enabled);
			Assert.Equal(z, zAtStart, 1);
		}

		// An escape intro skipped with no countdown stops the escape camera and starts after three seconds.
		introType = IntroAnimation.Type.Escape;
		Race(intro: true);
		// Assigning null removes every handler on the static countdown delegate, including those
		// added in the earlier passes.
		GM.countdown = null;
		bool started = false;
		GM.startGame += () => started = true;
		Host.Seconds(0.2f);
		Click(Host.Get<BasicButton>(gameGUI, "skipButton"));
		Assert.False(LeanTween.isTweening(GM.cameraEscape.gameObject));
		Host.Seconds(3.5f);
		Assert.True(started);
	}

	[Fact]
	public void ThePlayerRunsJumpsGrindsBouncesAndFallsBackToTheNearestRespawnPoint()
	{
		Race();
		var ev = new List<string>();
		me.playerJump.jump += air => ev.Add(air ? "double" : "jump");
		me.grindRails.StateChange += st => { if (st != GrindRails.State.Normal) ev.Add(st.ToString()); };
		me.springActive += () => ev.Add("spring " + me.rigidbody.velocity.y);
		Transform cam = Object.FindObjectOfType<CameraOffset>().transform;
		float pulled = 0;
		me.loopImpulse += on => { ev.Add("impulse " + on); if (!on) pulled = cam.localPosition.z; };
		me.playerFall.fallen += () => ev.Add("fallen");
		Host.Seconds(1);
		// After one second the player is past z 5 and going faster than 10.
		Assert.True(me.transform.position.z > 5 && me.rigidbody.velocity.z > 10);
		Host.Press(KeyCode.Space);
		Host.Seconds(0.3f);
		Host.Tap(new Vector2(100, 100));
		Host.Seconds(0.3f);
		Host.Press(KeyCode.Space);
		// The tap in the air gives the second jump; the third input adds no event.
		Assert.Equal(new[] { "jump", "double" }, ev);
		Until(() => me.transform.position.z > 58);
		Host.Press(KeyCode.Space);
		Until(() => Time.timeScale == 0);
		// From z 58 a jump lands on the rail at z 75 and starts the grind. The spring at z 98
		// gives an upward speed of 6, and the impulse at z 112 turns on and off. The pit past z
		// 125 ends in a fall, and time stops when that happens.
		Assert.Equal(new[] { "jump", "double", "jump", "Entering", "Grinding", "spring 6", "impulse True", "impulse False", "fallen" }, ev);
		// The player is put at the respawn point (0, 1, 122) at a height of 1.25.
		Assert.Equal(new Vector3(0, 1.25f, 122), me.transform.position);
		Assert.True(pulled > 1 && cam.localPosition.z < pulled, pulled + " " + cam.localPosition.z);
		// The HUD shows the distance in thousands, formatted with "N".
		Assert.Equal((DistanceCounter.distance / 1000).ToString("N"), Host.Get<TextMesh>(Object.FindObjectOfType<DistanceCounter>(), "number").text);
		Host.Step();
		// After the fall the main player is shown second.
		Assert.Equal("02", position.text);
	}

	[Fact]
	public void CoinsOnTheSegmentsRaiseTheMoneyAndTheStarRaisesTheStars()
	{
		Race();
		// UserInfo.Coins holds the stars here, and the money counter's text shows that number.
		int stars = UserInfo.Coins;
		TextMesh starText = Host.Get<TextMesh>(money, "moneyText");
		Assert.Equal(stars.ToString(), starText.text);
		ItenSegment[] segments = Object.FindObjectsOfType<ItenSegment>();
		Assert.Equal(new[] { 64, 64, 64 }, segments.Select(s => s.transform.childCount));
		Until(() => me.transform.position.z > 62);
		Assert.Equal(192, me.properties.money);
		Assert.Equal(0, segments.Sum(s => s.transform.childCount));
		// By z 62 all 192 coins are collected and the segments are empty. The rival, in its lane
		// at x 3, outside the segments, gets none.
		Assert.Equal(0, ai.properties.money);
		Until(() => me.transform.position.z > 67);
		Assert.Equal(stars + 1, UserInfo.Coins);
		Assert.Equal(192, me.properties.money);
		Assert.Null(GameObject.Find("star"));
		Host.Seconds(0.6f);
		// The text catches up after the counter's 0.5 s animation.
		Assert.Equal((stars + 1).ToString(), starText.text);
	}

	[Fact]
	public void TurboSpendsTheChargeHundredCoinsRefillItAndGoldAndWaveActOnThePlayers()
	{
		Race();
		Host.Seconds(0.6f);
		BasicButton tb = Host.Get<BasicButton>(turbo, "button");
		Material charge = tb.renderer.material;
		Assert.False(tb.block);
		// A _Level of 1 is a full charge. Spending it drops the level to 0 and blocks the button.
		Assert.Equal(1f, charge.GetFloat("_Level"));
		Click(tb);
		Assert.True(me.inTurbo);
		Assert.True(tb.block);
		Assert.Equal(0f, charge.GetFloat("_Level"));
		Host.Step();
		Assert.Equal(20f, me.rigidbody.velocity.z);
		Assert.False(me.rigidbody.useGravity || me.playerJump.enabled);
		Host.Seconds(0.5f);
		Assert.False(me.inTurbo);
		Until(() => me.properties.money >= 50);
		// The charge is money / 100, so 50 coins shows 0.5. The button unblocks at 100 coins, and
		// the player may pick up a few more in the same step, hence 100 to 103.
		Assert.Equal(me.properties.money / 100f, charge.GetFloat("_Level"), 3);
		Assert.True(tb.block);
		Until(() => !tb.block);
		Assert.InRange(me.properties.money, 100, 103);

		Click(Host.Get<BasicButton>(gold, "button"));
		Assert.True(me.properties.inSpecial);
		Assert.True(Host.Get<BasicButton>(gold, "button").block);
		Host.Seconds(3.1f);
		// Gold lasts specialTime, 3 s.
		Assert.False(me.properties.inSpecial);

		bool aiFell = false, meFell = false;
		ai.playerFall.fallen += () => aiFell = true;
		me.playerFall.fallen += () => meFell = true;
		Click(Host.Get<BasicButton>(wave, "button"));
		Host.Seconds(1f);
		Assert.True(aiFell);
		Assert.False(meFell);
	}

	[Fact]
	public void TheRivalLooksAndIsNamedAtRandomJumpsByItselfAndUsesTurbo()
	{
		Race();
		GameCustomObvanor look = ai.GetComponent<GameCustomObvanor>();
		Transform head = Host.Get<Transform>(look, "head"), feets = Host.Get<Transform>(look, "feets");
		// The head, eyes and name are checked against the ListHeads and ListEyes resources and the
		// localization table, not against fixed values.
		Assert.Contains(head.GetChild(0).name.Replace("(Clone)", ""), Resources.Load<TextAsset>("ListHeads").text);
		Assert.Equal(look.charColor, Host.Get<Renderer>(look, "obvanorBachimo").materials[0].color);
		Assert.Contains(Host.Get<Transform>(look, "face").renderer.materials[1].mainTexture.name, Resources.Load<TextAsset>("ListEyes").text);
		Assert.False(feets.GetChild(0).renderer.enabled);
		Assert.Equal(2, feets.childCount);
		Assert.NotNull(LocalizationManager.GetText(ai.GetComponentInChildren<TextMesh>().text));

		float jumpedAt = 0;
		ai.playerJump.jump += air => jumpedAt = ai.transform.position.z;
		Until(() => ai.transform.position.z > 40);
		// The jump comes before the block at z 30, so the rival is not damaged.
		Assert.InRange(jumpedAt, 20f, 29f);
		Assert.False(ai.inDamage);

		PlayerAI brain = ai.GetComponent<PlayerAI>();
		// UpdatePowerUps is on a repeating Invoke; here it is called directly, up to 300 times,
		// until turbo starts.
		Assert.True(brain.IsInvoking("UpdatePowerUps"));
		for (int i = 0; i < 300 && !ai.inTurbo; i++)
			Host.Send(brain, "UpdatePowerUps");
		Assert.True(ai.inTurbo);

		// Overturned on the ground, it is put back upright.
		bool back = false;
		ai.playerFall.repositioned += () => back = true;
		Until(() => !ai.inTurbo && ai.wheelsGrounded.state == WheelsGrounded.State.OnGround);
		// The rival is flipped upside down once it is grounded and out of turbo; within 2 s it
		// must be repositioned upright.
		ai.rigidbody.rotation = ai.transform.rotation = Quaternion.Euler(0, 0, 180);
		Until(() => back, 2);
		Assert.Equal(1f, ai.transform.up.y, 3);
	}

	[Fact]
	public void PauseStopsThePlayResumesAfterItsCountdownRetryReloadsAndCancelGoesToGameMode()
	{
		Race();
		Host.Seconds(1);
		PauseMenu menu = Host.Get<PauseMenu>(gm, "pauseMenu");
		Click(pause);
		Host.Seconds(0.3f);
		Assert.True(menu.gameObject.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		float z = me.transform.position.z;
		Host.Seconds(1);
		// With the time scale at 0, the player's z stays the same for the whole second.
		Assert.Equal(z, me.transform.position.z);
		bool unpaused = false;
		GM.unpause += () => unpaused = true;
		Click(Host.Get<BasicButton>(menu, "play"));
		Host.Seconds(1.6f);
		// The resume countdown reads "2" at 1.6 s, and play returns within 3 s more.
		Assert.Equal("2", Host.Get<TextMesh>(menu, "countdown").text);
		Until(() => unpaused, 3);
		Assert.False(menu.gameObject.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Host.Seconds(0.2f);
		Assert.True(me.transform.position.z > z + 2);

		GM old = gm;
		Click(pause);
		Host.Seconds(0.3f);
		Click(Host.Get<BasicButton>(Host.Get<PauseMenu>(gm, "pauseMenu"), "retry"));
		// Retry reloads the level, which is seen as a new GM instance.
		Until(() => GM.instance != null && GM.instance != old, 1);
		Assert.Equal("Level_ben10", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);

		Click(pause);
		Host.Seconds(0.3f);
		Click(Host.Get<BasicButton>(Host.Get<PauseMenu>(gm, "pauseMenu"), "cancel"));
		Until(() => Application.loadedLevelName == "GameMode", 1);
		// Cancel loads GameMode and sets StarsIn to TV.
		Assert.Equal(IM.StartPoint.TV, IM.StarsIn);
	}

	[Fact]
	public void AFallCountsDownAndPayingStarsContinuesTheRace()
	{
		Race();
		DeathMenu death = Host.Get<DeathMenu>(gm, "deathMenu");
		// Without input the player runs into the pit, and the death menu opens with time stopped.
		Until(() => death.gameObject.activeSelf);
		TextMesh count = Host.Get<TextMesh>(death, "countdown");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("4", Host.Get<TextMesh>(death, "price").text);
		Assert.Equal("5", count.text);
		Host.Seconds(1.1f);
		Assert.Equal("4", count.text);
		int stars = UserInfo.Coins;
		Click(Host.Get<BasicButton>(death, "button"));
		// The continue price of 4 is taken from the stars.
		Assert.Equal(stars - 4, UserInfo.Coins);
		Assert.False(death.gameObject.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Host.Seconds(0.5f);
		Assert.Equal(122f, me.transform.position.z);
		Host.Tap(new Vector2(100, 100));
		// The player is back at the respawn point at z 122; there, on the ground, a tap starts
		// turbo, which carries the player over the pit past z 145 with no second death.
		Assert.True(me.inTurbo);
		Until(() => me.transform.position.z > 145, 4);
		Assert.False(death.gameObject.activeSelf);
	}

	[Fact]
	public void WithTooFewStarsTheStoreOpensItsPacksGoThroughTheGateUnpaidAndTheCountdownEndsTheRace()
	{
		// Two stars are fewer than the price of 4, so the death menu's button opens the store
		// instead.
		Race(before: () => UserInfo.Coins = 2);
		string billing = null;
		GoogleIABManager.purchaseFailedEvent += e => billing = e;
		DeathMenu death = Host.Get<DeathMenu>(gm, "deathMenu");
		InGameStoreManager store = Host.Get<InGameStoreManager>(gm, "store");
		GUIEnd end = Host.Get<GUIEnd>(gm, "guiEnd");
		Until(() => death.gameObject.activeSelf);
		Click(Host.Get<BasicButton>(death, "button"));
		Assert.True(store.gameObject.activeSelf);
		Host.Seconds(6);
		// The end screen stays hidden for these 6 s while the store is open.
		Assert.False(end.gameObject.activeSelf);

		UIParentalControl gate = Host.Get<UIParentalControl>(gm, "parental");
		Click(Host.Get<BasicButton>(store, "buttonStars1"));
		Assert.True(gate.gameObject.activeSelf);
		// The gate's question is two numbers joined by 'x'; their product is the correct answer.
		string[] q = Host.Get<UILabel>(gate, "mathOperation").text.Split('x');
		Host.Get<UILabel>(gate, "userResult").text = (int.Parse(q[0]) * int.Parse(q[1])).ToString();
		gate.OnClickAccept();
		Host.Seconds(0.5f);
		Assert.False(gate.gameObject.activeSelf);
		// A correct answer closes the gate and leads to a failed-purchase event.
		Assert.NotNull(billing);
		Click(Host.Get<BasicButton>(store, "buttonStars1"));
		Host.Get<UILabel>(gate, "userResult").text = "0";
		gate.OnClickAccept();
		Host.Seconds(0.6f);
		// A wrong answer shows the incorrect mark at full scale, and the gate closes 2.5 s later.
		Assert.Equal(Vector3.one, Host.Get<GameObject>(gate, "incorrect").transform.localScale);
		Host.Seconds(2.5f);
		Assert.False(gate.gameObject.activeSelf);
		Click(Host.Get<BasicButton>(store, "buttonClose"));
		Host.Seconds(0.5f);
		Assert.False(store.gameObject.activeSelf);
		Assert.True(death.gameObject.activeSelf);
		Until(() => end.gameObject.activeSelf, 6);
		Assert.Equal(1f, Time.timeScale);
		// Once the store closes, the death countdown ends the race. The coins are 3: the starting
		// 2 plus the star at z 66.
		Assert.Equal(3, UserInfo.Coins);
		billing = null;
		ParentalControl pc = Host.Get<ParentalControl>(end, "parentalControl");
		// Doubling also passes through a multiplication gate; the purchase it starts reports the
		// DoubleMoney id.
		Click(Host.Get<BasicButton>(end, "doubleButton"));
		string[] d = pc.mathOperation.text.Split('x');
		pc.userResult.text = (int.Parse(d[0]) * int.Parse(d[1])).ToString();
		Click(pc.myButton);
		Until(() => billing != null, 1);
		Assert.Contains(PopupPurchase.DoubleMoney, billing);
	}

	[Fact]
	public void TheTutorialShowsATipOnceWhenAnObstacleIsAheadAndRemembersIt()
	{
		Race(tipsSeen: false);
		TutorialGameplay tut = Host.Get<TutorialGameplay>(gm, "tutorialGameplay");
		Until(() => tut.gameObject.activeSelf);
		// The tip appears as the player nears the pit, between z 115 and 125, and play slows to
		// 0.001.
		Assert.InRange(me.transform.position.z, 115f, 125f);
		Assert.True(Host.Get<GameObject>(tut, "o01").activeSelf);
		Assert.False(Host.Get<GameObject>(tut, "o02").activeSelf);
		Assert.Equal(0.001f, Time.timeScale);
		Click(Host.Get<ButtonAnimation>(tut, "button").GetComponent<BasicButton>());
		Host.Seconds(0.6f);
		Assert.False(tut.gameObject.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		// Only the first tip's key is set, and the same tip does not open again.
		Assert.Equal(new[] { 1, 0, 0 }, new[] { "TG00", "TG01", "TG02" }.Select(k => PlayerPrefs.GetInt(k, 0)));
		Host.Seconds(0.3f);
		Assert.False(tut.gameObject.activeSelf);
	}

	[Fact]
	public void TheFinishLineShowsTheResultsSavesTheRecordPostsTheScoreAndDoublesTheStars()
	{
		using GameServer server = GameServer.Start();
		// The game talks to a local GameServer; the trailing slash is trimmed from its address.
		Web.baseURL = server.BaseUrl.TrimEnd('/');
		server.Users["ann"] = new GameServer.User { deviceId = "ann", name = "Ann" };
		GameServer.Tourney t = server.Tourneys.Values.First(x => x.level == "Level_ben10");
		Race(before: () => {
			// The pref is set before UserInfo's type initializer runs again, after Race has
			// cleared doubleCoin.
			CryptoPlayerPrefs.SetInt("DoubleCoin", 1);
			unsafe { ((delegate*<void>)typeof(UserInfo).TypeInitializer.MethodHandle.GetFunctionPointer())(); } // a new start
			UserInfo.newInfo = new NewInfo("{\"user\":{\"deviceId\":\"ann\",\"name\":\"Ann\"}}") { Track = t.code };
		});
		GUIEnd end = Host.Get<GUIEnd>(gm, "guiEnd");
		float dist = 0;
		GM.finishGame += () => dist = DistanceCounter.distanceMax;
		// One jump past z 122.5, once the loop impulse has ended, clears the pit; the finish at z
		// 150 gives a distance between 148 and 151.
		Until(() => me.transform.position.z > 122.5f && !me.inLoopImpulse);
		Host.Press(KeyCode.Space);
		Until(() => end.gameObject.activeSelf);
		Assert.InRange(dist, 148f, 151f);
		// With DoubleCoin set, the end screen's double button stays hidden.
		Assert.False(Host.Get<BasicButton>(end, "doubleButton").gameObject.activeSelf);
		Host.Seconds(6f);
		Assert.Equal("00201", Host.Get<TextMesh>(end, "money").text);
		Assert.Equal((dist / 1000f).ToString("N"), Host.Get<TextMesh>(end, "distance").text);
		// The distance is saved under the level name plus "D" and marked as a new record.
		Assert.Equal(dist, PlayerPrefs.GetFloat("Level_ben10D"));
		Assert.True(Host.Get<GameObject>(end, "newRecord").activeSelf);
		// The posted score and the race money reach the server's tourney and user records.
		Assert.True(Host.StepUntil(() => t.scores.ContainsKey("ann")));
		Assert.Equal(dist, t.scores["ann"], 2);
		Assert.Equal(me.properties.money, server.Users["ann"].secondaryMoney);

		Assert.True(gameEnd.gameObject.activeSelf);
		Assert.Equal(me.properties.money.ToString(), gameEnd.money.text);
		int place = me.properties.finalPosition;
		// A final position of 0 or 1 picks pos1 or pos2, and the matching clip, End_1_In or End_2.
		Assert.Same(new[] { gameEnd.pos1, gameEnd.pos2 }[place], gameEnd.position.sprite);
		Host.Send(endScore, "EnterCharacter");
		Host.Seconds(0.6f);
		Assert.True(endScore.character.IsPlaying(new[] { "End_1_In", "End_2" }[place]));

		Click(Host.Get<BasicButton>(end, "cancel"));
		Assert.Equal(202, UserInfo.Coins);
		Until(() => Application.loadedLevelName == "GameMode", 2);
		Assert.Equal(IM.StartPoint.TV, IM.StarsIn);
	}
}
