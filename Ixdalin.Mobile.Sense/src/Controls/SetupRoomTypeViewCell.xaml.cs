/*
 * Code-behind for a compiled XAML view; its constructor only loads that markup.
 */
namespace Ixdalin.Mobile.Sense.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SetupRoomTypeViewCell : ContentView
{
    public SetupRoomTypeViewCell()
    {
        InitializeComponent();
    }
}
