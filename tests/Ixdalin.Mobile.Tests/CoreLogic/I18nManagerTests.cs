/*
 * Tests I18nManager's translation lookup and language choice. The chosen language outlives the
 * instance, so the second test puts it back to "en" in a finally block.
 */
using Ixdalin.Mobile.Core.Logic.Managers;

namespace Ixdalin.Mobile.Tests.CoreLogic;

public class I18nManagerTests
{
    private static readonly string[] Languages = ["en", "nl"];

    [Fact]
    public void Translate_LoadsTheStringsOfTheChosenLanguageAndKeepsTheChoice()
    {
        var manager = new I18nManager(Languages, typeof(I18nManagerTests)) { CurrentLanguage = "en" };
        Assert.Equal("Hello", manager.Translate("greeting"));
        // A key that is not found comes back wrapped in square brackets.
        Assert.Equal("[no_such_key]", manager.Translate("no_such_key"));

        manager.CurrentLanguage = "nl";
        Assert.Equal("Hallo", manager.Translate("greeting"));

        // A new manager takes the stored language.
        Assert.Equal("Hallo", new I18nManager(Languages, typeof(I18nManagerTests)).Translate("greeting"));
    }

    [Fact]
    public void Translate_ShowsKeysWhenTranslationsAreOffAndFailsForALanguageWithoutStrings()
    {
        var manager = new I18nManager(Languages, typeof(I18nManagerTests)) { CurrentLanguage = "fr" };
        // "fr" has no strings, so Translate is expected to throw InvalidOperationException.
        Assert.Throws<InvalidOperationException>(() => manager.Translate("greeting"));

        manager.TranslationsEnabled = false;
        try
        {
            // With translations off, the bracketed key comes back even for a language that has no
            // strings.
            Assert.Equal("[greeting]", manager.Translate("greeting"));
        }
        finally
        {
            manager.TranslationsEnabled = true;
            manager.CurrentLanguage = "en";
        }
    }
}
