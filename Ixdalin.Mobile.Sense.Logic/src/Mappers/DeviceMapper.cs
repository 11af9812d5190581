/*
 * Maps a device found by local search into the app's Device model and builds the requests that
 * link a user to a device or unlink the user from it. ToModel assigns a fresh random DeviceId on
 * every call, so mapping the same found device twice gives two different ids. Building the link
 * request may also write the code back into the Device it reads from.
 */
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Models;
using Ixdalin.Mobile.Sdk.IotData.Requests;
using Ixdalin.Utility.DeviceSearch.Models;

namespace Ixdalin.Mobile.Sense.Logic.Mappers
{
    internal static class DeviceMapper
    {
        public static Device ToModel(this IxdalinDevice source)
        {
            Device destination = new()
            {
                DeviceId = Guid.NewGuid(),
                IpAddress = source.IpAddress,
                MacAddress = source.MAC,
                SerialNumber = source.SerialNumber,
                WarrantyNumber = source.WarrantyNumber,
                FirmwareVersion = source.FirmwareVersion,
                ProductFamily = source.ProductFamily,
                ProductFamilySubtype = source.ProductFamilySubType,
                Description = source.Description
            };

            // "SKYE" is matched as an exact string before the description lookup; any other string
            // goes through ToEnumFromDescription, and a null result from it becomes the DeviceType
            // default.
            if (source.DeviceType == "SKYE")
            {
                destination.DeviceType = DeviceType.Skye;
            }
            else
            {
                destination.DeviceType = source.DeviceType.ToEnumFromDescription<DeviceType>().GetValueOrDefault();
            }

            return destination;
        }

        public static UserLinkToDeviceRequest ToUserLinkToDeviceRequest(this Device device, string code)
        {
            UserLinkToDeviceRequest request = new()
            {
                MacAddress = device.MacAddress,
                ProductFamilySubType = device.ProductFamilySubtype,
                SerialNumber = device.SerialNumber,
                WarrantyNumber = device.WarrantyNumber
            };

            // How the code is sent depends on the device type: SKYE devices carry it as the serial
            // number, the devices authorised by knocking (Sense, Waves, HealthBoxGo) carry it as an
            // API key, and other types ignore it.
            switch (device.DeviceType)
            {
                case DeviceType.Skye:
                    // This also changes the Device passed in, so the caller's object keeps the
                    // code as its serial number afterwards.
                    device.SerialNumber = code;
                    request.SerialNumber = code;
                    break;
                case DeviceType.Sense:
                case DeviceType.Waves:
                case DeviceType.HealthBoxGo:
                    request.DeviceApiKey = code;
                    break;
            }
            return request;
        }

        public static UserUnlinkFromDeviceRequest ToUserUnlinkFromDeviceRequest(this Device device)
        {
            UserUnlinkFromDeviceRequest request = new()
            {
                ProductFamilySubType = device.ProductFamilySubtype,
                SerialNumber = device.SerialNumber,
            };
            // Only the subtype and serial number are sent; after a SKYE link, this serial number
            // is the code that ToUserLinkToDeviceRequest wrote into the device.
            return request;
        }
    }
}
