namespace Ixdalin.Mobile.Sense.Converters;

/// <summary>
/// The core library's bool inverter, under the converters namespace the Sense XAML uses.
/// </summary>
public class InverseBoolConverter : Core.Ui.Converters.InverseBoolConverter
{
}
