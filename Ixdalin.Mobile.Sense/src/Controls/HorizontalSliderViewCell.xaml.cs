/*
 * Backs a XAML-defined ContentView whose markup is compiled at build time.
 */
using Ixdalin.Mobile.Core.Ui;
using Ixdalin.Mobile.Sense.Constants;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Ixdalin.Mobile.Sense.Controls
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HorizontalSliderViewCell : ContentView
    {
        public HorizontalSliderViewCell()
        {
            // Builds the view tree declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}
