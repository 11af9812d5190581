/*
 * A MAUI content view whose content comes from its compiled XAML, loaded by the constructor.
 */
using Microsoft.Maui.Controls.Xaml;

namespace Ixdalin.Mobile.Sense.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckboxViewCell : Microsoft.Maui.Controls.ContentView
    {
        public CheckboxViewCell()
        {
            InitializeComponent();
        }
    }
}
