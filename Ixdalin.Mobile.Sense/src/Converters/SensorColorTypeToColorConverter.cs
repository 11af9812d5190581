using Ixdalin.Mobile.Sdk.IotData.Enums;
using Ixdalin.Mobile.Sense.Constants;

namespace Ixdalin.Mobile.Sense.Converters;

/// <summary>
/// Converts an environment data value color type to corresponding Color.
/// </summary>
public class SensorColorTypeToColorConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        // The bound colour type is nullable (a reading with no matching step has none).
        switch ((SensorColorType?)value)
        {
            case SensorColorType.High:
                return SenseColors.ErrorTextRed;

            case SensorColorType.Medium:
                return SenseColors.Orange;

            case SensorColorType.Normal:
                return SenseColors.BlueForeground;

            // Grey, no value and any unknown value fall back to dark grey text.
            case SensorColorType.Unknown:
            default:
                return SenseColors.TextDarkGrey;
        }
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        return null;
    }
}
