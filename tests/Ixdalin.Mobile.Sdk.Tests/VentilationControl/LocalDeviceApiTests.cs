/*
 * Tests the ventilation-control services against a unit's local API. Each test starts a
 * LoopbackDevice whose handler scripts the API by path, and sometimes by method. Some handlers
 * keep captured state that advances on each call, so polling sees progress. The test then calls a
 * service made by the shared factory for that address and checks both the result and the recorded
 * requests, including headers, order and bodies.
 */
using System.Diagnostics;
using System.Net;
using Ixdalin.Mobile.Sdk.Core.Exceptions;
using Ixdalin.Mobile.Sdk.VentilationControl.Client;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Services;

namespace Ixdalin.Mobile.Sdk.Tests.VentilationControl;

/// <summary>
/// Ixdalin.Mobile.Sdk.VentilationControl's services, made the way the apps make them (the container's IxdalinHttpClientFactory and
/// the Create…ServiceFor shortcuts), against a unit's local API on a loopback port.
/// </summary>
public class LocalDeviceApiTests
{
    /// <summary>
    /// One factory is shared by all tests; each test creates its services from it for its own unit.
    /// </summary>
    private static readonly IxdalinHttpClientFactory Factory = new();

    /// <summary>
    /// The null-forgiving apiKey lets unpaired calls pass null, which the knock test expects to
    /// reach the unit as no X-API-KEY header.
    /// </summary>
    private static SecuredLocalConnectionInfo Unit(LoopbackDevice device, string? apiKey = null) => new(device.Address, apiKey!);

    [Fact]
    public async Task KnockingPairsOnceTheUnitHandsOutItsKeyWhichLaterCallsCarry()
    {
        // ++knocks < 3 makes the first two knocks answer false and the third hand out "k-42".
        // knocks == 3 afterwards shows that knocking stopped as soon as the key came back.
        var knocks = 0;
        // The state endpoint returns 401 unless the request carries "k-42", which is what the two
        // validation calls below depend on.
        using var device = new LoopbackDevice(r => r.Path switch
        {
            "/v1/global/knock" => (200, ++knocks < 3 ? """{"authenticated":false}""" : """{"authenticated":true,"api_key":"k-42"}"""),
            "/v1/device/state" => r.ApiKey == "k-42" ? (200, """{"device_state":"done"}""") : (401, "{}"),
            _ => (404, "{}"),
        });

        var knock = await Factory.CreateDiscoveryServiceFor(Unit(device)).KnockUntilSuccessOrTimeOutAsync(CancellationToken.None, 10);

        Assert.Equal((true, "k-42", 3), (knock.Authenticated, knock.ApiKey, knocks));
        // Every recorded request here is a knock, and none may carry an API key.
        Assert.All(device.Requests, r => Assert.Null(r.ApiKey));
        // ValidateAuthenticationKeyAsync should return true with the handed-out key and false, not
        // throw, when the unit answers 401 for a wrong key.
        Assert.True(await Factory.CreateEspServiceFor(Unit(device, knock.ApiKey)).ValidateAuthenticationKeyAsync());
        Assert.False(await Factory.CreateEspServiceFor(Unit(device, "wrong")).ValidateAuthenticationKeyAsync());
    }

    [Fact]
    public async Task KnockingStopsAtTheTimeoutAndEndsTheIdentification()
    {
        // The knock never authenticates, and every other path answers 200 "{}".
        using var device = new LoopbackDevice(r => (200, r.Path == "/v1/global/knock" ? """{"authenticated":false}""" : "{}"));
        var watch = Stopwatch.StartNew();

        var knock = await Factory.CreateDiscoveryServiceFor(Unit(device)).KnockUntilSuccessOrTimeOutAsync(CancellationToken.None, 2);

        Assert.False(knock.Authenticated);
        // With a limit of 2, the elapsed time must be at least 1.5 s and at most 8 s.
        Assert.InRange(watch.Elapsed.TotalSeconds, 1.5, 8);
        var last = device.Requests.Last();
        // After giving up, the service's last call should be a PUT to identification that stops
        // it.
        Assert.Equal(("PUT", "/v1/global/identification"), (last.Method, last.Path));
        Assert.Contains("\"start\":false", last.Body);
    }

    [Fact]
    public async Task DeviceWifiListScansThenReadsOneEntryPerNetwork()
    {
        // scanState starts at "uninitialized". The scan PUT sets it to "scanning", the first
        // scanstate GET reports "scanning" and moves it to "done", and the next GET reports
        // "done". The service therefore has to poll at least twice.
        var scanState = "uninitialized";
        (int, string) Answer(DeviceRequest r)
        {
            switch (r.Method, r.Path)
            {
                case ("PUT", "/v1/wifi/client/scan_network"):
                    scanState = "scanning";
                    return (200, """{"result":"OK"}""");
                case ("GET", "/v1/wifi/client/scanstate"):
                    var state = scanState;
                    scanState = scanState == "scanning" ? "done" : scanState;
                    return (200, $$"""{"state":"{{state}}"}""");
                case ("GET", "/v1/wifi/client/scanresult"):
                    // Home appears twice, at -60 and -85; Old has an unknown security value and
                    // -120 dBm.
                    return (200, """
                        [{"ssid":"Home","signal_strength":-60,"security":"wpa2_psk","channel":6},
                         {"ssid":"Home","signal_strength":-85,"security":"wpa2_psk","channel":11},
                         {"ssid":"Guest","signal_strength":-95,"security":"open","channel":1},
                         {"ssid":"Office","signal_strength":-72,"security":"wpa2_enterprise","channel":36},
                         {"ssid":"Old","signal_strength":-120,"security":"unsupported","channel":3}]
                        """);
                default:
                    return (404, "{}");
            }
        }
        using var device = new LoopbackDevice(Answer);

        var networks = await Factory.CreateEspServiceFor(Unit(device, "k")).GetDeviceWifiListAsync(CancellationToken.None);

        // The duplicate Home is merged into one entry, first-seen order is kept, and Old is not
        // dropped.
        Assert.Equal(new[] { "Home", "Guest", "Office", "Old" }, networks.Select(n => n.Name));
        // The first Home entry, at -60, is expected to map to Strong and WPA2-PSK.
        Assert.Equal((true, WifiSecurityEnum.Wpa2Psk, WifiStrengthEnum.Strong), (networks[0].IsSecured, networks[0].WifiSecurity, networks[0].Strength));
        // Guest is open and at -95, so it is expected to be unsecured and Weak.
        Assert.Equal((false, WifiStrengthEnum.Weak), (networks[1].IsSecured, networks[1].Strength));
        Assert.True(networks[2].IsCompanyPasswordRequired);
        // The "unsupported" security value is expected to map to Wpa2Psk.
        Assert.Equal(WifiSecurityEnum.Wpa2Psk, networks[3].WifiSecurity);
        var paths = device.Requests.Select(r => r.Path).ToList();
        // The scan must be requested before results are read.
        Assert.True(paths.IndexOf("/v1/wifi/client/scan_network") < paths.IndexOf("/v1/wifi/client/scanresult"));
    }

    /// <summary>A unit that joins the network it is sent after reporting "connecting" once, or never.</summary>
    private static LoopbackDevice HomeWifiUnit(bool joins)
    {
        // status and ssid are captured per unit. A connect call sets "connecting" and records ssid
        // only when the body names Home.
        var status = "disconnected";
        var ssid = "";
        return new LoopbackDevice(r =>
        {
            switch (r.Path)
            {
                case "/v1/wifi/client/connect":
                    (status, ssid) = ("connecting", r.Body.Contains("\"ssid\":\"Home\"") ? "Home" : "");
                    return (200, "{}");
                case "/v1/wifi/client/status":
                    var reply = $$"""{"status":"{{status}}","ssid":"{{ssid}}","IP":"10.0.0.7","MAC":"AA:BB"}""";
                    // Each status call returns the current state first and then moves connecting
                    // to connected when joins is true. The first poll sees "connecting" and the
                    // second sees "connected".
                    status = status == "connecting" && joins ? "connected" : status;
                    return (200, reply);
                default:
                    return (404, "{}");
            }
        });
    }

    [Fact]
    public async Task LinkingToHomeWifiSendsTheCredentialsAndPollsUntilConnected()
    {
        using var device = HomeWifiUnit(joins: true);

        var wifi = await Factory.CreateSenseServiceFor(Unit(device, "k"))
            .LinkDeviceToHomeWifiAsync(CancellationToken.None, "Home", "secret", WifiSecurityEnum.Wpa2Psk, seconds: 10);

        Assert.Equal((WifiStateEnum.Connected, "Home", "10.0.0.7"), (wifi.Status, wifi.NetworkName, wifi.IpAddress));
        // Single means the connect call is made once and not retried while polling.
        var connect = device.Requests.Single(r => r.Path == "/v1/wifi/client/connect");
        Assert.Equal("PUT", connect.Method);
        Assert.Contains("\"password\":\"secret\"", connect.Body);
        // WifiSecurityEnum.Wpa2Psk is expected to appear in the body as "wpa2_psk".
        Assert.Contains("\"security\":\"wpa2_psk\"", connect.Body);
    }

    [Fact]
    public async Task LinkingToHomeWifiFailsWithServiceUnavailableWhenTheUnitNeverConnects()
    {
        using var device = HomeWifiUnit(joins: false);

        var error = await Assert.ThrowsAsync<SdkException<string>>(() => Factory.CreateEspServiceFor(Unit(device, "k"))
            .LinkDeviceToHomeWifiAsync(CancellationToken.None, "Home", "secret", WifiSecurityEnum.Wpa2Psk, seconds: 1));

        // When the unit is still connecting after the 1 s limit, the call is expected to fail with
        // 503.
        Assert.Equal(HttpStatusCode.ServiceUnavailable, error.StatusCode);

        // A unit that stays connected to its old network has not joined the home Wi-Fi either.
        using var staysOnOldNetwork = new LoopbackDevice(r => r.Path switch
        {
            "/v1/wifi/client/connect" => (200, "{}"),
            "/v1/wifi/client/status" => (200, """{"status":"connected","ssid":"Old","IP":"10.0.0.7","MAC":"AA:BB"}"""),
            _ => (404, "{}"),
        });
        // Here status is "connected" but the SSID is "Old", so the SSID mismatch must count as a
        // failure too.
        error = await Assert.ThrowsAsync<SdkException<string>>(() => Factory.CreateEspServiceFor(Unit(staysOnOldNetwork, "k"))
            .LinkDeviceToHomeWifiAsync(CancellationToken.None, "Home", "secret", WifiSecurityEnum.Wpa2Psk, seconds: 3));
        Assert.Equal(HttpStatusCode.ServiceUnavailable, error.StatusCode);
    }

    [Fact]
    public async Task LiveDataReadsTheConstellationSensorsAndTheFanAsAirflowPercentage()
    {
        // Sensors are keyed by index strings. The dust sensor is inactive and the radon sensor has
        // no parameters.
        using var device = new LoopbackDevice(r => r.Path switch
        {
            "/v1/constellation/sensor" => (200, """
                {"0":{"sensor_type":"temp","name":"t","active":true,"parameter":{"temperature":{"unit":"C","value":"21.5"}}},
                 "1":{"sensor_type":"avoc","name":"v","active":true,"parameter":{"raw":{"unit":"","value":"120"},"voc_calc_embedded":{"unit":"ppb","value":"80"}}},
                 "2":{"sensor_type":"dust","name":"d","active":false,"parameter":{"pm1_0":{"unit":"ug/m3","value":"3"},"pm2_5":{"unit":"ug/m3","value":"5"},"pm10":{"unit":"ug/m3","value":"9"}}},
                 "3":{"sensor_type":"radon","name":"r","active":true}}
                """),
            "/v1/constellation/actuator" => (200, """{"0":{"name":"fan controller","parameter":{"flow_rate":{"unit":"m3/h","value":"90"}}}}"""),
            "/v1/decision/room" => (200, """{"type":"Bathroom","nominal":180,"minimum":30,"profile":1}"""),
            _ => (404, "{}"),
        });

        var live = await Factory.CreateEspServiceFor(Unit(device, "k")).GetLiveDataAsync();

        // Airflow comes first, taken from the actuator. "avoc" becomes "voc", and dust splits into
        // one entry per particle size named d_1.0, d_2.5 and d_10. Radon, which has no parameters,
        // is absent.
        Assert.Equal(new[] { ("airflow", "airflow"), ("t", "temp"), ("v", "voc"), ("d_1.0", "pm1_0"), ("d_2.5", "pm2_5"), ("d_10", "pm10") },
            live.Select(s => (s.SensorName, s.SensorType)));
        // A flow rate of 90 m3/h against the room's nominal 180 gives 90 / 180 × 100 = 50 percent.
        // The actuator name loses its space and becomes the key "fancontroller".
        Assert.Equal(("pct", "50"), live[0].Parameters["fancontroller"]);
        Assert.Equal(("C", "21.5"), live[1].Parameters["temperature"]);
        Assert.Equal(("ppb", "80"), live[2].Parameters["voc_calc_embedded"]);
        Assert.Equal(("ug/m3", "5"), live[4].Parameters["pm2_5"]);
        // live[5] is d_10, which inherits the dust sensor's Active false; inactive sensors are
        // kept, not dropped.
        Assert.False(live[5].Active);
    }
}
