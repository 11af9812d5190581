/*
 * Converts a discovery DTO into the core ComponentsDiscovery model by copying the device id and
 * copying the component ids into a new ObservableCollection, so later edits to the model's
 * collection leave the DTO's list untouched.
 */
using System.Collections.ObjectModel;
using Ixdalin.Mobile.Sdk.Core.Models.DeviceSync;
using Ixdalin.Mobile.Sdk.IotData.Models.DeviceSync;

namespace Ixdalin.Mobile.Sdk.IotData.Mappers
{
    internal static class ComponentsDiscoveryMapper
    {
        public static ComponentsDiscovery ToModel(this ComponentsDiscoveryDto source)
        {
            return new ComponentsDiscovery
            {
                DeviceId = source.DeviceId,
                ComponentIds = new ObservableCollection<System.Guid>(source.ComponentIds)
            };
        }
    }
}
