/*
 * Declares the two attributes placed on ComponentType members and the reflection helpers that read
 * them for Component's subtype check. Both helpers find the enum field by the value's name and
 * inspect its custom attributes.
 */
using System;
using System.Reflection;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
    /// <summary>
    /// AllowMultiple is false, so a member has at most one default subtype.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class DefaultComponentSubTypeAttribute : Attribute
    {
        public DefaultComponentSubTypeAttribute(ComponentSubType componentSubType)
        {
            ComponentSubType = componentSubType;
        }

        public ComponentSubType ComponentSubType { get; }
    }
    
    /// <summary>
    /// AllowMultiple is true, so one attribute is stacked per allowed subtype.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class ValidComponentSubTypeAttribute : Attribute
    {
        public ValidComponentSubTypeAttribute(ComponentSubType componentSubType)
        {
            ComponentSubType = componentSubType;
        }

        public ComponentSubType ComponentSubType { get; }
    }

    internal static class ComponentTypeExtensions
    {
        /// <summary>
        /// Returns null when the member carries no default attribute, which leaves a component's
        /// subtype unset.
        /// </summary>
        public static ComponentSubType? GetDefaultComponentSubType(this Enum value)
        {
            var attribute = value.GetType().GetField(value.ToString())
                .GetCustomAttribute(typeof(DefaultComponentSubTypeAttribute)) as DefaultComponentSubTypeAttribute;
            return attribute?.ComponentSubType;
        }

        public static bool HasValidComponentSubType(this Enum value, ComponentSubType componentSubType)
        {
            // Returns true only when one of the member's ValidComponentSubType attributes names
            // the given subtype, so a member with none of them accepts no subtype.
            var attributeCollection = value.GetType().GetField(value.ToString())
                .GetCustomAttributes(typeof(ValidComponentSubTypeAttribute)) as ValidComponentSubTypeAttribute[];

            if (attributeCollection != null)
            {
                foreach (var attribute in attributeCollection)
                {
                    if (attribute.ComponentSubType == componentSubType)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
