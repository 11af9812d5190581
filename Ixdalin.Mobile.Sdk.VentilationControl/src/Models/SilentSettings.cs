namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    /// <summary>
    /// Silent mode as the app shows it: one daily window from SilentTimeOn to SilentTimeOff
    /// ("HH:mm:ss").
    /// </summary>
    public class SilentSettings
    {
        public bool Enable { get; set; }

        public double Reduction { get; set; }

        public string SilentTimeOn { get; set; }

        public string SilentTimeOff { get; set; }
    }
}
