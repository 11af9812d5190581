/*
 * Code-behind for a ModalContentPage whose view is defined in compiled XAML.
 */
namespace Ixdalin.Mobile.Sense.UI.Profile;

using Microsoft.Maui.Controls.Xaml;
using Ixdalin.Mobile.Sense.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ProfileInfoPage : ModalContentPage
{
    public ProfileInfoPage()
    {
        // Loads the page's element tree from markup.
        this.InitializeComponent();
    }
}
