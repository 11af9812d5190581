namespace Ixdalin.Mobile.Sdk.VentilationControl.Extensions
{
    using Ixdalin.Mobile.Sdk.Core.Models;

    /// <summary>
    /// Reads enum values from the description texts the unit sends, e.g. "connected" to
    /// WifiStateEnum.Connected.
    /// </summary>
    public static class EnumDescriptionConversion
    {
        /// <summary>
        /// Matches the Description ignoring case, or the member name where a member has none. Text
        /// that matches no member, including null, gives the enum's first member (Unknown in most
        /// enums here).
        /// </summary>
        public static T GetValueFromDescription<T>(this string description) where T : struct
        {
            return description.ToEnumFromDescription<T>(throwIfNotFound: false)!.Value;
        }
    }
}
