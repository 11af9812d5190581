/*
 * Declares four connectivity cases; ServerAndLocalAPI is 0, so an unset value reads as both
 * available.
 */
namespace Ixdalin.Mobile.Sense.UI.Dashboard;

public enum DashboardConnectivityEnum
{
    ServerAndLocalAPI,
    Server,
    LocalAPI,
    None
}
