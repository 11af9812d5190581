/*
 * Runs the setup screen where the user types a numeric code to authorise the selected device. The
 * constructor builds the code input cell, with a non-empty validator, and a submit command that is
 * enabled only while that cell is valid. Appearing and disappearing attach and detach the cell's
 * change handler, so the command's state is re-checked as the user types. Submitting reads the
 * selected device id from settings, loads the device and checks location access. It then asks the
 * device's authorisation manager to accept the code, navigating to the authorisation page on
 * success and raising the failure flag otherwise.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Maui;
using Prism.AppModel;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Core.Ui.Validators;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Helpers;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using Ixdalin.Mobile.Sense.Models.CellModels;

namespace Ixdalin.Mobile.Sense.UI.Setup
{
    internal class SetupEnterCodeViewModel : SetupBaseViewModel, IPageLifecycleAware
    {
        private readonly IDeviceRepository _deviceRepository;
        private readonly IDeviceLocationManager _deviceLocationManager;
        private IDevice _device;
        private InputCell _inputCode;
        private bool _showAuthorisationFailed;

        public SetupEnterCodeViewModel(ISetupBaseViewModelDependencyContainer dependencyContainer,
            IDeviceRepository deviceRepository,
            IDeviceLocationManager deviceLocationManager)
            : base(dependencyContainer, true)
        {
            _deviceRepository = deviceRepository;
            _deviceLocationManager = deviceLocationManager;
            // Whether submit can run is decided by CanExecuteSubmit, which reads the validity of
            // the cell that Setup creates next.
            CommandSubmit = new LockedAsyncCommand(OnSubmitAsync, CanExecuteSubmit);

            Setup();
        }

        public string TxtTitle => I18NManager.Translate("setup_enter_code_title");
        public string TxtEnterCodePlaceholder => I18NManager.Translate("setup_enter_code_placeholder");
        public string TxtSubmit => I18NManager.Translate("setup_enter_code_submit");
        public string TxtAuthorisationFailed => I18NManager.Translate("setup_enter_code_authorisation_failed");
        public string TxtErrorEmptyField => I18NManager.Translate("error_empty_field");

        public LockedAsyncCommand CommandSubmit { get; }

        public InputCell InputCode
        {
            get => _inputCode;
            set => SetProperty(ref _inputCode, value);
        }

        public bool ShowAuthorisationFailed
        {
            get => _showAuthorisationFailed;
            set => SetProperty(ref _showAuthorisationFailed, value);
        }

        public void OnAppearing()
        {
            // Each appearing adds one handler and each disappearing removes it, so the two must
            // stay paired or the command is re-queried more than once per change.
            InputCode.PropertyChanged += InputCode_PropertyChanged;
        }

        public void OnDisappearing()
        {
            InputCode.PropertyChanged -= InputCode_PropertyChanged;
        }

        private void Setup()
        {
            InputCode = new InputCell
            {
                Placeholder = TxtEnterCodePlaceholder,
                ReturnType = ReturnType.Done,
                KeyboardType = Microsoft.Maui.Keyboard.Numeric
            };

            // An empty code fails validation, which keeps the submit command disabled.
            InputCode.Validators.Add(new NotNullOrEmptyValidator
            {
                Error = TxtErrorEmptyField
            });
        }

        private async Task OnSubmitAsync()
        {
            IsBusy = true;

            // With no stored device id the default is null, so the whole flow is skipped and only
            // IsBusy is cleared at the end.
            var deviceIdString = SettingsManager.GetSettingValue<string>(PreferenceConstants.SelectedDeviceId, null);

            if (!string.IsNullOrEmpty(deviceIdString))
            {
                // The Guid constructor throws FormatException if the stored text is not a valid
                // GUID.
                var deviceId = new Guid(deviceIdString);
                _device = _deviceRepository.GetDeviceById(deviceId);

                if (_device == null)
                {
                    // An unknown device is reported through the base error handler with code
                    // E9000, and the failure message is shown as well.
                    HandleError(null, "E9000", null, null);

                    ShowAuthorisationFailed = true;
                    IsBusy = false;
                    
                    return;
                }

                // A failed location check is shown to the user the same way as a rejected code.
                if (!await IsLocationAccessible(_deviceLocationManager))
                {
                    ShowAuthorisationFailed = true;
                    IsBusy = false;

                    return;
                }


                // The result is looked up by the device's warranty number and passed, with the
                // device's IP address, to the authorisation call.
                var isPhoneConnectedToDevice = await WifiConnectionHelper.IsPhoneConnectedToDeviceAsync(_device.Device.WarrantyNumber);
                var response = await _device.AuthorisationManager.AuthorizeAsync(InputCode.Value, isPhoneConnectedToDevice, _device.Device.IpAddress);

                if (response.IsSuccess)
                {
                    IsBusy = false;
                    var navigationParameters = new NavigationParameters
                    {
                        { NavigationUrlParameters.IsDeviceAuthorised, true }
                    };
                    // The IsDeviceAuthorised parameter set to true tells the target page that this
                    // step succeeded.
                    await NavigationService.NavigateAsync($"../{NavigationUrls.SetupAuthorisation}", navigationParameters);
                }
                else
                {
                    // Nothing in this class sets the flag back to false, so the message stays
                    // visible after later attempts.
                    ShowAuthorisationFailed = true;
                }
            }

            // This is reached after success, after a rejected code and when there is no device id,
            // so IsBusy is always cleared on these paths.
            IsBusy = false;
        }

        private bool CanExecuteSubmit()
        {
            return InputCode.IsValid;
        }

        private void InputCode_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any property change on the cell makes bound controls re-read CanExecuteSubmit.
            CommandSubmit.RaiseCanExecuteChanged();
        }
    }
}
