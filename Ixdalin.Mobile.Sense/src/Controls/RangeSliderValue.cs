namespace Ixdalin.Mobile.Sense.Controls;

/// <summary>
/// A range held as untyped objects, so From and To can carry any value type.
/// </summary>
public class RangeSliderValue
{
    /// <summary>
    /// From value
    /// </summary>
    public object From { get; set; }

    /// <summary>
    /// To value
    /// </summary>
    public object To { get; set; }
}
