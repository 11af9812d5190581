using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Logic.Devices.Enums;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using Ixdalin.Mobile.Sense.Models.CellModels;
using static Ixdalin.Mobile.Tests.Sense.Wizard.SenseWizardTests;
using static Ixdalin.Mobile.Tests.Sense.Wizard.WizardStack;

namespace Ixdalin.Mobile.Tests.Sense.Wizard;

[Collection("Sense wizard")]
public class HealthboxGoWizardTests
{
    [Fact]
    public async Task EndUser_TriesAndSetsTheHealthboxGoFlowRate_LinksItToHomeWiFi_AndAddsItToTheAccount()
    {
        var (stack, device, authorised) = await AuthoriseAsync(DeviceType.HealthBoxGo, "HEALTHBOX_GO", 1);
        Assert.Equal("OkNotConfigured", Get<object>(authorised, "AuthorisationState").ToString());
        await TapAsync(authorised, "CommandMainAction");
        await EnterLocationAsync(stack, "HEALTHBOX_GO", device);

        // The slider starts at the device's default flow rate; moving it runs the fan at that level (boost test).
        var flowrate = await stack.ShownAsync("ConfigurationHealthboxFlowrate");
        await IdleAsync(flowrate);
        var slider = Get<HorizontalSliderCell>(flowrate, "_flowrateCell");
        Assert.Equal((60, true), (slider.Value, slider.IsEnabled));
        slider.Value = 70;
        await TapAsync(flowrate, "CommandVentilationLevelChanged", (int?)70);
        for (var i = 0; i < 50 && !slider.IsEnabled; i++) await Task.Delay(100);
        var boost = await stack.DeviceAsync("HEALTHBOX_GO", "/v1/decision/room/boost", device.DeviceId);
        Assert.Equal((true, 70), ((bool)boost["enable"]!, (int)boost["level"]!));

        await TapAsync(flowrate, "CommandContinue");
        Assert.False((bool)(await stack.DeviceAsync("HEALTHBOX_GO", "/v1/decision/room/boost", device.DeviceId))["enable"]!);
        Assert.Equal("configured", (string?)(await stack.DeviceAsync("HEALTHBOX_GO", "/v1/device/configured", device.DeviceId))["state"]);
        // The minimum keeps its share of the nominal: 20 of 60 becomes 23.33 of 70.
        var room = await stack.DeviceAsync("HEALTHBOX_GO", "/v1/decision/room", device.DeviceId);
        Assert.Equal((70, 23.33), ((int)room["nominal"]!, Math.Round((double)room["minimum"]!, 2)));

        // An end user links it to the home network (an open one needs no password), then to the account.
        var wifi = await stack.ShownAsync("LinkToHomeWiFi");
        await IdleAsync(wifi);
        var guest = Get<System.Collections.IEnumerable>(wifi, "Items").OfType<SetupWifiCell>().Single(c => c.WifiModel.Name == "Guest");
        await TapAsync(wifi, "CommandSelectWifi", guest.WifiModel);
        var status = await stack.ShownAsync("LinkToHomeWiFiLinkingStatus", 60);
        await IdleAsync(status);
        // Linked: the phone joins that network too before it goes on.
        stack.Wifi.Ssid = "Guest";
        await TapAsync(status, "CommandContinue");
        await stack.ShownAsync("LinkToHomeWiFiAddDeviceStatus", 60);
        var linked = stack.Container.Resolve<IDeviceRepository>().GetDevices(DeviceOriginEnum.LinkedToUser);
        Assert.Contains(linked, d => d.Device.SerialNumber == device.SerialNumber);
    }
}
