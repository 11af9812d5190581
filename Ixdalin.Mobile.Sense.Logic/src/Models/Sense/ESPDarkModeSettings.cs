using Ixdalin.Mobile.Sdk.VentilationControl.Models;

namespace Ixdalin.Mobile.Sense.Logic.Models.Sense;

/// <summary>
/// Dark mode of a Sense as the app shows it: on or off, the LED brightness while dark, and the
/// times of day it starts (TimeOn) and ends (TimeOff); only the time of day of those values counts.
/// </summary>
public class ESPDarkModeSettings
{
    public bool IsEnabled { get; set; }
    public float Brightness { get; set; }
    public DateTime TimeOn { get; set; }
    public DateTime TimeOff { get; set; }
    public DisplayTime DisplayTime { get; set; }

    /// <summary>
    /// Off, LEDs dark, from 22:00 to 07:00; shown when the device can't be read.
    /// </summary>
    public static ESPDarkModeSettings GetDefaultSettings()
    {
        return new ESPDarkModeSettings
        {
            IsEnabled = false,
            Brightness = 0,
            TimeOn = new DateTime().AddHours(22),
            TimeOff = new DateTime().AddHours(7),
            DisplayTime = new DisplayTime { Enable = true, Time = 0 }
        };
    }
}
