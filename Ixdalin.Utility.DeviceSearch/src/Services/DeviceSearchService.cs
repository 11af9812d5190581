/*
 * Finds devices on the local network over UDP by sending a fixed query four times from one socket
 * while a parallel task polls the same socket for JSON replies until a time limit or cancellation.
 * Replies are deserialized into IxdalinDevice, filtered by the requested types, deduplicated by IP
 * address, normalized with FixUp and collected. In notify mode each accepted device is also
 * published as NewDeviceFoundEvent and the call does not wait for the results. The local IPv4
 * address and mask, read from the network interfaces, narrow the broadcast to the subnet. Listen
 * closes the socket when it stops, so the listen window must cover the roughly 0.85 s the sends
 * take after the 100 ms head start.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Prism.Events;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Utility.DeviceSearch.Events;
using Ixdalin.Utility.DeviceSearch.Models;

namespace Ixdalin.Utility.DeviceSearch.Services
{
    /// <summary>
    /// Each search creates and closes its own socket; the only state shared between searches is the
    /// two static endpoint settings.
    /// </summary>
    public class DeviceSearchService : IDeviceSearchService
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly ILogger _logger;

        /// <summary>
        /// Where the discovery query is sent: by default the limited broadcast address
        /// 255.255.255.255, which a search without fullBroadcast narrows to the subnet's broadcast
        /// address, and the port the devices listen on. Runs on one machine set 127.0.0.1.
        /// </summary>
        public static IPAddress BroadcastAddress { get; set; } = IPAddress.Broadcast;

        /// <summary>
        /// Static, so a change affects every instance and every search started afterwards.
        /// </summary>
        public static int BroadcastPort { get; set; } = 49152;

        public DeviceSearchService(IEventAggregator eventAggregator, ILogger logger)
        {
            _eventAggregator = eventAggregator;
            _logger = logger;
        }

        /// <summary>
        /// Waits for the whole listen window. If setup fails, the error is logged and whatever was
        /// collected is returned, usually nothing.
        /// </summary>
        public Task<IEnumerable<IxdalinDevice>> SearchAsync(List<string> deviceTypes, CancellationToken token, bool fullBroadcast = false, int timeSpanToListen = 1)
        {
            return SearchDevicesAsync(deviceTypes, token, fullBroadcast, timeSpanToListen);
        }

        /// <summary>
        /// Returns after about 100 ms while listening continues in the background, so devices
        /// arrive only through NewDeviceFoundEvent.
        /// </summary>
        public Task SearchAndNotifyAsync(List<string> deviceTypes, CancellationToken token, bool fullBroadcast = false, int timeSpanToListen = 1)
        {
            return SearchDevicesAsync(deviceTypes, token, fullBroadcast, timeSpanToListen, true);
        }

        private async Task<IEnumerable<IxdalinDevice>> SearchDevicesAsync(List<string> deviceTypes, CancellationToken token,
            bool fullBroadcast = false, int timeSpanToListen = 5, bool sendEvents = false)
        {
            // Because the method is async, this exception reaches the caller when the returned
            // task is awaited, not at the call.
            if (deviceTypes == null || !deviceTypes.Any())
            {
                throw new ArgumentException("Parameter cannot be null or empty", nameof(deviceTypes));
            }

            // Glue devices reply with type SENSE_GLUE, which must pass the filter before FixUp
            // renames it to SENSE. This adds to the caller's own list.
            if(deviceTypes.Contains(DeviceTypes.Sense))
            {
                deviceTypes.Add(DeviceTypes.SenseGlue);
            }

            // Listen's task replaces this with its own list when it finishes. The value returned
            // is whichever list this variable holds at that point.
            var ixdalinDevices = new List<IxdalinDevice>();

            try
            {
                // One socket both sends and receives, so replies arrive on the ephemeral port the
                // query went out from. Listen closes it when it stops, so notify mode can return
                // while it listens.
                var udpClient = new UdpClient { EnableBroadcast = true };

                var listenTask = Task.Factory.StartNew(() =>
                {
                    ixdalinDevices = Listen(sendEvents, deviceTypes, token, udpClient, timeSpanToListen);
                });

                // Gives the listening task a 100 ms head start before the first query is sent.
                await Task.Delay(100);

                // This task completes once Broadcast reaches its first delay, not after its last
                // send.
                var sendTask = Task.Factory.StartNew(() =>
                {
                    Broadcast(udpClient, token, fullBroadcast).ConfigureAwait(false);
                }, token);

                if (!sendEvents)
                {
                    // The continuation also runs if the listen task faulted, and in that case it
                    // logs a count of zero.
                    await Task.Factory.ContinueWhenAll(new[] { listenTask, sendTask }, completedTasks =>
                    {
                        _logger.LogInfo($"DeviceSearchService: There are {ixdalinDevices.Count} devices found: ");

                        foreach (var device in ixdalinDevices)
                        {
                            _logger.LogInfo($"DeviceSearchService: - type: {device.DeviceType} ({device.ProductName}) Serial: {device.SerialNumber}");
                        }
                    });
                }


            }
            catch (Exception ex)
            {
                _logger.LogInfo("DeviceSearchService: ERROR UDP : " + ex.Message);
            }

            return ixdalinDevices;
        }

        private async Task Broadcast(UdpClient udpClient, CancellationToken token, bool fullBroadcast)
        {
            _logger.LogInfo("DeviceSearchService: Send UDP: Start sending.");

            var data = Encoding.ASCII.GetBytes("IXDALIN_DEVICE/JSON?");
            // IPAddress.Parse throws on the empty strings returned when no IPv4 address is found,
            // so the Broadcast task fails and nothing is sent.
            var ipAddress = IPAddress.Parse(GetIpAddressDetails().Item1);
            var subnetMask = IPAddress.Parse(GetIpAddressDetails().Item2);
            var broadcastAddress = BroadcastAddress;

            // Comparing an IPAddress with a string is never equal, so fullBroadcast and a
            // configured address other than the limited broadcast decide which path runs.
            if (!fullBroadcast && broadcastAddress.Equals(IPAddress.Broadcast) && !ipAddress.Equals(string.Empty) && !subnetMask.Equals(string.Empty))
            {
                var ipAddressBytes = ipAddress.GetAddressBytes();
                var subnetMaskBytes = subnetMask.GetAddressBytes();

                if (ipAddressBytes.Length == subnetMaskBytes.Length)
                {
                    var broadcastAddressBytes = new byte[ipAddressBytes.Length];

                    for (var counter = 0; counter < broadcastAddressBytes.Length; counter++)
                    {
                        broadcastAddressBytes[counter] = (byte)(ipAddressBytes[counter] | ((subnetMaskBytes[counter] ^ 255)));
                    }

                    broadcastAddress = new IPAddress(broadcastAddressBytes);
                }
            }

            // Devices listen for the discovery query on BroadcastPort (49152).
            var ep = new IPEndPoint(broadcastAddress, BroadcastPort);

            // Sends four queries 250 ms apart, checking for cancellation before each send.
            for (var i = 0; i <= 3; i++)
            {
                if (token.IsCancellationRequested)
                {
                    break;
                }

                udpClient.Send(data, data.Length, ep);

                await Task.Delay(250);
            }

            _logger.LogInfo("DeviceSearchService: Send UDP: Stopped sending.");
        }

        private List<IxdalinDevice> Listen(bool sendEvents, List<string> deviceTypes, CancellationToken token, UdpClient udpClient, int timeSpanToListen)
        {
            var keepGoing = true;
            var entries = new List<IxdalinDevice>();
            // Used only for the log line below until Receive overwrites it with each sender's
            // endpoint.
            var serverEp = new IPEndPoint(IPAddress.Parse(GetIpAddressDetails().Item1), 0);

            var stopwatch = new Stopwatch();
            stopwatch.Start();

            _logger.LogInfo($"DeviceSearchService: Receive UDP: Start listening on serverEp with address {serverEp.Address}.");

            while (keepGoing)
            {
                try
                {
                    // Polls Available instead of blocking on Receive, so each pass can check the
                    // deadline and the token even when nothing arrives.
                    if (udpClient.Available > 0)
                    {
                        _logger.LogInfo($"DeviceSearchService: Receive UDP: Receiving package.");

                        var message = udpClient.Receive(ref serverEp);
                        var response = Encoding.ASCII.GetString(message);

                        _logger.LogInfo($"DeviceSearchService: Receive UDP: Package successfully received.");

                        // Text that is not valid JSON throws and is caught below, while a literal
                        // null yields null and is skipped.
                        var responseObject = JsonConvert.DeserializeObject<IxdalinDevice>(response);

                        if (responseObject != null)
                        {
                            _logger.LogInfo(
                                $"DeviceSearchService: Receive UDP: Found device of type '{responseObject.DeviceType}' and IP: {responseObject.IpAddress} and Serial: {responseObject.SerialNumber}");

                            // The filter matches the upper-cased type exactly against the list
                            // entries. Deduplicating by IP keeps a device that answers all four
                            // queries in the list once. A reply without a type throws here and is
                            // only logged.
                            if (deviceTypes.Contains(responseObject.DeviceType.ToUpperInvariant()) &&
                                entries.ToList().FirstOrDefault(x => x.IpAddress == responseObject.IpAddress) == null)
                            {
                                // Runs after the filter, because FixUp can change DeviceType.
                                responseObject.FixUp();

                                _logger.LogInfo(
                                    $"DeviceSearchService: Receive UDP: Added device to the list.");

                                entries.Add(responseObject);

                                if (sendEvents)
                                {
                                    _logger.LogInfo(
                                        "DeviceSearchService: Receive UDP: Send out new device found event");

                                    // Publishes the same instance that was added to the list.
                                    _eventAggregator.GetEvent<NewDeviceFoundEvent>().Publish(responseObject);
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    _logger.LogInfo($"DeviceSearchService: Receive UDP: " + e.Message);
                }


                // Checked after each pass; timeSpanToListen is in seconds, so 1 stops at the first
                // pass at or after 1.0 s, and 0 allows one pass.
                if (stopwatch.Elapsed.TotalSeconds >= timeSpanToListen || token.IsCancellationRequested)
                {
                    _logger.LogInfo("DeviceSearchService: Receive UDP: Stop!");
                    keepGoing = false;
                }
            }

            // This is where the socket is closed in both modes.
            udpClient.Close();
            stopwatch.Stop();

            _logger.LogInfo("DeviceSearchService: Receive UDP: Stopped listening.");

            return entries;
        }

        /// <summary>
        /// Returns the IPv4 address and mask of the last IPv4 address found on a Wi-Fi or Ethernet
        /// interface, or two empty strings if there is none or enumeration fails.
        /// </summary>
        private Tuple<string, string> GetIpAddressDetails()
        {
            var ipAddress = string.Empty;
            var subnetMask = string.Empty;

            try
            {
                foreach (var item in NetworkInterface.GetAllNetworkInterfaces())
                {
                    // Matches by interface type or by name prefix, since either can identify a
                    // wired or wireless interface.
                    if (item.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 ||
                        item.NetworkInterfaceType == NetworkInterfaceType.Ethernet ||
                        item.Name.StartsWith("wlan") ||
                        item.Name.StartsWith("eth"))
                    {
                        foreach (var unicastInformation in item.GetIPProperties().UnicastAddresses)
                        {
                            if (unicastInformation.Address.AddressFamily == AddressFamily.InterNetwork)
                            {
                                // Each match overwrites the previous one, so with several
                                // interfaces the last one enumerated wins.
                                ipAddress = unicastInformation.Address.ToString();
                                subnetMask = unicastInformation.IPv4Mask.ToString();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogInfo($"DeviceSearchService: " + ex);
            }

            return new Tuple<string, string>(ipAddress, subnetMask);
        }
    }
}
