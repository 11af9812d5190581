using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Ixdalin.Mobile.Sense.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CityViewCell : ContentView
    {
    }
}
