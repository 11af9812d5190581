/*
 * Walks the setup wizard in process against a WizardStack: the app's container plus device and
 * cloud endpoints on loopback. Each step waits for a page, reads view-model members by name,
 * invokes commands by name, then reads the device's endpoints to check what that step wrote.
 * AuthoriseAsync and EnterLocationAsync form the shared opening, which the Healthbox Go test also
 * uses. The shared collection runs these classes one test at a time, since they change the stack's
 * phone SSID and a static broadcast port.
 */
using Ixdalin.Mobile.Sdk.Core.Models;
using Device = Ixdalin.Mobile.Sdk.Core.Models.Device;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Models.CellModels;
using static Ixdalin.Mobile.Tests.Sense.Wizard.WizardStack;

namespace Ixdalin.Mobile.Tests.Sense.Wizard;

/// <summary>
/// The same collection name as HealthboxGoWizardTests, so the two classes never run in parallel.
/// </summary>
[Collection("Sense wizard")]
public class SenseWizardTests
{
    /// <summary>
    /// The shared steps: device type, role, search on the LAN, the device, authorisation (the
    /// stand-in's button is pressed after a while), then legislation country and address.
    /// </summary>
    internal static OnMainThread<(WizardStack Stack, Device Device, object Authorised)> AuthoriseAsync(DeviceType type, string family, int role) =>
        new(AuthoriseOnMainThreadAsync(type, family, role));

    private static async Task<(WizardStack Stack, Device Device, object Authorised)> AuthoriseOnMainThreadAsync(DeviceType type, string family, int role)
    {
        var stack = await GetAsync();
        // The phone's SSID starts as Home. The hotspot test changes it and resets it in its
        // finally.
        stack.Wifi.Ssid = "Home";
        var start = await stack.NavigateAsync(NavigationUrls.MainPageSetupSelectDeviceType);
        Assert.True(start.Success, start.Exception?.ToString());

        await TapAsync(await stack.ShownAsync("SetupSelectDeviceType"), "CommandSelectDeviceType", (DeviceType?)type);
        var roles = await stack.ShownAsync("SetupDefineRole");
        // The role is picked by index: 0 in the installer test, 1 in the user tests.
        await TapAsync(roles, "CommandSelectRole", Get<System.Collections.IList>(roles, "Roles")[role]);
        await TapAsync(roles, "CommandContinue");
        await TapAsync(await stack.ShownAsync("SetupStartSearch"), "CommandSearch");

        var select = await stack.ShownAsync("SetupSelectDevice");
        // Single requires the search to find exactly one device, on loopback at the port for that
        // family.
        var device = Assert.Single(Get<System.Collections.IEnumerable>(select, "Items").OfType<SetupDeviceCell>()).Device;
        Assert.Equal($"127.0.0.1:{stack.DevicePorts[family]}", device.IpAddress);
        // The installer presses the device's button; the app knocks until it is pressed.
        stack.PressButton(family);
        await TapAsync(select, "CommandSelectDevice", (Guid?)device.DeviceId);

        var authorised = await stack.ShownAsync("SetupAuthorisation", 60);
        // The page is awaited until idle before AuthorisationState is read.
        await IdleAsync(authorised);
        return (stack, device, authorised);
    }

    /// <summary>Legislation country (kept) and the address; both reach the device.</summary>
    internal static async Task EnterLocationAsync(WizardStack stack, string family, Device device)
    {
        var country = await stack.ShownAsync("ConfigurationCountrySelection");
        await IdleAsync(country);
        // Continuing keeps the preselected country, which the device then reports as BE.
        await TapAsync(country, "CommandContinue");
        Assert.Equal("BE", (string?)(await stack.DeviceAsync(family, "/v1/constellation/global", device.DeviceId))["legislation_country"]!["value"]);

        var address = await stack.ShownAsync("ConfigurationLocation");
        await IdleAsync(address);
        // The value is set on the cell model directly, as typing would.
        Get<Ixdalin.Mobile.Core.Ui.Models.CellModels.InputCell>(address, "InputStreetAddress").Value = "Markt";
        await TapAsync(address, "CommandContinue");
        // Contains, not Equal: the check only needs the typed street to appear in the stored
        // value.
        Assert.Contains("Markt", (string?)(await stack.DeviceAsync(family, "/v1/constellation/global", device.DeviceId))["street"]!["value"]);
    }

    [Fact]
    public async Task Installer_SetsUpASense_FromDeviceTypeToHomeWiFi_AndEachStepReachesTheDevice()
    {
        var (stack, device, authorised) = await AuthoriseAsync(DeviceType.Sense, "SENSE", 0);
        // The stand-in's Sense is configured already: the installer configures it again.
        Assert.Equal("OkConfigured", Get<object>(authorised, "AuthorisationState").ToString());
        // An OkConfigured device offers configuring again as the alternative action. The Healthbox
        // Go test, on OkNotConfigured, uses the main action instead.
        await TapAsync(authorised, "CommandAlternativeAction");
        await EnterLocationAsync(stack, "SENSE", device);

        // Sense: a public building (so the sensors are personalised), its zone icon, name and size.
        var building = await stack.ShownAsync("ConfigurationChooseBuildingType");
        await IdleAsync(building);
        // Segment 1 is the public building, as the later building_type "Public" check shows.
        Get<SetupSegmentedControlCell>(building, "_buildingTypeCell").ActiveSegmentIndex = 1;
        await TapAsync(building, "CommandSelectZoneIcon");
        var zoneIcons = await stack.ShownAsync("ConfigurationChooseZoneIcon");
        // The code list's Shower and MultipurposeHall show their zone names, as the other rooms do.
        Assert.Equal(2, Get<System.Collections.IEnumerable>(zoneIcons, "Items").OfType<Ixdalin.Mobile.Core.Ui.Models.CellModels.GroupedListButtonCell>()
            .Count(c => c.CommandOnClickParameter is RoomType.Shower or RoomType.MultipurposeHall && c.Title != "[]"));
        await TapAsync(zoneIcons, "CommandSelectZoneIcon", (RoomType?)RoomType.Office);
        // Choosing an icon returns to the same page instance, so the earlier selection is still
        // there.
        Assert.Same(building, await stack.ShownAsync("ConfigurationChooseBuildingType"));
        // The zone name is set only after returning, on that same instance.
        Get<Ixdalin.Mobile.Core.Ui.Models.CellModels.InputCell>(building, "_zoneNameCell").Value = "Vergaderzaal";
        await TapAsync(building, "CommandContinue");
        var global = await stack.DeviceAsync("SENSE", "/v1/constellation/global", device.DeviceId);
        // Continuing writes the name and the chosen icon's enum name to the device.
        Assert.Equal(("Vergaderzaal", nameof(RoomType.Office)), ((string?)global["device_name"]!["value"], (string?)global["icon"]!["value"]));

        var zone = await stack.ShownAsync("ConfigurationZoneSpecification");
        await IdleAsync(zone);
        // Only the occupation is checked afterwards, read back as the string "12".
        Get<HorizontalSliderCell>(zone, "_areaCell").Value = 2;
        Get<HorizontalSliderCell>(zone, "_occupationCell").Value = 12;
        await TapAsync(zone, "CommandContinue");
        global = await stack.DeviceAsync("SENSE", "/v1/constellation/global", device.DeviceId);
        Assert.Equal(("Public", "12"), ((string?)global["building_type"]!["value"], (string?)global["occupation"]!["value"]));

        var sensors = await stack.ShownAsync("ConfigurationPersonaliseSensors");
        await IdleAsync(sensors);
        await TapAsync(sensors, "CommandDarkModeActivationToggled", (bool?)true);
        await TapAsync(sensors, "CommandContinue");
        // The toggle reaches the device by the time Continue has finished.
        Assert.True((bool)(await stack.DeviceAsync("SENSE", "/v1/decision/dark_mode", device.DeviceId))["enable"]!);
        var completed = await stack.ShownAsync("ConfigurationCompleted");
        await IdleAsync(completed);

        // Wi-Fi and account: the device's list of networks, the password, linking, and the account.
        await TapAsync(completed, "CommandLinkToHomeWiFi");
        var wifi = await stack.ShownAsync("LinkToHomeWiFi");
        await IdleAsync(wifi);
        // The device's scan, reduced to one entry per network.
        var networks = Get<System.Collections.IEnumerable>(wifi, "Items").OfType<SetupWifiCell>().Select(c => c.WifiModel).ToList();
        // One entry per network (the strongest), and its security tells whether a password and a user name are asked.
        Assert.Equal([("Home", true, false), ("Guest", false, false), ("Office", true, true)],
            networks.Select(n => (n.Name, n.IsSecured, n.IsCompanyPasswordRequired)));
        // Home is secured, so a password page follows.
        await TapAsync(wifi, "CommandSelectWifi", networks[0]);
        var password = await stack.ShownAsync("LinkToHomeWiFiEnterPassword");
        Get<Ixdalin.Mobile.Core.Ui.Models.CellModels.InputCell>(password, "InputPassword").Value = "home-secret";
        await TapAsync(password, "CommandLink");
        var linked = await stack.ShownAsync("LinkToHomeWiFiLinkingSuccessful", 60);
        // The device's own status confirms it joined Home.
        Assert.Equal("Home", (string?)(await stack.DeviceAsync("SENSE", "/v1/wifi/client/status", device.DeviceId))["ssid"]);
        await TapAsync(linked, "CommandInstallerFinish");
        await stack.ShownAsync("Dashboard");
    }

    [Fact]
    public async Task WhenTheLanSearchFindsNothing_TheNotFoundPageOffersHelp_AndTryingAgainFindsTheDevice()
    {
        // AuthoriseAsync is not used here, because the search must fail first.
        var stack = await GetAsync();
        stack.Wifi.Ssid = "Home";
        await stack.NavigateAsync(NavigationUrls.MainPageSetupSelectDeviceType);
        await TapAsync(await stack.ShownAsync("SetupSelectDeviceType"), "CommandSelectDeviceType", (DeviceType?)DeviceType.Sense);
        var roles = await stack.ShownAsync("SetupDefineRole");
        await TapAsync(roles, "CommandSelectRole", Get<System.Collections.IList>(roles, "Roles")[0]);
        await TapAsync(roles, "CommandContinue");

        // No device answers the LAN search (the query goes where none listens).
        var discovery = Ixdalin.Utility.DeviceSearch.Services.DeviceSearchService.BroadcastPort;
        Ixdalin.Utility.DeviceSearch.Services.DeviceSearchService.BroadcastPort = new Uri(stack.CloudUrl).Port;
        object notFound;
        try
        {
            await TapAsync(await stack.ShownAsync("SetupStartSearch"), "CommandSearch");
            notFound = await stack.ShownAsync("SetupDeviceNotFound");
        }
        finally
        {
            Ixdalin.Utility.DeviceSearch.Services.DeviceSearchService.BroadcastPort = discovery;
        }

        // Each step opens the help at that step, for the device type chosen.
        var step = Get<System.Collections.IEnumerable>(notFound, "Steps").OfType<StepCell>().ElementAt(2);
        await TapAsync(notFound, "CommandNavigateToFindDeviceHelp", (int?)step.StepNumber);
        var help = await stack.ShownAsync("SetupCantFindYourDevice");
        // The third step opens help with SelectedStep 3, and the third StepsIndexes entry is 4.
        Assert.Equal((3, 4), (Get<int>(help, "SelectedStep"), Get<int[]>(help, "StepsIndexes")[2]));
        Assert.Contains(Get<System.Collections.IEnumerable>(help, "Items").OfType<SetupStyleableLabelCell>(), c => c.Text == "Cant find your device same network");

        // Goes back through the help page's own navigation service, as its back button would.
        await Get<Prism.Navigation.INavigationService>(help, "NavigationService").GoBackAsync();
        // With the port restored, trying again finds the device.
        await TapAsync(await stack.ShownAsync("SetupDeviceNotFound"), "CommandTryAgain");
        var select = await stack.ShownAsync("SetupSelectDevice");
        Assert.Equal($"127.0.0.1:{stack.DevicePorts["SENSE"]}", Assert.Single(Get<System.Collections.IEnumerable>(select, "Items").OfType<SetupDeviceCell>()).Device.IpAddress);
    }

    [Fact]
    public async Task User_ReconfiguresTheHomeWiFiOfAConfiguredSense_OverItsHotspot()
    {
        // The user's Sense, authorised and added to the account.
        var (stack, device, authorised) = await AuthoriseAsync(DeviceType.Sense, "SENSE", 1);
        // Goes straight to adding the device to the account, skipping configuration.
        await Get<Prism.Navigation.INavigationService>(authorised, "NavigationService").NavigateAsync("LinkToHomeWiFiAddDevicePage",
            new Prism.Navigation.NavigationParameters { { "SelectedDeviceId", device.DeviceId } });
        await stack.ShownAsync("LinkToHomeWiFiAddDeviceStatus", 60);
        // The device must be in the repository once the add-status page has been shown.
        var linked = stack.Container.Resolve<Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces.IDeviceRepository>().GetDeviceBySerialNumber(device.SerialNumber)!;
        // Every alert raised during the flow is answered yes.
        EventHandler<Prism.Services.PageDialogAlert> confirm = (_, alert) => alert.Answer(true);
        // The event is static, so the handler is removed in the finally to keep it from answering
        // other tests' alerts.
        Prism.Services.PageDialogService.AlertRequested += confirm;
        try
        {
            // The device's settings, its Wi-Fi: on the home network, the user reconfigures it.
            await stack.NavigateAsync($"/MainPage/{NavigationUrls.FormsNavigation}/{NavigationUrls.SettingsDeviceDetails}",
                new Prism.Navigation.NavigationParameters { { "SelectedDeviceId", linked.Id } });
            var details = await stack.ShownAsync("SettingsDeviceDetails");
            await IdleAsync(details);
            await TapAsync(details, "CommandNavigateToWifiConfiguration");
            var settings = await stack.ShownAsync("SettingsDeviceWifiConfiguration");
            await IdleAsync(settings);
            await TapAsync(settings, "CommandReconfigureWifi");

            // The steps: the phone joins the device's hotspot, then searches for it.
            var steps = await stack.ShownAsync("LinkToHomeWiFiReconfigureSteps");
            await IdleAsync(steps);
            // The hotspot name the phone must be on before the search.
            stack.Wifi.Ssid = "IXDALIN-" + device.WarrantyNumber;
            await TapAsync(steps, "CommandSearch");
            var wifi = await stack.ShownAsync("LinkToHomeWiFi", 60);
            // When reconfiguring, the page shows no busy state while the device scans.
            var cells = Get<System.Collections.IEnumerable>(wifi, "Items");
            // Without a busy state to wait on, the items are polled: up to 100 times 100 ms, about
            // 10 seconds.
            for (var i = 0; i < 100 && !cells.OfType<SetupWifiCell>().Any(); i++) await Task.Delay(100);
            var guest = cells.OfType<SetupWifiCell>().Single(c => c.WifiModel.Name == "Guest");
            await TapAsync(wifi, "CommandSelectWifi", guest.WifiModel);
            var status = await stack.ShownAsync("LinkToHomeWiFiLinkingStatus", 60);
            await IdleAsync(status);
            // The device reports the new network before the phone moves.
            Assert.Equal("Guest", (string?)(await stack.DeviceAsync("SENSE", "/v1/wifi/client/status", device.DeviceId))["ssid"]);

            // Linked: the phone joins that network too; reconfiguration completed, back to the device's Wi-Fi settings.
            stack.Wifi.Ssid = "Guest";
            await TapAsync(status, "CommandContinue");
            var success = await stack.ShownAsync("LinkToHomeWiFiReconfigureSuccess", 60);
            await TapAsync(success, "CommandBackToSettings");
            var wifiSettings = await stack.ShownAsync("SettingsDeviceWifiConfiguration");
            await IdleAsync(wifiSettings);
            // The settings page's private field shows the network just set.
            Assert.Equal("Guest", Get<string>(wifiSettings, "_networkName"));
        }
        finally
        {
            Prism.Services.PageDialogService.AlertRequested -= confirm;
            // Restores the SSID that AuthoriseAsync sets, so the shared stack is left as the next
            // test expects.
            stack.Wifi.Ssid = "Home";
        }
    }
}
