/*
 * Where a device came from: user link, local connection, or unknown.
 */
namespace Ixdalin.Mobile.Sense.Logic.Devices.Enums;

public enum DeviceOriginEnum
{
    Unknown,
    LinkedToUser,
    LocalConnection
}
