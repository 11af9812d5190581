/*
 * Bindable model for a controllable component. Most properties raise change notifications through
 * Prism's SetProperty so bound views refresh, while Id, Key, the action, protocol, device and
 * timestamp fields are plain. Setting ComponentType or ComponentSubType runs a check that fills a
 * missing subtype with the type's default and throws ComponentTypeException when a non-heater type
 * gets a subtype not listed for it. Subclasses set the type in their constructors and override
 * IsSameComponent to decide identity.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Prism.Mvvm;
using Ixdalin.Mobile.Sdk.Core.Exceptions;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public class Component : BindableBase
    {
        private bool _isLocked;
        private string _name;
        private string _serialNumber;
        private string _macAddress;
        private int _position;
        private ComponentType _componentType;
        private ComponentSubType? _componentSubType;
        private ComponentStatusEnum _status;
        private int _currentState;

        public Guid Id { get; set; }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }


        public string SerialNumber
        {
            get => _serialNumber;
            set => SetProperty(ref _serialNumber, value);
        }


        public string Key { get; set; }

        public string MacAddress
        {
            get => _macAddress;
            set => SetProperty(ref _macAddress, value);
        }


        public int Position
        {
            get => _position;
            set => SetProperty(ref _position, value);
        }


        public ComponentType ComponentType
        {
            get => _componentType;
            set
            {
                // The value is stored and notified first, and the check then runs even when
                // SetProperty saw no change; if the check throws, the new value stays in the
                // field.
                SetProperty(ref _componentType, value);
                ValidateComponentTypeConfiguration();
            }
        }

        public ComponentSubType? ComponentSubType
        {
            get => _componentSubType;
            set
            {
                SetProperty(ref _componentSubType, value);
                ValidateComponentTypeConfiguration();
            }
        }

        public ComponentActionType ComponentActionType { get; set; }

        public ConnectionProtocolTypeEnum ConnectionProtocolType { get; set; }

        public DeviceType ConnectedDeviceType { get; set; }

        public string ConnectedIoTHubDeviceId { get; set; }

        public DateTime LastSeen { get; set; }

        public ComponentStatusEnum Status
        {
            get => _status;
            set => SetProperty(ref _status, value);
        }

        public int CurrentState
        {
            get => _currentState;
            set => SetProperty(ref _currentState, value);
        }

        public bool IsLocked
        {
            get => _isLocked;
            set => SetProperty(ref _isLocked, value);
        }

        /// <summary>
        /// Base identity rule: equal Id values, and false for null. Light and Roof relax this to
        /// MAC address plus position when the other's Id is empty.
        /// </summary>
        public virtual bool IsSameComponent(Component component)
        {
            if (component == null)
            {
                return false;
            }

            return Id == component.Id;
        }

        private void ValidateComponentTypeConfiguration()
        {
            // Example: the Roof constructor sets ComponentType while the subtype is still null, so
            // the subtype becomes FlatRoof from the DefaultComponentSubType attribute.
            if (ComponentSubType == null)
            {
                // Written to the field, not the property, so the setter does not call this method
                // again; the notification is raised by hand on the next line. A type with no
                // default attribute leaves the subtype null.
                _componentSubType = ComponentType.GetDefaultComponentSubType();
                RaisePropertyChanged(nameof(ComponentSubType));
            }
            else
            {
                // Heater is exempt from the subtype check, so any subtype is kept for it.
                if (ComponentType != ComponentType.Heater)
                {
                    if (!ComponentType.HasValidComponentSubType(ComponentSubType.Value))
                    {
                        throw new ComponentTypeException(ComponentType, ComponentSubType.Value);
                    }
                }
            }
        }
    }
}
