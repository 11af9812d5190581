/*
 * Local connection status: available, unavailable, or Unknown as the zero default.
 */
namespace Ixdalin.Mobile.Sense.Logic.Devices.Enums;

public enum LocalConnectivityEnum
{
    Unknown,
    Available,
    Unavailable
}
