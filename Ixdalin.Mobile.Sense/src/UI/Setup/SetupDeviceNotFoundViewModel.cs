/*
 * Shows the setup screen for when a device could not be found, as a list of four help steps
 * followed by a Try again button. Initialize reads the selected device type from the navigation
 * parameters and fills Steps, so it must run before Try again is used. Tapping a step opens the
 * help page with a step number. Try again returns to the device search and passes the same device
 * type back.
 */
using System.Windows.Input;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Core.Ui.Utils;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Prism.Navigation;

namespace Ixdalin.Mobile.Sense.UI.Setup;

internal class SetupDeviceNotFoundViewModel : SetupBaseViewModel, IInitialize
{
    private CustomIxdalinObservableCollection<BaseCell> _steps = new();
    /// <summary>
    /// Set only in Initialize and read only by OnTryAgainAsync; before Initialize runs it holds the
    /// enum's default value.
    /// </summary>
    private DeviceType _selectedDeviceType;
    
    public SetupDeviceNotFoundViewModel(ISetupBaseViewModelDependencyContainer dependencyContainer) : base(dependencyContainer,
        showSkipButton: true)
    {
        CommandTryAgain = new LockedAsyncCommand(OnTryAgainAsync);
        // The generic command takes a nullable step number, which OnNavigateToFindDeviceHelpAsync
        // forwards unchanged to the help page.
        CommandNavigateToFindDeviceHelp = new LockedAsyncCommand<int?>(OnNavigateToFindDeviceHelpAsync);
    }
    
    #region Texts

    // TITLE + SUBTITLE

    public string TxtTitle => I18NManager.Translate("setup_device_not_found_title");
    public string TxtSubtitle => I18NManager.Translate("setup_device_not_found_subtitle");
    public string TxtStep1Title => I18NManager.Translate("setup_device_not_found_step1_title");
    public string TxtStep2Title => I18NManager.Translate("setup_device_not_found_step2_title");
    public string TxtStep3Title => I18NManager.Translate("setup_device_not_found_step3_title");
    public string TxtStep4Title => I18NManager.Translate("setup_device_not_found_step4_title");

    #endregion
    
    #region Commands

    public ICommand CommandTryAgain { get; }
    public ICommand CommandNavigateToFindDeviceHelp { get; }

    #endregion
    
    #region Properties

    public CustomIxdalinObservableCollection<BaseCell> Steps
    {
        get => _steps;
        set => SetProperty(ref _steps, value);
    }
    
    #endregion
    
    
    public void Initialize(INavigationParameters parameters)
    {
        _selectedDeviceType = parameters.GetValue<DeviceType>(NavigationUrlParameters.SelectedDeviceType);

        // All four step cells share the help command, and the last cell, a button, runs Try again.
        Steps.ReplaceWith(new List<BaseCell>()
        {
            new StepCell()
            {
                // The translated text is copied into the cell at this point, so a cell keeps the
                // wording that was current when Initialize ran.
                Title = TxtStep1Title,
                StepNumber = 1,
                CommandOnClick = CommandNavigateToFindDeviceHelp
            },
            new StepCell()
            {
                Title = TxtStep2Title,
                StepNumber = 2,
                CommandOnClick = CommandNavigateToFindDeviceHelp
            },
            new StepCell()
            {
                Title = TxtStep3Title,
                StepNumber = 3,
                CommandOnClick = CommandNavigateToFindDeviceHelp
            },
            new StepCell()
            {
                Title = TxtStep4Title,
                StepNumber = 4,
                CommandOnClick = CommandNavigateToFindDeviceHelp
            },
            new ButtonCell()
            {
                Title = TxtTryAgain,
                CommandOnClick = CommandTryAgain
            }
        });
    }

    private async Task OnTryAgainAsync()
    {
        var parameters = new NavigationParameters();
        parameters.Add(NavigationUrlParameters.SelectedDeviceType, _selectedDeviceType);

        // The "../" prefix makes Prism remove this page before it goes to the search page, so
        // repeated retries do not stack screens.
        await NavigationService.NavigateAsync("../" + NavigationUrls.SetupSearchDevice, parameters);
    }
    
    private async Task OnNavigateToFindDeviceHelpAsync(int? step)
    {
        var parameters = new NavigationParameters();
        parameters.Add(NavigationUrlParameters.SelectedStepNumber, step);

        // With no "../" prefix the help page is pushed on top, and this screen stays underneath
        // for the return.
        await NavigationService.NavigateAsync(NavigationUrls.SetupCantFindYourDevice, parameters);
    }
}
