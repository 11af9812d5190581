namespace Ixdalin.Mobile.Sense.Converters;

/// <summary>
/// Can be used to change a boolean into an object.
/// </summary>
/// <typeparam name="T"></typeparam>
public class BoolToObjectConverter<T> : IValueConverter
{
    public T TrueObject { get; set; }
    public T FalseObject { get; set; }

    /// <summary>
    /// The cast throws if value is null or not a bool.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        return (bool)value ? TrueObject : FalseObject;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        // The cast throws on a mismatched type, and Equals throws on a null value.
        T comparedObject = (T)value;
        object result = comparedObject.Equals(TrueObject);

        return result;
    }
}
