using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Ixdalin.Link.DeviceManager.Services.Devices.Commands.AuthorizeSenseDevice;
using Ixdalin.Link.DeviceManager.Services.Devices.Commands.ConnectToHomeWifi;
using Ixdalin.Link.DeviceManager.Services.Devices.Commands.ConnectToSenseDeviceNetwork;
using Ixdalin.Link.DeviceManager.Services.Devices.Commands.LinkDeviceToHomeWifi;
using Ixdalin.Link.DeviceManager.Services.Devices.Commands.SaveDeviceConfiguration;
using Ixdalin.Link.DeviceManager.Services.Devices.Commands.SetSenseDeviceName;
using Ixdalin.Link.DeviceManager.Services.Devices.Queries.CheckForNetworkPrerequisites;
using Ixdalin.Link.DeviceManager.Services.Devices.Queries.GetCurrentNetworkName;
using Ixdalin.Link.DeviceManager.Services.Devices.Queries.GetNewSenseDevicesNetworks;
using Ixdalin.Link.DeviceManager.Services.Devices.Queries.GetStoredHomeWifiNetwork;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Utility.DeviceSearch.Services;

namespace Ixdalin.Link.Tests;

/// <summary>
/// The Link jobs through their MediatR handlers, against the Wi-Fi stand-in and loopback listeners for
/// the device and MyLio. One class, so the static REST set-up is never shared between running tests.
/// </summary>
public class LinkJobsTests
{
    /// <summary>
    /// Address given for the device or the cloud service when a test never calls that side.
    /// </summary>
    private const string Nowhere = "127.0.0.1:9";

    [Fact]
    public async Task Scan_lists_the_device_networks_whose_warranty_number_is_not_in_the_account()
    {
        // Only the detailed device list is answered, and it holds one device whose warranty number
        // is AAA111.
        await using var myLio = new Loopback(r => r.Path.EndsWith("/devices-for-user-detailed")
            ? """{"devices":[{"id":"9f1c5a6e-0000-4000-8000-000000000001","serialNumber":"S1","warrantyNumber":"AAA111","productFamilySubType":"SENSE"}]}"""
            : null);
        // The LAN search goes to a loopback port where no device answers.
        using var quietLan = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        // These search settings are static fields, so they also hold for every later test in the
        // process.
        DeviceSearchService.BroadcastAddress = IPAddress.Loopback;
        // Binding to port 0 lets the system pick a free port. The open socket keeps that port
        // taken while the search sends there, and it never sends anything back.
        DeviceSearchService.BroadcastPort = ((IPEndPoint)quietLan.Client.LocalEndPoint!).Port;
        var link = LinkTestHost.Start(Nowhere, myLio.Address, LinkTestHost.Wifi("SENSE_AAA111", "sense_bbb222"));

        var result = await link.Send(new GetNewSenseDevicesNetworksQuery());

        // SENSE_AAA111 is left out because AAA111 is already in the account; sense_bbb222 is kept
        // even though its prefix is lower case.
        Assert.Equal(["sense_bbb222"], result.Value);
    }

    [Theory]
    [InlineData("Home", WifiSecurityEnum.Wpa2Psk, "home-password")]
    [InlineData("Office", WifiSecurityEnum.Wpa2Enterprise, "office-password")]
    [InlineData("Guest", WifiSecurityEnum.Open, "typed-anyway")]
    public async Task Joins_the_device_network_and_back_home_with_the_profile_of_its_security(string home, WifiSecurityEnum security, string password)
    {
        var link = LinkTestHost.Start(Nowhere, Nowhere, LinkTestHost.Wifi("SENSE_AAA111", "Guest"));

        Assert.True((await link.Send(new ConnectToSenseDeviceNetworkCommand { SSID = "SENSE_AAA111" })).IsSuccess);
        Assert.Equal("SENSE_AAA111", (await link.Send(new GetCurrentNetworkNameQuery())).Value.Name);

        // The adapter joins only with a profile of the network's security and key.
        var back = await link.Send(new ConnectToHomeWifiCommand { SSID = home, UserName = "installer", Password = password, WifiSecurity = security });
        Assert.True(back.IsSuccess);
        Assert.Equal(home, (await link.Send(new GetCurrentNetworkNameQuery())).Value.Name);
    }

    [Fact]
    public async Task Authorises_the_device_and_sends_its_key_on_later_calls()
    {
        var knocks = 0;
        // Interlocked.Increment returns the new count, so the first knock gets 1 and a refusal,
        // and the second gets 2 and the key. The command must therefore knock again after a
        // refusal; every other path gets an empty object.
        await using var device = new Loopback(r => r.Path != "/v1/global/knock" ? "{}"
            : Interlocked.Increment(ref knocks) < 2 ? """{"authenticated":false}""" : """{"authenticated":true,"api_key":"KEY-1"}""");
        var link = LinkTestHost.Start(device.Address, Nowhere, LinkTestHost.Wifi());

        Assert.Equal("KEY-1", (await link.Send(new AuthorizeSenseDeviceCommand())).Value);
        Assert.True((await link.Send(new SetSenseDeviceNameCommand { SenseDeviceName = "Kitchen" })).IsSuccess);

        // The last rename request must carry the key from authorisation and the new name under
        // device_name.value.
        var rename = device.Requests.Last(x => x.Path == "/v1/constellation/global");
        Assert.Equal(("KEY-1", "Kitchen"), (rename.ApiKey, (string)JObject.Parse(rename.Body)["device_name"]!["value"]!));
    }

    [Theory]
    [InlineData(true, "home-password")]
    [InlineData(false, "")]
    public async Task Sends_home_wifi_to_the_device_and_remembers_the_network(bool rememberPassword, string storedPassword)
    {
        // Set by the handler when the connect request arrives. Until then the status path reports
        // disconnected, so the status shows connected only after the network has been sent.
        string? joined = null;
        await using var device = new Loopback(r =>
        {
            if (r.Path == "/v1/wifi/client/connect") joined = (string)JObject.Parse(r.Body)["ssid"]!;
            return r.Path != "/v1/wifi/client/status" ? "{}"
                : $$"""{"status":"{{(joined is null ? "disconnected" : "connected")}}","ssid":"{{joined}}","IP":"127.0.0.1","MAC":"AA:BB:CC:DD:EE:FF"}""";
        });
        var link = LinkTestHost.Start(device.Address, Nowhere, LinkTestHost.Wifi());

        var sent = await link.Send(new LinkDeviceToHomeWifiCommand
        {
            SSID = "Home", Password = "home-password", WifiSecurity = WifiSecurityEnum.Wpa2Psk,
            RememberNetwork = true, RememberPassword = rememberPassword
        });
        var stored = (await link.Send(new GetStoredHomeWifiNetworkQuery())).Value;

        Assert.True(sent.IsSuccess);
        // With RememberPassword off the network is still stored, but its password is empty; the
        // security is kept in both cases.
        Assert.Equal(("Home", storedPassword, WifiSecurityEnum.Wpa2Psk), (stored.SSID, stored.Password, stored.WifiSecurity));
    }

    [Fact]
    public async Task Saves_the_configuration_on_the_device_and_the_name_in_MyLio()
    {
        var deviceId = Guid.NewGuid();
        // The device answers the LED read with its current settings; every other device request
        // gets an empty object.
        await using var device = new Loopback(r => r is { Method: "GET", Path: "/v1/decision/led_feedback" }
            ? """{"display_time":{"enable":false,"time":5},"led_ring":{"enable":true,"brightness":80},"icons":{"enable":true,"brightness":60}}"""
            : "{}");
        // Only user-details is answered: GET returns the device under the old name, and any other
        // method gets a success.
        await using var myLio = new Loopback(r => !r.Path.EndsWith("/user-details") ? null
            : r.Method == "GET" ? $$"""{"id":"{{deviceId}}","name":"Old","productFamilySubType":"SENSE","hardwareUnits":[]}"""
            : """{"success":true}""");
        var link = LinkTestHost.Start(Nowhere, myLio.Address, LinkTestHost.Wifi());

        var result = await link.Send(new SaveDeviceConfigurationCommand
        {
            IpAddress = device.Address, DeviceId = deviceId, NameChange = true, Name = "Office 2",
            LedIntervalChange = true, LedIntervalType = "Every", LedIntervalEvery = "10",
            CO2ThresholdsChange = true, CO2ThresholdsStart = "800", CO2ThresholdsEnd = "1200",
            SensorsChange = true, SensorType = "SelectedSensors", H2o = true, Co2 = true
        });

        Assert.True(result.IsSuccess);
        // The LED intensity was not changed, so the device's own values go back with the new interval.
        var led = JObject.Parse(device.Body("PUT", "/v1/decision/led_feedback"));
        // Expected: display on with interval 10 from LedIntervalEvery, ring 80 and icons 60 as the
        // GET returned them.
        Assert.Equal((true, 10, 80, 60), ((bool)led["display_time"]!["enable"]!, (int)led["display_time"]!["time"]!,
            (int)led["led_ring"]!["brightness"]!, (int)led["icons"]!["brightness"]!));
        // Only CO2 limits are sent, as the numbers 800 and 1200 parsed from the strings.
        Assert.Equal("""[{"sensor":"co2","low":800.0,"high":1200.0}]""",
            JObject.Parse(device.Body("PUT", "/v1/decision/manual"))["limits"]!.ToString(Formatting.None));
        // The selected sensors carry weight 1: H2o comes out as rh, followed by co2.
        Assert.Equal(["rh", "co2"], JObject.Parse(device.Body("PUT", "/v1/decision/comfort_index"))["preferred_sensors"]!
            .Where(x => (double)x["weight"]! == 1).Select(x => (string)x["sensor"]!));
        Assert.Contains("Office 2", device.Body("PUT", "/v1/constellation/global"));
        // Exactly one POST reached the cloud service in this first save, and it carries the new
        // name.
        Assert.Contains("Office 2", myLio.Requests.Single(x => x.Method == "POST").Body);

        // An LED display that is always off has no interval; the changes after it are still saved.
        result = await link.Send(new SaveDeviceConfigurationCommand
        {
            IpAddress = device.Address, DeviceId = deviceId,
            LedIntervalChange = true, LedIntervalType = "AlwaysOff", LedIntervalEvery = null,
            CO2ThresholdsChange = true, CO2ThresholdsStart = "900", CO2ThresholdsEnd = "1400"
        });

        Assert.True(result.IsSuccess);
        Assert.False((bool)JObject.Parse(device.Body("PUT", "/v1/decision/led_feedback"))["display_time"]!["enable"]!);
        Assert.Contains("1400", device.Body("PUT", "/v1/decision/manual"));
    }

    [Fact]
    public async Task Network_check_reaches_the_data_and_update_services_named_in_the_settings()
    {
        await using var cloud = new Loopback(_ => "{}");
        var link = LinkTestHost.Start(Nowhere, cloud.Address, LinkTestHost.Wifi());

        Assert.True((await link.Send(new CheckForNetworkPrerequisitesQuery())).IsSuccess);
        // The data service root is probed with HEAD before the package URL is fetched with GET,
        // and the order of the two requests is part of the check.
        Assert.Equal(["HEAD /", "GET /package"], cloud.Requests.Select(x => $"{x.Method} {x.Path}"));
    }
}
