/*
 * Maps device DTOs and home-model records into the SDK's core models. Subtype strings become a
 * DeviceType by description lookup, and an unmatched string gives the enum's default. Both
 * DeviceDto mappers then force the subtype "GLUE" to SenseGlue. One DeviceDto overload creates a
 * new Device, and the other overwrites an existing one in place.
 */
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Models;

namespace Ixdalin.Mobile.Sdk.IotData.Mappers
{
    internal static class DeviceMapper
    {
        public static Device ToModel(this DeviceDto source)
        {
            // An unmatched subtype gives DeviceType's default value.
            var deviceType = source.ProductFamilySubType.ToEnumFromDescription<DeviceType>(false).GetValueOrDefault();

            // The subtype "GLUE" is forced to SenseGlue whatever the description lookup returned.
            if (source.ProductFamilySubType == "GLUE")
            {
                deviceType = DeviceType.SenseGlue;
            }

            return new Device
            {
                DeviceId = source.Id,
                SerialNumber = source.SerialNumber,
                ProductFamily = source.ProductFamilyType,
                ProductFamilySubtype = source.ProductFamilySubType,
                DeviceType = deviceType,
                Description = source.Information,
                IsOnline = source.IsOnline,
                WarrantyNumber = source.WarrantyNumber
            };
        }

        /// <summary>
        /// Only DeviceType is converted, from its description string; the other members are
        /// assigned as they are.
        /// </summary>
        public static HomeModelEnum ToModel(this HomeModelString source)
        {
            return new HomeModelEnum
            {
                DeviceType = source.DeviceType.ToEnumFromDescription<DeviceType>(false).GetValueOrDefault(),
                DeviceName = source.DeviceName,
                Output = source.Output,
                SerialNumber = source.SerialNumber,
                Zone = source.Zone,
                ZoneViews = source.ZoneViews,
                Zones = source.Zones
            };
        }

        public static DeviceDetails ToModel(this DeviceDetailedDto source)
        {
            // The name falls back the same way as in DeviceDetailsMapper: Name, then Information,
            // then "unknown device".
            string deviceName = "unknown device";
            if (!string.IsNullOrEmpty(source.Name))
            {
                deviceName = source.Name;
            }
            else if (!string.IsNullOrEmpty(source.Information))
            {
                deviceName = source.Information;
            }

            // This path sets the firmware version and device API key, but no components, address,
            // residence or owner flag. It applies no "GLUE" override.
            return new DeviceDetails()
            {
                DeviceId = source.Id,
                Name = deviceName,
                SerialNumber = source.SerialNumber,
                DeviceType = source.ProductFamilySubType.ToEnumFromDescription<DeviceType>(false).GetValueOrDefault(),
                DeviceNetworkInfos = source.DeviceNetworkInfos,
                Online = source.IsOnline,
                WarrantyNumber = source.WarrantyNumber,
                FirmwareVersion = source.FirmwareVersion,
                DeviceApiKey = source.DeviceApiKey
            };
        }

        /// <summary>
        /// This updates an existing instance in place and returns it. Like the other overload, it
        /// applies the "GLUE" override; unlike it, it does not set ProductFamilySubtype.
        /// </summary>
        public static Device ToModel(this DeviceDto source, Device device)
        {
            // The fields assigned here are overwritten even when the DTO holds null for them;
            // fields not assigned keep their earlier values.
            device.DeviceId = source.Id;
            device.SerialNumber = source.SerialNumber;
            device.ProductFamily = source.ProductFamilyType;
            device.DeviceType = source.ProductFamilySubType.ToEnumFromDescription<DeviceType>(false).GetValueOrDefault();
            if (source.ProductFamilySubType == "GLUE")
            {
                device.DeviceType = DeviceType.SenseGlue;
            }
            device.Description = source.Information;
            device.IsOnline = source.IsOnline;
            device.WarrantyNumber = source.WarrantyNumber;

            return device;
        }
    }
}
