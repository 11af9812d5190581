using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Logic.Repositories;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Prism.Navigation;
using static Ixdalin.Mobile.Tests.Sense.Wizard.SenseWizardTests;
using static Ixdalin.Mobile.Tests.Sense.Wizard.WizardStack;

namespace Ixdalin.Mobile.Tests.Sense.Wizard;

[Collection("Sense wizard")]
public class WizardRulesTests
{
    [Fact]
    public async Task AManuallyEnteredCode_IsRefusedWhenWrong_AndAcceptedOnTheDevicesHotspot()
    {
        var (stack, device, authorised) = await AuthoriseAsync(DeviceType.Sense, "SENSE", 0);
        var connections = stack.Container.Resolve<ILocalConnectionInfoRepository>();
        // The key stored at authorisation is kept so a refused code can be shown to leave it
        // unchanged.
        var key = connections.GetApiKeyById(device.DeviceId);
        // "Can't activate the authorisation" offers to enter the code by hand.
        await Get<INavigationService>(authorised, "NavigationService").NavigateAsync("SetupCantActivateAuthorisationPage");
        await TapAsync(await stack.ShownAsync("SetupCantActivateAuthorisation"), "CommandEnterCodeManually");
        var enterCode = await stack.ShownAsync("SetupEnterCode");

        Get<InputCell>(enterCode, "InputCode").Value = "not-the-code";
        await TapAsync(enterCode, "CommandSubmit");
        Assert.True(Get<bool>(enterCode, "ShowAuthorisationFailed"));
        // A wrong code must not overwrite the stored key.
        Assert.Equal(key, connections.GetApiKeyById(device.DeviceId));

        // The code on the device's label, entered with the phone on the device's hotspot.
        stack.Wifi.Ssid = "IXDALIN-" + device.WarrantyNumber;
        try
        {
            Get<InputCell>(enterCode, "InputCode").Value = key;
            await TapAsync(enterCode, "CommandSubmit");
            await stack.ShownAsync("SetupAuthorisation");
        }
        finally
        {
            // The shared stack's Wi-Fi starts on "Home", so it is reset for the wizard tests that
            // run after this one.
            stack.Wifi.Ssid = "Home";
        }
    
    }

    [Fact]
    public async Task WhenTheCloudRefusesTheDevice_TheAddToAccountFailurePageIsShown()
    {
        var (stack, device, authorised) = await AuthoriseAsync(DeviceType.Sense, "SENSE", 1);
        // A warranty number the cloud does not know for this serial number.
        var known = stack.Container.Resolve<Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces.IDeviceRepository>().GetDeviceById(device.DeviceId);
        // Kept so the repository's device can be put back as it was.
        var warranty = known.Device.WarrantyNumber;
        known.Device.WarrantyNumber = "W-000000";
        try
        {
            await Get<INavigationService>(authorised, "NavigationService").NavigateAsync("LinkToHomeWiFiAddDevicePage",
                new NavigationParameters { { "SelectedDeviceId", device.DeviceId } });
            await stack.ShownAsync("LinkToHomeWiFiAddDeviceFailed");
        }
        finally
        {
            // The repository object outlives this test, so later tests would otherwise see the
            // unknown warranty number.
            known.Device.WarrantyNumber = warranty;
        }
    }
}
