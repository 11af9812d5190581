using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Ixdalin.Mobile.Core.Ui.UI;
using Ixdalin.Mobile.Sense.Controls;

namespace Ixdalin.Mobile.Sense.UI.Dashboard;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class DashboardPage : GradientContentPage
{
    /// <summary>
    /// Each item gets a new cell from this factory, fixed at the sensor status cell height.
    /// </summary>
    private DataTemplate SensorStatusTemplate { get; } = new DataTemplate(() => new SensorStatusViewCell
    {
        HeightRequest = SensorStatusCellHeight
    });
}
