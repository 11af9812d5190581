/*
 * Code-behind for a resource dictionary declared in XAML.
 */
namespace Ixdalin.Mobile.Sense.Styles;

public partial class PickerStyles : ResourceDictionary
{
    public PickerStyles()
    {
        // Loads the paired XAML so its resources are populated.
        InitializeComponent();
    }
}
