using System;
using System.ComponentModel;

namespace Ixdalin.Link.Utilities.Extensions.Enums;

public static class EnumExtensions
{
    /// <summary>
    /// The struct constraint still admits non-enum types, so the enum check happens at run time.
    /// </summary>
    public static string GetDescription<T>(this T enumerationValue)
        where T : struct
    {
        var type = enumerationValue.GetType();
        if (!type.IsEnum)
        {
            throw new ArgumentException("EnumerationValue must be of Enum type", nameof(enumerationValue));
        }

        //Tries to find a DescriptionAttribute for a potential friendly name
        //for the enum
        var memberInfo = type.GetMember(enumerationValue.ToString());
        // A combined flags value such as "A, B" names no single member, so the lookup finds
        // nothing and ToString() is returned.
        if (memberInfo is { Length: > 0 })
        {
            var attrs = memberInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);

            if (attrs is { Length: > 0 })
            {
                //Pull out the description value
                return ((DescriptionAttribute)attrs[0]).Description;
            }
        }

        //If we have no description attribute, just return the ToString of the enum
        return enumerationValue.ToString();
    }
}
