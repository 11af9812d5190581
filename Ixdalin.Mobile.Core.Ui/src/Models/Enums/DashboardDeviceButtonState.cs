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
        Loading,
        // Stopped before the end of its travel.
        Default,
        // Stopped at the end of its travel.
        Reset
    }
}
