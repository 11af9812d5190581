/*
 * Loads the devices linked to an account from the cloud list, and checks that each product family
 * gets its own configuration manager. It also checks that only the listed online device gets
 * server connectivity, and that the list is cached in memory and on disk until cleared.
 */
using Ixdalin.Mobile.Sense.Logic.Devices.Enums;
using Ixdalin.Mobile.Sense.Logic.Devices.HealthboxGo.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Devices.Sense.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Devices.Waves.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;

namespace Ixdalin.Mobile.Tests.SenseLogic;

[Collection("Sense logic")]
public class DeviceListTests
{
    private const string DevicesForUser = "/mylio/api/devices/devices-for-user";

    [Fact]
    public async Task LinkedDevicesBecomeWorkingDevicesPerFamilyAndTheListIsCachedUntilCleared()
    {
        using var host = new SenseLogicHost(c => c.Path == DevicesForUser ? (200, """
            {"devices":[
              {"id":"00000000-0000-0000-0000-00000000000a","serialNumber":"W1","productFamilySubType":"WAVES","isOnline":true},
              {"id":"00000000-0000-0000-0000-00000000000b","serialNumber":"S1","productFamilySubType":"SENSE","isOnline":false},
              {"id":"00000000-0000-0000-0000-00000000000c","serialNumber":"H1","productFamilySubType":"HEALTHBOX_GO"}]}
            """) : (404, "{}"));
        var devices = host.Resolve<IDeviceManager>();
        var repository = host.Resolve<IDeviceRepository>();
        // The file cache outlives a host, so it is cleared first or an earlier run's list would be
        // returned without any call.
        devices.ClearCache();

        var loaded = await devices.LoadDevicesLinkedToAccountAsync();

        Assert.Equal(3, loaded.Result.Count);
        // Exactly one cloud call was made, and its body names the WAVES family.
        Assert.Contains("\"WAVES\"", host.Calls.Single().Body);
        var working = repository.GetDevices(DeviceOriginEnum.LinkedToUser);
        Assert.IsAssignableFrom<IWavesConfigurationManager>(working.Single(d => d.Device.SerialNumber == "W1").ConfigurationManager);
        Assert.IsAssignableFrom<ISenseConfigurationManager>(working.Single(d => d.Device.SerialNumber == "S1").ConfigurationManager);
        Assert.IsAssignableFrom<IHealthboxGoConfigurationManager>(repository.GetDeviceBySerialNumber("H1")!.ConfigurationManager);
        // Only W1 is marked online and gets Server. S1 (offline) and H1 (no flag) get None.
        Assert.Equal([DeviceConnectivityEnum.Server, DeviceConnectivityEnum.None, DeviceConnectivityEnum.None], working.Select(d => d.Connectivity));

        // A second load is served from the cache, so the call count stays at one.
        await devices.LoadDevicesLinkedToAccountAsync();
        Assert.Single(host.Calls);

        await devices.ClearCacheAndReload();
        Assert.Equal(2, host.Calls.Count);
        Assert.Equal(3, repository.GetAllDevices().Count);

        // After a restart the list comes from the file cache without asking the cloud.
        using var restarted = new SenseLogicHost(_ => (500, "{}"));
        Assert.Equal(3, (await restarted.Resolve<IDeviceManager>().LoadDevicesLinkedToAccountAsync()).Result.Count);
        Assert.Empty(restarted.Calls);
    }
}
