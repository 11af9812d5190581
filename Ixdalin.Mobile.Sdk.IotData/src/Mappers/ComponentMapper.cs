using System;
using Ixdalin.Mobile.Sdk.Core.Exceptions;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Models;
using TwinModels = Ixdalin.Mobile.Sdk.IotData.Models.Components;

namespace Ixdalin.Mobile.Sdk.IotData.Mappers
{
    /// <summary>
    /// Converts components between service DTOs and core models, including the key that packs a MAC
    /// and a position together.
    /// </summary>
    internal static class ComponentMapper
    {
        /// <summary>
        /// Maps component responses from Digital Twin to Component model.
        /// </summary>
        /// <param name="source">Component response object from Digital Twin.</param>
        /// <param name="deviceType"> The device type which contains this component</param>
        /// <returns>Returns a Component model with the appropriate component type.</returns>
        public static Component ToModel(this ComponentDto source, DeviceType deviceType = DeviceType.Unknown)
        {
            // Null when the type setters reject the subtype. Callers get null instead of an
            // exception.
            var component = CreateComponent(source);
            if (component == null)
                return null;

            // Only X, Xl and unspecified device types have a MAC and position in the key. Other
            // types return here without the key being parsed.
            if (deviceType != DeviceType.Unknown && deviceType != DeviceType.X && deviceType != DeviceType.Xl)
                return component;

            // Unflatten MAC and position
            if (!string.IsNullOrEmpty(source.Key) && !string.Equals("default", source.Key))
            {
                // The key has the form mac-position, so "a1b2c3d4e5f6-3" gives MAC
                // A1:B2:C3:D4:E5:F6 and position 3. A position that is not a number stops here,
                // before the MAC is set.
                try
                {
                    var keyParts = source.Key.Split('-');
                    // With no dash, the whole key is treated as the MAC and Position is not
                    // touched.
                    if (keyParts.Length > 1)
                        component.Position = int.Parse(keyParts[1]);
                    component.MacAddress = UnflattenMac(keyParts[0]);
                }
                catch (ArgumentException)
                {
                }
                catch (FormatException)
                {
                }
            }

            return component;
        }

        /// <summary>
        /// Maps a Ixdalin.Mobile.Sdk.Core model to a Ixdalin.Mobile.Sdk.IotData model for component
        /// </summary>
        public static ComponentDto ToComponentDto(this Component source)
        {
            // An Unknown protocol is sent as null rather than as its description.
            var componentDto = new ComponentDto
            {
                Id = source.Id,
                Name = source.Name,
                Type = source.ComponentType.ToString(),
                SubType = source.ComponentSubType.ToString(),
                ConnectionProtocolType = source.ConnectionProtocolType != ConnectionProtocolTypeEnum.Unknown
                    ? source.ConnectionProtocolType.GetDescription()
                    : null,
                Key = source.Key
            };
            // An explicit key always wins. A key is rebuilt only when a positive position and a
            // MAC are both known, so "A1:B2:C3:D4:E5:F6" and 3 give "a1b2c3d4e5f6-3".
            if (string.IsNullOrWhiteSpace(componentDto.Key) && source.Position > 0 && !string.IsNullOrEmpty(source.MacAddress))
            {
                componentDto.Key = source.MacAddress?.Replace(":", string.Empty).ToLower() + "-" +
                                   source.Position;
            }

            return componentDto;

        }


        public static ComponentMetadata ToModel(this TwinModels.ComponentMetadataDto source)
        {
            return new ComponentMetadata(source.Key, source.Value);
        }

        public static TwinModels.ComponentMetadataDto ToDto(this ComponentMetadata source)
        {
            return new TwinModels.ComponentMetadataDto()
            {
                Key = source.Key,
                Value = source.Value,
            };
        }
        

        /// <summary>
        /// Unflatten component mac address form xxxxxx to xx:xx:xx:xx:xx:xx
        /// </summary>
        /// <param name="flattenedMac">flatten mac without curly bracket</param>
        /// <returns>Unflatten mac address</returns>
        public static string UnflattenMac(this string flattenedMac)
        {
            // Input shorter than twelve characters is returned unchanged. Characters after the
            // twelfth are dropped.
            try
            {
                var upperMac = flattenedMac.ToUpper();
                var x1 = upperMac.Substring(0, 2);
                var x2 = upperMac.Substring(2, 2);
                var x3 = upperMac.Substring(4, 2);
                var x4 = upperMac.Substring(6, 2);
                var x5 = upperMac.Substring(8, 2);
                var x6 = upperMac.Substring(10, 2);

                return $"{x1}:{x2}:{x3}:{x4}:{x5}:{x6}";
            }
            catch (ArgumentOutOfRangeException)
            {
                return flattenedMac;
            }
        }

        /// <summary>
        /// Creates a new Component object based on the type and subtype of the Digital twin.
        /// </summary>
        /// <param name="source">Component response object.</param>
        private static Component CreateComponent(ComponentDto source)
        {
            // An unknown type string falls back to the enum default. A null subtype becomes
            // Unknown.
            var type = source.Type.ToEnum<ComponentType>(false).GetValueOrDefault();
            var subType = source.SubType?.ToEnum<ComponentSubType>().GetValueOrDefault() ?? 
                          ComponentSubType.Unknown;
            var connectionProtocolType = source.ConnectionProtocolType
                                             .ToEnumFromDescription<ConnectionProtocolTypeEnum>(false)
                                             .GetValueOrDefault();

            var component = new Component();

            // The concrete subclass follows the type so callers can test for Roof, Light, Screen
            // or Heater. Any other type gives a plain Component.
            switch (type)
            {
                case ComponentType.Roof:
                    component = new Roof();
                    break;
                case ComponentType.Light:
                    component = new Light();
                    break;
                case ComponentType.Screen:
                    component = new Screen();
                    break;
                case ComponentType.Heater:
                    component = new Heater();
                    break;
                default:
                    component = new Component();
                    break;
            }

            component.Id = source.Id;
            component.Name = source.Name;
            component.Key = source.Key;
            component.ConnectionProtocolType = connectionProtocolType;
            // The type and subtype setters can throw ComponentTypeException for a subtype this
            // library does not know.
            try
            {
                component.ComponentType = type;
                component.ComponentSubType = subType;
            }
            catch (ComponentTypeException)
            {
                // a subtype was passed using newer version then what we have implemented
                return null;
            }

            return component;
        }
    }
}
