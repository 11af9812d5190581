/*
 * Component ids found for one device. Replacing the ComponentIds collection notifies nothing, but
 * changes to its items do notify.
 */
using Prism.Mvvm;
using System;
using System.Collections.ObjectModel;

namespace Ixdalin.Mobile.Sdk.Core.Models.DeviceSync
{
    public class ComponentsDiscovery : BindableBase
    {
        public Guid DeviceId { get; set; }

        public ObservableCollection<Guid> ComponentIds { get; set; }
    }
}
