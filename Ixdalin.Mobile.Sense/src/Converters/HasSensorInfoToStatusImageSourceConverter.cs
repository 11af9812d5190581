/*
 * Turns a bool into an image name: true gives "ic_arrow_up" and false gives "ic_no_data". A
 * non-bool value throws at the cast, and ConvertBack returns null.
 */
namespace Ixdalin.Mobile.Sense.Converters;

public class HasSensorInfoToStatusImageSourceConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        return (bool)value ? "ic_arrow_up" : "ic_no_data";
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        return null;
    }
}
