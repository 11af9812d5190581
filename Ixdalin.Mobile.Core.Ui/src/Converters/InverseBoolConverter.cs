using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Ixdalin.Mobile.Core.Ui.Converters
{
    /// <summary>
    /// Negates a bool in both directions, e.g. to show a view while a flag is false.
    /// </summary>
    public class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}
