/*
 * Page code-behind that only loads its XAML-declared layout when constructed.
 */
using Ixdalin.Mobile.Core.Ui.UI;

namespace Ixdalin.Mobile.Sense.UI.Support;

public partial class SupportDeviceErrorDetailPage : BaseContentPage
{
    public SupportDeviceErrorDetailPage()
    {
        InitializeComponent();
    }
}
