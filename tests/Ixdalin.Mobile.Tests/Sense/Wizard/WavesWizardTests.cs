using Ixdalin.Mobile.Sdk.Core.Models;
using static Ixdalin.Mobile.Tests.Sense.Wizard.SenseWizardTests;
using static Ixdalin.Mobile.Tests.Sense.Wizard.WizardStack;

namespace Ixdalin.Mobile.Tests.Sense.Wizard;

[Collection("Sense wizard")]
public class WavesWizardTests
{
    [Fact]
    public async Task Installer_SetsTheWavesFlowRate_AndCalibratesIt()
    {
        var (stack, device, authorised) = await AuthoriseAsync(DeviceType.Waves, "WAVES", 0);
        // Not calibrated yet: the main action configures it.
        Assert.Equal("OkNotConfigured", Get<object>(authorised, "AuthorisationState").ToString());
        await TapAsync(authorised, "CommandMainAction");
        await EnterLocationAsync(stack, "WAVES", device);

        var flowrate = await stack.ShownAsync("ConfigurationFlowrate");
        await IdleAsync(flowrate);
        Get<Ixdalin.Mobile.Sense.Models.CellModels.HorizontalSliderCell>(flowrate, "_flowrateCell").Value = 45;
        await TapAsync(flowrate, "CommandCalibrate");
        var room = await stack.DeviceAsync("WAVES", "/v1/decision/room", device.DeviceId);
        // 45 l/s, the unit chosen on the country page, is 162 m³/h on the device.
        Assert.Equal(162, (int)room["nominal"]!);

        // The stand-in calibrates for two seconds.
        var status = await stack.ShownAsync("ConfigurationCalibrationStatus", 60);
        await IdleAsync(status);
        Assert.True((bool)(await stack.DeviceAsync("WAVES", "/v1/device/calibration/result", device.DeviceId))["performed"]!);
        await TapAsync(status, "CommandTroubleshooter");
        await stack.ShownAsync("ConfigurationTroubleshooter");
    }
}
