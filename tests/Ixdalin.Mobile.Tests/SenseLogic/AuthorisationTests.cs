/*
 * Drives a device's authorisation manager against the loopback listener. One test knocks until the
 * device hands out a key, then checks that the key outlives the stored address. The other checks a
 * manually entered code on the access-point address.
 */
using Ixdalin.Mobile.Sdk.Core.Models;
using Device = Ixdalin.Mobile.Sdk.Core.Models.Device;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sense.Logic.Constants;
using Ixdalin.Mobile.Sense.Logic.Devices.Enums;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories;

namespace Ixdalin.Mobile.Tests.SenseLogic;

[Collection("Sense logic")]
public class AuthorisationTests
{
    /// <summary>
    /// The device carries the listener's host and port as its IP address, so its local-API calls
    /// reach the test handler.
    /// </summary>
    private static IDevice CreateDevice(SenseLogicHost host, DeviceType type) =>
        host.Resolve<IDeviceFactory>().CreateDeviceFor(
            new Device { DeviceId = Guid.NewGuid(), DeviceType = type, IpAddress = host.Address },
            DeviceConnectivityEnum.LocalAPI, DeviceOriginEnum.LocalConnection);

    [Fact]
    public async Task KnockingStoresTheDeviceKeyWhichLaterConnectionsReuse()
    {
        // The first knock is answered as not authenticated and only the second returns k-1, so
        // success shows the manager knocked again instead of giving up.
        var knocks = 0;
        using var host = new SenseLogicHost(c => c.Path switch
        {
            "/v1/global/knock" => (200, ++knocks < 2 ? """{"authenticated":false}""" : """{"authenticated":true,"api_key":"k-1"}"""),
            "/v1/error" => c.ApiKey == "k-1" ? (200, """[{"code":400,"severity":"critical"}]""") : (401, "{}"),
            _ => (404, "{}"),
        });
        var device = CreateDevice(host, DeviceType.Sense);
        var connections = host.Resolve<ILocalConnectionInfoRepository>();

        var authorised = await device.AuthorisationManager.AuthorizeAsync(CancellationToken.None, false, host.Address);

        Assert.True(authorised.IsSuccess);
        Assert.Equal("k-1", connections.GetApiKeyById(device.Id));
        // A reconnect (as after a ping) forgets the address and finds the device again without a key.
        connections.RemoveLocalConnectionInfoForId(device.Id);
        Assert.Equal(AppErrorConstants.NoConnectionInfo, (await device.ErrorManager.GetAlertCountAsync()).ErrorCode);
        // The address comes back with a null key. The alert call is still answered (one critical
        // entry, count 1) only because k-1 is read from the key store, since any other key gets
        // 401.
        connections.SetLocalConnectionInfoForId(device.Id, new SecuredLocalConnectionInfo(host.Address, null));
        Assert.Equal(1, (await device.ErrorManager.GetAlertCountAsync()).Result);
    }

    [Fact]
    public async Task AManualCodeIsKeptOnlyWhenTheDeviceAcceptsItOnItsAccessPointAddress()
    {
        using var host = new SenseLogicHost(c => c.Path == "/v1/device/state" && c.ApiKey == "good"
            ? (200, """{"device_state":"done"}""") : (401, "{}"));
        AuthConstants.APNetworkIP = host.Address;
        var device = CreateDevice(host, DeviceType.HealthBoxGo);
        var connections = host.Resolve<ILocalConnectionInfoRepository>();

        try
        {
            var rejected = await device.AuthorisationManager.AuthorizeAsync("bad", true, "10.0.0.9");
            // Any key but good gets 401, which becomes AuthorisationFailed and leaves no key
            // stored.
            Assert.Equal(AppErrorConstants.AuthorisationFailed, rejected.ErrorCode);
            Assert.Null(connections.GetApiKeyById(device.Id));

            Assert.True((await device.AuthorisationManager.AuthorizeAsync("good", true, "10.0.0.9")).IsSuccess);
            Assert.Equal((host.Address, "good"), (connections.GetLocalConnectionInfoForId(device.Id)!.IpAddress, connections.GetApiKeyById(device.Id)));
        }
        finally
        {
            // AuthConstants is static and shared by the collection, so it is reset even when an
            // assertion fails.
            AuthConstants.APNetworkIP = "192.168.4.1";
        }
    }
}
