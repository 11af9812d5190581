/*
 * Carries an overview list and one device whose details the handler appends to that list as a new
 * entry.
 */
using MediatR;
using System.Collections.Generic;
using Ixdalin.Link.DeviceManager.Services.Devices.Queries.GetDevicesOverview;
using Ixdalin.Link.DeviceManager.Services.Devices.Queries.GetDeviceInformationForLinkUserToDevice;
using Ixdalin.Link.Utilities.Extensions.Result;
using Ixdalin.Link.Utilities.Extensions.Linq;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Link.DeviceManager.Services.Devices.Queries.SmartRefreshDevicesOverview
{
    public class SmartRefreshDevicesOverviewQuery : IRequest<Result<List<DeviceOverviewEntry>>>
    {
        /// <summary>
        /// The handler adds to this list in place and then replaces it with a sorted copy, so it
        /// must be non-null and mutable.
        /// </summary>
        public List<DeviceOverviewEntry> InitialList { get; set; }
        public DeviceInformationForLinkUserToDeviceEntry DeviceToUpdate { get; set; }
        public SmartRefreshDevicesOverviewQuery()
        {
        }
    }
}
