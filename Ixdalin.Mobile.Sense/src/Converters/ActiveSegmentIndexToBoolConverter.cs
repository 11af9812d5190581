namespace Ixdalin.Mobile.Sense.Converters;

/// <summary>
/// Can be used to check if the SelectedSegment == segment index.
/// Thus makes it possible to show/hide tabs based on the SelectedSegment.
/// ConverterParameter should contain the index, defined in the page.
/// </summary>
public class ActiveSegmentIndexToBoolConverter : IValueConverter
{
    /// <summary>
    /// The parameter arrives from XAML as a string. A non-int value, a non-string parameter or text
    /// that will not parse each give false rather than throwing.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        if (value is not int selectedIndex || parameter is not string strConverterParameter)
            return false;

        // int.TryParse uses the current culture here, but plain index digits such as "2" parse the
        // same way in any culture.
        if (!int.TryParse(strConverterParameter, out int converterParameter))
            return false;

        return selectedIndex == converterParameter;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
