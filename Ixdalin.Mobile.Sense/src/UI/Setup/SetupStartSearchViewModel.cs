/*
 * Drives the setup screen that shows numbered preparation steps before a device search. When Prism
 * navigates here, Initialize reads the factory-reset flag from the navigation parameters and the
 * selected device type from settings, suppresses connection listener events, and fills Steps with
 * four step cells and a search button cell. The step 2 button runs CommandJumpToSettings to open
 * the device's wifi settings. The search button runs CommandSearch, which checks location access,
 * resets setup flags in settings and navigates to the device search page. The device type must be
 * parsed before the step list is built, because step 3's subtitle is chosen from it.
 */
namespace Ixdalin.Mobile.Sense.UI.Setup
{
    #region Usings

    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Ixdalin.Mobile.Core.Ui.Managers;
    using Ixdalin.Mobile.Core.Ui.Models.CellModels;
    using Ixdalin.Mobile.Core.Ui.Utils;
    using Ixdalin.Mobile.Sdk.Core.Models;
    using Prism.Common;
    using Prism.Navigation;
    using Ixdalin.Mobile.Core.Logic.Managers;
    using Ixdalin.Mobile.Sense.Constants;
    using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
    using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
    using Ixdalin.Mobile.Sense.Models.CellModels;

    #endregion

    /// <summary>
    /// View model for waves start search.
    /// </summary>
    internal class SetupStartSearchViewModel : SetupBaseViewModel, IInitialize
    {
        #region Private fields

        private readonly IConnectionListener _connectionListener;
        private readonly IDeviceLocationManager _deviceLocationManager;
        private readonly IDeviceWifiSettingsManager _deviceWifiSettingsManager;
        /// <summary>
        /// Starts as an empty collection so Initialize can refill it in place with ReplaceWith
        /// instead of assigning a new collection through the Steps setter.
        /// </summary>
        private CustomIxdalinObservableCollection<BaseCell> _steps = new();
        /// <summary>
        /// Set only in Initialize; if the stored setting does not parse, Enum.TryParse leaves it at
        /// the default value of DeviceType.
        /// </summary>
        private DeviceType _selectedDeviceType;
        /// <summary>
        /// Read from the navigation parameters in Initialize; OnSearchAsync uses it to decide
        /// whether to clear the after-factory-reset setting.
        /// </summary>
        private bool _isFactoryResetFlow;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the title.
        /// </summary>
        public string TxtTitle => I18NManager.Translate("start_search_title");

        /// <summary>
        /// Gets the message.
        /// </summary>
        public string TxtMessage => I18NManager.Translate("start_search_message");

        /// <summary>
        /// Gets the step 1 title.
        /// </summary>
        public string TxtStep1Title => I18NManager.Translate("start_search_step1_title");

        /// <summary>
        /// Gets the step 2 title.
        /// </summary>
        public string TxtStep2Title => I18NManager.Translate("start_search_step2_title");

        /// <summary>
        /// Gets the step 2 button.
        /// </summary>
        public string TxtStep2Settings => I18NManager.Translate("start_search_step2_jump_to_settings");

        /// <summary>
        /// Gets the step 3 title.
        /// </summary>
        public string TxtStep3Title => I18NManager.Translate("start_search_step3_title");

        /// <summary>
        /// Gets the waves step 3 subtitle.
        /// </summary>
        public string TxtWavesStep3Subtitle => I18NManager.Translate("start_search_waves_step3_subtitle");

        /// <summary>
        /// Gets the sense step 3 subtitle.
        /// </summary>
        public string TxtSenseStep3Subtitle => I18NManager.Translate("start_search_sense_step3_subtitle");

        /// <summary>
        /// Step 3 subtitle, visible depending on device type.
        /// </summary>
        public string? TxtStep3Subtitle
        {
            get
            {
                // Picks the subtitle from the parsed device type; for example, a stored setting of
                // "Sense" gives TxtSenseStep3Subtitle.
                switch (_selectedDeviceType)
                {
                    case DeviceType.Waves:
                        return TxtWavesStep3Subtitle;
                    case DeviceType.Sense:
                        return TxtSenseStep3Subtitle;
                    case DeviceType.HealthBoxGo:
                        return TxtHealthboxGoStep3Subtitle;
                }

                // Any other device type gives null, so the step 3 cell is built without a
                // subtitle.
                return null;
            }
        }

        /// <summary>
        /// Gets the healthbox go step 3 subtitle.
        /// </summary>
        public string TxtHealthboxGoStep3Subtitle => I18NManager.Translate("start_search_hbgo_step3_subtitle");

        /// <summary>
        /// Gets the step 4 title.
        /// </summary>
        public string TxtStep4Title => I18NManager.Translate("start_search_step4_title");

        /// <summary>
        /// Gets the step 4 subtitle.
        /// </summary>
        public string TxtStep4Subtitle => I18NManager.Translate("start_search_step4_subtitle");

        /// <summary>
        /// Gets the search button.
        /// </summary>
        public string TxtSearch => I18NManager.Translate("search");

        /// <summary>
        /// Gets the start search step.
        /// </summary>
        public ICommand CommandSearch { get; }

        /// <summary>
        /// Gets the jump to settings step.
        /// </summary>
        public ICommand CommandJumpToSettings { get; }

        /// <summary>
        /// Gets or sets the steps.
        /// </summary>
        public CustomIxdalinObservableCollection<BaseCell> Steps
        {
            get => _steps;
            set => SetProperty(ref _steps, value);
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Both commands are created here, so they already exist when Initialize hands them to the
        /// step and button cells.
        /// </summary>
        public SetupStartSearchViewModel(
            ISetupBaseViewModelDependencyContainer dependencyContainer,
            IConnectionListener connectionListener,
            IDeviceLocationManager deviceLocationManager,
            IDeviceWifiSettingsManager deviceWifiSettingsManager) : base(
            dependencyContainer,
            true)
        {
            _connectionListener = connectionListener;
            _deviceLocationManager = deviceLocationManager;
            _deviceWifiSettingsManager = deviceWifiSettingsManager;
            CommandSearch = new LockedAsyncCommand(OnSearchAsync);
            CommandJumpToSettings = new LockedCommand(OnJumpToSettings);
        }

        #endregion

        #region Inherited

        /// <summary>
        /// Called upon initialization by Prism when navigating to this viewmodel.
        /// </summary>
        /// <param name="parameters">Navigation parameters.</param>
        public void Initialize(INavigationParameters parameters)
        {
            // Saved for OnSearchAsync, which only clears IsConfiguringAfterFactoryReset when this
            // is false.
            _isFactoryResetFlow = parameters.GetValue<bool>(NavigationUrlParameters.IsFactoryResetFlow);
            // An empty string is the fallback when the setting is absent; it does not parse to a
            // DeviceType.
            var selectedDeviceType = SettingsManager.GetSettingValue(PreferenceConstants.SelectedDeviceType, string.Empty);
            // The boolean result is discarded; on a failed parse the out value becomes the enum's
            // default, which then selects the step 3 subtitle.
            _ = Enum.TryParse(selectedDeviceType, out _selectedDeviceType);

            // Suppress registering events.
            _connectionListener.SuppressEvents();

            // TxtMessage has no backing field, so bindings only pick up a fresh translation when
            // this change notification is raised.
            RaisePropertyChanged(nameof(TxtMessage));

            // The order of this list is the order of the rows on screen. The step 3 cell reads
            // TxtStep3Subtitle here, after _selectedDeviceType has been set above.
            Steps.ReplaceWith(new List<BaseCell>
            {
                new StepCell
                {
                    Title = TxtStep1Title,
                    StepNumber = 1
                },
                new StepButtonCell
                {
                    Title = TxtStep2Title,
                    ButtonTitle = TxtStep2Settings,
                    CommandOnClick = CommandJumpToSettings,
                    StepNumber = 2,
                },
                new StepCell
                {
                    Title = TxtStep3Title,
                    Subtitle = TxtStep3Subtitle,
                    StepNumber = 3,
                },
                new StepCell
                {
                    Title = TxtStep4Title,
                    Subtitle = TxtStep4Subtitle,
                    StepNumber = 4,
                },
                new ButtonCell()
                {
                    Title = TxtSearch,
                    CommandOnClick = CommandSearch
                },
            });
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Runs when the search button cell is tapped. Settings are written only after the location
        /// check passes, and navigation happens only after that.
        /// </summary>
        private async Task OnSearchAsync()
        {
            // Stop when location access is not available.
            if (!await IsLocationAccessible(_deviceLocationManager))
            {
                // Without location access the method leaves every setting unchanged and does not
                // navigate.
                return;
            }

            // Clears both reconfigure flags before the search page opens.
            SettingsManager.SetSettingValue(PreferenceConstants.IsReconfigureWifiFlow, false);
            SettingsManager.SetSettingValue(PreferenceConstants.IsReconfiguringSense, false);

            // In the factory-reset flow, IsConfiguringAfterFactoryReset keeps the value it already
            // had; otherwise it is set to false.
            if (!_isFactoryResetFlow)
            {
                SettingsManager.SetSettingValue(PreferenceConstants.IsConfiguringAfterFactoryReset, false);
            }

            // The navigation result is discarded, so a failed navigation is not reported here.
            _ = await NavigationService.NavigateAsync(NavigationUrls.SetupSearchDevice);
        }

        /// <summary>
        /// Jumps to wifi settings.
        /// </summary>
        private void OnJumpToSettings()
        {
            // Runs from the step 2 button cell and only delegates to the wifi settings manager; it
            // does not change any state in this view model.
            _deviceWifiSettingsManager.JumpToWifiSettings();
        }

        #endregion
    }
}
