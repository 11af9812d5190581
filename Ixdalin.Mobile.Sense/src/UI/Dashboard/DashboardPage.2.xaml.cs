/*
 * Dashboard page on a gradient base page, with its layout defined in XAML.
 */
using Ixdalin.Mobile.Core.Ui.UI;

namespace Ixdalin.Mobile.Sense.UI.Dashboard;

public partial class DashboardPage : GradientContentPage
{
    public DashboardPage()
    {
        // Loads the XAML markup; named elements stay null until this runs.
        InitializeComponent();
    }
}
