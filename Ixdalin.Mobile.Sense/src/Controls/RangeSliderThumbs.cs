namespace Ixdalin.Mobile.Sense.Controls;

/// <summary>
/// Options for the two slider thumbs, set separately.
/// </summary>
public class RangeSliderThumbs
{
    /// <summary>
    /// Left thumb
    /// </summary>
    public RangeSliderThumbOptions Left { get; set; }

    /// <summary>
    /// Right thumb
    /// </summary>
    public RangeSliderThumbOptions Right { get; set; }
}
