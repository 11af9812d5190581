namespace Ixdalin.Mobile.Sense.Converters;

/// <summary>
/// Can be used to change the opacity of a control when the IsEnabled changes.
/// </summary>
public class EnabledToOpacityConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        // A disabled control shows at 30% opacity. The int 1 and the double 0.3 are both boxed, so
        // the true branch returns a boxed double.
        return (bool)value ? 1 : 0.3;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        return null;
    }
}
