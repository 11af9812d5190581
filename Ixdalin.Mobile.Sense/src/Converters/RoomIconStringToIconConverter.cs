/*
 * Parses a RoomType name and returns its icon string from GetZoneIconString. Text that is not a
 * RoomType name gives an empty string, a non-string value throws at the cast, and ConvertBack
 * returns null.
 */
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Extensions;

namespace Ixdalin.Mobile.Sense.Converters;

public class RoomIconStringToIconConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        if (Enum.TryParse((string)value, out RoomType deviceType))
        {
            return deviceType.GetZoneIconString();
        }

        return string.Empty;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        return null;
    }
}
