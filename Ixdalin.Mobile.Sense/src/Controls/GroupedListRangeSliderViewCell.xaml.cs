/*
 * Code-behind whose constructor only loads the cell's layout declared in XAML.
 */
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Converters;

using Label = Microsoft.Maui.Controls.Label;
using RangeSlider = Ixdalin.Mobile.Sense.Controls.RangeSlider;

namespace Ixdalin.Mobile.Sense.Controls;

public partial class GroupedListRangeSliderViewCell
{
    public GroupedListRangeSliderViewCell()
    {
        // Builds the controls declared in markup, so code can use them only after this call.
        InitializeComponent();
    }
}
