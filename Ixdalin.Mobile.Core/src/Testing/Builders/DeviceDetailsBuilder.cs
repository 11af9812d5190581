/*
 * Fluent test builder for DeviceDetails. Only DeviceId and Name get defaults; device type, address
 * and components stay unset until their With methods are called.
 */
using System;
using System.Collections.ObjectModel;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Core.Testing.Builders
{
    public class DeviceDetailsBuilder
    {
        private readonly DeviceDetails _builderObject;

        public DeviceDetailsBuilder()
        {
            // Two separate NewGuid calls are made, so the Guid inside the default name differs
            // from DeviceId: Name is "Device " followed by some other Guid.
            _builderObject = new DeviceDetails
            {
                DeviceId = Guid.NewGuid(),
                Name = $"Device {Guid.NewGuid()}"
            };
        }

        public DeviceDetailsBuilder WithId(Guid id)
        {
            _builderObject.DeviceId = id;
            return this;
        }

        public DeviceDetailsBuilder WithName(string name)
        {
            _builderObject.Name = name;
            return this;
        }

        public DeviceDetailsBuilder WithDeviceType(DeviceType deviceType)
        {
            _builderObject.DeviceType = deviceType;
            return this;
        }

        public DeviceDetailsBuilder WithAddress(Address address)
        {
            _builderObject.Address = address;

            return this;
        }

        public DeviceDetailsBuilder WithComponents(ObservableCollection<Component> components)
        {
            _builderObject.Components = components;
            return this;
        }

        /// <summary>
        /// Returns the same object on every call, so later With calls also change it.
        /// </summary>
        public DeviceDetails Build()
        {
            return _builderObject;
        }
    }
}
