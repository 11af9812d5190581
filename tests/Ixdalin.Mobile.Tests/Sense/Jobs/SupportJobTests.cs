/*
 * Walks the support menu end to end: the device-failure count, the Sense's error list and its
 * linked page, the Sense FAQ with its page, and the contact entry. Each back step waits for the
 * previous page's text, so the navigation unwinds in order.
 */
namespace Ixdalin.Mobile.Tests.Sense.Jobs;

// One host at a time: each runs the app, the device and the cloud.
[Collection("Sense jobs")]
public class SupportJobTests
{
    [Fact]
    public async Task Support_CountsTheDeviceErrors_ExplainsThem_AndShowsTheFaq()
    {
        await using var run = await JobsRun.StartAsync();
        await run.Do("menu", "Menu support");
        // The failure title shows the count of device errors, 1 here.
        Assert.Contains("Support device failure title | 1", await run.Do("tap Menu support", "Support my lio portal title"));

        Assert.Contains("Waves", await run.Do("tap Support device failure title", "Waves"));
        var errors = await run.Do("tap Sense R90", "refresh device");
        Assert.Contains("== Sense R90 (SupportDeviceErrorsPage) ==", errors);
        Assert.Contains("102 - Sensor communication lost | A sensor or fan of the device does not answer as it should.", errors);
        // Tapping an error opens its explanation as a web page.
        Assert.Contains("web page", await run.Do("tap 102 - Sensor communication lost", "web page"));

        await run.Do("back", "refresh device");
        await run.Do("back", "Waves");
        await run.Do("back", "Support my lio portal title");
        await run.Do("tap Support faq title", "Support faq waves");
        var faq = await run.Do("tap Support faq sense", "Where do I place my Sense");
        Assert.Contains("What does the LED ring show", faq);
        Assert.Contains("web page", await run.Do("tap Where do I place my Sense", "web page"));
        // The three back steps and the contact tap run in call order and their screens are joined,
        // so the launcher line has to come from the final tap.
        Assert.Contains("[launcher] opens", await run.Do("back", "Support faq sense") + await run.Do("back", "Support faq waves") + await run.Do("back", "Support my lio portal title")
            + await run.Do("tap Support contact ixdalin title", "[launcher] opens"));
    }
}
