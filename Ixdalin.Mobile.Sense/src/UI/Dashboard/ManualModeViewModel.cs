/*
 * Controls a device's manual ventilation mode, using the boost calls on the device's ventilation
 * dashboard manager. Opening it may first show a confirmation popup, unless the stored preference
 * says to skip it. Once open, it loads the current boost state, lets the user choose a level and a
 * duration in step sizes, and starts or stops the boost. After every start or stop it reloads the
 * state from the device, so ManualModeStarted and the level follow what the device reports rather
 * than what was requested.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Devices.Shared.Ventilation;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Managers;
using Ixdalin.Mobile.Sense.UI.Base;

namespace Ixdalin.Mobile.Sense.UI.Dashboard
{
    public class ManualModeViewModel : BaseViewModel
    {
        private readonly ISettingsManager _settingsManager;
        private readonly IPopupPageManager _popupPageManager;

        /// <summary>
        /// All durations are in seconds: the default is 15 minutes, the minimum and the minute step
        /// are 5 minutes, the hour step is 1 hour and the maximum is 12 hours.
        /// </summary>
        private const int DefaultManualModePercentage = 100;
        private const int DefaultManualModeDurationInSeconds = 900;
        private const int MinManualModeDurationInSeconds = 300;
        private const int ManualModeMinutesStepInSeconds = 300;
        private const int ManualModeHoursStepInSeconds = 3600;
        private const int MaxManualModeDurationInSeconds = 43200;

        private const string ManualModeTimeFormat = "{0} {1}";

        private IDevice _currentDevice;
        private bool _showManualMode;
        private int _manualModePercentage = DefaultManualModePercentage;
        /// <summary>
        /// Holds the level last loaded from the device, while ManualModePercentage is the level
        /// sent when starting a boost.
        /// </summary>
        private int _currentManualModePercentage = DefaultManualModePercentage;
        private int _manualModeSelectedTime = DefaultManualModeDurationInSeconds;
        private bool _manualModeStarted;
        private bool _showManualModeButton;

        public ManualModeViewModel(
            IBaseViewModelDependencyContainer dependencyContainer,
            ISettingsManager settingsManager)
            : base(dependencyContainer)
        {
            _popupPageManager = dependencyContainer.PopupPageManager;
            _settingsManager = settingsManager;

            CommandManualMode = new LockedAsyncCommand(OnManualModeAsync);
            CommandCloseManualMode = new LockedCommand(OnCloseManualMode);
            CommandShowManualModeInfo = new LockedCommand(OnShowManualModeInfo);
            CommandManualModeAddTime = new LockedCommand(OnManualModeAddTime);
            CommandManualModeRemoveTime = new LockedCommand(OnManualModeRemoveTime);
            CommandManualModeAction = new LockedAsyncCommand(OnManualModeActionAsync);
        }

        public string TxtManualModeTitle => I18NManager.Translate("manual_mode_popup_title");
        public string TxtManualModeMessage => I18NManager.Translate("manual_mode_popup_message");
        public string TxtManualModeDontShowAgain => I18NManager.Translate("manual_mode_popup_dont_show_again");
        public string TxtManualModeCancel => I18NManager.Translate("general_cancel");
        public string TxtManualModeActivate => I18NManager.Translate("manual_mode_popup_activate");
        public string TxtManualModeStart => I18NManager.Translate("manual_mode_start");
        public string TxtManualModeStop => I18NManager.Translate("manual_mode_stop");
        public string TxtManualModeMinutes => I18NManager.Translate("manual_mode_minutes");
        public string TxtManualModeHour => I18NManager.Translate("manual_mode_hour");
        public string TxtManualModeHours => I18NManager.Translate("manual_mode_hours");

        public string ManualModeActionTitle => ManualModeStarted
            ? TxtManualModeStop
            : TxtManualModeStart;

        public ICommand CommandManualMode { get; }
        public ICommand CommandCloseManualMode { get; }
        public ICommand CommandShowManualModeInfo { get; }
        public ICommand CommandManualModeAddTime { get; }
        public ICommand CommandManualModeRemoveTime { get; }
        public ICommand CommandManualModeAction { get; }

        public IDevice CurrentDevice
        {
            get => _currentDevice;
            set => SetProperty(ref _currentDevice, value);
        }

        public bool ShowManualMode
        {
            get => _showManualMode;
            set => SetProperty(ref _showManualMode, value);
        }

        public int ManualModePercentage
        {
            get => _manualModePercentage;
            set => SetProperty(ref _manualModePercentage, value);
        }

        public int CurrentManualModePercentage
        {
            get => _currentManualModePercentage;
            // Every load from the device also overwrites ManualModePercentage, so a level the user
            // chose but did not start is replaced by the device's level.
            set
            {
                SetProperty(ref _currentManualModePercentage, value);
                ManualModePercentage = value;
            }
        }

        public int ManualModeSelectedTime
        {
            get => _manualModeSelectedTime;
            // The text is derived, so its change notification is raised on every set, even when
            // the value is unchanged.
            set
            {
                SetProperty(ref _manualModeSelectedTime, value);
                RaisePropertyChanged(nameof(ManualModeSelectedTimeText));
            }
        }

        public string ManualModeSelectedTimeText => GetTextForTime(ManualModeSelectedTime);

        public bool ManualModeStarted
        {
            get => _manualModeStarted;
            set
            {
                SetProperty(ref _manualModeStarted, value);
                RaisePropertyChanged(nameof(ManualModeActionTitle));
            }
        }

        public bool ShowManualModeButton
        {
            get => _showManualModeButton;
            set => SetProperty(ref _showManualModeButton, value);
        }

        /// <summary>
        /// CurrentDevice.DashboardManager must implement IVentilationDashboardManager, or the cast
        /// throws InvalidCastException. If the read succeeds, the level is taken only while the
        /// boost is enabled; otherwise the previous level is kept.
        /// </summary>
        public async Task LoadRoomSettingsAsync()
        {
            var response = await ((IVentilationDashboardManager)CurrentDevice.DashboardManager).GetBoostSettingsAsync();

            if (response.IsSuccess)
            {
                if (response.Result.Enable is true)
                {
                    CurrentManualModePercentage = (int)response.Result.Level;
                }

                ManualModeStarted = response.Result.Enable;
            }
            else
            {
                // A failed read falls back to 100 percent and "not started", with no error shown.
                CurrentManualModePercentage = DefaultManualModePercentage;
                ManualModeStarted = false;
            }
        }

        /// <summary>
        /// When the preference is true, the panel opens straight away. Otherwise the confirmation
        /// popup is shown in the non-info form and is given a callback that opens the panel.
        /// </summary>
        private async Task OnManualModeAsync()
        {
            var dontShowManualModePopup = _settingsManager.GetSettingValue(PreferenceConstants.DontShowManualModeDialogAgain, false);

            if (dontShowManualModePopup is true)
            {
                await OnShowManualMode();
            }
            else
            {
                // An async void local function turns the awaited panel opening into a
                // parameterless void callback.
                async void ActivateManualMode()
                {
                    await OnShowManualMode();
                }

                _popupPageManager.ShowContentPage(
                    new ManualModePopupPage(ActivateManualMode, CurrentDevice.Device.DeviceType, false), true);
            }
        }

        /// <summary>
        /// The settings are loaded before the panel is shown, so it opens with the device's current
        /// level and state.
        /// </summary>
        private async Task OnShowManualMode()
        {
            await LoadRoomSettingsAsync();
            ShowManualMode = true;
        }

        private void OnCloseManualMode()
        {
            ShowManualMode = false;
        }

        private void OnShowManualModeInfo()
        {
            // The same popup page is reused in its info form, with no callback, since there is
            // nothing to activate.
            _popupPageManager.ShowContentPage(new ManualModePopupPage(null, CurrentDevice.Device.DeviceType, true), true);
        }

        /// <summary>
        /// The step is 5 minutes below one hour and 1 hour from one hour on, capped at 12 hours.
        /// For example, 3300 becomes 3600, 3600 becomes 7200, and 43200 would become 46800 but is
        /// capped back to 43200.
        /// </summary>
        private void OnManualModeAddTime()
        {
            if (ManualModeSelectedTime < ManualModeHoursStepInSeconds)
            {
                ManualModeSelectedTime += ManualModeMinutesStepInSeconds;
            }
            else
            {
                ManualModeSelectedTime += ManualModeHoursStepInSeconds;

                if (ManualModeSelectedTime > MaxManualModeDurationInSeconds)
                {
                    ManualModeSelectedTime = MaxManualModeDurationInSeconds;
                }
            }
        }

        /// <summary>
        /// The step is 1 hour above one hour and 5 minutes at or below it. For example, 7200
        /// becomes 3600, and 3600 becomes 3300 because it is not above the hour.
        /// </summary>
        private void OnManualModeRemoveTime()
        {
            if (ManualModeSelectedTime > ManualModeHoursStepInSeconds)
            {
                ManualModeSelectedTime -= ManualModeHoursStepInSeconds;
            }
            else
            {
                ManualModeSelectedTime -= ManualModeMinutesStepInSeconds;

                // At the 300 minimum, subtracting gives 0, which is below 300 and so is clamped
                // back to 300.
                if (ManualModeSelectedTime < ManualModeMinutesStepInSeconds)
                {
                    ManualModeSelectedTime = MinManualModeDurationInSeconds;
                }
            }
        }

        /// <summary>
        /// Toggles the boost: a running boost is stopped, otherwise one is started with the chosen
        /// level and duration. A failure leaves ManualModeStarted as it was and passes the result
        /// to HandleError.
        /// </summary>
        private async Task OnManualModeActionAsync()
        {
            IsBusy = true;

            if (ManualModeStarted)
            {
                var result = await ((IVentilationDashboardManager)CurrentDevice.DashboardManager).StopBoostAsync();

                if (result.IsSuccess)
                {
                    ManualModeStarted = false;
                }
                else
                {
                    HandleError(default, default, default, result);
                }
            }
            else
            {
                var result = await ((IVentilationDashboardManager)CurrentDevice.DashboardManager).StartBoostAsync(ManualModePercentage, ManualModeSelectedTime);

                if (result.IsSuccess)
                {
                    ManualModeStarted = true;
                }
                else
                {
                    HandleError(default, default, default, result);
                }
            }

            // Reloads after success and after failure alike, so the flag and level set above are
            // replaced by the device's reported state.
            await LoadRoomSettingsAsync();
            IsBusy = false;
        }

        /// <summary>
        /// For example, 900 gives "15" followed by the minutes label, 3600 gives "1" followed by
        /// the singular hour label, and 7200 gives "2" followed by the plural hours label.
        /// </summary>
        private string GetTextForTime(int time)
        {
            if (time < ManualModeHoursStepInSeconds)
            {
                return string.Format(ManualModeTimeFormat, time / 60, TxtManualModeMinutes);
            }
            else if (time == ManualModeHoursStepInSeconds)
            {
                return string.Format(ManualModeTimeFormat, time / ManualModeHoursStepInSeconds, TxtManualModeHour);
            }
            else
            {
                // Integer division drops any remainder, but the hour-sized steps in
                // OnManualModeAddTime keep values above one hour at whole hours.
                return string.Format(ManualModeTimeFormat, time / ManualModeHoursStepInSeconds, TxtManualModeHours);
            }
        }
    }
}
