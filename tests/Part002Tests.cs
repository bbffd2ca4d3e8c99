// The 002 part's jobs: touch buttons and swipes, text helpers, rewards, Arabic text, PNG saving, sound.
using System.Collections.Generic;
using System.IO;
using UnityArabicSupport;
using UnityEngine;
using UnityHost;
using Xunit;

public class Part002Tests
{
	/// <summary>
	/// Makes a camera and a BasicButton on a BoxCollider with an empty colliders list. The scale
	/// sets how large the button is on screen.
	/// </summary>
	static BasicButton Button(Vector3 scale)
	{
		BasicButton b = null;
		Host.Build(() => {
			Scene.Camera();
			b = new GameObject("button", typeof(BoxCollider)).AddComponent<BasicButton>();
			b.colliders = new List<Collider>();
			b.transform.localScale = scale;
		});
		return b;
	}

	[Fact]
	public void ATapClicksAButtonAndAReleaseThirtyPixelsAwayDoesNot()
	{
		Scene.Fresh();
		BasicButton b = Button(new Vector3(8f, 8f, 1f));
		int clicks = 0;
		b.onClick += () => clicks++;
		Host.TapOn(b);
		Assert.Equal(1, clicks);

		// Press, move 30 pixels, release: the state still ends in EndPress, yet no click is
		// counted.
		Vector2 p = Host.ScreenPoint(b.transform.position);
		Host.Down(0, p); Host.Step();
		Host.Move(0, p + new Vector2(30f, 0f)); Host.Step();
		Host.Up(0); Host.Step();
		Assert.Equal(BasicButton.State.EndPress, b.state);
		Assert.Equal(1, clicks);
		// Releasing at the screen origin, off the button, leaves no collider recorded as where the
		// touch ended.
		Host.Down(0, p); Host.Step();
		Host.Move(0, new Vector2(0f, 0f)); Host.Step();
		Host.Up(0); Host.Step();
		Assert.Null(Mouse.GetTouch.endColl);

		// A plain tap at the same point clicks again, so the cancelled presses left nothing that
		// blocks the next click.
		Host.Tap(p, 6);
		Assert.Equal(2, clicks);
		// A second, offset collider is added to the private colls list. A press at the button's
		// centre still reaches Press and clicks.
		BoxCollider second = b.gameObject.AddComponent<BoxCollider>();
		second.center = new Vector3(1f, 0f, 0f);
		second.size = new Vector3(0.5f, 1f, 1f);
		Host.Set(b, "colls", new Collider[] { b.collider, second });
		Host.Down(0, p); Host.Step(2);
		Assert.Equal(BasicButton.State.Press, b.state);
		Host.Up(0); Host.Step();
		Assert.Equal(3, clicks);
	}

	/// <summary>
	/// Drags horizontally by dx screen pixels, starting from the component's on-screen position.
	/// </summary>
	static void DragFrom(Component c, float dx)
	{
		Vector2 p = Host.ScreenPoint(c.transform.position);
		Host.Drag(p, p + new Vector2(dx, 0f));
	}

	[Fact]
	public void BasicSwipeScrollsAndClampsBetweenStartAndLimit()
	{
		Scene.Fresh();
		BasicSwipe s = null;
		Transform item = null;
		Host.Build(() => {
			Scene.Camera();
			s = new GameObject("list").AddComponent<BasicSwipe>();
			Scene.Fill(s);
			new GameObject("item").transform.parent = s.transform;
			item = new GameObject("item2").transform;
			item.parent = s.transform;
			s.Horizontal = true;
			s.LimitVal = -5f;
		});
		Host.Step();
		// Laying out the two children puts the second at local x -3.5.
		Assert.Equal(-3.5f, item.localPosition.x, 3);

		// -100 pixels moves the list to -1. At that rate a further -1000 would reach -11, so the
		// -5 result is the LimitVal clamp. +1000 stops at the start, 0.
		DragFrom(s.SwipeCol, -100f);
		Assert.Equal(-1f, s.transform.position.x, 3);
		DragFrom(s.SwipeCol, -1000f);
		Assert.Equal(-5f, s.transform.position.x, 3);
		DragFrom(s.SwipeCol, 1000f);
		Assert.Equal(0f, s.transform.position.x, 3);
	}

	[Fact]
	public void ProvisionalSwipeScrollsThroughMouseAndClamps()
	{
		Scene.Fresh();
		ProvisionalSwipe s = null;
		Host.Build(() => {
			Scene.Camera();
			s = new GameObject("list").AddComponent<ProvisionalSwipe>();
			Scene.Fill(s);
			// Here the limit is positive, so the list scrolls rightwards: +100 to 1, +1000 clamped
			// at 3, and -1000 back to 0.
			Host.Set(s, "LimitVal", 3f);
			Host.Set(s, "deltaPosition", 0.01f);
		});
		// PosisionateItems runs before the first step, so the items are placed before any drag.
		s.PosisionateItems();
		Host.Step();

		DragFrom(s.swipeCol, 100f);
		Assert.Equal(1f, s.transform.position.x, 3);
		DragFrom(s.swipeCol, 1000f);
		Assert.Equal(3f, s.transform.position.x, 3);
		DragFrom(s.swipeCol, -1000f);
		Assert.Equal(0f, s.transform.position.x, 3);
	}

	[Fact]
	public void StringBreakerWrapsAtSpacesAndReversesArabicLines()
	{
		// Breaks at spaces once a line would pass the width. A longer word ("abcdefgh" at width 4)
		// stays whole, and existing newlines are kept. With width 0 and the last flag set, the
		// line order is reversed and nothing is wrapped.
		Assert.Equal("aaa\nbbb\nccc", StringHelper.StringBreaker("aaa bbb ccc", 5));
		Assert.Equal("abcdefgh\nij", StringHelper.StringBreaker("abcdefgh ij", 4));
		Assert.Equal("ab\ncd\nef", StringHelper.StringBreaker("ab\ncd ef", 3));
		Assert.Equal("ccc\naaa bbb", StringHelper.StringBreaker("aaa bbb\nccc", 0, true));
	}

	[Fact]
	public void SearchesFindTheNthMatchUpToTheEnd()
	{
		// The last argument picks which match: the second "ab" in "abxab" is at 3. A missing
		// substring gives -1. The search starts at the given index, so "a,b" from 2 finds no
		// comma.
		Assert.Equal(3, StringHelper.findIndexSubString("abxab", "ab", 0, 2));
		Assert.Equal(-1, StringHelper.findIndexSubString("abxab", "bb", 0, 1));
		Assert.Equal(3, StringHelper.findIndexSubString("abxab".ToCharArray(), "ab", 0, 2));
		Assert.Equal(4, StringHelper.findIndexChar("a,b,,", ',', 0, 3));
		Assert.Equal(-1, StringHelper.findIndexChar("a,b", ',', 2, 1));
		Assert.Equal(2, StringHelper.findIndexSubString("ab,c", ",", 0, 1));
		Assert.Equal(2, StringHelper.findIndexSubString("ab,c".ToCharArray(), ",", 0, 1));
	}

	[Fact]
	public void RemoveHTMLCodesLeavesPlainText()
	{
		string html = "<p>Hi&nbsp;<strong>you</strong>\n</p><a href=\"x\" target=\"_blank\">go</a>&#8220;q&#8221;<br />&#8211;";
		// Paragraph ends and br tags become newlines, and entities become plain characters. A lone
		// unclosed "<a x" is left as text.
		Assert.Equal("Hi you\ngo\"q\"\n-", StringHelper.removeHTMLCodes(html));
		Assert.Equal("see go <a x", StringHelper.removeHTMLCodes("see <a id=x>go</a> <a x"));
	}

	[Fact]
	public void ParsersReadShortCodes()
	{
		// A "0x" prefix is accepted, and an eighth hex pair is the alpha.
		Assert.Equal(new Color(1f, 128f / 255f, 0f, 1f), StringHelper.StringHexToColor("0xFF8000"));
		Assert.Equal(0x80 / 255f, StringHelper.StringHexToColor("00000080").a);
		Assert.Equal(new Vector3(1.5f, 2f, -3f), StringHelper.StringToVector3("1.5,2,-3"));
		Assert.Equal(TextAnchor.MiddleRight, StringHelper.StringToAnchor("mr"));
		// null falls back to UpperLeft. Alignment matching is case-sensitive, so "Right" falls
		// back to Left.
		Assert.Equal(TextAnchor.UpperLeft, StringHelper.StringToAnchor(null));
		Assert.Equal(TextAlignment.Right, StringHelper.StringToAlignment("right"));
		Assert.Equal(TextAlignment.Left, StringHelper.StringToAlignment("Right"));
		foreach (string code in new[] { "pt", "es", "fr", "it", "ru", "ar", "tr", "de", "en" })
			Assert.Equal(code, StringHelper.LanguageToString(StringHelper.StringToLanguage(code)));
		// An unknown code gives English. StringToInt drops non-digits, so "1a2" becomes 102.
		Assert.Equal(SystemLanguage.English, StringHelper.StringToLanguage("xx"));
		Assert.Equal(102, StringHelper.StringToInt("1a2"));
	}

	[Fact]
	public void RewardFromJsonReadsItsFieldsAndSkipsWhatIsMissing()
	{
		PlayhavenReward r = PlayhavenReward.rewardFromJson("{\"name\":\"coins\",\"quantity\":25,\"receipt\":\"r-1\"}");
		Assert.Equal(("coins", 25, "r-1"), (r.name, r.quantity, r.receipt));
		// Text that isn't JSON leaves the reward's fields at their defaults.
		r = PlayhavenReward.rewardFromJson("not json");
		Assert.Equal((null, 0), (r.name, r.quantity));
	}

	[Fact]
	public void SetArabic3dTextPutsTheFixedTextOnItsTextMesh()
	{
		Scene.Fresh();
		const string raw = "مرحبا بك";
		TextMesh t = null;
		Host.Build(() => {
			t = new GameObject("label").AddComponent<TextMesh>();
			t.gameObject.AddComponent<SetArabic3dText>().text = raw;
		});
		Host.Step();
		Assert.Equal(ArabicFixer.Fix(raw), t.text);
		// Checks that Fix changed the text, so the equality above can't pass just by copying the
		// raw string.
		Assert.NotEqual(raw, t.text);
	}

	[Fact]
	public void PngEncoderWritesAPngOfTheTexturesSize()
	{
		Scene.Fresh();
		// The path is relative to persistentDataPath, and the "shots" folder must end up there.
		// The first 24 bytes are compared with a fixed table.
		PNGEncoder.EncodeAndSave(new Texture2D(7, 5), "shots/p.png");
		byte[] f = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "shots/p.png"));
		Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 7, 0, 0, 0, 5 }, f[..24]);
	}

	[Fact]
	public void SoundVolumesStayInPlayerPrefsAndAButtonClickSoundsWhenOn()
	{
		Scene.Fresh();
		string dir = Application.persistentDataPath;
		// At volume 0, a tapped button with ButtonSound creates no "PlaySound" object.
		MusicStatic.Volume = 0f;
		BasicButton b = Button(Vector3.one);
		b.gameObject.AddComponent<ButtonSound>();
		Host.TapOn(b);
		Assert.Null(GameObject.Find("PlaySound"));

		MusicStatic music = null;
		// A MusicStatic created after the preference is set starts at that stored 0.5.
		PlayerPrefs.SetFloat("MusicVolume", 0.5f);
		Host.Build(() => music = new GameObject("music").AddComponent<MusicStatic>());
		Assert.Equal(0.5f, music.audio.volume);
		MusicStatic.Volume = 0.3f;
		SoundEffectsStatic.Volume = 0.6f;
		Assert.Equal(0.3f, music.audio.volume);
		// Resetting the host with the same data folder shows both volumes survive in PlayerPrefs.
		Host.Reset(dir);
		Assert.Equal((0.3f, 0.6f), (MusicStatic.Volume, SoundEffectsStatic.Volume));

		b = Button(Vector3.one);
		b.gameObject.AddComponent<ButtonSound>();
		Host.TapOn(b);
		// With effects on, the tap plays the "ButtonGeneric" clip as a one-shot on "PlaySound".
		Assert.Equal("ButtonGeneric", GameObject.Find("PlaySound").audio.lastOneShot.name);
	}
}
