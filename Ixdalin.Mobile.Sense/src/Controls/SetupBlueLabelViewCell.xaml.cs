/*
 * Code-behind for a view cell whose layout is declared in XAML and compiled at build time.
 */
using Microsoft.Maui.Controls.Xaml;

namespace Ixdalin.Mobile.Sense.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetupBlueLabelViewCell
    {
        public SetupBlueLabelViewCell()
        {
            InitializeComponent();
        }
    }
}
