/*
 * Settings for one slider thumb: string colors and icon, an untyped value, and an icon scale
 * defaulting to 0.75.
 */
namespace Ixdalin.Mobile.Sense.Controls;

public class RangeSliderThumbOptions
{
    public string BackgroundColor { get; set; }
    public string IconColor { get; set; }
    public string TextColor { get; set; }
    public string Icon { get; set; }
    public object Value { get; set; }
    public float IconScale { get; set; } = 0.75f;
}
