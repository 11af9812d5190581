/*
 * Alert states with fixed values 0 to 2 and EnumMember wire text.
 */
namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    using System.Runtime.Serialization;

    public enum AlertStateEnum
    {
        /// <summary>
        /// New travels as NOT_SEEN, not as NEW.
        /// </summary>
        [EnumMember(Value = "NOT_SEEN")]
        New = 0,

        [EnumMember(Value = "VIEWED")]
        Viewed = 1,

        [EnumMember(Value = "DELETED")]
        Deleted = 2
    }
}
