/*
 * Screen target positions with lower-case EnumMember text; Unchanged is first and 0, so it is the
 * default.
 */
namespace Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl
{
    using System.Runtime.Serialization;

    public enum ScreenPosition
    {
        [EnumMember(Value = "unchanged")]
        Unchanged,

        [EnumMember(Value = "open")]
        Open,

        [EnumMember(Value = "closed")]
        Closed
    }
}
