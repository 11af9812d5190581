/*
 * Thrown for a component type and subtype that do not form a valid pair. The message writes both
 * values by their enum names, separated by a dash.
 */
using Ixdalin.Mobile.Sdk.Core.Models;
using System;

namespace Ixdalin.Mobile.Sdk.Core.Exceptions
{
    public class ComponentTypeException : Exception
    {
        public ComponentTypeException(ComponentType componentType, ComponentSubType componentSubType)
            : base(CreateMessage(componentType, componentSubType))
        {
        }

        private static string CreateMessage(ComponentType componentType, ComponentSubType componentSubType)
        {
            return $"Invalid combination for ComponentType: {componentType} - {componentSubType}";
        }
    }
}
