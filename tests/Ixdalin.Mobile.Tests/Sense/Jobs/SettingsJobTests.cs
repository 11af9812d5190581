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
        // Fahrenheit is picked while the texts are still English, so the waits here can still use
        // the English labels.
        await run.Do("tap Settings app units temperature fahrenheit", "Settings app units clock am pm");
        await run.Do("back", "Settings about legal disclaimer");
        await run.Do("tap Settings app language title", "Settings app language russian");
        await run.Do("tap Settings app language dutch", "Settings app language russian");
        // Once Dutch is chosen, the settings texts turn Dutch, so this wait and the next menu wait
        // use the Dutch labels.
        Assert.Contains("Taal | Nederlands", await run.Do("back", "Juridische kennisgeving"));

        await run.Do("menu", "Ondersteuning");
        await run.Do("tap Home", "Current status last measurement");
        // Number takes the last match, so this taps the last "button" entry on the dashboard; ppb
        // shows that the sensor list has loaded.
        var sensors = await run.Do("tap " + JobsRun.Number(await run.Do("show", "button \"button\""), "button \"button\""), "ppb");
        // The °F suffix shows that the unit choice changed the values shown, not only the setting
        // on its page.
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
        // Item 1 brings up the discard prompt, and saving from it writes the name.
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

    [Fact]
    public async Task Settings_InstallationDetails_NameRoomSettingsAndZoneIconsReachTheDevices_AlsoAfterADeviceIsRemoved()
    {
        // All three serials are passed, so the default user also owns the Healthbox Go that this
        // test renames and then unlinks.
        await using var run = await JobsRun.StartAsync(null, JobsRun.Email, JobsRun.Password, "SN-SENSE-0001", "SN-WAVES-0002", "SN-HBGO-0003");
        await run.Do("menu", "Menu support");
        await run.Do("tap Menu settings", "Settings about legal disclaimer");
        await run.Do("tap Settings my devices", "Settings my devices add device");
        await run.Do("tap Healthbox Go", "Settings device details unlink device");

        await run.Do("tap Settings device details installation details", "firmware version");
        await run.Do("type Settings installation details name = Hall Go", "firmware version");
        await run.Do("tap 1", "General discard");
        await run.Do("tap General save", "unlink device");
        Assert.Equal("Hall Go", (string?)(await run.DeviceAsync("HEALTHBOX_GO", "constellation/global")).SelectToken("device_name.value"));

        // Removing a device reloads the others: their local entries still open.
        await run.Do("tap Settings device details unlink device", "General cancel");
        // With the Go unlinked, the device list shows its no-devices entry; the Waves tapped next
        // must still open.
        Assert.Contains("Settings my devices no hbgo devices", await run.Do("tap Settings device details unlink", "Settings my devices add device"));
        await run.Do("tap Waves", "unlink device");
        await run.Do("tap Settings device details installation details", "firmware version");

        // Room settings: the zone icon and the custom name come back from their pages.
        await run.Do("tap Settings installation details personalise zone id", "Settings room settings description");
        // The icon chooser is a separate page, reached from room settings.
        await run.Do("tap Settings room settings zone icon", "(SettingsChooseZoneIconPage)");
        await run.Do("tap Room type babyroom", "Room type hallway");
        // Going back returns the chosen room type to room settings, where it shows as an entry's
        // value.
        await run.Do("back", "= \"Room type babyroom\"");
        // The custom name goes into the entry found by the label given.
        await run.Do("type Room type bathroom = Bath Eva", "Settings room settings description");
        // The zone line on installation details now shows the custom name.
        Assert.Contains("Bath Eva | Settings installation details personalise zone id", await run.Do("back", "firmware version"));
        await run.Do("tap 1", "General discard");
        await run.Do("tap General save", "unlink device");

        var global = await run.DeviceAsync("WAVES", "constellation/global");
        Assert.Equal("BabyRoom", (string?)global.SelectToken("icon.value"));
        Assert.Equal("Bath Eva", (string?)global.SelectToken("device_name.value"));
        Assert.Contains("Bath Eva | Settings installation details personalise zone id", await run.Do("tap Settings device details installation details", "firmware version"));

        // The Sense's zone icon changes in its reconfiguration (found on the LAN), started from its installation details.
        await run.Do("tap 1", "unlink device");
        await run.Do("back", "Settings my devices add device");
        await run.Do("tap Sense R90", "unlink device");
        await run.Do("tap Settings device details installation details", "firmware version");
        await run.Do("tap Settings installation details change configuration", "General cancel");
        // General ok confirms the reconfiguration. Each Define role continue then moves one page
        // on, and each wait names the page expected next.
        await run.Do("tap General ok", "button \"Define role continue\"");
        await run.Do("tap Define role continue", "(ConfigurationLocationPage)");
        await run.Do("tap Define role continue", "zone name description");
        await run.Do("tap Configuration choose building type zone icon", "Room type other");
        await run.Do("tap Room type office", "zone name description");
        await run.Do("tap Define role continue", "(ConfigurationZoneSpecificationPage)");
        // The size and occupation pickers must both be set before the continue button leads to
        // calibration.
        await run.Do("pick Configuration zone specification size zone = 40", "button \"Define role continue\"");
        await run.Do("pick Configuration zone specification occupation = 4", "button \"Define role continue\"");
        await run.Do("tap Define role continue", "Configuration calibration status finish");
        await run.Do("tap Configuration calibration status finish", "(DashboardPage)");
        Assert.Equal("Office", (string?)(await run.DeviceAsync("SENSE", "constellation/global")).SelectToken("icon.value"));
        await run.Do("menu", "Menu support");
        await run.Do("tap Menu settings", "Settings about legal disclaimer");
        await run.Do("tap Settings my devices", "Settings my devices add device");
        await run.Do("tap Sense R90", "unlink device");
        // Reopening the installation details from settings shows the zone type read back as
        // office.
        Assert.Contains("Settings installation details zone type | Room type office", await run.Do("tap Settings device details installation details", "firmware version"));
    }

    [Fact]
    public async Task Settings_VentilationAndVisualisation_ReachTheDevices()
    {
        await using var run = await JobsRun.StartAsync();
        await run.Do("menu", "Menu support");
        await run.Do("tap Menu settings", "Settings about legal disclaimer");
        await run.Do("tap Settings my devices", "Settings my devices add device");
        await run.Do("tap Waves", "unlink device");

        await run.Do("tap Settings device details ventilation setup", "Settings ventilation setup sensor setup");
        await run.Do("pick MINIMUM VENTILATION LEVEL = 25", "Settings ventilation setup sensor setup");
        await run.Do("tap Settings ventilation setup sensor setup", "Settings co2 sensor setup description");
        await run.Do("pick THRESHOLD = 1000", "Settings co2 sensor setup description");
        await run.Do("back", "Settings ventilation setup sensor setup");
        await run.Do("tap 1", "General discard");
        await run.Do("tap General save", "unlink device");
        var room = await run.DeviceAsync("WAVES", "decision/room");
        // The device stores minimum and nominal flows rather than a percentage, so the level is
        // recomputed from them. For example, a minimum of 50 with a nominal of 200 gives 50 * 100
        // / 200 = 25.
        Assert.Equal(25, (double)room["minimum"]! * 100 / (double)room["nominal"]!);
        // The threshold of 1000 picked for CO2 is stored as the static maximum of the CO2 demand.
        Assert.Equal(1000, (double)room.SelectToken("demand.CO2.static.maximum")!);

        await run.Do("back", "Settings my devices add device");
        await run.Do("tap Sense R90", "unlink device");
        await run.Do("tap Settings device details visualisation", "Settings visualisation preferred sensor description");
        await run.Do("pick Settings visualisation led feedback = 80", "Settings visualisation preferred sensor description");
        await run.Do("tap Settings visualisation repeat led feedback", "(SenseRepeatLedFeedbackPage)");
        await run.Do("pick Settings visualisation repeat led feedback time interval = 15", "time interval");
        var visualisation = await run.Do("back", "Settings visualisation preferred sensor description");
        // The comfort index follows the temperature alone (the icon after the comfort index's).
        await run.Do($"tap {JobsRun.Number(visualisation, "GroupedListPreferredSensorsViewCell") + 2}", "Settings visualisation preferred sensor description");
        await run.Do("tap 1", "General discard");
        await run.Do("tap General save", "unlink device");

        var ledFeedback = await run.DeviceAsync("SENSE", "decision/led_feedback");
        // The brightness 80 and the display time 15 come from the two pickers above.
        Assert.Equal(80, (int)ledFeedback.SelectToken("led_ring.brightness")!);
        Assert.Equal(15, (int)ledFeedback.SelectToken("display_time.time")!);
        var comfortIndex = await run.DeviceAsync("SENSE", "decision/comfort_index");
        // Choosing a preferred sensor turns the default comfort index off.
        Assert.False((bool)comfortIndex["default"]!);
        // The sensors are compared in order as sensor=weight strings. This checks both their order
        // and that temperature alone carries a weight.
        Assert.Equal(["temp=1", "rh=0", "AVOC=0", "co2=0", "light=0", "sound=0"],
            comfortIndex["preferred_sensors"]!.Select(sensor => $"{sensor["sensor"]}={(double)sensor["weight"]!}"));
        // Reopening visualisation shows the slider at 80, which confirms the saved value was read
        // back.
        Assert.Contains("slider \"Settings visualisation led feedback\" = 80", await run.Do("tap Settings device details visualisation", "Settings visualisation preferred sensor description"));
    }
}
