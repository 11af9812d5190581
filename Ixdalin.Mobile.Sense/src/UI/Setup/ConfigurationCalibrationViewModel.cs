/*
 * Runs the calibration step of device setup. InitializeAsync reads the configuration details from
 * the navigation parameters and sets Device. It then fills Items with a description label, a
 * step-progress cell marked as Calibrating and a seconds-remaining label, and starts the device's
 * calibration flow. While the page is shown, OnNavigatedTo subscribes to WavesCalibrationUpdate
 * and has the device's calibration manager listen for updates under a cancellation token, and
 * OnNavigatedFrom tears both down. Each update refreshes the percentage and seconds text, and a
 * Completed or Errored state navigates onward with the same configuration details.
 */
using Microsoft.Maui.Controls;
using Prism.Common;
using Prism.Events;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Core.Ui.Utils;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Enums;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Logic.Constants;
using Ixdalin.Mobile.Sense.Logic.Events;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sense.Models.Enums;
using Ixdalin.Mobile.Sense.UI.Base;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sense.UI.Setup;

[SuppressMessage("Design", "CS0618:Type or member is obsolete")]
internal class ConfigurationCalibrationViewModel : BaseSetupConfigurationViewModel, IInitializeAsync
{
    private readonly IEventAggregator _eventAggregator;
    /// <summary>
    /// Only non-null between OnNavigatedTo and OnNavigatedFrom, which is why OnNavigatedFrom uses
    /// null-conditional calls on it.
    /// </summary>
    private CancellationTokenSource _calibrationStatusCancellationTokenSource;
    private SubscriptionToken _calibrationStatusSubscription;
    private ConfigurationDetails _configurationDetails;
    private int _secondsRemaining;
    /// <summary>
    /// Kept as a field so UpdateProgressUI can rewrite its Title in place, so it must be created in
    /// InitializeAsync before any progress update arrives.
    /// </summary>
    private BlueLabelCell _secondsRemainingCell;
    private int _progress;
    private IDevice _device;
    private CustomIxdalinObservableCollection<BaseCell> _items = new CustomIxdalinObservableCollection<BaseCell>();

    /// <summary>
    /// Initializes a new instance of the <see cref="ConfigurationCalibrationViewModel" /> class.
    /// </summary>
    /// <param name="dependencyContainer">The dependency container.</param>
    public ConfigurationCalibrationViewModel(ISetupBaseViewModelDependencyContainer dependencyContainer)
        : base(dependencyContainer, true) 
    {
        _eventAggregator = dependencyContainer.EventAggregator;
    }

    /// <summary>
    /// Gets the txt title.
    /// </summary>
    public string TxtTitle => I18NManager.Translate("configuration_calibration_title");

    /// <summary>
    /// Gets the txt description.
    /// </summary>
    public string TxtDescription => I18NManager.Translate("configuration_calibration_description");

    /// <summary>
    /// Gets the txt seconds remaining.
    /// </summary>
    public string TxtSecondsRemaining => I18NManager.Translate("configuration_calibration_seconds_remaining");

    /// <summary>
    /// Gets the percentage label.
    /// </summary>
    public string PercentageLabel => $"{_progress}%";

    /// <summary>
    /// Gets the seconds remaining label.
    /// </summary>
    public string SecondsRemainingLabel => $"{_secondsRemaining} {TxtSecondsRemaining}";

    /// <summary>
    /// Gets the configuration square image.
    /// </summary>
    public string ConfigurationSquareImage => _device?.GetConfigurationSquareImageName();

    /// <summary>
    /// Get the txt device type.
    /// </summary>
    public string TxtDeviceType => _device?.GetTranslatedDeviceType(I18NManager);

    /// <summary>
    /// Gets or sets the progress.
    /// </summary>
    public int Progress
    {
        get
        {
            return _progress;
        }

        set
        {
            // PercentageLabel is computed from _progress, so it gets its own change notification
            // here; without it a bound percentage label would stay stale. It is raised even when
            // the value did not change.
            SetProperty(ref _progress, value);
            RaisePropertyChanged(nameof(PercentageLabel));
        }
    }

    /// <summary>
    /// Gets or sets the device.
    /// </summary>
    public IDevice Device
    {
        get
        {
            return _device;
        }

        set
        {
            // ConfigurationSquareImage and TxtDeviceType both read _device, so they are
            // re-announced whenever the device is replaced.
            SetProperty(ref _device, value);
            RaisePropertyChanged(nameof(ConfigurationSquareImage));
            RaisePropertyChanged(nameof(TxtDeviceType));
        }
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

    /// <summary>
    /// On initialize method.
    /// </summary>
    /// <param name="parameters">the navigation params.</param>
    /// <returns>The <see cref="Task"/>.</returns>
    public async Task InitializeAsync(INavigationParameters parameters)
    {
        Initialize(parameters);
        _configurationDetails = parameters.GetValue<ConfigurationDetails>(NavigationUrlParameters.ConfigurationDetails);
        Device = _configurationDetails.Device;
        // The role is stored as a string and may be empty.
        string roleType = SettingsManager.GetSettingValue<string>(PreferenceConstants.SelectedRole, string.Empty);
        // When parsing fails, for example on the empty default, userRoleType is left at the enum's
        // default value rather than throwing.
        Enum.TryParse(roleType, out RoleTypeEnum userRoleType);

        // The title is a snapshot taken now, while _secondsRemaining is still 0, so it reads "0 "
        // followed by the translated text until the first update.
        _secondsRemainingCell = new BlueLabelCell()
            {
                Title = SecondsRemainingLabel
            };

        Items.ReplaceWith(new List<BaseCell>
        {
            new SetupStyleableLabelCell
            {
                Text = TxtDescription,
                TextStyle = SetupLabelStyleEnum.SmallCenteredDescription
            },
            new SetupStepProgressCell
            {
                CurrentStep = ConfigurationStepsEnum.Calibrating,
                UserRole = userRoleType,
                DeviceType = _configurationDetails.Device.Device.DeviceType
            },
            _secondsRemainingCell
        });

        // Only a successful result with a non-null state updates the UI; on failure the labels
        // keep their initial zero values and later updates come only through the event
        // subscription.
        Response<CalibrationState> result = await Device.CalibrationManager.StartDeviceCalibrationFlow();

        if (result.IsSuccess && result.Result != null)
        {
            UpdateProgressUI(result.Result);
        }
    }

    /// <summary>
    /// On navigated from method.
    /// </summary>
    /// <param name="parameters">the navigation params.</param>
    public override void OnNavigatedFrom(INavigationParameters parameters)
    {
        base.OnNavigatedFrom(parameters);
        // Cancelling stops the listening started in OnNavigatedTo, and the source is disposed only
        // after that.
        _calibrationStatusCancellationTokenSource?.Cancel();
        _calibrationStatusCancellationTokenSource?.Dispose();
        _calibrationStatusCancellationTokenSource = null;
        // Passing the stored token removes only this view model's handler.
        _eventAggregator?.GetEvent<WavesCalibrationUpdate>().Unsubscribe(_calibrationStatusSubscription);
    }

    /// <summary>
    /// on navigated to method.
    /// </summary>
    /// <param name="parameters">the navigation parameters.</param>
    public override void OnNavigatedTo(INavigationParameters parameters)
    {
        base.OnNavigatedTo(parameters);

        // Delivery on the UI thread lets the handler change bound properties and navigate
        // directly.
        _calibrationStatusSubscription = _eventAggregator.GetEvent<WavesCalibrationUpdate>().Subscribe(
            UpdateCalibrationState, 
            ThreadOption.UIThread);

        _calibrationStatusCancellationTokenSource = new CancellationTokenSource();
        // This dereferences Device, so it relies on InitializeAsync having set it first.
        Device.CalibrationManager.StartListeningForCalibrationUpdates(_calibrationStatusCancellationTokenSource.Token);
    }

    /// <summary>
    /// Called by the event aggregator for each calibration update; states other than Completed or
    /// Errored only refresh the progress display.
    /// </summary>
    private async void UpdateCalibrationState(CalibrationState state)
    {
        UpdateProgressUI(state);

        NavigationParameters navigationParameters = new NavigationParameters 
        {
            { NavigationUrlParameters.ConfigurationDetails, _configurationDetails }
        };

        if (state.Id == CalibrationStateEnum.Completed)
        {
            await NavigationService.NavigateAsync(NavigationUrls.ConfigurationCalibrationStatus, navigationParameters);
        }
        else if (state.Id == CalibrationStateEnum.Errored)
        {
            await NavigationService.NavigateAsync(NavigationUrls.ConfigurationCalibrationError, navigationParameters);
        }
    }

    private void UpdateProgressUI(CalibrationState state)
    {
        // If Remaining is fractional, Convert.ToInt32 rounds to the nearest integer with halves to
        // even, so 12.5 gives 12 and 13.5 gives 14.
        _secondsRemaining = Convert.ToInt32(state.Remaining);
        // The cell holds a plain string, so its Title must be reassigned after _secondsRemaining
        // changes for the new count to show.
        _secondsRemainingCell.Title = SecondsRemainingLabel;
        // Set through the property rather than the field so that PercentageLabel is also
        // refreshed, e.g. a Progress of 40 shows "40%".
        Progress = Convert.ToInt32(state.Progress);
    }
}
