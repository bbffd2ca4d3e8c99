// The room hub: EditionManager sets up every part of the Obvanor scene; each job runs from its start,
// driven by taps on the colliders and buttons the parts read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityHost;
using Xunit;

/// <summary>
/// Every test starts with Scene.Fresh and builds the hub through Hub(); a test that checks what is
/// kept calls Host.Reset on the persistent data path and then Hub() again, expecting the stored
/// choice to come back.
/// </summary>
public class HubTests
{
	/// <summary>
	/// Reads a field by its name through Host.Get, so the tests reach the parts the hub keeps in
	/// fields such as "store", "alert" or "television".
	/// </summary>
	static T F<T>(object o, string field) { return Host.Get<T>(o, field); }

	/// <summary>
	/// The new object goes under parent, so it sits where the part under test looks for its
	/// children; the result is nested again by chaining, as Add(Add(...).transform, ...).
	/// </summary>
	static GameObject Add(Component parent, string name, params Type[] types)
	{
		GameObject g = new GameObject(name, types);
		g.transform.parent = parent.transform;
		return g;
	}

	// Numbered children named after ids ("0-PckBasic"), each with a collider and a lock ("Spell") holding a price text.
	static void Shelf(Component list, string price, params string[] ids)
	{
		// For ids PckBasic and PckBen10 with price txPriceItem this builds
		// 0-PckBasic/Spell/txPriceItem and 1-PckBen10/Spell/txPriceItem; only the top child gets
		// the BoxCollider, so a tap lands on the shelf item while the price TextMesh sits two
		// levels down.
		for (int i = 0; i < ids.Length; i++)
			Add(Add(Add(list, i + "-" + ids[i], typeof(BoxCollider)).transform, "Spell").transform, price, typeof(TextMesh));
	}

	// Pieces named after textures of a Resources folder, inactive until chosen.
	static void Pieces(Component set, string folder, params string[] names)
	{
		foreach (string n in names)
			Add(set, n, typeof(MeshRenderer)).SetActive(false);
		// Walks every child of set, not only the names just added, and gives each the texture
		// loaded from folder/childname.
		foreach (Transform t in set.transform)
			t.renderer.material.mainTexture = Resources.Load<Texture2D>(folder + "/" + t.name);
	}

	/// <summary>
	/// A distinct one-pixel sprite per call; the tests tell the alert icons apart with Assert.Same,
	/// so the success and fail sprites must be different objects.
	/// </summary>
	static Sprite Pic() { return new Sprite(new Texture2D(1, 1)); }

	// The Obvanor scene as its file builds it, started: the hub, its parts (closed) and what they hold.
	static EditionManager Hub(bool resting = false)
	{
		// Static state left by an earlier test or Hub() call is reset first; resting is passed in
		// so the health test can rebuild with the flag the game stored.
		TelevisionManager.Lockdown = false;
		UserInfo.resting = resting;
		TelevisionManager.index = 0;
		PopupPurchase.InAppPrices.Clear();
		EditionManager hub = null;
		Host.Build(() => {
			Scene.Camera();
			hub = new GameObject("hub").AddComponent<EditionManager>();
			// Must come before the reads below, which take the parts from the hub's fields that
			// Fill has set.
			Scene.Fill(hub);
			CustomObvanor custom = hub.customizeObvanor;
			CustomRoom room = hub.customizeRoom;
			Photograph photo = hub.photoManager;
			SkatesManager skates = F<SkatesManager>(hub, "skates");
			TelevisionManager tv = F<TelevisionManager>(hub, "television");
			// Each listed part starts inactive, and the tests check activeSelf to see that a tap
			// opened or closed it.
			foreach (Component part in new Component[] { custom, room, photo, skates, F<PopupPurchase>(hub, "store"), F<ItemPurchase>(hub, "itemPurchase"),
				F<AlertManager>(hub, "alert"), F<ParentalControl>(hub, "parental"), F<BuyCoinsPopUp>(hub, "buyCoins"), F<AllGameManager>(hub, "allGame"),
				custom.colorSelector, photo.myNewPhoto })
				part.gameObject.SetActive(false);
			AlertManager alert = F<AlertManager>(hub, "alert");
			alert.alertSuccess = Pic(); alert.alertFail = Pic(); photo.downloadPhoto = Pic(); photo.savedPhoto = Pic();

			// PckBasic has no price and PckBen10 costs 300, the figure the item purchase shows and
			// the amount a 500-coin wallet drops by, to 200.
			Host.Set(custom, "Packages", new[] { new UserInfo.Item { id = "PckBasic" }, new UserInfo.Item { id = "PckBen10", price = 300 } });
			// The package shelf is the swipe list's own transform, so the Shelf items below are
			// the swipe's children.
			custom.packageList = custom.listSwipe.transform;
			Shelf(custom.packageList, "txPriceItem", "PckBasic", "PckBen10");
			// Both bodies get two materials because the tests read the body texture from
			// materials[1] and the colour from material, the first.
			custom.body.sharedMaterials = custom.body2.sharedMaterials = new[] { new Material((Shader)null), new Material((Shader)null) };
			Pieces(custom.Eyes, "Obvanor/EyesZX", "Eye1", "Eye2");
			Pieces(custom.Eyes2, "Obvanor/EyesZX", "Eye1", "Eye2");
			Pieces(custom.Mouth, "Obvanor/MouthsZX", "Mouth1", "Mouth2");
			Pieces(custom.Mouth2, "Obvanor/MouthsZX", "Mouth1", "Mouth2");
			custom.colorSelector.obvanor = custom.body.gameObject;
			custom.colorSelector.obvanorPoses = custom.body2.gameObject;
			// White is colour child 0 and red child 1; tapping child 1 is expected to set
			// GD.ObvanorColor to red.
			Add(custom.colorSelector, "white", typeof(BoxCollider), typeof(MeshRenderer));
			Add(custom.colorSelector, "red", typeof(BoxCollider), typeof(MeshRenderer)).renderer.material.color = Color.red;

			// The palette is moved under the hub and shared by the room and obvanor customisers,
			// so both work on the same three slots.
			room.roomsPalette.transform.parent = hub.transform;
			custom.roomsPalette = room.roomsPalette;
			Shelf(room.mySwipe, "txPrice", "PckBasic", "PckBen10");
			// The room test expects the Ben10 pack to show slots 0 and 2 and hide slot 1, and slot
			// 1 of the basic pack to carry PckBasicRoom-2.
			foreach (string s in new[] { "sphere1", "sphere2", "back" })
				Add(room.roomsPalette.transform, s, typeof(BoxCollider), typeof(MeshRenderer));

			// The skates' Swipe gets the skate return button's collider as GoGame, and the skates
			// test leaves the skates by tapping that same button.
			skates.gameObject.AddComponent<Swipe>().GoGame = F<BasicButton>(hub, "btnSkatesReturn").collider;
			// Only the third skate is priced, so the test expects locks on it alone, its price
			// text reading 400.
			Host.Set(skates, "Skates", new[] { new UserInfo.Item { id = "SkateBen10Generic" }, new UserInfo.Item { id = "SkateGumballGeneric" },
				new UserInfo.Item { id = "SkateBen10Omni", price = 400 } });
			foreach (UserInfo.Item s in F<UserInfo.Item[]>(skates, "Skates")) {
				GameObject shelf = Add(skates, s.id);
				shelf.tag = "PckBen10";
				Add(Add(shelf.transform, "Spell").transform, "txPriceSkate", typeof(TextMesh));
				Add(shelf.transform, "Skate", typeof(BoxCollider));
			}
			// The hub's skate model goes onto the obvanor and the skates part's own model is
			// destroyed, so both fields then refer to one object, as the first test checks through
			// SkatesManager.SKM.
			hub.ObvanorSkate.transform.parent = hub.obvanor.transform;
			GameObject.DestroyImmediate(skates.ObvanorSkate);
			skates.ObvanorSkate = hub.ObvanorSkate;

			// Health is added and filled after the hub; its btnGame is the hub's play button,
			// whose collider the resting test expects off while the obvanor rests.
			ObvanorHealth health = hub.guis.AddComponent<ObvanorHealth>();
			Scene.Fill(health);
			health.btnGame = F<BasicButton>(hub, "btnPlay").gameObject;

			photo.obvanor = hub.obvanor;
			// Both models get the same three clips, so a pose chosen in the photo part can be
			// played on the pose model, where the photo test expects Pose2.
			foreach (Animation a in new[] { hub.obvanor.AddComponent<Animation>(), photo.poseObvanor.AddComponent<Animation>() })
				foreach (string s in new[] { "Standard", "Pose1", "Pose2" })
					a.AddClip(new AnimationClip(s, 1f), s);
			// Two pose shelves, each holding a check mark that starts hidden; choosing Pose2 is
			// expected to show only the second check.
			foreach (string s in new[] { "Pose1", "Pose2" })
				Add(Add(photo.mySwipe, s, typeof(BoxCollider)).transform, "check").SetActive(false);

			tv.gameObject.AddComponent<AudioSource>();
			Add(tv, "Television");
			Add(tv, "BG", typeof(MeshRenderer));
			tv.btnGoToGame.gameObject.AddComponent<MeshRenderer>();
			tv.ViewCamera.AddClip(new AnimationClip("tv", 1f), "tv");
			tv.LevelSprites = new[] { Pic(), Pic(), Pic(), Pic() };
			// Each key sits at the origin of its own pivot: for i from 0 to 5 the pivots stand at
			// x = -5, -3, -1, 1, 3, 5 and y = -4, and only the return key's pivot (i = 5) gets a
			// ReconfigureX.
			BasicButton[] keys = { tv.btnLeft, tv.btnRight, tv.btnBuyStar, tv.btnBuyTurbo, tv.btnGoToGame, tv.btnReturn };
			for (int i = 0; i < keys.Length; i++) {
				GameObject pivot = Add(tv, "pivot", i == 5 ? typeof(ReconfigureX) : typeof(Transform));
				pivot.transform.position = new Vector3(2 * i - 5, -4, 0);
				keys[i].transform.parent = pivot.transform;
				keys[i].transform.localPosition = Vector3.zero;
			}
			AllGameManager all = F<AllGameManager>(hub, "allGame");
			Add(all.Center.transform, "AllGame");
			Add(all.Center.transform, "CustomPackages");
			// Four value texts for the pack offer; the TV test expects their texts joined in order
			// to read 7315.
			Host.Set(all, "packValues", Enumerable.Range(0, 4).Select(i => Add(all, "value", typeof(TextMesh)).GetComponent<TextMesh>()).ToArray());
			PopupPurchase store = F<PopupPurchase>(hub, "store");
			foreach (GameObject g in new[] { all.BG, F<BuyCoinsPopUp>(hub, "buyCoins").BG, store.myCol.gameObject, F<ParentalControl>(hub, "parental").BG.gameObject,
				F<GameObject>(F<ItemPurchase>(hub, "itemPurchase"), "bg"), alert.BG })
				g.AddComponent<MeshRenderer>();
			BuyButton b = store.btnPckBen10.gameObject.AddComponent<BuyButton>();
			b.gameObject.AddComponent<MeshRenderer>();
			b.bought = "PckBen10";
			b.greenButton = new Texture2D(1, 1);
			b.grayButton = new Texture2D(1, 1);
		});
		// The wiring above is all done before this first frame runs, so each part starts with its
		// children already in place.
		Host.Step();
		return hub;
	}

	// A finger on the target, moved for the tap off the origin, where Scene.Fill stacks more placeholders
	// than the touch reader's 20 hits a ray.
	static void Tap(Component c)
	{
		Transform t = c.transform;
		Vector3 p = t.position;
		// Any spot clear of the origin works; (6, 3, 0) is used, and the target's position is put
		// back after the frame.
		t.position = new Vector3(6f, 3f, 0f);
		Host.TapOn(c);
		Host.Step();
		// Skips the restore when the tapped object no longer exists after the step, since a tap
		// may destroy what it hits.
		if (t) t.position = p;
	}

	// A finger on a button that the scene lays out on its own (the TV's keys move as they are pressed).
	static void Push(Component c)
	{
		Host.TapOn(c);
		Host.Step();
	}

	// The grown-up's answer to the gate's sum, typed on the phone's keyboard, right or wrong.
	static void Answer(ParentalControl gate, bool right)
	{
		Tap(gate.openKeyboard);
		// The gate shows its sum as "AxB": for "7x8" the right answer typed is 56, and a wrong
		// answer always types "0".
		string[] n = gate.mathOperation.text.Split('x');
		F<TouchScreenKeyboard>(gate, "keyboard").text = right ? (int.Parse(n[0]) * int.Parse(n[1])).ToString() : "0";
		// A frame runs between typing and tapping the gate's button, so the typed text is in place
		// before the button is handled.
		Host.Step();
		Tap(gate.myButton);
	}

	// The first time a part opens, its tutorial holds the touches until its Okay button (NGUI) is clicked.
	static void Okay(EditionManager hub)
	{
		hub.tutorial.OnClickOkay();
		// Time passes after the click before the test's next tap.
		Host.Seconds(0.6f);
	}

	[Fact]
	public void TheHubSetsUpItsPartsAndItsBackButtonLeavesForTheMainMenu()
	{
		Scene.Fresh();
		// Both scenes are registered before the hub is built, so loading MainMenu after Back has a
		// scene to go to.
		Host.Scene("ObvanorLoader", () => new GameObject("loader").AddComponent<ObvanorLoader>());
		Host.Scene("MainMenu", () => { });
		EditionManager hub = Hub();
		Assert.Same(hub, EditionManager.instance);
		Assert.Equal(EditionManager.GameState.Playing, hub.state);
		Assert.Equal(UserInfo.Coins.ToString(), hub.userMoney.text);
		Assert.Equal("PckBasicRoom-1", hub.background.material.mainTexture.name);
		// The starting head is 6-DefaultHead, and headPivot holds exactly one copy of it.
		Assert.Equal("6-DefaultHead", GD.Head);
		Assert.Equal(1, hub.customizeObvanor.headPivot.childCount);
		Assert.Same(SkatesManager.SKM.ObvanorSkate, hub.ObvanorSkate);
		Assert.False(hub.ObvanorSkate.activeSelf);
		Assert.Same(F<PopupPurchase>(hub, "store"), PopupPurchase.instance);
		Assert.NotNull(Photograph.ScreenShot);
		Assert.False(F<TelevisionManager>(hub, "television").gameObject.activeSelf);

		Tap(F<BasicButton>(hub, "btnBack"));
		// Back locks the buttons at once, but the level only changes two frames later.
		Assert.True(EditionManager.LockButtons);
		Host.Step(2);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void TheObvanorIsDressedFromAPackageAndKeepsItsLook()
	{
		Scene.Fresh();
		EditionManager hub = Hub();
		CustomObvanor c = hub.customizeObvanor;
		ItemPurchase buy = F<ItemPurchase>(hub, "itemPurchase");
		Tap(F<BasicButton>(hub, "btnCustomize"));
		Assert.Equal(EditionManager.GameState.Customize, hub.state);
		Assert.True(MouseUpdate.Locked);
		Okay(hub);
		// Child 1 is the locked Ben10 pack, so the tap opens the item purchase at 300 instead of
		// dressing; the popup is inactive only after 0.5 s.
		Tap(c.packageList.GetChild(1));
		Assert.True(buy.gameObject.activeSelf);
		Assert.Equal("300", F<TextMesh>(buy, "txItemPrice").text);
		Tap(F<BasicButton>(buy, "btnClose"));
		Host.Seconds(0.5f);
		Assert.False(buy.gameObject.activeSelf);

		Tap(c.packageList.GetChild(0));
		Assert.True(c.colorSelector.gameObject.activeSelf);
		// One tap each on eyes, mouth, body and head is expected to give Eye2, Mouth2, 9-PapaNoel
		// and 10-PapaNoel_Obvanor.
		Tap(c.Eyes); Tap(c.Mouth); Tap(c.body); Tap(c.headPivot);
		Tap(c.colorSelector.transform.GetChild(1));
		Assert.Equal(new[] { "Eye2", "Mouth2", "9-PapaNoel", "10-PapaNoel_Obvanor" }, new[] { GD.eyes, GD.mouth, GD.BodyName, GD.Head });
		Assert.Equal(Color.red, GD.ObvanorColor);

		// PckBen10 is marked bought before the rebuild, and the look chosen above is expected back
		// on the new hub.
		Host.Reset(Application.persistentDataPath);
		CryptoPlayerPrefs.SetInt("PckBen10", 1);
		hub = Hub();
		c = hub.customizeObvanor;
		Assert.True(c.Eyes.GetChild(1).gameObject.activeSelf);
		Assert.True(c.Mouth2.GetChild(1).gameObject.activeSelf);
		Assert.Equal("9-PapaNoel", c.body.materials[1].mainTexture.name);
		Assert.Equal("10-PapaNoel_Obvanor(Clone)", c.headPivot.GetChild(0).name);
		// The stored red comes back with alpha 0, so the expected colour is (1, 0, 0, 0) and not
		// Color.red.
		Assert.Equal(new Color(1f, 0f, 0f, 0f), c.body.material.color);

		Tap(F<BasicButton>(hub, "btnCustomize"));
		// With Ben10 owned its package opens straight into dressing, and one head tap is expected
		// to switch body and head to the Ben10 pair.
		Tap(c.packageList.GetChild(1));
		Tap(c.headPivot);
		Assert.Equal(new[] { "1-Ben10Body", "1-Ben10Head" }, new[] { GD.BodyName, GD.Head });

		// Back in the basic pack a body brings back the last basic head; a stored head or body no pack has is left alone.
		Tap(c.btnReturn);
		Tap(c.packageList.GetChild(0));
		Tap(c.body);
		Assert.Equal("10-PapaNoel_Obvanor", CryptoPlayerPrefs.GetString("MyHead"));
		CryptoPlayerPrefs.SetString("MyUniqueHead", "10-PapaNoel_Obvanor(Clone)");
		CryptoPlayerPrefs.SetString("MyUniqueBody", "9-PapaNoel(Clone)");
		Tap(c.body);
		Tap(c.headPivot);
		Assert.Equal("6-DefaultHead(Clone)", c.headPivot.GetChild(0).name);
		Assert.Equal("9-PapaNoel", c.body.materials[1].mainTexture.name);
	}

	[Fact]
	public void ARoomPackageOffersItsBackgroundsAndTheChosenOneStays()
	{
		Scene.Fresh();
		EditionManager hub = Hub();
		CustomRoom r = hub.customizeRoom;
		// Before the room part opens, the basic room already has no lock and the Ben10 room still
		// has one.
		Assert.Null(r.mySwipe.transform.GetChild(0).FindChild("Spell"));
		Assert.NotNull(r.mySwipe.transform.GetChild(1).FindChild("Spell"));
		Tap(F<BasicButton>(hub, "btnRoom"));
		Assert.Equal(EditionManager.GameState.Room, hub.state);
		Tap(r.mySwipe.transform.GetChild(1));
		Transform palette = r.roomsPalette.transform;
		Assert.Equal(new[] { true, false, true }, palette.Cast<Transform>().Select(t => t.gameObject.activeSelf));
		Assert.Equal("PckBen10Room-1", palette.GetChild(0).renderer.material.mainTexture.name);
		Tap(r.btnReturn);
		Tap(r.mySwipe.transform.GetChild(0));
		Tap(palette.GetChild(1));
		Assert.Equal("PckBasicRoom-2", hub.background.material.mainTexture.name);
		Tap(r.btnReturn);
		// The first return leaves the palette and the second leaves the room, back to Playing.
		Tap(r.btnReturn);
		Assert.Equal(EditionManager.GameState.Playing, hub.state);

		Host.Reset(Application.persistentDataPath);
		Assert.Equal("PckBasicRoom-2", Hub().background.material.mainTexture.name);
	}

	[Fact]
	public void TheChosenSkateStaysAndALockedOneIsOfferedForCoins()
	{
		Scene.Fresh();
		EditionManager hub = Hub();
		SkatesManager sk = SkatesManager.SKM;
		ItemPurchase buy = F<ItemPurchase>(hub, "itemPurchase");
		// The two unpriced skates show no lock and the 400-coin one does, with its price text
		// under Spell.
		Assert.Equal(new[] { false, false, true }, sk.transform.Cast<Transform>().Select(t => t.FindChild("Spell").gameObject.activeSelf));
		Assert.Equal("400", sk.transform.GetChild(2).FindChild("Spell").GetChild(0).GetComponent<TextMesh>().text);
		Tap(F<BasicButton>(hub, "btnSkates"));
		Okay(hub);
		Assert.True(hub.ObvanorSkate.activeSelf);
		Tap(sk.transform.GetChild(1).FindChild("Skate"));
		Assert.Equal("SkateGumballGeneric", SkatesManager.PresentSkate);
		Assert.Equal(1, sk.GetComponent<SwipeControl>().currentValue);
		Tap(sk.transform.GetChild(2).FindChild("Skate"));
		Assert.True(buy.gameObject.activeSelf);
		Assert.Equal("400", F<TextMesh>(buy, "txItemPrice").text);
		// The purchase shows a rotating copy of the skate, which is gone 0.5 s after the close
		// tap.
		Assert.NotNull(F<Transform>(buy, "rotatingSkate"));
		Tap(F<BasicButton>(buy, "btnClose"));
		Host.Seconds(0.5f);
		Assert.Null(F<Transform>(buy, "rotatingSkate"));
		Tap(F<BasicButton>(hub, "btnSkatesReturn"));
		Assert.False(sk.gameObject.activeSelf);
		Assert.False(hub.ObvanorSkate.activeSelf);

		Host.Reset(Application.persistentDataPath);
		Hub();
		Assert.Equal("SkateGumballGeneric", SkatesManager.PresentSkate);
		// After the rebuild the skate swipe starts on the stored skate, index 1.
		Assert.Equal(1, SkatesManager.SKM.GetComponent<Swipe>().realCurrentValue);
	}

	[Fact]
	public void CoinsBuyALockedPackageOnlyWhenTheyCoverItsPrice()
	{
		Scene.Fresh();
		EditionManager hub = Hub();
		CustomObvanor c = hub.customizeObvanor;
		ItemPurchase buy = F<ItemPurchase>(hub, "itemPurchase");
		AlertManager alert = F<AlertManager>(hub, "alert");
		Tap(F<BasicButton>(hub, "btnCustomize"));
		Okay(hub);
		Tap(c.packageList.GetChild(1));
		// The starting 200 coins do not cover 300: the fail icon shows, coins stay at 200, and
		// after 3 s the alert is gone while the purchase stays open.
		Tap(F<BasicButton>(buy, "btnPurchase"));
		Assert.True(alert.gameObject.activeSelf);
		Assert.Same(alert.alertFail, alert.Icon.sprite);
		Assert.Equal(200, UserInfo.Coins);
		Host.Seconds(3f);
		Assert.False(alert.gameObject.activeSelf);
		Assert.True(buy.gameObject.activeSelf);

		// 500 - 300 leaves 200, shown in userMoney; the pack is stored as bought and as the chosen
		// PckObvanor, its lock is removed and the colour selector opens.
		UserInfo.Coins = 500;
		Tap(F<BasicButton>(buy, "btnPurchase"));
		Assert.Equal(200, UserInfo.Coins);
		Assert.Equal("200", hub.userMoney.text);
		Assert.True(CryptoPlayerPrefs.GetInt("PckBen10") == 1);
		Assert.Same(alert.alertSuccess, alert.Icon.sprite);
		Host.Seconds(0.5f);
		Assert.False(buy.gameObject.activeSelf);
		Assert.Null(c.packageList.GetChild(1).FindChild("Spell"));
		Assert.Equal("PckBen10", CryptoPlayerPrefs.GetString("PckObvanor"));
		Assert.True(c.colorSelector.gameObject.activeSelf);
	}

	[Fact]
	public void APhotoInTheChosenPoseIsSavedToTheGallery()
	{
		Scene.Fresh();
		EditionManager hub = Hub();
		Photograph p = hub.photoManager;
		SharePhotograph share = p.myNewPhoto;
		Tap(F<BasicButton>(hub, "btnPhoto"));
		Assert.Equal(EditionManager.GameState.Photo, hub.state);
		Assert.False(hub.buttons.activeSelf);
		Assert.True(p.btnTakePhoto.gameObject.activeSelf);
		Tap(p.mySwipe.transform.GetChild(1));
		Assert.Equal("Pose2", CryptoPlayerPrefs.GetString("MyPose"));
		// Choosing Pose2 is expected to leave only the second shelf's check mark showing.
		Assert.Equal(new[] { false, true }, p.mySwipe.transform.Cast<Transform>().Select(t => t.GetChild(0).gameObject.activeSelf));

		Tap(p.btnTakePhoto);
		Assert.True(p.poseObvanor.animation.IsPlaying("Pose2"));
		// After 1.1 s the share popup shows the screenshot, which is as wide as the screen.
		Host.Seconds(1.1f);
		Assert.True(share.gameObject.activeSelf);
		Assert.Same(Photograph.ScreenShot, share.myImage.material.mainTexture);
		Assert.Equal(Screen.width, Photograph.ScreenShot.width);
		// Saving twice writes MyObvanor1.png and then MyObvanor1-1.png in the Gallery folder; the
		// first file's PNG header, read by Png.Size, gives the screen width.
		Tap(share.btnSave);
		Tap(share.btnSave);
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Gallery", "MyObvanor1-1.png")));
		string png = Path.Combine(Application.persistentDataPath, "Gallery", "MyObvanor1.png");
		Assert.True(Png.Size(File.ReadAllBytes(png), out int w, out int h) && w == Screen.width);
		Assert.Same(p.savedPhoto, p.spriteDownload.sprite);
		// No file is expected at Photograph.myFilePath once the photo is saved.
		Assert.False(File.Exists(Photograph.myFilePath));
		Tap(share.btnClose);
		Assert.False(share.gameObject.activeSelf);
		Tap(p.btnReturn);
		Assert.False(p.gameObject.activeSelf);
		Assert.True(hub.buttons.activeSelf);
		Assert.Equal(EditionManager.GameState.Playing, hub.state);
	}

	[Fact]
	public void ARestingObvanorCountsDownAndCoinsRepairItAtOnce()
	{
		Scene.Fresh();
		UserInfo.Health = 55;
		EditionManager hub = Hub();
		ObvanorHealth h = hub.guis.GetComponent<ObvanorHealth>();
		Assert.Equal("55%", h.txtHealth.text);
		Assert.False(h.btnAccelerate.gameObject.activeSelf);
		Host.Seconds(10f);
		// Repair starts the rest: price 10, the play button's collider off and the timer shown; 2
		// s later the timer reads 01:19:5 followed by a seconds digit.
		Tap(h.btnRepair);
		Assert.True(UserInfo.resting);
		Assert.Equal("10", h.txtRepairPrice.text);
		Assert.False(h.btnGame.collider.enabled);
		Assert.True(h.menuTimer.activeSelf);
		Host.Seconds(2f);
		Assert.StartsWith("01:19:5", h.txtTimer.text);
		Host.Scene("MainMenu", () => { });
		// Leaving for MainMenu and rebuilding with the stored resting flag keeps the countdown
		// where it was.
		Application.LoadLevel("MainMenu");
		Host.Step();
		hub = Hub(UserInfo.resting);
		h = hub.guis.GetComponent<ObvanorHealth>();
		Assert.StartsWith("01:19:5", h.txtTimer.text);

		// Accelerating is expected to cost 10 coins (200 - 10 = 190), bring health to 100%, end
		// the rest and turn the play button back on.
		Tap(h.btnAccelerate);
		Assert.Equal(190, UserInfo.Coins);
		Assert.Equal("190", hub.userMoney.text);
		Assert.Equal("100%", h.txtHealth.text);
		Assert.False(UserInfo.resting);
		Assert.True(h.btnGame.collider.enabled);
		Assert.True(h.btnRepair.gameObject.activeSelf);
	}

	[Fact]
	public void TheTvBrowsesLevelsSellsPowerUpsAndLoadsTheChosenLevel()
	{
		Scene.Fresh();
		bool loaded = false;
		// The flag shows that the chosen level's scene was really built, beyond the name
		// Application reports.
		Host.Scene("Level_gumball_2", () => loaded = true);
		EditionManager hub = Hub();
		// The store's inventory answer, priced as the shop would price it.
		GoogleIABManager.queryInventorySucceededEvent(new List<GooglePurchase>(), new List<GoogleSkuInfo> { new GoogleSkuInfo { productId = PopupPurchase.Ben10, price = "$1.99" } });
		TelevisionManager tv = F<TelevisionManager>(hub, "television");
		AllGameManager all = F<AllGameManager>(hub, "allGame");
		Tap(F<BasicButton>(hub, "btnPlay"));
		Assert.Equal(EditionManager.GameState.Television, hub.state);
		Assert.False(hub.obvanor.activeSelf);
		// Waits come before the first key and after each left or right push, so the level picture
		// has changed before it is checked.
		Host.Seconds(0.6f);
		Push(tv.btnRight);
		Host.Seconds(1.1f);
		Assert.Same(tv.LevelSprites[1], tv.LevelImage.sprite);
		// Level 1 is locked: its picture shows, and the go button wears LockTexture; pushing go
		// opens the Ben10 pack offer at the store's $1.99.
		Assert.Same(tv.LockTexture, tv.btnGoToGame.renderer.material.mainTexture);
		Push(tv.btnGoToGame);
		Assert.True(all.gameObject.activeSelf);
		Assert.True(all.Center.transform.FindChild("CustomPackages").gameObject.activeSelf);
		Assert.Equal("PckBen10", F<SpriteRenderer>(all, "iconPack").sprite.name);
		Assert.Equal("Ben 10 pack", F<TextMesh>(all, "txTitlePack").text);
		Assert.Equal("$1.99", F<TextMesh>(all, "txPricePack").text);
		Assert.Equal("7315", string.Concat(F<TextMesh[]>(all, "packValues").Select(t => t.text)));
		Tap(F<BasicButton>(all, "btnCloseCustom"));
		Host.Seconds(0.3f);
		Assert.False(all.gameObject.activeSelf);

		Push(tv.btnLeft);
		Host.Seconds(1.1f);
		// Back on level 0, one star and one turbo together spend all 200 coins; a second turbo
		// with no coins left opens the buy-coins popup instead.
		Push(tv.btnGoToGame);
		Host.Seconds(1.1f);
		Push(tv.btnBuyStar);
		Push(tv.btnBuyTurbo);
		Assert.Equal(0, UserInfo.Coins);
		Assert.Equal(new[] { "1", "1", "0" }, new[] { tv.quantStars.text, tv.quantTurbo.text, hub.userMoney.text });
		Assert.Equal(1, CryptoPlayerPrefs.GetInt("PowerTurbo"));
		Push(tv.btnBuyTurbo);
		BuyCoinsPopUp coins = F<BuyCoinsPopUp>(hub, "buyCoins");
		Assert.True(coins.gameObject.activeSelf);
		Tap(coins.btnClose);
		Host.Seconds(0.3f);
		Assert.False(coins.gameObject.activeSelf);
		Push(tv.btnGoToGame);
		Host.Seconds(2f);
		Assert.True(loaded);
		Assert.Equal("Level_gumball_2", Application.loadedLevelName);
	}

	[Fact]
	public void RealMoneyButtonsAskAGrownUpFirstAndBillingAnswersUnpaid()
	{
		Scene.Fresh();
		EditionManager hub = Hub();
		PopupPurchase store = PopupPurchase.instance;
		ParentalControl gate = F<ParentalControl>(hub, "parental");
		AlertManager alert = F<AlertManager>(hub, "alert");
		Collider ben10 = store.btnPckBen10.collider;
		Tap(hub.goStore);
		Assert.Equal(EditionManager.GameState.Store, hub.state);
		Assert.False(hub.guis.activeSelf);
		// A real-money button first opens the gate and turns off its own collider until the gate
		// closes, whether the answer is wrong or the gate is shut.
		Tap(store.btnPckBen10);
		Assert.True(gate.gameObject.activeSelf);
		Assert.False(ben10.enabled);
		Answer(gate, false);
		Assert.Equal("Wrong answer!", gate.title.text);
		Host.Seconds(1f);
		Assert.False(gate.gameObject.activeSelf);
		Assert.True(ben10.enabled);
		Tap(store.btnPckBen10);
		Tap(gate.myCloseButton);
		Host.Seconds(0.5f);
		Assert.False(gate.gameObject.activeSelf);
		Assert.True(ben10.enabled);

		Tap(store.btnPckBen10);
		// A right answer reaches billing, which reports failure in this run: fail alert, pack not
		// granted, button enabled again.
		Answer(gate, true);
		Host.Step();
		Assert.Same(alert.alertFail, alert.Icon.sprite);
		Assert.True(alert.gameObject.activeSelf);
		Assert.Equal(0, CryptoPlayerPrefs.GetInt("PckBen10"));
		Assert.True(ben10.enabled);
		Host.Seconds(3f);
		Tap(store.btnRestorePurchase);
		Assert.True(alert.gameObject.activeSelf);
		Host.Step();
		Assert.True(ben10.enabled);
		Host.Seconds(3f);
		Tap(store.btnClose);
		Host.Seconds(1.6f);
		Assert.True(hub.guis.activeSelf);
		Assert.Equal(EditionManager.GameState.Playing, hub.state);

		AllGameManager all = F<AllGameManager>(hub, "allGame");
		// The pack offer and the coin popup go through the same gate, and each hides its
		// BlackFront once billing answers.
		AllGameManager.Show(PopupPurchase.Ben10);
		Tap(F<BasicButton>(all, "btnBuyCustom"));
		Assert.True(all.BlackFront.activeSelf);
		Answer(gate, true);
		Host.Step();
		Assert.True(alert.gameObject.activeSelf);
		Assert.False(all.BlackFront.activeSelf);
		Tap(F<BasicButton>(all, "btnCloseCustom"));
		Host.Seconds(3f);
		BuyCoinsPopUp coins = F<BuyCoinsPopUp>(hub, "buyCoins");
		BuyCoinsPopUp.Show();
		Tap(coins.btnCoins1);
		Answer(gate, true);
		Host.Step();
		Assert.True(alert.gameObject.activeSelf);
		Assert.False(coins.BlackFront.activeSelf);
		Assert.Equal(200, UserInfo.Coins);
	}

	[Fact]
	public void APaidPurchaseGrantsCoinsPacksSkatesLevelsAndDoubleCoins()
	{
		Scene.Fresh();
		EditionManager hub = Hub();
		Tap(hub.goStore);
		// Each id is sent as a successful purchase with a frame after it; together they leave 5200
		// coins from the 200 start, set double coins, unlock every pack, AllGame and every TV
		// level, and clear all skate locks.
		foreach (string id in new[] { PopupPurchase.Coins1, PopupPurchase.DoubleMoney, PopupPurchase.FullGame }) {
			GoogleIABManager.purchaseSucceededEvent(new GooglePurchase { productId = id });
			Host.Step();
		}
		Assert.Equal(5200, UserInfo.Coins);
		Assert.Equal("5200", hub.userMoney.text);
		Assert.True(UserInfo.doubleCoin);
		Assert.Equal(1, CryptoPlayerPrefs.GetInt("DoubleCoin"));
		Assert.All(new[] { "PckMix", "PckBen10", "PckAdventureTime", "PckWorldOfGumball", "PckRegularShow", "AllGame" }.Concat(TelevisionManager.Levels),
			k => Assert.Equal(1, CryptoPlayerPrefs.GetInt(k)));
		Assert.Null(hub.customizeObvanor.packageList.GetChild(1).FindChild("Spell"));
		Assert.All(SkatesManager.SKM.transform.Cast<Transform>(), t => Assert.False(t.FindChild("Spell").gameObject.activeSelf));
		Assert.Same(F<AlertManager>(hub, "alert").alertSuccess, F<AlertManager>(hub, "alert").Icon.sprite);
		// doubleCoin is static on UserInfo, so it is cleared for the tests that follow.
		UserInfo.doubleCoin = false;
	}
}
