/*
 * Builds the core DeviceDetails model, including its mapped components, from a device details DTO.
 * The display name falls back from Name to Information to "unknown device". The device type comes
 * from a description lookup on the subtype's string form, and it must be set before components are
 * mapped, since each component mapping receives it.
 */
using System.Collections.Generic;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Models;

namespace Ixdalin.Mobile.Sdk.IotData.Mappers
{
    internal static class DeviceDetailsMapper
    {

        public static DeviceDetails ToModel(this DeviceDetailsDto source)
        {
            string deviceName = "unknown device";
            if (!string.IsNullOrEmpty(source.Name))
            {
                deviceName = source.Name;
            }
            else if (!string.IsNullOrEmpty(source.Information))
            {
                deviceName = source.Information;
            }

            DeviceDetails deviceDetails = new DeviceDetails()
            {
                DeviceId = source.Id,
                Name = deviceName,
                Address = source.Address,
                DeviceType = source.ProductFamilySubType.ToString().ToEnumFromDescription<DeviceType>(false).GetValueOrDefault(),
                Online = source.IsOnline,
                DeviceNetworkInfos = source.DeviceNetworkInfos,
                SerialNumber = source.SerialNumber,
                WarrantyNumber = source.WarrantyNumber,
                Residence = source.Residence,
                CurrentUserHasOwnerRole = source.IsOwner,
                Description = source.Description
            };

            foreach (var component in source.Components)
            {
                var mapComponent = component.ToModel(deviceDetails.DeviceType);
                // A component whose mapping returns null, or a model with an empty Key, is
                // dropped.
                if (!string.IsNullOrEmpty(mapComponent?.Key))
                {
                    deviceDetails.Components.Add(mapComponent);
                }
            }

            return deviceDetails;
        }
    }
}
