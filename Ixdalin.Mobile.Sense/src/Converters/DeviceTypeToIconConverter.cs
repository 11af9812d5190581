/*
 * Maps the three listed DeviceType values to fixed one-character strings and any other value to an
 * empty string; a null value throws at the unboxing cast, and ConvertBack returns null.
 */
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Sense.Converters;

/// <summary>
/// Converts device types to corresponding icons.
/// </summary>
public class DeviceTypeToIconConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        switch ((DeviceType)value)
        {
            case DeviceType.Waves:
                return "\uE919";

            case DeviceType.Sense:
                return "\uE910";

            case DeviceType.HealthBoxGo:
                return "\uE934";

            default:
                return string.Empty;
        }
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        return null;
    }
}
