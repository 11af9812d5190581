/*
 * Returns true when the bound value equals the parameter under object.Equals, so the parameter
 * must be the enum value itself, not its name as text.
 */
namespace Ixdalin.Mobile.Sense.Converters;

public class EnumToBoolConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        return Equals(value, parameter);
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        return null;
    }
}
