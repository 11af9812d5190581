using System;
using System.Linq;
using System.Reflection;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public static class EnumExtensions
    {
        /// <summary>
        ///     This will retrieve the description value of a given enum. If there is no Description attribute, the ToString()
        ///     method is used to retrieve the result.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            // The value must be a named member of its enum. A combined or undefined value has no
            // matching field.
            var attribute = value.GetType().GetField(value.ToString())
                .GetCustomAttribute(typeof(System.ComponentModel.DescriptionAttribute)) as System.ComponentModel.DescriptionAttribute;

            if (attribute != null)
            {
                return attribute.Description;
            }

            return value.ToString();
        }

        /// <summary>
        ///     Converts a string value to a given enum. If the conversion fails and an exception is set to be thrown, an
        ///     exception is thrown because an invalid enum was given. Otherwise the first value of the enum is returned.
        /// </summary>
        public static T? ToEnum<T>(this string value, bool throwIfNotFound = true) where T : struct
        {
            if (typeof(T).IsEnum == false)
            {
                throw new ArgumentException(typeof(T).Name + " is not an enum");
            }

            T suppliedEnum;

            // TryParse ignores case and also accepts numeric text and comma lists such as "2" or
            // "A, B". Null or empty text never parses.
            if (string.IsNullOrEmpty(value) || Enum.TryParse(value, true, out suppliedEnum) == false)
            {
                if (throwIfNotFound)
                {
                    throw new ArgumentException(  $"Value {value} is not found in {typeof(T)}.");
                }

                // The fallback is the first public static field returned by reflection, not
                // default(T). An enum with no members makes First throw InvalidOperationException.
                return (T) typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static).First().GetValue(null);
            }

            return suppliedEnum;
        }

        /// <summary>
        /// Matches a Description ignoring case. A field without a Description matches only its
        /// exact, case-sensitive name. A null description is never found.
        /// </summary>
        public static T? ToEnumFromDescription<T>(this string description, bool throwIfNotFound = true) where T : struct
        {
            var type = typeof(T);

            if (!type.IsEnum)
            {
                throw new ArgumentException(typeof(T).Name + " is not an enum");
            }

            foreach (var field in type.GetFields())
            {
                var attribute = field.GetCustomAttribute(typeof(System.ComponentModel.DescriptionAttribute)) as System.ComponentModel.DescriptionAttribute;
                if (attribute != null)
                {
                    if (attribute.Description.Equals(description, StringComparison.OrdinalIgnoreCase))
                    {
                        // The first matching field wins, so a duplicated description resolves to
                        // the earlier field.
                        return (T) field.GetValue(null);
                    }
                }
                else if (field.Name == description)
                {
                    return (T) field.GetValue(null);
                }
            }

            if (throwIfNotFound)
            {
                throw new ArgumentException(@"Not found.", nameof(description));
            }

            // Same fallback as ToEnum: the first public static field, not default(T).
            return (T) typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static).First().GetValue(null);
        }

    }
}
