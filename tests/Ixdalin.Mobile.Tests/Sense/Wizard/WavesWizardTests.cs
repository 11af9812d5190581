using Ixdalin.Mobile.Sdk.Core.Models;
using Device = Ixdalin.Mobile.Sdk.Core.Models.Device;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Prism.Navigation;
using static Ixdalin.Mobile.Tests.Sense.Wizard.SenseWizardTests;
using static Ixdalin.Mobile.Tests.Sense.Wizard.WizardStack;

namespace Ixdalin.Mobile.Tests.Sense.Wizard;

[Collection("Sense wizard")]
public class WavesWizardTests
{
    [Fact]
    public async Task Installer_ReadsAndClearsTheWavesErrors_SetsItsFlowRate_AndCalibratesItAgainAfterACalibrationError()
    {
        var (stack, device, authorised) = await AuthoriseAsync(DeviceType.Waves, "WAVES", 0);
        // Not calibrated yet: the main action configures it.
        Assert.Equal("OkNotConfigured", Get<object>(authorised, "AuthorisationState").ToString());
        await TapAsync(authorised, "CommandMainAction");

        // The stand-in's Waves holds a critical error (WizardStack): the configuration shows the device's errors,
        // one in detail, and refreshing clears them on the device, which ends the list.
        var errors = await stack.ShownAsync("SetupErrorsList");
        await IdleAsync(errors);
        var error = Assert.Single(Get<System.Collections.IEnumerable>(errors, "Errors").OfType<ErrorCell>());
        await TapAsync(errors, "CommandSelectError", error.CommandParameter);
        var details = await stack.ShownAsync("SetupErrorDetails");
        Assert.Equal(("133 - Fan blocked", "General error - A sensor or fan of the device does not answer as it should."),
            (Get<string>(details, "TxtTitle"), Get<string>(details, "TxtDescription")));
        await Get<INavigationService>(details, "NavigationService").GoBackAsync();
        await TapAsync(await stack.ShownAsync("SetupErrorsList"), "CommandRefreshDevice");
        Assert.Empty(await stack.DeviceAsync("WAVES", "/v1/error", device.DeviceId));

        await EnterLocationAsync(stack, "WAVES", device);
        await CalibrateAsync(stack, device);

        // The stand-in's first calibration ends in an error: its troubleshooter, then configuring again.
        var calibrationError = await stack.ShownAsync("ConfigurationCalibrationError", 60);
        Assert.False((bool)(await stack.DeviceAsync("WAVES", "/v1/device/calibration/result", device.DeviceId))["performed"]!);
        await TapAsync(calibrationError, "CommandTroubleshooter");
        var troubleshooter = await stack.ShownAsync("ConfigurationTroubleshooter");
        Assert.Equal("Configuration troubleshooter calibration failed description1",
            Get<System.Collections.IEnumerable>(troubleshooter, "Items").OfType<SetupStyleableLabelCell>().First().Text);
        await Get<INavigationService>(troubleshooter, "NavigationService").GoBackAsync();
        await TapAsync(await stack.ShownAsync("ConfigurationCalibrationError"), "CommandReconfigure");
        await EnterLocationAsync(stack, "WAVES", device);
        await CalibrateAsync(stack, device);

        // The stand-in calibrates for two seconds.
        var status = await stack.ShownAsync("ConfigurationCalibrationStatus", 60);
        await IdleAsync(status);
        Assert.True((bool)(await stack.DeviceAsync("WAVES", "/v1/device/calibration/result", device.DeviceId))["performed"]!);
        await TapAsync(status, "CommandTroubleshooter");
        await stack.ShownAsync("ConfigurationTroubleshooter");
    }

    /// <summary>The flow rate of the room, and the device named after the room; calibrating starts.</summary>
    private static async Task CalibrateAsync(WizardStack stack, Device device)
    {
        var flowrate = await stack.ShownAsync("ConfigurationFlowrate");
        await IdleAsync(flowrate);
        Get<HorizontalSliderCell>(flowrate, "_flowrateCell").Value = 45;
        await TapAsync(flowrate, "CommandCalibrate");
        var room = await stack.DeviceAsync("WAVES", "/v1/decision/room", device.DeviceId);
        // 45 l/s, the unit chosen on the country page, is 162 m³/h on the device.
        Assert.Equal(162, (int)room["nominal"]!);
        var global = await stack.DeviceAsync("WAVES", "/v1/constellation/global", device.DeviceId);
        Assert.Equal("Bathroom", (string?)global["device_name"]!["value"]);
        // The icon is the room's RoomType name, as the zone icon readers parse it.
        Assert.Equal(RoomType.BathRoom,
            Enum.Parse<RoomType>((string)global["icon"]!["value"]!));
    }
}
