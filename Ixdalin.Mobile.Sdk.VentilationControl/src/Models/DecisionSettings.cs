namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using Ixdalin.Mobile.Sdk.VentilationControl.Responses;

    /// <summary>
    /// The full decision settings of the unit as read from /v1/decision.
    /// </summary>
    public class DecisionSettings : DecisionSettingsResponse
    {
    }
}
