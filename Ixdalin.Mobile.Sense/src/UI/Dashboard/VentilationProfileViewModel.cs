using System.Windows.Input;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Enums;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Devices.Shared.Ventilation;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Models.Ventilation;
using Ixdalin.Mobile.Sense.UI.Base;
using BaseViewModel = Ixdalin.Mobile.Sense.UI.Base.BaseViewModel;

namespace Ixdalin.Mobile.Sense.UI.Dashboard;

/// <summary>
/// ViewModel for selecting the ventilation profile
/// </summary>
public class VentilationProfileViewModel : BaseViewModel
{
    #region Constants

    private const string VentilationEcoImageSource = "img_ventilation_eco";
    private const string PollutionEcoImageSource = "img_pollution_eco";
    private const string VentilationHealthImageSource = "img_ventilation_health";
    private const string PollutionHealthImageSource = "img_pollution_health";
    private const string VentilationIntenseImageSource = "img_ventilation_intense";
    private const string PollutionIntenseImageSource = "img_pollution_intense";

    #endregion

    #region Bound fields

    private IDevice _currentDevice;
    private bool _showVentilationProfiles;
    private VentilationProfileEnum _selectedProfile;
    private VentilationProfileEnum _currentProfile;
    /// <summary>
    /// Blue until the dashboard supplies the measured air quality colour.
    /// </summary>
    private SensorColorType _sensorColorType = SensorColorType.Normal;

    #endregion

    #region Constructors

    /// <inheritdoc />
    public VentilationProfileViewModel(IBaseViewModelDependencyContainer dependencyContainer) : base(dependencyContainer)
    {
        CommandCloseVentilationProfiles = new LockedCommand(OnCloseVentilationProfiles);
        CommandSelectVentilationProfile = new LockedCommand<VentilationProfileEnum?>(OnSelectVentilationProfile);
        CommandActivateVentilationProfile = new LockedAsyncCommand(OnActivateVentilationProfileAsync);
    }

    #endregion

    #region Bound properties

    /// <summary>
    ///     Gets the text associated with the title for the waves profile section.
    /// </summary>
    public string TxtTitle => I18NManager.Translate("waves_profile_title");

    /// <summary>
    ///     Gets the localized text for the "Eco" ventilation profile.
    /// </summary>
    public string TxtEco => I18NManager.Translate("waves_profile_eco");

    /// <summary>
    ///     Gets the localized text for the "Health" ventilation profile.
    /// </summary>
    public string TxtHealth => I18NManager.Translate("waves_profile_health");

    /// <summary>
    ///     Gets the localized text for the "Intense" ventilation profile.
    /// </summary>
    public string TxtIntense => I18NManager.Translate("waves_profile_intense");

    /// <summary>
    ///     Gets the localized description text for the Eco profile.
    /// </summary>
    public string TxtEcoDescription => I18NManager.Translate("waves_profile_eco_description");

    /// <summary>
    ///     Gets the localized description text for the Health profile.
    /// </summary>
    public string TxtHealthDescription => I18NManager.Translate("waves_profile_health_description");

    /// <summary>
    ///     Gets the localized description text for the Intense profile.
    /// </summary>
    public string TxtIntenseDescription => I18NManager.Translate("waves_profile_intense_description");

    /// <summary>
    ///     Gets the translated text for "Ventilation" label.
    /// </summary>
    public string TxtVentilation => I18NManager.Translate("waves_profiles_ventilation").ToUpper();

    /// <summary>
    ///     Gets the translated text for "Pollution" label.
    /// </summary>
    public string TxtPollution => I18NManager.Translate("waves_profiles_pollution").ToUpper();

    /// <summary>
    ///     Gets the translated text for "Bad" label.
    /// </summary>
    public string TxtBad => I18NManager.Translate("waves_profiles_bad").ToUpper();

    /// <summary>
    ///     Gets the translated text for "Moderate" label.
    /// </summary>
    public string TxtModerate => I18NManager.Translate("waves_profiles_moderate").ToUpper();

    /// <summary>
    ///     Gets the translated text for "Good" label.
    /// </summary>
    public string TxtGood => I18NManager.Translate("waves_profiles_good").ToUpper();

    /// <summary>
    ///     Gets the translated text for "Excellent" label.
    /// </summary>
    public string TxtExcellent => I18NManager.Translate("waves_profiles_excellent").ToUpper();

    /// <summary>
    /// Gets the command to close the ventilation profiles view.
    /// </summary>
    public ICommand CommandCloseVentilationProfiles { get; }

    /// <summary>
    /// Gets the command to select a ventilation profile.
    /// </summary>
    public ICommand CommandSelectVentilationProfile { get; }

    /// <summary>
    /// Gets the command to activate the selected ventilation profile.
    /// </summary>
    public ICommand CommandActivateVentilationProfile { get; }

    /// <summary>
    ///     Gets or sets the current device.
    /// </summary>
    public IDevice CurrentDevice
    {
        get { return _currentDevice; }
        set { SetProperty(ref _currentDevice, value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether to show the ventilation profiles.
    /// </summary>
    public bool ShowVentilationProfiles
    {
        get { return _showVentilationProfiles; }
        set { SetProperty(ref _showVentilationProfiles, value); }
    }

    /// <summary>
    /// Gets or sets the Ventilation Profile
    /// </summary>
    public VentilationProfileEnum SelectedProfile
    {
        get { return _selectedProfile; }
        set
        {
            SetProperty(ref _selectedProfile, value);
            // The description and both images are derived from SelectedProfile. Without these
            // notifications the bindings would keep the previous profile's text and pictures.
            RaisePropertyChanged(nameof(TxtProfileDescription));
            RaisePropertyChanged(nameof(VentilationImageSource));
            RaisePropertyChanged(nameof(PollutionImageSource));
        }
    }

    /// <summary>
    /// Gets or sets the Current Ventilation Profile
    /// </summary>
    public VentilationProfileEnum CurrentProfile
    {
        get { return _currentProfile; }
        set
        {
            SetProperty(ref _currentProfile, value);
            // Setting the active profile also resets the pending selection, so reopening the sheet
            // starts from the profile the unit actually runs. SelectedProfile only moves away from
            // it through user taps.
            SelectedProfile = value;
        }
    }

    /// <summary>
    ///     Gets the description text for the current ventilation profile.
    /// </summary>
    public string TxtProfileDescription
    {
        get
        {
            // Any value other than Health or Intense, including the enum's default, falls back to
            // Eco. The two image getters follow the same rule.
            return SelectedProfile switch
            {
                VentilationProfileEnum.Health => TxtHealthDescription,
                VentilationProfileEnum.Intense => TxtIntenseDescription,
                _ => TxtEcoDescription
            };
        }
    }

    /// <summary>
    ///     Gets the image source for the ventilation based on the selected profile.
    /// </summary>
    public string VentilationImageSource
    {
        get
        {
            return SelectedProfile switch
            {
                VentilationProfileEnum.Health => VentilationHealthImageSource,
                VentilationProfileEnum.Intense => VentilationIntenseImageSource,
                _ => VentilationEcoImageSource
            };
        }
    }

    /// <summary>
    ///     Gets the image source for the pollution based on the selected profile.
    /// </summary>
    public string PollutionImageSource
    {
        get
        {
            return SelectedProfile switch
            {
                VentilationProfileEnum.Health => PollutionHealthImageSource,
                VentilationProfileEnum.Intense => PollutionIntenseImageSource,
                _ => PollutionEcoImageSource
            };
        }
    }

    /// <summary>
    ///     Gets or sets the sensor color used to represent the air quality.
    /// </summary>
    public SensorColorType SensorColorType
    {
        get { return _sensorColorType; }
        set { SetProperty(ref _sensorColorType, value); }
    }

    #endregion

    #region Command handlers

    /// <summary>
    /// Closes the ventilation profiles view.
    /// </summary>
    private void OnCloseVentilationProfiles()
    {
        // Closing does not reset SelectedProfile, so an unconfirmed choice remains until
        // CurrentProfile is set again.
        ShowVentilationProfiles = false;
    }

    /// <summary>
    /// Selects a ventilation profile.
    /// </summary>
    private void OnSelectVentilationProfile(VentilationProfileEnum? ventilationProfile)
    {
        // A null parameter is ignored and the selection is left unchanged.
        if (ventilationProfile.HasValue)
        {
            SelectedProfile = ventilationProfile.Value;
        }
    }

    /// <summary>
    /// Activates the selected ventilation profile.
    /// </summary>
    private async Task OnActivateVentilationProfileAsync()
    {
        IsBusy = true;
        try
        {
        await Task.Run(async () =>
        {
            // Runs off the UI thread. The cast assumes the current device's dashboard manager is a
            // ventilation manager and throws InvalidCastException for any other kind of device.
            Response response = await ((IVentilationDashboardManager)CurrentDevice.DashboardManager).SetVentilationProfile(SelectedProfile);

            if (response.IsSuccess)
            {
                // The following property changes drive bindings, so they are marshalled back to
                // the main thread.
                Microsoft.Maui.Controls.Device.BeginInvokeOnMainThread(() =>
                {
                    // CurrentProfile changes only after the unit confirms. Its setter then
                    // re-syncs SelectedProfile to the same value.
                    CurrentProfile = SelectedProfile;
                    ShowVentilationProfiles = false;
                });
            }
            else
            {
                // On failure the sheet stays open with the user's pending selection intact.
                HandleError(responses: response);
            }
        });
        }
        finally
        {
        // Reached after both the success and the failure branch. The UI update posted above may
        // still be pending at this point.
        IsBusy = false;
        }
    }
    #endregion
}
