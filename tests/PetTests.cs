// The virtual pet's scenes: the pet room (tilts, shakes and keys), the avatar maker and the pet menu.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityHost;
using Xunit;

public class PetTests
{
	// The pet room as its scene file holds it: the pet with its clips, faces and body materials, the
	// counter, the paths between the four spots and a physics cube.
	static AnimManager PetRoom()
	{
		AnimManager am = null;
		Host.Scene("Pet", () => {
			Scene.Camera();
			am = new GameObject("pet").AddComponent<AnimManager>();
			Scene.Fill(am);
			am.animSpeed = 1f;
			GameObject ob = am.obvanor.gameObject;
			Animation an = ob.AddComponent<Animation>();
			// Each clip is registered under its own name, so IsPlaying can be checked by that
			// name.
			foreach (string c in "AndarCenario BatePe CaiDireita CaiEsquerda CaindoFundoDois CaindoTelaDois CairBuracoEsq CairLevantarDir CairLevantarEsq CairTeto ChamaAten CorreDir CorreEsq Cosquinha CutucoBarriga CutucoOlhoDir CutucoOlhoEsq DancaTres DancaUm DarSusto Espirro Flor GiraVolta Girar GirarEsq OlhaLados Parado PulinhosDir PulinhosEsq Pulo PuloSair RasteiraDir RasteiraEsq SairEsq Standard Suco TocaTela Triste".Split(' '))
				an.AddClip(new AnimationClip(c, 4f), c);
			// Two materials. The face is read from material 0's main texture.
			ob.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material((Shader)null), new Material((Shader)null) };
			am.obvanorRender = ob.renderer;
			am.tm.obvanor = ob;
			// Every Texture2D field of TextureManager gets a 1x1 texture named after the field, so
			// the face check reads back a field name such as "Caindo".
			foreach (FieldInfo f in typeof(TextureManager).GetFields())
				if (f.FieldType == typeof(Texture2D)) f.SetValue(am.tm, new Texture2D(1, 1) { name = f.Name });
			am.Juice.AddComponent<MeshRenderer>();
			am.ParticleChuva.AddComponent<ParticleEmitter>();
			// Four fill sprites. The first is later compared by reference with the XP meter.
			Host.Set(am.animCounter, "fillSprites", Array.ConvertAll(new int[4], i => new Sprite(new Texture2D(1, 1))));
			ShakeManager sm = am.gameObject.AddComponent<ShakeManager>();
			sm.AnimationManager = am;
			sm.model = am.obvanor;
			string[] spots = { "Default", "Esquerda", "Direita", "Cima" };
			Vector3[] at = { am.orPosDefault, am.orPosEsquerda, am.orPosDireita, am.orPosCima };
			// Builds 16 paths, one for each ordered pair of spots, same-spot pairs included. Each
			// is named "From->To" with one node at the destination, so the pet's final position
			// equals that spot.
			for (int a = 0; a < 4; a++)
				for (int b = 0; b < 4; b++)
				{
					iTweenPath p = new GameObject("path").AddComponent<iTweenPath>();
					p.pathName = spots[a] + "->" + spots[b];
					p.nodes.Add(at[b]);
				}
			// Gravity is off, so the cube's velocity shows only what the room applies to it.
			new GameObject("cube", typeof(Rigidbody), typeof(CuboFisico)).rigidbody.useGravity = false;
		});
		Host.Load("Pet");
		return am;
	}

	[Fact]
	public void ThePetMovesBetweenItsSpotsPlaysItsAnimationsShowsItsFacesAndCountsThem()
	{
		Scene.Fresh();
		// These static flags record the spot the pet is at and outlive a scene, so they are reset
		// to the default spot first.
		ShakeManager.noDefault = true;
		ShakeManager.naEsquerda = ShakeManager.naDireita = ShakeManager.noTeto = false;
		AnimManager am = PetRoom();
		Transform pet = am.obvanor;
		Rigidbody cube = GameObject.Find("cube").rigidbody;
		Func<string> face = () => pet.renderer.materials[0].mainTexture.name;
		Assert.True(pet.animation.IsPlaying("Standard"));

		// Tilting right for 15 steps starts the right-hand fall: status CairLevantar, clip
		// CairLevantarDir and the "Caindo" face.
		Host.Acceleration = new Vector3(1f, 0f, 0f);
		Host.Step(15);
		Assert.Equal("CairLevantar", AnimManager.status);
		Assert.True(pet.animation.IsPlaying("CairLevantarDir"));
		Assert.Equal("Caindo", face());
		// Back flat, within a second the face turns "Levantando" and the pet rests at the right
		// spot.
		Host.Acceleration = new Vector3(0f, 0f, -1f);
		Host.Seconds(1f);
		Assert.Equal("Levantando", face());
		Assert.Equal(am.orPosDireita, pet.position);
		// With the pet on the right, the cube gains about 25 along x and nothing along y in one
		// second.
		cube.velocity = Vector3.zero;
		Host.Seconds(1f);
		Assert.True(cube.velocity.x > 24.5f && cube.velocity.x < 25.5f && cube.velocity.y == 0f);

		Host.Press(KeyCode.T);
		Host.Seconds(1f);
		Assert.Equal(am.orPosEsquerda, pet.position);
		// E starts the inverted fall. A second later the pet is on the ceiling, with noTeto set
		// and naEsquerda cleared.
		Host.Press(KeyCode.E);
		Assert.Equal("CairLevantarInvertido", AnimManager.status);
		Host.Seconds(1f);
		Assert.True(ShakeManager.noTeto && !ShakeManager.naEsquerda);
		Assert.Equal(am.orPosCima, pet.position);
		// On the ceiling the cube's y velocity turns positive.
		cube.velocity = Vector3.zero;
		Host.Step(5);
		Assert.True(cube.velocity.y > 0f);
		Host.Press(KeyCode.Y);
		Host.Seconds(1f);
		Assert.True(ShakeManager.noDefault && !ShakeManager.noTeto);
		Assert.Equal(am.orPosDefault, pet.position);
		// The counter has reached 2 out of 24.
		Assert.Equal("2 / 24", am.animCounter.texto.text);

		// Each key sets a face. Four key actions take the counter from 2 to 6, and the XP meter
		// shows the first fill sprite.
		Host.Press(KeyCode.F);
		Assert.Equal("TocaTela", AnimManager.status);
		Host.Seconds(2f);
		Assert.Equal("Ocioso", face());
		Host.Press(KeyCode.D);
		Assert.Equal("assustando", face());
		Host.Press(KeyCode.S);
		Assert.Equal("Triste", face());
		Host.Press(KeyCode.A);
		Assert.Equal("Feliz", face());
		Assert.True(pet.animation.IsPlaying("Girar"));
		Assert.Equal("6 / 24", am.animCounter.texto.text);
		Assert.Same(Host.Get<Sprite[]>(am.animCounter, "fillSprites")[0], am.animCounter.xpMeter.sprite);
		// Within 4.5s status, clip and face all return to "Standard".
		Host.Seconds(4.5f);
		Assert.Equal("Standard", AnimManager.status);
		Assert.True(pet.animation.IsPlaying("Standard"));
		Assert.Equal("Standard", face());

		// A strong push along z starts CairFrente with clip CaindoTelaDois. Ten flat steps lead on
		// to CairTraz, and the count rises to 8.
		Host.Acceleration = new Vector3(0f, 0f, 3f);
		Host.Step(2);
		Assert.Equal("CairFrente", AnimManager.status);
		Assert.True(pet.animation.IsPlaying("CaindoTelaDois"));
		Host.Acceleration = new Vector3(0f, 0f, -1f);
		Host.Step(10);
		Assert.Equal("CairTraz", AnimManager.status);
		Assert.Equal("8 / 24", am.animCounter.texto.text);
		// A room built under Arabic shows the two numbers in reverse order. English is restored
		// before the assert, so a failure can't leave Arabic set.
		LocalizationManager.NewLanguage(SystemLanguage.Arabic);
		string arabic = PetRoom().animCounter.texto.text;
		LocalizationManager.NewLanguage(SystemLanguage.English);
		Assert.Equal("24 / 8", arabic);

		// A fresh room keeps the count of 8, and pressing A again leaves it there: an action
		// already counted is not counted twice.
		am = PetRoom();
		Assert.Equal("8 / 24", am.animCounter.texto.text);
		Host.Press(KeyCode.A);
		Assert.Equal("8 / 24", am.animCounter.texto.text);
	}

	// The avatar maker: the sliders under their shaker (the body with its counter, the colour window), the
	// hat slider and its button, the pet, the tutorial, the share button and window (with its save button),
	// the background, the rumbling shake button and the build manager's switch. Hat 1's prefab carries its
	// lock. The maker reads the touch screen itself (MakeManager): the camera's MouseUpdate only sets the layer.
	static Transform AvatarMaker()
	{
		Transform m = null;
		Host.Scene("Maker", () => {
			Scene.Camera();
			GameObject.Find("mouse").GetComponent<MouseUpdate>().enabled = false;
			m = new GameObject("maker", typeof(MakeManager)).transform;
			GameObject sliders = new GameObject("Sliders", typeof(SwipeShake));
			sliders.transform.parent = m;
			// Makes a SwipeVertical under a parent, with a "Colors" holder of three renderer
			// items. A 16x2 box collider at height y is its touch area, given to the SwipeControl
			// on the slider's object.
			Func<string, Transform, float, SwipeVertical> slider = (name, under, y) => {
				SwipeVertical sv = new GameObject(name).AddComponent<SwipeVertical>();
				sv.transform.parent = under;
				sv.fatherObj = new GameObject("Colors").transform;
				sv.fatherObj.parent = sv.transform;
				for (int i = 0; i < 3; i++)
					new GameObject("item" + i, typeof(MeshRenderer)).transform.parent = sv.fatherObj;
				GameObject area = new GameObject("area", typeof(BoxCollider));
				area.transform.position = new Vector3(0f, y, 0f);
				area.transform.localScale = new Vector3(16f, 2f, 1f);
				sv.GetComponent<SwipeControl>().mouseColl = area.collider;
				return sv;
			};
			// The body slider's area is at y 3. A right-to-left drag across it later moves it on
			// by one.
			SwipeVertical body = slider("SliderBody", sliders.transform, 3f);
			body.xDist = 8f;
			SwipeCounter sc = body.gameObject.AddComponent<SwipeCounter>();
			sc.trueFalse = new GameObject("mark", typeof(MeshRenderer));
			sc.trueTexture = new Texture2D(1, 1);
			sc.falseTexture = new Texture2D(1, 1);
			SwipeVertical color = slider("color", sliders.transform, -3f);
			// Item colours are (0,1,0.5), (0.5,0.5,0.5) and (1,0,0.5) for i = 0, 1, 2. The pet's
			// colour is compared with these.
			for (int i = 0; i < 3; i++)
				color.fatherObj.GetChild(i).renderer.material.color = new Color(i / 2f, 1f - i / 2f, 0.5f);
			new GameObject("ButtonColor", typeof(BoxCollider)).transform.parent = color.transform;
			color.gameObject.AddComponent<ColorWindow>();
			slider("SliderHat", m, -5f);
			new GameObject("ButtonHat", typeof(BoxCollider)).transform.position = new Vector3(-6f, 0f, 0f);
			// The hat prefab comes from Resources and is shared by every maker built in the tests,
			// so its lock is added only once. The lock starts hidden.
			GameObject hat = Resources.Load<GameObject>("Hats/1");
			if (hat.GetComponent<ItemHat>() == null)
			{
				GameObject lk = new GameObject("lock");
				lk.transform.parent = hat.transform;
				lk.SetActive(false);
				hat.AddComponent<ItemHat>().lockedItem = lk;
			}
			Character ch = new GameObject("pet", typeof(MeshRenderer)).AddComponent<Character>();
			ch.transform.parent = m;
			ch.colorSwipe = color;
			ch.pic = new GameObject("pic", typeof(MeshRenderer));
			TutorialBuilder tut = new GameObject("tutorial").AddComponent<TutorialBuilder>();
			tut.transform.parent = m;
			Scene.Fill(tut);
			// exit and noMore sit on opposite sides, so a tap hits only one of them.
			tut.exit.transform.position = new Vector3(-3f, 1f, 0f);
			tut.noMore.transform.position = new Vector3(3f, 1f, 0f);
			for (int i = 0; i < 3; i++)
			{
				tut.texts.Add(new GameObject("text"));
				tut.ballons.Add(new GameObject("ballon"));
			}
			GameObject share = new GameObject("share", typeof(ShareWindow));
			share.transform.parent = m;
			// The share window waits at y -10. Opening it moves it to 0, and closing it moves it
			// back.
			share.transform.position = new Vector3(0f, -10f, 0f);
			new GameObject("ButtonShare", typeof(BoxCollider), typeof(ButtonShare)).transform.position = new Vector3(-3f, -1f, 0f);
			Transform save = new GameObject("ButtonSaveLibrary", typeof(BoxCollider), typeof(ButtonSaveLibrary)).transform;
			save.parent = share.transform;
			save.localPosition = new Vector3(3f, -1f, 0f);
			PicBackGround bg = new GameObject("back", typeof(MeshRenderer), typeof(BoxCollider)).AddComponent<PicBackGround>();
			bg.transform.parent = m;
			bg.transform.position = new Vector3(0f, -1.5f, 5f);
			// Two backgrounds. The stored indexBack picks one of them.
			bg.backPath = new[] { "Scenarios/PckBasicRoom/PckBasicRoom-1", "Scenarios/PckBasicRoom/PckBasicRoom-2" };
			Transform shake = new GameObject("ButtonShake", typeof(BoxCollider), typeof(RumbleAtWaiting)).transform;
			shake.parent = m;
			shake.position = Vector3.up;
			AvatarBuildManager ab = new GameObject("build", typeof(BoxCollider)).AddComponent<AvatarBuildManager>();
			ab.transform.parent = m;
			ab.transform.position = new Vector3(6f, 0f, 0f);
			ab.objects = new GameObject("objects");
			// Three objects with only the first active. Taps on the build manager cycle through
			// them.
			for (int i = 0; i < 3; i++)
			{
				GameObject o = new GameObject("object" + i);
				o.transform.parent = ab.objects.transform;
				o.SetActive(i == 0);
			}
		});
		Host.Load("Maker");
		return m;
	}

	[Fact]
	public void TheAvatarMakerSwipesShakesColoursLocksTheHatAndRemembersItsChoices()
	{
		Scene.Fresh();
		// indexBack 1 selects the second background. A fixed random seed makes the shake's picks
		// repeatable.
		PlayerPrefs.SetInt("indexBack", 1);
		UnityEngine.Random.seed = 3;
		Transform m = AvatarMaker();
		SwipeVertical body = m.Find("Sliders/SliderBody").GetComponent<SwipeVertical>(), color = m.Find("Sliders/color").GetComponent<SwipeVertical>();
		SwipeVertical hat = m.Find("SliderHat").GetComponent<SwipeVertical>();
		Character ch = m.GetComponentInChildren<Character>();
		Func<int, Color> colour = i => color.fatherObj.GetChild(i).renderer.material.color;
		Assert.Equal("PckBasicRoom-2", m.Find("back").renderer.material.mainTexture.name);
		// The colour is compared as text, so tiny float differences don't break the match.
		Host.Seconds(1f);
		Assert.Equal(colour(0).ToString(), ch.renderer.material.color.ToString());
		TutorialBuilder tut = m.GetComponentInChildren<TutorialBuilder>();
		// After leaving the tutorial, tapping the background destroys the tutorial and wraps the
		// background from the second back to the first.
		Host.TapOn(tut.exit);
		Host.TapOn(m.Find("back"));
		Host.Seconds(1f);
		Assert.True(tut == null);
		Assert.Equal("PckBasicRoom-1", m.Find("back").renderer.material.mainTexture.name);

		Assert.False(PopupPurchase.show);
		// Hat 1 is locked, so tapping the hat button opens the purchase popup and shows the lock.
		// A second tap closes the popup.
		Host.TapOn(GameObject.Find("ButtonHat").transform);
		Assert.True(PopupPurchase.show);
		Assert.True(Host.Get<GameObject>(hat, "hat").transform.Find("lock").gameObject.activeSelf);
		Host.TapOn(GameObject.Find("ButtonHat").transform);
		Assert.False(PopupPurchase.show);

		body.gameObject.SetActive(true);
		Host.Step();
		Assert.Equal(0, body.Current);
		SwipeCounter sc = body.GetComponent<SwipeCounter>();
		Func<int, Texture> mark = i => Host.Get<List<GameObject>>(sc, "trueFalses")[i].renderer.material.mainTexture;
		Assert.Same(sc.trueTexture, mark(0));
		// A drag from x 6 to -6 at the body's height moves only the body, to 1. Item 1 shows, item
		// 0 hides, and the true mark moves to slot 1.
		Host.Drag(Host.ScreenPoint(new Vector3(6f, 3f, 0f)), Host.ScreenPoint(new Vector3(-6f, 3f, 0f)));
		Host.Step();
		Assert.Equal(1, body.Current);
		Assert.Equal(0, color.Current);
		Assert.True(body.fatherObj.GetChild(1).gameObject.activeSelf && !body.fatherObj.GetChild(0).gameObject.activeSelf);
		Assert.Same(sc.falseTexture, mark(0));
		Assert.Same(sc.trueTexture, mark(1));

		var seen = new HashSet<string>();
		// While the device is shaken, both sliders keep changing, and ten steps must show more
		// than three body and colour combinations.
		Host.Acceleration = new Vector3(0f, 0f, 3f);
		for (int i = 0; i < 10; i++)
		{
			Host.Step();
			seen.Add(body.Current + " " + color.Current);
		}
		Host.Acceleration = new Vector3(0f, 0f, -1f);
		Assert.True(seen.Count > 3);
		Host.Seconds(1f);
		Assert.Equal(colour(1).ToString(), ch.renderer.material.color.ToString());
		// A drag at the colour slider's height moves it on to colour 2.
		Host.Drag(Host.ScreenPoint(new Vector3(6f, -3f, 0f)), Host.ScreenPoint(new Vector3(-6f, -3f, 0f)));
		Host.Seconds(1f);
		Assert.Equal(colour(2).ToString(), ch.renderer.material.color.ToString());
		int b = body.Current, c = color.Current;
		Color cc = colour(c);

		// A rebuilt maker restores body, colour and background. The colour's green is stored as
		// "g". The tutorial returns because only exit was used.
		m = AvatarMaker();
		body = m.Find("Sliders/SliderBody").GetComponent<SwipeVertical>();
		body.gameObject.SetActive(true);
		Host.Seconds(1f);
		Assert.Equal(b, body.Current);
		Assert.Equal(c, m.Find("Sliders/color").GetComponent<SwipeVertical>().Current);
		Assert.Equal(cc.g, CryptoPlayerPrefs.GetFloat("g"));
		Assert.Equal(cc.ToString(), m.GetComponentInChildren<Character>().renderer.material.color.ToString());
		Assert.NotNull(m.GetComponentInChildren<TutorialBuilder>());
		Assert.Equal("PckBasicRoom-1", m.Find("back").renderer.material.mainTexture.name);
		body.Current = 0;
		Assert.Equal(0, body.Current);
	}

	[Fact]
	public void TheAvatarMakersTutorialStepsAndHidesForGoodAndItsSwitchRumbleShareWindowAndPictureWork()
	{
		Scene.Fresh();
		Transform m = AvatarMaker();
		TutorialBuilder tut = m.GetComponentInChildren<TutorialBuilder>();
		AvatarBuildManager ab = m.GetComponentInChildren<AvatarBuildManager>();
		// Each tap makes the next object the only active one, wrapping round: tap 3 shows object 0
		// and tap 4 shows object 1, matching i % 3.
		for (int i = 1; i <= 4; i++)
		{
			Host.TapOn(ab);
			for (int k = 0; k < 3; k++)
				Assert.Equal(k == i % 3, ab.objects.transform.GetChild(k).gameObject.activeSelf);
		}

		// At 6s the tutorial is on step 0, with text 0 shown, balloon 1 hidden and no iTween on
		// the shake button. By 10s it is on step 1 and the button has an iTween.
		Host.Seconds(6f);
		Assert.Equal(0, TutorialBuilder.index);
		Assert.Equal(Vector3.one, tut.texts[0].transform.localScale);
		Assert.Equal(Vector3.zero, tut.ballons[1].transform.localScale);
		Assert.Null(m.Find("ButtonShake").GetComponent<iTween>());
		Host.Seconds(4f);
		Assert.Equal(1, TutorialBuilder.index);
		Assert.NotNull(m.Find("ButtonShake").GetComponent<iTween>());
		Host.Seconds(1f);
		Assert.Equal(Vector3.zero, tut.texts[0].transform.localScale);
		Assert.Equal(Vector3.one, tut.ballons[1].transform.localScale);
		// noMore destroys the tutorial, and a later maker is built without one.
		Host.TapOn(tut.noMore);
		Host.Seconds(1f);
		Assert.True(tut == null);

		GameObject share = m.Find("share").gameObject;
		Character ch = m.GetComponentInChildren<Character>();
		// The character's private picPath is set to Host.Phone applied to the screenshot path.
		Host.Set(ch, "picPath", Host.Phone(Character.getScreenShotPath));
		// Within 1.5s the share window is open at y 0 with the screenshot on the picture, and the
		// screenshot is as wide as the screen.
		Host.TapOn(GameObject.Find("ButtonShare").transform);
		Host.Seconds(1.5f);
		Assert.True(ShareWindow.isActive && share.activeSelf);
		Assert.Equal(0f, share.transform.position.y);
		Assert.Same(Character.screenShot, ch.pic.renderer.material.mainTexture);
		Assert.Equal(Screen.width, Character.screenShot.width);
		// Saving keeps the window open and writes the screenshot's PNG to Gallery/MyObvanor.png.
		// Afterwards no file is left at getScreenShotPath.
		Host.TapOn(share.transform.Find("ButtonSaveLibrary"));
		Assert.True(ShareWindow.isActive);
		Assert.Equal(Character.screenShot.EncodeToPNG(), System.IO.File.ReadAllBytes(Application.persistentDataPath + "/Gallery/MyObvanor.png"));
		Assert.False(System.IO.File.Exists(Character.getScreenShotPath));
		// Tapping the background closes the share window and returns it to y -10.
		Host.TapOn(m.Find("back"));
		Host.Seconds(1.5f);
		Assert.False(ShareWindow.isActive || share.activeSelf);
		Assert.Equal(-10f, share.transform.position.y);

		// One step after the shake button is tapped, the colour slider's private random flag is
		// set.
		SwipeVertical color = m.Find("Sliders/color").GetComponent<SwipeVertical>();
		Assert.False(Host.Get<bool>(color, "random"));
		Host.TapOn(m.Find("ButtonShake"));
		Host.Step();
		Assert.True(Host.Get<bool>(color, "random"));

		Assert.Null(AvatarMaker().GetComponentInChildren<TutorialBuilder>());
	}

	// The pet menu: the menu with its help button and fades, the help page and its buttons, the credits and
	// their back button, and the banner overlay reading its banners from the server.
	static void PetMenu(string url)
	{
		Host.Scene("Menu", () => {
			Scene.Camera();
			ClickMenu cm = new GameObject("menu").AddComponent<ClickMenu>();
			Scene.Fill(cm);
			cm.GoHelp.transform.position = new Vector3(4f, 0f, 0f);
			HelpManager hm = new GameObject("help").AddComponent<HelpManager>();
			Scene.Fill(hm);
			hm.objs.Add(new GameObject("tip"));
			Credits cr = new GameObject("credits").AddComponent<Credits>();
			Scene.Fill(cr);
			cr.textNormalSpeed = 2f;
			cr.backButton.transform.position = new Vector3(43f, -2f, 0f);
			string[] names = { "ButtonBackHelp", "ButtonCreditsHelp", "ButtonBackCredits" };
			// i / 2 is integer division, so it adds 8 only for the third name, giving x 17, 23 and
			// 37. These flank the help view at x 20 and the credits view at x 40 that the camera
			// moves to.
			for (int i = 0; i < 3; i++)
				new GameObject(names[i], typeof(BoxCollider)).transform.position = new Vector3(17f + i * 6f + i / 2 * 8f, -2f, 0f);
			ElrovoManager em = new GameObject("elrovo").AddComponent<ElrovoManager>();
			Scene.Fill(em);
			em.background.AddComponent<MeshRenderer>();
			// Each banner address is the server base plus a file name, set only for the Android
			// landscape field.
			em.splash = new ElrovoManager.UrlElrovo { AndroidLandscape = url + "splash.xml" };
			em.about1 = new ElrovoManager.UrlElrovo { AndroidLandscape = url + "about1.xml" };
			em.about2 = new ElrovoManager.UrlElrovo { AndroidLandscape = url + "about2.xml" };
			// The banners get renderers because their enabled flag is what the test reads.
			foreach (ElrovoBanner b in new[] { em.banner, em.bannerAbout1, em.bannerAbout2 })
			{
				b.gameObject.AddComponent<MeshRenderer>();
				b.GetComponent<BasicButton>().colliders = new List<Collider>();
			}
		});
		Host.Load("Menu");
	}

	[Fact]
	public void ThePetMenuLeadsToHelpAndCreditsAndBackAndShowsTheAboutBanner()
	{
		Scene.Fresh();
		using GameServer server = GameServer.Start();
		PetMenu(server.BaseUrl);
		Credits cr = GameObject.Find("credits").GetComponent<Credits>();
		ElrovoManager em = GameObject.Find("elrovo").GetComponent<ElrovoManager>();
		Transform cam = Camera.main.transform;
		Assert.Equal(new Vector3(0f, 1f, -10f), cam.position);

		// After the help tap the camera reaches x 20 within 3s. The help pet's scale is compared
		// with a fixed value.
		Host.TapOn(GameObject.Find("menu/GoHelp").transform);
		Host.Seconds(3f);
		Assert.Equal(new Vector3(20f, 1f, -10f), cam.position);
		Assert.Equal(7.495302f, GameObject.Find("help/obvanor").transform.localScale.x, 4);
		// Holding the credits button does not move the camera. Only the release does, reaching x
		// 40 within 1.1s.
		Host.Down(0, Host.ScreenPoint(GameObject.Find("ButtonCreditsHelp").transform.position));
		Host.Step(3);
		Assert.Equal(new Vector3(20f, 1f, -10f), cam.position);
		Host.Up(0);
		Host.Seconds(1.1f);
		Assert.Equal(new Vector3(40f, 1f, -10f), cam.position);
		// On the credits page both about banners load and show, while the main banner stays
		// hidden.
		Assert.True(Host.StepUntil(() => em.bannerAbout1.renderer.enabled && em.bannerAbout2.renderer.enabled));
		Assert.False(em.banner.renderer.enabled);

		// The credits scroll by textNormalSpeed: 2 per second. An upward drag pushes them more
		// than 10 further, and the speed stays at 2 afterwards.
		float y = cr.t.localPosition.y;
		Host.Seconds(1f);
		Assert.Equal(y + 2f, cr.t.localPosition.y, 1);
		Host.Drag(new Vector2(900f, 100f), new Vector2(900f, 500f));
		Assert.True(cr.t.localPosition.y > y + 10f);
		Assert.Equal(2f, cr.speed);

		// Each back button steps the camera back one view, from 40 to 20 and then to 0. Leaving
		// the credits hides the about banner.
		Host.TapOn(GameObject.Find("ButtonBackCredits").transform);
		Host.Seconds(1.1f);
		Assert.Equal(new Vector3(20f, 1f, -10f), cam.position);
		Host.TapOn(GameObject.Find("ButtonBackHelp").transform);
		Host.Seconds(1.1f);
		Assert.Equal(new Vector3(0f, 1f, -10f), cam.position);
		Assert.False(em.bannerAbout1.renderer.enabled);

		// gotoCredits jumps straight to x 40. The credits' own backButton, unlike
		// ButtonBackCredits, brings the camera to 0.
		ClickMenu.gotoCredits();
		Host.Seconds(1.1f);
		Assert.Equal(40f, cam.position.x);
		Host.TapOn(cr.backButton);
		Host.Seconds(1.1f);
		Assert.Equal(new Vector3(0f, 1f, -10f), cam.position);
	}
}
