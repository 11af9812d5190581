/*
 * Checks two configuration paths through the container's managers. A HealthboxGo configured flag
 * is read and written on the device's own API, and fails without connection info. A Waves
 * calibration result is converted into the saved unit preferences and judged against the room's
 * nominal flow.
 */
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sense.Logic.Constants;
using Ixdalin.Mobile.Sense.Logic.Devices.Enums;
using Ixdalin.Mobile.Sense.Logic.Devices.HealthboxGo.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using Ixdalin.Mobile.Sense.Logic.Models.Units;
using Ixdalin.Mobile.Sense.Logic.Repositories;
using Device = Ixdalin.Mobile.Sdk.Core.Models.Device;

namespace Ixdalin.Mobile.Tests.SenseLogic;

[Collection("Sense logic")]
public class ConfigurationStateTests
{
    /// <summary>
    /// The Device has no IP address, so the only route to the listener is the repository entry with
    /// key k. Passing false leaves that entry out.
    /// </summary>
    private static IDevice ConnectedDevice(SenseLogicHost host, DeviceType type, bool connected = true)
    {
        var device = host.Resolve<IDeviceFactory>().CreateDeviceFor(new Device { DeviceId = Guid.NewGuid(), DeviceType = type },
            DeviceConnectivityEnum.LocalAPI, DeviceOriginEnum.LocalConnection);
        if (connected)
        {
            host.Resolve<ILocalConnectionInfoRepository>().SetLocalConnectionInfoForId(device.Id, new SecuredLocalConnectionInfo(host.Address, "k"));
        }

        return device;
    }

    [Fact]
    public async Task AHealthboxGoKeepsItsConfiguredStateOnTheDevice()
    {
        var state = """{"state":"unconfigured"}""";
        // The PUT stores the request body as the new state, so a later GET echoes exactly what the
        // manager sent.
        using var host = new SenseLogicHost(c => (c.Method, c.Path) switch
        {
            ("GET", "/v1/device/configured") => (200, state),
            ("PUT", "/v1/device/configured") => (200, state = c.Body),
            _ => (404, "{}"),
        });
        var configuration = (IHealthboxGoConfigurationManager)ConnectedDevice(host, DeviceType.HealthBoxGo).ConfigurationManager;

        Assert.False((await configuration.GetConfigurationStateAsync()).Result);
        Assert.True((await configuration.SetConfigurationStateAsync(HealthboxGoConfiguredStateEnum.Configured)).IsSuccess);
        Assert.True((await configuration.GetConfigurationStateAsync()).Result);

        // Same listener, but this device has no connection info, so the read fails with
        // NoConnectionInfo.
        var unreachable = (IHealthboxGoConfigurationManager)ConnectedDevice(host, DeviceType.HealthBoxGo, false).ConfigurationManager;
        Assert.Equal(AppErrorConstants.NoConnectionInfo, (await unreachable.GetConfigurationStateAsync()).ErrorCode);
    }

    [Theory]
    [InlineData(150, CalibrationStateEnum.Success, 41.67)]
    [InlineData(300, CalibrationStateEnum.Failed, 55.56)]
    public async Task AWavesCalibrationFailsWhenItCannotReachTheRequestedFlowInThePreferredUnit(int nominal, CalibrationStateEnum state, double actualLiterPerSecond)
    {
        // The $$ raw string keeps single braces literal in the JSON and fills in only {{nominal}}.
        using var host = new SenseLogicHost(c => c.Path switch
        {
            "/v1/device/calibration/result" => (200, """{"performed":true,"max_flow_rate":200,"max_pressure":120,"requested_max_pressure":100}"""),
            "/v1/device/calibration/state" => (200, """{"id":"Calibration done","progress":100,"remaining":0}"""),
            "/v1/decision/room" => (200, $$"""{"nominal":{{nominal}},"minimum":10,"profile":0}"""),
            _ => (404, "{}"),
        });
        // Preferences must be saved before the status is read, or the flows stay unconverted.
        host.Resolve<IUnitsManager>().SaveUnitPreferences(new UnitSettings { Flowrate = FlowrateEnum.LiterPerSecond, Pressure = PressureEnum.Pascal });

        var result = (await ConnectedDevice(host, DeviceType.Waves).CalibrationManager.GetCalibrationStatusAsync()).Result;

        // Worked numbers at 1 m³/h = 1/3.6 L/s. Nominal 150 is within the device's maximum of 200,
        // so it succeeds at 150/3.6 = 41.67. Nominal 300 exceeds it, so it fails and the actual
        // flow is capped at 200/3.6 = 55.56. Pressure stays 120 Pa.
        Assert.Equal(state, result.State);
        Assert.Equal(actualLiterPerSecond, result.ActualFlowrate, 2);
        Assert.Equal((55.56, 120), (Math.Round(result.Result.MaxFlowRate, 2), result.Result.MaxPressure));
    }
}
