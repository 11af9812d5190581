/*
 * Content view compiled from XAML whose constructor only loads its markup layout, with no extra
 * behavior.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Ixdalin.Mobile.Sense.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CollectionViewButtonViewCell : ContentView
    {
        public CollectionViewButtonViewCell()
        {
            InitializeComponent();
        }
    }
}
