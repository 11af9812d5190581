/*
 * Discoverable flag for one device; both are plain properties that raise no change notifications.
 */
using Prism.Mvvm;
using System;

namespace Ixdalin.Mobile.Sdk.Core.Models.DeviceSync
{
    public class CanDiscoverComponents : BindableBase
    {
        public Guid DeviceId { get; set; }

        public bool Discoverable { get; set; }
    }
}
