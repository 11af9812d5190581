/*
 * Turns a room-type name into an icon string. It tries RoomType first and the Waves room enum
 * second, and returns an empty string when neither parses. Enum.TryParse is case-sensitive here
 * and also accepts numeric text.
 */
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sense.Extensions;

namespace Ixdalin.Mobile.Sense.Converters;

public class DashboardIconStringToIconConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        if (Enum.TryParse((string)value, out RoomType roomType))
        {
            return roomType.GetZoneIconString();
        }
        
        // Only text that is neither a RoomType name nor a number reaches this point, because any
        // numeric string already parses as a RoomType above.
        if (Enum.TryParse((string)value, out WavesRoomTypesEnum wavesRoomType))
        {
            return wavesRoomType.GetWavesIconString();
        }

        return string.Empty;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        return null;
    }
}
