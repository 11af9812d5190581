/*
 * Content view compiled from XAML; its constructor only loads the layout defined in markup.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Ixdalin.Mobile.Sense.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CountrySelectionViewCell : ContentView
    {
        public CountrySelectionViewCell()
        {
            InitializeComponent();
        }
    }
}
