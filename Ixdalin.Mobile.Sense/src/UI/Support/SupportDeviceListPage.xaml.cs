/*
 * Code-behind for another page defined only by its compiled XAML.
 */
using Microsoft.Maui.Controls.Xaml;
using Ixdalin.Mobile.Core.Ui.UI;

namespace Ixdalin.Mobile.Sense.UI.Support
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupportDeviceListPage : BaseContentPage
    {
        public SupportDeviceListPage()
        {
            // Without this call, none of the declared controls appear.
            InitializeComponent();
        }
    }
}
