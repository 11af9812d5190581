/*
 * Defines the UDP device search: one method returns the devices found, and the other publishes
 * them as events.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.Utility.DeviceSearch.Models;

namespace Ixdalin.Utility.DeviceSearch.Services
{
    public interface IDeviceSearchService
    {
        /// <summary>
        /// Default arguments come from the type the caller uses, so calls through this interface
        /// listen for 5 seconds by default, while calls on DeviceSearchService directly default to
        /// 1.
        /// </summary>
        Task<IEnumerable<IxdalinDevice>> SearchAsync(List<string> deviceTypes, CancellationToken token, bool fullBroadcast = false, int timeSpanToListen = 5);
        Task SearchAndNotifyAsync(List<string> deviceTypes, CancellationToken token, bool fullBroadcast = false, int timeSpanToListen = 5);
    }
}
