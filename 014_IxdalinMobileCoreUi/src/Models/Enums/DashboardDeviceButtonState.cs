namespace Ixdalin.Mobile.Core.Ui.Models.Enums
{
    /// <summary>
    /// State of a dashboard device button.
    /// </summary>
    public enum DashboardDeviceButtonState
    {
        None,
        InProgress,
        On,
        Off,
        Loading
    }
}
