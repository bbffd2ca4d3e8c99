// Localized texts: lookup by id, the settings' language change refilling shown texts, the saved
// choice, and fonts shared through FontStore.
using System.IO;
using UnityEngine;
using UnityHost;
using Xunit;

public class LocalizationTests
{
	static string Fresh() { return Directory.CreateTempSubdirectory("loc").FullName; }

	/// <summary>
	/// Builds the text inside Host.Build and sets its id there, then steps one frame so the
	/// component can fill its TextMesh before the caller reads it.
	/// </summary>
	static LocalizedText Show(string id)
	{
		LocalizedText t = null;
		Host.Build(() => { t = new GameObject("text").AddComponent<LocalizedText>(); t.id = id; });
		Host.Step();
		return t;
	}

	[Fact]
	public void SettingsChangeTheLanguageAndItIsKept()
	{
		string dir = Fresh();
		Host.Reset(dir);
		// Init runs while the system language is German, and the system language is English by the
		// time of the first assertion, which expects English.
		Application.systemLanguage = SystemLanguage.German;
		LocalizationManager.Init();
		Application.systemLanguage = SystemLanguage.English;
		Assert.Equal(SystemLanguage.English, LocalizationManager.Language);
		Assert.Equal("Tournament", LocalizationManager.GetText("tournamentString").text);
		// An id with no entry gives null, not an empty text.
		Assert.Null(LocalizationManager.GetText("noSuchText"));
		LocalizedText t = Show("txNoStars");
		Assert.Equal("Not enough stars.", t.GetComponent<TextMesh>().text);

		int fired = 0;
		// The handler is removed again before the assertions, because onLoadLanguage is a static
		// event and would otherwise still count in later tests.
		LocalizationManager.LoadLanguage count = () => fired++;
		LocalizationManager.onLoadLanguage += count;
		UISettings settings = null;
		Host.Build(() => settings = new GameObject("settings").AddComponent<UISettings>());
		// Host.Set writes the settings' lang member by name, so the click below picks up
		// "Spanish".
		Host.Set(settings, "lang", "Spanish");
		settings.ClickChangeLanguage();
		LocalizationManager.onLoadLanguage -= count;
		// One click is expected to fire onLoadLanguage exactly once and to refill the text already
		// shown with its Spanish version.
		Assert.Equal(1, fired);
		Assert.Equal("No tienes suficientes estrellas.", t.GetComponent<TextMesh>().text);

		// Resetting onto the same directory and calling Init again must give back Spanish, so the
		// choice was kept in that directory.
		Host.Reset(dir);
		LocalizationManager.Init();
		Assert.Equal(SystemLanguage.Spanish, LocalizationManager.Language);
		Assert.Equal("Torneo", LocalizationManager.GetText("tournamentString").text);
		// The language is static state, so the test sets English back for the tests that follow.
		LocalizationManager.NewLanguage(SystemLanguage.English);
	}

	[Fact]
	public void FontsAreSharedUntilTheLastRelease()
	{
		Host.Reset(Fresh());
		LocalizationManager.NewLanguage(SystemLanguage.Arabic);
		LocalizedText t = Show("txPurchaseSuccess");
		Font font = t.GetComponent<TextMesh>().font;
		Assert.NotNull(font);
		Assert.Same(font, FontStore.GetFont("Arabic"));
		// Destroying the only text that uses the font is expected to leave the stored Font
		// unchanged.
		Object.Destroy(t.gameObject);
		Host.Step();
		Assert.Same(font, FontStore.GetFont("Arabic"));
		// Two releases, one for each GetFont call in the assertions above, are what the test needs
		// before GetFont gives a different Font object.
		FontStore.ReleaseFont("Arabic");
		FontStore.ReleaseFont("Arabic");
		Assert.NotSame(font, FontStore.GetFont("Arabic"));
		// Releases the hold taken by the GetFont call in the assertion above.
		FontStore.ReleaseFont("Arabic");
		LocalizationManager.NewLanguage(SystemLanguage.English);
	}
}
