/*
 * Holds a device id; it derives from BindableBase but raises no notifications.
 */
using Prism.Mvvm;
using System;

namespace Ixdalin.Mobile.Sdk.Core.Models.DeviceSync
{
    public class DeviceAuthorizationResult : BindableBase
    {
        public Guid DeviceId { get; set; }
    }
}
