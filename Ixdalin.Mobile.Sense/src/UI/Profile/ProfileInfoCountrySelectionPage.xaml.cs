/*
 * Code-behind for a ModalContentPage whose layout comes entirely from compiled XAML.
 */
namespace Ixdalin.Mobile.Sense.UI.Profile;

using Microsoft.Maui.Controls.Xaml;
using Ixdalin.Mobile.Sense.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ProfileInfoCountrySelectionPage : ModalContentPage
{
    public ProfileInfoCountrySelectionPage()
    {
        // Builds the controls declared in the XAML.
        this.InitializeComponent();
    }
}
