/*
 * Holds one string background color; RangeSliderSegments keeps one per track stretch.
 */
namespace Ixdalin.Mobile.Sense.Controls;

public class RangeSliderSegmentOptions
{
    public string BackgroundColor { get; set; }
}
