namespace Ixdalin.Mobile.Tests.Sense.Jobs;

// One host at a time: each runs the app, the device and the cloud.
[Collection("Sense jobs")]
public class SettingsJobTests
{
    [Fact]
    public async Task Settings_LanguageAndUnits_ChangeTheTextsAndTheValuesShown()
    {
        await using var run = await JobsRun.StartAsync();
        await run.Do("menu", "Menu support");
        await run.Do("tap Menu settings", "Settings about legal disclaimer");

        await run.Do("tap Settings app units title", "Settings app units clock am pm");
        await run.Do("tap Settings app units temperature fahrenheit", "Settings app units clock am pm");
        await run.Do("back", "Settings about legal disclaimer");
        await run.Do("tap Settings app language title", "Settings app language russian");
        await run.Do("tap Settings app language dutch", "Settings app language russian");
        Assert.Contains("Taal | Nederlands", await run.Do("back", "Juridische kennisgeving"));

        await run.Do("menu", "Ondersteuning");
        await run.Do("tap Home", "Current status last measurement");
        var sensors = await run.Do("tap " + JobsRun.Number(await run.Do("show", "button \"button\""), "button \"button\""), "ppb");
        Assert.Matches(@"Temperature \| Good \| Good \| [\d.]+ °F", sensors);
    }

    [Fact]
    public async Task Settings_DeviceDetails_RenameRestartAndWifiStatusReachTheDevice()
    {
        await using var run = await JobsRun.StartAsync();
        await run.Do("menu", "Menu support");
        await run.Do("tap Menu settings", "Settings about legal disclaimer");
        Assert.Contains("Waves", await run.Do("tap Settings my devices", "Settings my devices add device"));
        await run.Do("tap Sense R90", "Settings device details unlink device");

        await run.Do("tap Settings device details installation details", "firmware version");
        await run.Do("type Settings installation details name = Living room Eva", "firmware version");
        await run.Do("tap 1", "General discard");
        Assert.Contains("== Living room Eva (SettingsDeviceDetailsPage)", await run.Do("tap General save", "unlink device"));
        Assert.Equal("Living room Eva", (string?)(await run.DeviceAsync("SENSE", "constellation/global")).SelectToken("device_name.value"));

        var wifi = await run.Do("tap Settings device details wifi configuration", "reconfigure wifi");
        Assert.Contains("mac address | 24:0A:C4:00:00:01", wifi);
        await run.Do("back", "unlink device");

        await run.Do("tap Settings device details restart device", "General cancel");
        await run.Do("tap General ok", "==");
        Assert.True((long)(await run.DeviceAsync("SENSE", "global/uptime"))["uptime"]! < 5);
    }
}
