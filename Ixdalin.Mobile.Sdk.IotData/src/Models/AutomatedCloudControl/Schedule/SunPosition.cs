/*
 * Sun events, carried as the lower-case EnumMember text sunrise or sunset.
 */
namespace Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl.Schedule
{
    using System.Runtime.Serialization;

    public enum SunPosition
    {
        [EnumMember(Value = "sunrise")]
        Sunrise,

        [EnumMember(Value = "sunset")]
        Sunset
    }
}
