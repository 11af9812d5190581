/*
 * The dashboard page picks its gradient colors from the view model's sensor color type. It slides
 * overlay panels in and out when view-model flags change, and closes any open panel on a back
 * press. OnAppearing subscribes to PropertyChanged on the dashboard view model and its three child
 * view models, and OnDisappearing removes the same handlers, so the handlers run only while the
 * page is shown. A color change is published through the Prism event aggregator and then applied
 * to the graph, history and manual-mode controls on the main thread.
 */
using System.ComponentModel;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;
using Prism.Events;
using Prism.Ioc;
using Ixdalin.Mobile.Core.Ui.UI;
using Ixdalin.Mobile.Core.Ui.Utils;
using Ixdalin.Mobile.Sdk.IotData.Enums;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Models.CellModels;

namespace Ixdalin.Mobile.Sense.UI.Dashboard;

public partial class DashboardPage : GradientContentPage
{
    private readonly IEventAggregator _eventAggregator;
    /// <summary>
    /// Height of one status row; GetCurrentStatusHeight multiplies it by the status count to size
    /// the tip details panel.
    /// </summary>
    private const int SensorStatusCellHeight = 74;

    public DashboardPage()
	{
        InitializeComponent();
        SensorsCurrentStatuses.ItemTemplate = SensorStatusTemplate;

        // Resolved from the Prism container; UpdateDashboardColor publishes gradient changes
        // through it.
        _eventAggregator = ContainerLocator.Container.Resolve<IEventAggregator>();
    }

    public override Color GradientTopColor
    {
        get
        {
            if (BindingContext != null)
            {
                var viewModel = BindingContext as DashboardViewModel;
                // Unknown maps to grey, High to red and Medium to orange; any other value falls
                // back to blue, the same as having no binding context.
                switch (viewModel.SensorColorType)
                {
                    case SensorColorType.Unknown:
                        return SenseColors.GradientGreyTop;
                    case SensorColorType.High:
                        return SenseColors.GradientRedTop;
                    case SensorColorType.Medium:
                        return SenseColors.GradientOrangeTop;
                    default:
                        return SenseColors.GradientBlueTop;
                }
            }

            return SenseColors.GradientBlueTop;
        }
    }

    public override Color GradientBottomColor
    {
        get
        {
            if (BindingContext != null)
            {
                var viewModel = BindingContext as DashboardViewModel;
                // Uses the same mapping as GradientTopColor with the bottom shades, so both ends
                // of the gradient come from one color type.
                switch (viewModel.SensorColorType)
                {
                    case SensorColorType.Unknown:
                        return SenseColors.GradientGreyBottom;
                    case SensorColorType.High:
                        return SenseColors.GradientRedBottom;
                    case SensorColorType.Medium:
                        return SenseColors.GradientOrangeBottom;
                    default:
                        return SenseColors.GradientBlueBottom;
                }
            }

            return SenseColors.GradientBlueBottom;
        }
    }

    protected override bool OnBackButtonPressed()
    {
        // Returning true consumes the back press. If any one of the five panels is open, all five
        // flags are cleared together, and the property-changed handlers then slide each open panel
        // down.
        if (BindingContext is DashboardViewModel viewModel
            && (viewModel.ShowCurrentSensorsStatuses
                || viewModel.ManualModeViewModel.ShowManualMode
                || viewModel.HistoryGraphsViewModel.ShowHistory
                || viewModel.VentilationProfileViewModel.ShowVentilationProfiles
                || viewModel.ShowTipDetails))
        {
            viewModel.ShowCurrentSensorsStatuses = false;
            viewModel.ManualModeViewModel.ShowManualMode = false;
            viewModel.HistoryGraphsViewModel.ShowHistory = false;
            viewModel.VentilationProfileViewModel.ShowVentilationProfiles = false;
            viewModel.ShowTipDetails = false;

            return true;
        }
        else if(GraphView.IsEventActive)
        {
            return true;
        }

        return base.OnBackButtonPressed();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        FloatingDotsView.StartDotsAnimation();

        if (BindingContext is DashboardViewModel viewModel)
        {
            // These subscriptions pair with the removals in OnDisappearing; the handlers read
            // BindingContext again instead of using the sender.
            viewModel.PropertyChanged += DashboardPage_PropertyChanged;
            viewModel.ManualModeViewModel.PropertyChanged += ManualModeViewModel_PropertyChanged;
            viewModel.HistoryGraphsViewModel.PropertyChanged += HistoryGraphsViewModel_PropertyChanged;
            viewModel.VentilationProfileViewModel.PropertyChanged += VentilationProfileViewModel_PropertyChanged;
        }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        FloatingDotsView.StopDotsAnimation();

        if (BindingContext is DashboardViewModel viewModel)
        {
            viewModel.PropertyChanged -= DashboardPage_PropertyChanged;
            viewModel.ManualModeViewModel.PropertyChanged -= ManualModeViewModel_PropertyChanged;
            viewModel.HistoryGraphsViewModel.PropertyChanged -= HistoryGraphsViewModel_PropertyChanged;
            viewModel.VentilationProfileViewModel.PropertyChanged -= VentilationProfileViewModel_PropertyChanged;
        }
    }

    private int GetCurrentStatusHeight()
    {
        // For example, 5 statuses give 5 * 74 + 1 = 371. If the page frame is only 300 high, the
        // result is capped at 300 - 60 = 240.
        var height = (BindingContext as DashboardViewModel).SensorsCurrentStatuses.Count * SensorStatusCellHeight + 1;

        if (height > Frame.Height)
        {
            return (int)Math.Round(Frame.Height - 60);
        }

        return height;
    }

    private async void DashboardPage_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            case "SensorColorType":
                UpdateDashboardColor();
                break;
            case "ShowCurrentSensorsStatuses":
                AnimateContainer(SensorsCurrentStatuses, (BindingContext as DashboardViewModel).ShowCurrentSensorsStatuses);
                break;
            case "TipDetailContent":
                // The tip panel height comes from the status count and frame height, not from the
                // tip content itself.
                TipDetailsContainer.HeightRequest = GetCurrentStatusHeight();
                break;
            case "ShowTipDetails":
                // Polls every 10 ms while the status list runs an animation named
                // "TranslationAnimation", so the tip panel moves only after that animation ends.
                // Because the handler is async void, the code that raised the event does not wait
                // for this.
                while (SensorsCurrentStatuses.AnimationIsRunning("TranslationAnimation"))
                {
                    await Task.Delay(10);
                }
                AnimateContainer(TipDetailsContainer, (BindingContext as DashboardViewModel).ShowTipDetails);
                break;
            default:
                break;
        }
    }

    private void ManualModeViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName.Equals("ShowManualMode"))
        {
            AnimateContainer(ManualModeContainer, (BindingContext as DashboardViewModel).ManualModeViewModel.ShowManualMode);
        }
    }

    private void HistoryGraphsViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if(e.PropertyName.Equals("ShowHistory"))
        {
            AnimateContainer(HistoryContainer, (BindingContext as DashboardViewModel).HistoryGraphsViewModel.ShowHistory);
        }

        if (e.PropertyName.Equals("ShowDayHistory"))
        {
            // Button colors follow both the day/other history choice and the current top gradient
            // color.
            HistoryContainer.SetHistoryButtonsColors((BindingContext as DashboardViewModel).HistoryGraphsViewModel.ShowDayHistory, GradientTopColor);
        }
    }

    private void VentilationProfileViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName.Equals("ShowVentilationProfiles"))
        {
            AnimateContainer(VentilationProfilesContainer, (BindingContext as DashboardViewModel).VentilationProfileViewModel.ShowVentilationProfiles);
        }
    }

    /// <summary>
    /// When showing, the view is made visible before it slides to 0 so the movement can be seen.
    /// When hiding, it slides down by the container height over 250 ms (for example to Y = 800 for
    /// an 800-high container) and is hidden only after the slide ends. Callers do not await it.
    /// </summary>
    private async void AnimateContainer(View view, bool show)
    {
        if (show)
        {
            view.IsVisible = true;
        }

        await view.TranslateTo(0, show ? 0 : (int)ViewContainer.Height, 250);

        if (!show)
        {
            view.IsVisible = false;
        }
    }

    public async void HideNavigationBarSeparator()
    {
        var parent = Parent;

        if (parent is Microsoft.Maui.Controls.NavigationPage navigationPage)
        {
            // Writes false and then true, so the iOS separator ends up hidden; nothing happens if
            // the parent is not a NavigationPage.
            navigationPage.On<iOS>().SetHideNavigationBarSeparator(false);
            navigationPage.On<iOS>().SetHideNavigationBarSeparator(true);
        }
    }

    private void UpdateDashboardColor()
    {
        // Subscribers receive the new top color before the local controls are recolored.
        _eventAggregator.GetEvent<GradientBackgroundChangedEvent>().Publish(GradientTopColor);

        // The control updates are queued on the main thread, and each control is null-checked
        // first.
        MainThread.BeginInvokeOnMainThread(() =>
        {
            HideNavigationBarSeparator();

            if (GraphView != null)
            {
                GraphView.CurrentValueColor = GradientBottomColor;
            }

            if (HistoryContainer != null && BindingContext is DashboardViewModel dashboardViewModel)
            {
                HistoryGraphsViewModel dataContext = dashboardViewModel.HistoryGraphsViewModel;

                if (dataContext != null)
                {
                    // Passes the current ShowDayHistory value so the button selection is kept
                    // while the color changes.
                    HistoryContainer.SetHistoryButtonsColors(dataContext.ShowDayHistory, GradientTopColor);
                }
            }

            if(ManualModeContainer != null)
            {
                // The slider takes the bottom color, the same one given to the graph's current
                // value.
                ManualModeContainer.SetSliderColor(GradientBottomColor);
            }
        });
    }
}
