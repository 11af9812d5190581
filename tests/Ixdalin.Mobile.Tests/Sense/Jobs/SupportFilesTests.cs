/*
 * Checks the FAQ and error pages the app ships, through FileManager: one theory maps an error code
 * to its explanation text or null, the other reads the Dutch Sense FAQ titles.
 */
using System.Reflection;
using Ixdalin.Mobile.Core.Ui.Models.Enums;
using Ixdalin.Mobile.Core.Ui.Utils.Loggers;
using Ixdalin.Mobile.Sdk.Core.Models;
using FileManager = Ixdalin.Mobile.Sense.Managers.FileManager;

namespace Ixdalin.Mobile.Tests.Sense.Jobs;

/// <summary>The FAQ and error pages the app ships, as the support pages look them up.</summary>
public class SupportFilesTests
{
    /// <summary>
    /// DispatchProxy.Create builds an IAnalyticsLogger whose calls all go to the Invoke of
    /// SenseAppTests.NoPlatform.
    /// </summary>
    private readonly FileManager _files = new((IAnalyticsLogger)DispatchProxy.Create(typeof(IAnalyticsLogger), typeof(SenseAppTests.NoPlatform)));

    /// <summary>
    /// Each row gives a code, a language and the expected text; a null row passes only if the
    /// lookup returns null.
    /// </summary>
    [Theory]
    [InlineData("102", "en", "A sensor or fan of the device does not answer as it should.")]
    [InlineData("1020", "en", null)] // the 1XX page covers three-digit codes only
    [InlineData("205", "en", null)]
    public void ErrorExplanation_IsTheFirstParagraphOfThePageCoveringTheCode(string code, string language, string? expected) =>
        Assert.Equal(expected, _files.GetExplanationForError(code, DeviceType.Waves, language));

    /// <summary>
    /// Assert.Equal compares the two sequences element by element, so the titles must come back in
    /// this order and be exactly these two.
    /// </summary>
    [Fact]
    public void FaqTitles_AreTheDevicesPagesInTheLanguage_Sorted() =>
        Assert.Equal(["Waar plaats ik mijn Sense", "Wat toont de LED-ring"], _files.GetFaqTitlesAndFilePaths(FaqEnum.Sense, "nl").Select(f => f.Title));
}
