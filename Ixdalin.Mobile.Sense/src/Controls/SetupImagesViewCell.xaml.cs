/*
 * Code-behind for a content view that only loads its XAML layout.
 */
namespace Ixdalin.Mobile.Sense.Controls;

public partial class SetupImagesViewCell : ContentView
{
    public SetupImagesViewCell()
    {
        InitializeComponent();
    }
}
