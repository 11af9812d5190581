namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    /// <summary>
    /// Dark mode as the app shows it: one daily window from DarkTimeOn to DarkTimeOff ("HH:mm:ss")
    /// at Brightness.
    /// </summary>
    public class DarkModeSettings
    {
        public bool Enable { get; set; }

        public float Brightness { get; set; }

        public string DarkTimeOn { get; set; }

        public string DarkTimeOff { get; set; }
    }
}
