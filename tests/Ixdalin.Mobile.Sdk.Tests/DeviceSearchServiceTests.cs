/*
 * Tests LAN discovery against a UdpClient on a loopback port that plays the device. The
 * constructor points DeviceSearchService's static broadcast address and port at that socket.
 * Dispose cancels the answer loop and restores IPAddress.Broadcast and port 49152. Because those
 * settings are static, the class shares a test collection with the other class that changes SDK
 * statics. Answer starts a background loop that sends back the given datagrams for each query.
 * Tests mix malformed and wrong-type replies with a valid one to check that the service filters
 * them out.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Utility.DeviceSearch.Events;
using Ixdalin.Utility.DeviceSearch.Models;
using Ixdalin.Utility.DeviceSearch.Services;
using Prism.Events;

namespace Ixdalin.Mobile.Sdk.Tests;

/// <summary>
/// LAN discovery against a device stand-in that answers the UDP query on a loopback port.
/// </summary>
[Collection("SDK static settings")] // RestServiceFactory and DeviceSearchService settings are static
public sealed class DeviceSearchServiceTests : IDisposable
{
    /// <summary>
    /// The test expects "SENSE_GLUE" to split at the underscore into DeviceType "SENSE" and
    /// ProductFamilySubType "GLUE".
    /// </summary>
    private const string SenseReply = "{\"Device\":\"SENSE_GLUE\",\"IP\":\"10.0.0.7\",\"serial\":\"S1\",\"product name\":\"Sense\"}";

    private readonly UdpClient _device = new(new IPEndPoint(IPAddress.Loopback, 0));
    private readonly CancellationTokenSource _stop = new();
    private readonly EventAggregator _events = new();
    private readonly DeviceSearchService _search;

    public DeviceSearchServiceTests()
    {
        DeviceSearchService.BroadcastAddress = IPAddress.Loopback;
        // The port comes from the bound socket, because port 0 at 201 let the OS choose it.
        DeviceSearchService.BroadcastPort = ((IPEndPoint)_device.Client.LocalEndPoint!).Port;
        _search = new DeviceSearchService(_events, new TraceLogger());
    }

    /// <summary>Answers every discovery query with the given replies, in order.</summary>
    private void Answer(params string[] replies) => _ = Task.Run(async () =>
    {
        // The loop runs until Dispose cancels; ReceiveAsync then throws, which ends the discarded
        // task.
        while (!_stop.IsCancellationRequested)
        {
            var query = await _device.ReceiveAsync(_stop.Token);
            // Only the exact ASCII query text gets replies; any other datagram is ignored.
            if (Encoding.ASCII.GetString(query.Buffer) != "IXDALIN_DEVICE/JSON?") continue;
            foreach (var reply in replies)
                await _device.SendAsync(Encoding.ASCII.GetBytes(reply), query.RemoteEndPoint, _stop.Token);
        }
    });

    [Fact]
    public async Task NotifyModePublishesEachFoundDeviceOnce()
    {
        var found = new List<IxdalinDevice>();
        _events.GetEvent<NewDeviceFoundEvent>().Subscribe(d => { lock (found) found.Add(d); });
        Answer("{not json", SenseReply);

        await _search.SearchAndNotifyAsync(new List<string> { "SENSE" }, CancellationToken.None, timeSpanToListen: 2);
        // Devices arrive through the event, so the test waits 2.5 s, longer than the 2 s listen
        // window, before counting them.
        await Task.Delay(2500);

        // "{not json" is skipped, and the valid reply is expected to be published exactly once.
        var device = Assert.Single(found);
        Assert.Equal(("SENSE", "GLUE", "10.0.0.7", "S1"), (device.DeviceType, device.ProductFamilySubType, device.IpAddress, device.SerialNumber));
    }

    [Fact]
    public async Task SearchKeepsOnlyWellFormedRepliesOfAskedTypes()
    {
        // The replies are an array, a WAVES device, an object without Device, and the valid SENSE
        // reply; only the last one should be kept for a SENSE search.
        Answer("[]", "{\"Device\":\"WAVES\",\"IP\":\"10.0.0.8\"}", "{\"IP\":\"10.0.0.9\"}", SenseReply);

        var devices = await _search.SearchAsync(new List<string> { "SENSE" }, CancellationToken.None, timeSpanToListen: 2);

        Assert.Equal("10.0.0.7", Assert.Single(devices).IpAddress);
    }

    [Fact]
    public async Task SearchEndsAtItsTimeoutWhenNoDeviceAnswers()
    {
        var watch = Stopwatch.StartNew();

        // No Answer loop is running, so nothing replies. The search should return empty after
        // about its 1 s window, and the upper bound of 4 s allows for scheduling delays.
        var devices = await _search.SearchAsync(new List<string> { "WAVES" }, CancellationToken.None, timeSpanToListen: 1);

        Assert.Empty(devices);
        Assert.InRange(watch.Elapsed.TotalSeconds, 1, 4);
    }

    public void Dispose()
    {
        _stop.Cancel();
        _device.Dispose();
        DeviceSearchService.BroadcastAddress = IPAddress.Broadcast;
        DeviceSearchService.BroadcastPort = 49152;
    }
}
