/*
 * Code-behind for a resource dictionary declared in XAML.
 */
namespace Ixdalin.Mobile.Sense.Styles;

public partial class SegmentedControlStyles : ResourceDictionary
{
    public SegmentedControlStyles()
    {
        // Without this call, the dictionary stays empty of its XAML resources.
        InitializeComponent();
    }
}
