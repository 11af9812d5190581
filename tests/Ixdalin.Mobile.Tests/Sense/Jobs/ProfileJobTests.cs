namespace Ixdalin.Mobile.Tests.Sense.Jobs;

// One host at a time: each runs the app, the device and the cloud.
[Collection("Sense jobs")]
public class ProfileJobTests
{
    [Fact]
    public async Task ProfileInfo_OfAnInstaller_ReadsTheProfileAndCompany_AndSavesTheChangesToTheCloud()
    {
        // Passing a single serial replaces the default ownership list, so this account owns only
        // the Sense.
        await using var run = await JobsRun.StartAsync(null, "jan.claes@installer.test", "Install-2024!", "SN-SENSE-0001");
        await run.Do("menu", "Menu support");
        await run.Do("tap Jan Claes", "Account settings log out");
        var profile = await run.Do("tap Account settings profile info", "po box");
        Assert.Contains("entry \"Profile info first name\" = \"Jan\"", profile);
        Assert.Contains("entry \"Profile info company name\" = \"Claes Ventilatie BV\"", profile);

        // The phone entry is found by its label and its current +32 value. The plus is escaped
        // because Number builds a regular expression from the pattern.
        await run.Do($"type {JobsRun.Number(profile, "entry \"General optional\" = \"\\+32")} = +32 470 12 34 56", "po box");
        await run.Do("tap Profile info address country", "Netherlands");
        await run.Do("tap Netherlands", "po box");
        await run.Do("type Profile info address city = Amsterdam", "po box");
        await run.Do("type Profile info company name = Claes Lucht BV", "po box");
        await run.Do("type Profile info company email = office@claes-lucht.test", "po box");
        await run.Do("type Profile info address street = Stationsstraat", "po box");
        // Item 1 leaves the edit page through a prompt that offers discard, and save is picked
        // from that prompt.
        await run.Do("tap 1", "General discard");
        await run.Do("tap General save", "Account settings log out");

        // Read again from the cloud.
        var reread = await run.Do("tap Account settings profile info", "po box");
        // The edited values must come back exactly as typed, including the spaces in the phone
        // number.
        Assert.Contains("entry \"General optional\" = \"+32 470 12 34 56\"", reread);
        Assert.Contains("Profile info address country | Netherlands", reread);
        Assert.Contains("entry \"Profile info address city\" = \"Amsterdam\"", reread);
        Assert.Contains("entry \"Profile info company name\" = \"Claes Lucht BV\"", reread);
        Assert.Contains("entry \"Profile info company email\" = \"office@claes-lucht.test\"", reread);
        Assert.Contains("entry \"Profile info address street\" = \"Stationsstraat\"", reread);
        // The VAT field was never edited, so its stored value must come back unchanged.
        Assert.Contains("entry \"Profile info company vat\" = \"BE0123456789\"", reread);
    }
}
