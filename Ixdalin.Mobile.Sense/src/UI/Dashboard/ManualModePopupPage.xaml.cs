/*
 * Creates a popup page, resolves its view model from the Prism container, and hands it the
 * activation callback, device type and info-popup flag before making it the page's binding
 * context.
 */
using Prism.Ioc;
using Ixdalin.Mobile.Core.Ui.UI;
using Ixdalin.Mobile.Sense.Logic.Constants;
using Ixdalin.Mobile.Sdk.Core.Models;
using static Ixdalin.Mobile.Sense.UI.Dashboard.ManualModePopupViewModel;

namespace Ixdalin.Mobile.Sense.UI.Dashboard;

public partial class ManualModePopupPage : BaseContentPage
{
    public ManualModePopupPage(Action onActivate, DeviceType deviceType, bool showAsInfoPopup = false)
    {
        InitializeComponent();

        var viewModel = (ManualModePopupViewModel)
                ContainerLocator.Container.Resolve(typeof(ManualModePopupViewModel));

        viewModel.OnActivateManualMode = onActivate;
        viewModel.ShowAsInfoPopup = showAsInfoPopup;
        viewModel.DeviceType = deviceType;
        // The view model's values are set before this assignment so the page's bindings already
        // see them when they are first applied.
        BindingContext = viewModel;
    }
}
