/*
 * View model for the screen shown when calibration fails during device setup. Prism calls
 * Initialize with the navigation parameters, which stores the configuration details and fills
 * Items with a troubleshooter button, a step-progress cell and a reconfigure button. The two
 * button cells carry the commands built in the constructor, which navigate onward: the
 * troubleshooter with an error-during-calibration flag, the reconfigure path back to country
 * selection carrying the configuration details taken in Initialize.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Utils;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sense.Models.Enums;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;

namespace Ixdalin.Mobile.Sense.UI.Setup;

internal class ConfigurationCalibrationErrorViewModel : SetupBaseViewModel, IInitialize
{
    #region Fields

    /// <summary>
    /// Set only in Initialize and forwarded unchanged by OnReconfigureAsync.
    /// </summary>
    private ConfigurationDetails _configurationDetails;

    #endregion


    #region Properties


    private CustomIxdalinObservableCollection<BaseCell> _items = new CustomIxdalinObservableCollection<BaseCell>();


    public ConfigurationCalibrationErrorViewModel(ISetupBaseViewModelDependencyContainer dependencyContainer) : base(dependencyContainer, true)
    {
        CommandTroubleshooter = new LockedAsyncCommand(OnTroubleshooterAsync);
        CommandReconfigure = new LockedAsyncCommand(OnReconfigureAsync);
    }

    public ICommand CommandTroubleshooter { get; }

    public ICommand CommandReconfigure { get; }

    public string TxtTitle
    {
        get => I18NManager.Translate("configuration_calibration_status_error");
    }

    public string TxtSubtitle
    {
        get => I18NManager.Translate("configuration_calibration_status_error_message");
    }

    public string TxtTroubleshooterTitle
    {
        get => I18NManager.Translate("configuration_calibration_status_troubleshooter_title");
    }

    public string TxtTroubleshooterSubtitle
    {
        get => I18NManager.Translate("configuration_calibration_status_troubleshooter_subtitle");
    }

    public string TxtReconfigureTitle
    {
        get => I18NManager.Translate("configuration_calibration_status_reconfigure_title");
    }

    public CustomIxdalinObservableCollection<BaseCell> Items
    {
        get
        {
            return _items;
        }
        set
        {
            SetProperty(ref _items, value);
        }
    }

    public void Initialize(INavigationParameters parameters)
    {
        _configurationDetails = parameters.GetValue<ConfigurationDetails>(NavigationUrlParameters.ConfigurationDetails);
        var savedUserRole = SettingsManager.GetSettingValue(PreferenceConstants.SelectedRole, string.Empty);
        // The parse result is ignored, so an empty or unrecognised saved role leaves userRole at
        // the enum's default value.
        Enum.TryParse(savedUserRole, out RoleTypeEnum userRole);

        // Cells are appended in display order, and Items is not cleared first, so a second
        // Initialize call would add another three cells.
        Items.Add(new ButtonWithSubtitleCell
        {
            Title = TxtTroubleshooterTitle,
            Subtitle = TxtTroubleshooterSubtitle,
            CommandOnClick = CommandTroubleshooter
        });
        // Reads the device type through Device.Device, so the navigation parameters must carry
        // ConfigurationDetails with its device populated.
        Items.Add(new SetupStepProgressCell
        {
            CurrentStep = ConfigurationStepsEnum.CalibrationStatus,
            UserRole = userRole,
            DeviceType = _configurationDetails.Device.Device.DeviceType
        });
        Items.Add(new ButtonCell
        {
            Title = TxtReconfigureTitle,
            CommandOnClick = CommandReconfigure
        });
    }

    #endregion
    #region Methods

    private Task OnTroubleshooterAsync()
    {
        var navigationParameters = new NavigationParameters();
        // Only this flag is passed; the configuration details are not forwarded on the
        // troubleshooter path.
        navigationParameters.Add(NavigationUrlParameters.ErrorDuringCalibration, true);
        return NavigationService.NavigateAsync(NavigationUrls.ConfigurationTroubleshooter, navigationParameters);
    }

    private Task OnReconfigureAsync()
    {
        var navigationParameters = new NavigationParameters();
        // Forwards the details received in Initialize, so the configuration flow restarts at
        // country selection with them.
        navigationParameters.Add(NavigationUrlParameters.ConfigurationDetails, _configurationDetails);
        return NavigationService.NavigateAsync(NavigationUrls.ConfigurationCountrySelection, navigationParameters);
    }
    #endregion
}
