/*
 * Success response that also carries the id of the linked device.
 */
using Ixdalin.Mobile.Sdk.Core.Api;
using System;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class DeviceLinkedResponse : SuccessResponse
    {
        public Guid DeviceId { get; set; }
    }
}
