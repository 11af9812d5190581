/*
 * Device reachability: none, server, local API, or both.
 */
namespace Ixdalin.Mobile.Sense.Logic.Devices.Enums;

public enum DeviceConnectivityEnum
{
    None,
    ServerAndLocalAPI,
    Server,
    LocalAPI
}
