/*
 * Delegates the network search to a device-search service set up with an event aggregator and a
 * string logger. It passes the caller's token through and hands back the found devices as a List.
 */
using Prism.Events;
using Ixdalin.Mobile.Sdk.Core.Exceptions;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Utility.DeviceSearch.Models;
using Ixdalin.Utility.DeviceSearch.Services;
using Refit;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sdk.VentilationControl.Services.Internal
{
    /// <summary>
    /// Searches the network for units whose type is one of IxdalinDeviceTypes.
    /// </summary>
    internal class SearchDevicesService
    {
        /// <summary>
        /// Every search sends this same static list of type names, shared by all instances.
        /// </summary>
        private static readonly List<string> IxdalinDeviceTypes = new List<string>() { "WAVES", "SENSE" };

        static IDeviceSearchService _deviceSearchService = new
            DeviceSearchService(new EventAggregator(), new StringLogger());

        public SearchDevicesService()
        {
            _deviceSearchService = new DeviceSearchService(new EventAggregator(), new StringLogger());
        }


        internal async Task<List<IxdalinDevice>> FindDevicesOnNetworkAsync(CancellationToken cancellationToken)
        {
            try
            {
                // Searches for up to 15 seconds; the search goes on after exceptions inside it.
                var resultDevices = await _deviceSearchService.SearchAsync(IxdalinDeviceTypes, cancellationToken, timeSpanToListen: 15);

                return resultDevices.ToList();
            }
            catch (ApiException ex)
            {
                // Only a Refit ApiException reaches this conversion; any other exception from the
                // search reaches the caller unchanged.
                throw new SdkException<string>(ex.RequestMessage, ex.HttpMethod, ex.StatusCode, ex.ReasonPhrase);
            }



        }
    }
}
