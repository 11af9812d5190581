namespace Ixdalin.Mobile.Sdk.VentilationControl.Helpers
{
    using System;
    using Ixdalin.Mobile.Sdk.Core.Models;

    /// <summary>
    /// Parses enum values from the texts the unit sends.
    /// </summary>
    public static class EnumParser
    {
        /// <summary>
        /// Accepts a member name (ignoring case) or a Description (ignoring case), e.g. "Wpa2Psk" or
        /// "wpa2_psk". Returns false, with the zero value, for null or unknown text.
        /// </summary>
        public static bool TryParseEnum<T>(string value, out T result) where T : struct, Enum
        {
            result = default;
            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }

            if (Enum.TryParse(value, true, out T byName) && Enum.IsDefined(byName))
            {
                result = byName;
                return true;
            }

            foreach (T member in Enum.GetValues<T>())
            {
                if (member.GetDescription().Equals(value, StringComparison.OrdinalIgnoreCase))
                {
                    result = member;
                    return true;
                }
            }

            return false;
        }
    }
}
