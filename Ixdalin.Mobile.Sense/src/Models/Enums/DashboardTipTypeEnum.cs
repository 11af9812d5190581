namespace Ixdalin.Mobile.Sense.Models.Enums;

/// <summary>
/// What a dashboard tip is about, which decides what tapping it does.
/// </summary>
public enum DashboardTipTypeEnum
{
    Normal,
    Error,
    EndInstallation,
    StartLinking,
    LinkToWifi,
    WifiConfiguration,
}
