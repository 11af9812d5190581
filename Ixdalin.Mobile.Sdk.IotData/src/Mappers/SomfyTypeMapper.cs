/*
 * Translates the SDK's Somfy component types and connection protocols into the DeviceCommunicator
 * DTO enums, with one switch per enum; the alias fixes ComponentType to the DTO type. Values with
 * no counterpart throw NotSupportedException rather than mapping to a default.
 */
using System;
using Ixdalin.DeviceCommunicator.Dto;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Enums;
using ComponentType = Ixdalin.DeviceCommunicator.Dto.ComponentType;

namespace Ixdalin.Mobile.Sdk.IotData.Mappers
{
    internal static class SomfyTypeMapper
    {
        /// <summary>
        /// Five component kinds map one-to-one by name. Any other value, including numbers outside
        /// the declared members, reaches the default and throws.
        /// </summary>
        public static ComponentType ToDtoModel(this SomfyComponentType type)
        {
            switch (type)
            {
                case SomfyComponentType.Screen:
                    return ComponentType.Screen;

                case SomfyComponentType.Roof:
                    return ComponentType.Roof;

                case SomfyComponentType.Light:
                    return ComponentType.Light;

                case SomfyComponentType.Heater:
                    return ComponentType.Heater;

                case SomfyComponentType.Healthbox:
                    return ComponentType.Healthbox;

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Only IO and Ixdalin protocols are mapped; other values throw NotSupportedException.
        /// </summary>
        public static ProtocolType ToDtoModel(this ConnectionProtocolTypeEnum type)
        {
            switch (type)
            {
                case ConnectionProtocolTypeEnum.IO:
                    return ProtocolType.Io;

                case ConnectionProtocolTypeEnum.Ixdalin:
                    return ProtocolType.Ixdalin;

                default:
                    throw new NotSupportedException();
            }
        }
    }
}
