namespace Ixdalin.Mobile.Sdk.VentilationControl.CustomExtensions
{
    using Ixdalin.Mobile.Sdk.Core.Models;

    /// <summary>
    /// Reads the installation details that SetSenseInstallationDetailsAsync stores as enum names.
    /// </summary>
    public static class InstallationDetailsExtensions
    {
        /// <summary>
        /// "Public" gives BuildingType.Public; text that is no member name gives the first member.
        /// </summary>
        public static BuildingType ToBuildingType(this string value)
        {
            return value.ToEnum<BuildingType>(throwIfNotFound: false)!.Value;
        }

        /// <summary>
        /// "Kitchen" gives RoomType.Kitchen; text that is no member name gives the first member.
        /// </summary>
        public static RoomType ToRoomType(this string value)
        {
            return value.ToEnum<RoomType>(throwIfNotFound: false)!.Value;
        }
    }
}
