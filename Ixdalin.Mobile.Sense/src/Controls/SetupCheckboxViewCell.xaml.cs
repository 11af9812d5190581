/*
 * Compiled XAML view whose constructor only loads the elements its markup declares.
 */
namespace Ixdalin.Mobile.Sense.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SetupCheckboxViewCell : ContentView
{
    public SetupCheckboxViewCell()
    {
        InitializeComponent();
    }
}
