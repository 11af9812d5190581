/*
 * Creates Device objects for tests with a fluent builder. The constructor fills in a new id, the
 * Unknown type, and a sequential IP address and serial number. Each With method overwrites one
 * property and returns the builder so calls can be chained, and Build hands back the device.
 */
using Ixdalin.Mobile.Sdk.Core.Models;
using System;

namespace Ixdalin.Mobile.Core.Testing.Builders
{
    public class DeviceBuilder
    {
        /// <summary>
        /// Each builder owns one Device, created in the constructor and changed in place by every
        /// With call.
        /// </summary>
        private readonly Device _builderObject;
        /// <summary>
        /// This counter is shared by all DeviceBuilder instances and never reset, so each new
        /// builder in a test run gets the next address.
        /// </summary>
        private static int _ipNumber = 1;

        public DeviceBuilder()
        {
            _builderObject = new Device
            {
                DeviceId = Guid.NewGuid(),
                DeviceType = DeviceType.Unknown,
                IpAddress = $"192.168.0.{_ipNumber++}",
                SerialNumber = $"20200101{_ipNumber:D3}"
            };
        }

        public DeviceBuilder WithId(Guid id)
        {
            _builderObject.DeviceId = id;
            return this;
        }

        public DeviceBuilder WithDeviceType(DeviceType deviceType)
        {
            _builderObject.DeviceType = deviceType;
            return this;
        }

        public DeviceBuilder WithFirmwareVersion(string firmwareVersion)
        {
            _builderObject.FirmwareVersion = firmwareVersion;
            return this;
        }

        public DeviceBuilder WithIpAddress(string ipAddress)
        {
            _builderObject.IpAddress = ipAddress;
            return this;
        }

        public DeviceBuilder WithSerialNumber(string serialNumber)
        {
            _builderObject.SerialNumber = serialNumber;
            return this;
        }

        public DeviceBuilder WithMacAddress(string macAddress)
        {
            _builderObject.MacAddress = macAddress;
            return this;
        }

        public DeviceBuilder WithIsOnline(bool isOnline)
        {
            _builderObject.IsOnline = isOnline;
            return this;
        }

        public DeviceBuilder WithDescription(string description)
        {
            _builderObject.Description = description;
            return this;
        }

        public DeviceBuilder WithProductFamily(string productFamily)
        {
            _builderObject.ProductFamily = productFamily;
            return this;
        }

        /// <summary>
        /// Returns the same instance every time, not a copy, so With calls made after Build still
        /// change a device already handed out.
        /// </summary>
        public Device Build()
        {
            return _builderObject;
        }
    }
}
