/*
 * Turns a room type name into its icon string through the GetWavesIconString extension, and
 * returns an empty string for Default.
 */
using System.Globalization;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sense.Extensions;

namespace Ixdalin.Mobile.Sense.Converters;

public class WavesRoomIconStringToIconConverter : IValueConverter
{
    #region IValueConverter implementation

    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // The TryParse result is not checked; a failed parse, including a null string, leaves the
        // enum's zero value, and Enum.TryParse also accepts numeric strings and matches names
        // case-sensitively.
        WavesRoomTypesEnum.TryParse((string)value!, out WavesRoomTypesEnum wavesRoom);
        return wavesRoom != WavesRoomTypesEnum.Default ? wavesRoom.GetWavesIconString() : string.Empty;
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        return null;
    }

    #endregion
}
