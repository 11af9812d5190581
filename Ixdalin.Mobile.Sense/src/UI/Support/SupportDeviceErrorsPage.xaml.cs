/*
 * Code-behind for a page whose content comes from its compiled XAML.
 */
using Microsoft.Maui.Controls.Xaml;
using Ixdalin.Mobile.Core.Ui.UI;

namespace Ixdalin.Mobile.Sense.UI.Support
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupportDeviceErrorsPage : BaseContentPage
    {
        public SupportDeviceErrorsPage()
        {
            // Loads the controls declared in that XAML.
            InitializeComponent();
        }
    }
}
