// The room hub: EditionManager sets up every part of the Obvanor scene, shows the coins, and a tap
// on one of its buttons opens a part and switches the hub's state.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityHost;
using Xunit;

public class HubTests
{
	[Fact]
	public void TheHubSetsUpItsPartsAndATapOpensTheRoomCustomizer()
	{
		Scene.Fresh();
		EditionManager hub = null;
		Host.Build(() => {
			Scene.Camera();
			hub = new GameObject("hub").AddComponent<EditionManager>();
			Scene.Fill(hub);
			foreach (Component part in new Component[] { hub.customizeObvanor, hub.customizeRoom, hub.photoManager,
				Host.Get<SkatesManager>(hub, "skates"), Host.Get<PopupPurchase>(hub, "store"), Host.Get<ItemPurchase>(hub, "itemPurchase"),
				Host.Get<AlertManager>(hub, "alert"), Host.Get<ParentalControl>(hub, "parental"),
				Host.Get<BuyCoinsPopUp>(hub, "buyCoins"), Host.Get<AllGameManager>(hub, "allGame") })
				part.gameObject.SetActive(false);

			CustomObvanor custom = hub.customizeObvanor;
			Host.Set(custom, "Packages", new UserInfo.Item[0]);
			custom.body.sharedMaterials = custom.body2.sharedMaterials = new[] { new Material((Shader)null), new Material((Shader)null) };

			SkatesManager skates = Host.Get<SkatesManager>(hub, "skates");
			skates.gameObject.AddComponent<Swipe>();
			Host.Set(skates, "Skates", new[] { new UserInfo.Item { id = "SkateBen10Generic" } });
			GameObject shelf = new GameObject("SkateBen10Generic");
			shelf.transform.parent = skates.transform;
			new GameObject("Spell").transform.parent = shelf.transform;
			new GameObject("Skate").transform.parent = shelf.transform;
			hub.ObvanorSkate.transform.parent = hub.obvanor.transform;
			GameObject.DestroyImmediate(skates.ObvanorSkate);
			skates.ObvanorSkate = hub.ObvanorSkate;

			TelevisionManager tv = Host.Get<TelevisionManager>(hub, "television");
			tv.gameObject.AddComponent<ReconfigureX>();
			new GameObject("Television").transform.parent = tv.transform;
			new GameObject("BG").transform.parent = tv.transform;
			tv.ViewCamera.AddClip(new AnimationClip("tv", 1f), "tv");
		});
		Host.Step();

		Assert.Same(hub, EditionManager.instance);
		Assert.Equal(EditionManager.GameState.Playing, hub.state);
		Assert.Equal(UserInfo.Coins.ToString(), hub.userMoney.text);
		Assert.Equal("PckBasicRoom-1", hub.background.material.mainTexture.name);
		Assert.Equal("6-DefaultHead", GD.Head);
		Assert.Equal(1, hub.customizeObvanor.headPivot.childCount);
		Assert.Same(Host.Get<SkatesManager>(hub, "skates"), SkatesManager.SKM);
		Assert.Same(SkatesManager.SKM.ObvanorSkate, hub.ObvanorSkate);
		Assert.False(hub.ObvanorSkate.activeSelf);
		Assert.Same(Host.Get<PopupPurchase>(hub, "store"), PopupPurchase.instance);
		Assert.NotNull(Photograph.ScreenShot);
		Assert.False(Host.Get<TelevisionManager>(hub, "television").gameObject.activeSelf);

		BasicButton btnRoom = Host.Get<BasicButton>(hub, "btnRoom");
		btnRoom.transform.position = new Vector3(2f, 2f, 0f);
		Host.TapOn(btnRoom);
		Host.Step();
		Assert.Equal(EditionManager.GameState.Room, hub.state);
		Assert.True(hub.customizeRoom.gameObject.activeSelf);
		Assert.False(hub.buttons.activeSelf);

		hub.goToGame();
		Assert.Equal(EditionManager.GameState.Playing, hub.state);
		Assert.False(hub.customizeRoom.gameObject.activeSelf);
		Assert.True(hub.buttons.activeSelf);
	}
}
