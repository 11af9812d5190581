namespace Ixdalin.Mobile.Sdk.VentilationControl.Responses
{
    /// <summary>
    /// Class SensorZeroConstellationResponse.
    /// </summary>
    public class SensorZeroConstellationResponse
    {
    }
}
