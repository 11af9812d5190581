/*
 * Code-behind for a view cell whose whole layout comes from its compiled XAML.
 */
using Microsoft.Maui.Controls.Xaml;
using Ixdalin.Mobile.Sense.Constants;
using Microsoft.Maui.Controls;

namespace Ixdalin.Mobile.Sense.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SetupSegmentedControlViewCell
{
    public SetupSegmentedControlViewCell()
    {
        // Builds the controls declared in that markup.
        InitializeComponent();
    }
}
