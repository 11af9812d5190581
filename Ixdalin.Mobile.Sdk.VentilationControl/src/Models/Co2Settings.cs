namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    /// <summary>
    /// Static demand control block of the CO2 sensor; Minimum and Maximum are the CO2 limits in
    /// ppm.
    /// </summary>
    public class Co2Settings : Static
    {
    }
}
