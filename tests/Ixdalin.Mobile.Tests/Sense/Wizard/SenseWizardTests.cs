using Ixdalin.Mobile.Sdk.Core.Models;
using Device = Ixdalin.Mobile.Sdk.Core.Models.Device;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Models.CellModels;
using static Ixdalin.Mobile.Tests.Sense.Wizard.WizardStack;

namespace Ixdalin.Mobile.Tests.Sense.Wizard;

[Collection("Sense wizard")]
public class SenseWizardTests
{
    /// <summary>
    /// The shared steps: device type, role, search on the LAN, the device, authorisation (the
    /// stand-in's button is pressed after a while), then legislation country and address.
    /// </summary>
    internal static async Task<(WizardStack Stack, Device Device, object Authorised)> AuthoriseAsync(DeviceType type, string family, int role)
    {
        var stack = await GetAsync();
        stack.Wifi.Ssid = "Home";
        var start = await stack.NavigateAsync(NavigationUrls.MainPageSetupSelectDeviceType);
        Assert.True(start.Success, start.Exception?.ToString());

        await TapAsync(await stack.ShownAsync("SetupSelectDeviceType"), "CommandSelectDeviceType", (DeviceType?)type);
        var roles = await stack.ShownAsync("SetupDefineRole");
        await TapAsync(roles, "CommandSelectRole", Get<System.Collections.IList>(roles, "Roles")[role]);
        await TapAsync(roles, "CommandContinue");
        await TapAsync(await stack.ShownAsync("SetupStartSearch"), "CommandSearch");

        var select = await stack.ShownAsync("SetupSelectDevice");
        var device = Assert.Single(Get<System.Collections.IEnumerable>(select, "Items").OfType<SetupDeviceCell>()).Device;
        Assert.Equal($"127.0.0.1:{stack.DevicePorts[family]}", device.IpAddress);
        // The installer presses the device's button; the app knocks until it is pressed.
        stack.PressButton(family);
        await TapAsync(select, "CommandSelectDevice", (Guid?)device.DeviceId);

        var authorised = await stack.ShownAsync("SetupAuthorisation", 60);
        await IdleAsync(authorised);
        return (stack, device, authorised);
    }

    /// <summary>Legislation country (kept) and the address; both reach the device.</summary>
    internal static async Task EnterLocationAsync(WizardStack stack, string family, Device device)
    {
        var country = await stack.ShownAsync("ConfigurationCountrySelection");
        await IdleAsync(country);
        await TapAsync(country, "CommandContinue");
        Assert.Equal("BE", (string?)(await stack.DeviceAsync(family, "/v1/constellation/global", device.DeviceId))["legislation_country"]!["value"]);

        var address = await stack.ShownAsync("ConfigurationLocation");
        await IdleAsync(address);
        Get<Ixdalin.Mobile.Core.Ui.Models.CellModels.InputCell>(address, "InputStreetAddress").Value = "Markt";
        await TapAsync(address, "CommandContinue");
        Assert.Contains("Markt", (string?)(await stack.DeviceAsync(family, "/v1/constellation/global", device.DeviceId))["street"]!["value"]);
    }

    [Fact]
    public async Task Installer_SetsUpASense_FromDeviceTypeToHomeWiFi_AndEachStepReachesTheDevice()
    {
        var (stack, device, authorised) = await AuthoriseAsync(DeviceType.Sense, "SENSE", 0);
        // The stand-in's Sense is configured already: the installer configures it again.
        Assert.Equal("OkConfigured", Get<object>(authorised, "AuthorisationState").ToString());
        await TapAsync(authorised, "CommandAlternativeAction");
        await EnterLocationAsync(stack, "SENSE", device);

        // Sense: a public building (so the sensors are personalised), its zone icon, name and size.
        var building = await stack.ShownAsync("ConfigurationChooseBuildingType");
        await IdleAsync(building);
        Get<SetupSegmentedControlCell>(building, "_buildingTypeCell").ActiveSegmentIndex = 1;
        await TapAsync(building, "CommandSelectZoneIcon");
        await TapAsync(await stack.ShownAsync("ConfigurationChooseZoneIcon"), "CommandSelectZoneIcon", (RoomType?)RoomType.Office);
        Assert.Same(building, await stack.ShownAsync("ConfigurationChooseBuildingType"));
        Get<Ixdalin.Mobile.Core.Ui.Models.CellModels.InputCell>(building, "_zoneNameCell").Value = "Vergaderzaal";
        await TapAsync(building, "CommandContinue");
        var global = await stack.DeviceAsync("SENSE", "/v1/constellation/global", device.DeviceId);
        Assert.Equal(("Vergaderzaal", nameof(RoomType.Office)), ((string?)global["device_name"]!["value"], (string?)global["icon"]!["value"]));

        var zone = await stack.ShownAsync("ConfigurationZoneSpecification");
        await IdleAsync(zone);
        Get<HorizontalSliderCell>(zone, "_areaCell").Value = 2;
        Get<HorizontalSliderCell>(zone, "_occupationCell").Value = 12;
        await TapAsync(zone, "CommandContinue");
        global = await stack.DeviceAsync("SENSE", "/v1/constellation/global", device.DeviceId);
        Assert.Equal(("Public", "12"), ((string?)global["building_type"]!["value"], (string?)global["occupation"]!["value"]));

        var sensors = await stack.ShownAsync("ConfigurationPersonaliseSensors");
        await IdleAsync(sensors);
        await TapAsync(sensors, "CommandDarkModeActivationToggled", (bool?)true);
        await TapAsync(sensors, "CommandContinue");
        Assert.True((bool)(await stack.DeviceAsync("SENSE", "/v1/decision/dark_mode", device.DeviceId))["enable"]!);
        var completed = await stack.ShownAsync("ConfigurationCompleted");
        await IdleAsync(completed);

        // Wi-Fi and account: the device's list of networks, the password, linking, and the account.
        await TapAsync(completed, "CommandLinkToHomeWiFi");
        var wifi = await stack.ShownAsync("LinkToHomeWiFi");
        await IdleAsync(wifi);
        var networks = Get<System.Collections.IEnumerable>(wifi, "Items").OfType<SetupWifiCell>().Select(c => c.WifiModel).ToList();
        // One entry per network (the strongest), and its security tells whether a password and a user name are asked.
        Assert.Equal([("Home", true, false), ("Guest", false, false), ("Office", true, true)],
            networks.Select(n => (n.Name, n.IsSecured, n.IsCompanyPasswordRequired)));
        await TapAsync(wifi, "CommandSelectWifi", networks[0]);
        var password = await stack.ShownAsync("LinkToHomeWiFiEnterPassword");
        Get<Ixdalin.Mobile.Core.Ui.Models.CellModels.InputCell>(password, "InputPassword").Value = "home-secret";
        await TapAsync(password, "CommandLink");
        var linked = await stack.ShownAsync("LinkToHomeWiFiLinkingSuccessful", 60);
        Assert.Equal("Home", (string?)(await stack.DeviceAsync("SENSE", "/v1/wifi/client/status", device.DeviceId))["ssid"]);
        await TapAsync(linked, "CommandInstallerFinish");
        await stack.ShownAsync("Dashboard");
    }
}
