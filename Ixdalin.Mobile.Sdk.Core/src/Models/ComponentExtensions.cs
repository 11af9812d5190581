/*
 * Copies a component's values onto a master instance of the same type, bringing an existing model
 * up to date. Identity, name, position, subtype, lock and last-seen time are always copied. Serial
 * number, connected device type and hub id are copied only when the source has a value. Live state
 * is copied only when preserveState is false. Lights and roofs then get their type-specific
 * fields.
 */
using System;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public static class ComponentExtensions
    {
        public static void MergeIntoComponent(this Component component, Component master, bool preserveState = false)
        {
            if (master == null)
            {
                throw new ArgumentNullException(nameof(master));
            }

            // Types must match because the type-specific step below casts both objects to the same
            // subclass.
            if (master.ComponentType != component.ComponentType)
            {
                throw new ArgumentException($"Different component types {master.ComponentType} - {component.ComponentType}");
            }

            // Values flow from the extended component into master, not the other way round.
            master.Id = component.Id;
            // Assigning the subtype runs master's subtype validation, which can throw
            // ComponentTypeException.
            master.ComponentSubType = component.ComponentSubType;
            master.IsLocked = component.IsLocked;
            master.MacAddress = component.MacAddress;
            master.Name = component.Name;
            master.LastSeen = component.LastSeen;
            master.Position = component.Position;
            // Blank or unknown source values are skipped so they do not wipe values master already
            // holds.
            if (!string.IsNullOrWhiteSpace(component.SerialNumber))
            {
                master.SerialNumber = component.SerialNumber;
            }

            if (component.ConnectedDeviceType != DeviceType.Unknown)
            {
                master.ConnectedDeviceType = component.ConnectedDeviceType;
            }

            if (!string.IsNullOrWhiteSpace(component.ConnectedIoTHubDeviceId))
            {
                master.ConnectedIoTHubDeviceId = component.ConnectedIoTHubDeviceId;
            }

            // With preserveState true, master keeps its own CurrentState and, in the helpers
            // below, its light state and roof positions.
            if (!preserveState)
            {
                master.CurrentState = component.CurrentState;
            }

            switch (component.ComponentType)
            {
                case ComponentType.Light:
                    // Other component types have no extra fields copied.
                    MapLightProperties(component as Light, master as Light, preserveState);
                    break;
                case ComponentType.Roof:
                    MapRoofProperties(component as Roof, master as Roof, preserveState);
                    break;

            }
        }

        public static void MapRoofProperties(this Roof component, Roof master, bool preserveState)
        {
            
            // The blade count is copied whatever preserveState says.
            master.NumberOfBlades = component.NumberOfBlades;
            if (!preserveState)
            {
                master.SlidePosition = component.SlidePosition;
                master.TiltPosition = component.TiltPosition;
            }

        }

        static void MapLightProperties(Light component, Light master, bool preserveState)
        {

            if (!preserveState)
            {
                master.Intensity = component.Intensity;
                master.Hue = component.Hue;
                master.IsOn = component.IsOn;
            }
        }
    }
}
