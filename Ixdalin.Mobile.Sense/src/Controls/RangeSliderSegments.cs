namespace Ixdalin.Mobile.Sense.Controls;

/// <summary>
/// Groups the colors for the three track segments the thumbs divide the track into.
/// </summary>
public class RangeSliderSegments
{
    /// <summary>
    /// Color underneath the track between the start of the track and the left thumb
    /// </summary>
    public RangeSliderSegmentOptions LeftValueSegmentOptions { get; set; }

    /// <summary>
    /// Color underneath the track between the two thumbs
    /// </summary>
    public RangeSliderSegmentOptions MiddleValueSegmentOptions { get; set; }

    /// <summary>
    /// Color underneath the track between the right thumb and the end of the track
    /// </summary>
    public RangeSliderSegmentOptions RightValueSegmentOptions { get; set; }
}
