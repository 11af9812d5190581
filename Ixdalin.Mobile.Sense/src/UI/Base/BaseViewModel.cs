/*
 * Base class for view models. It takes its navigation, dialog, translation, popup and logging
 * services from a dependency container and logs each instance it creates. Setting IsBusy to a new
 * value shows or hides a loading popup. HandleError turns an error code into a localized alert on
 * the main thread, and it waits until IsBusy is false before showing it, so the alert never
 * appears under the loading page. The location helpers check services and then permission, and
 * when either is missing they schedule a prompt that can open the device settings.
 */
using System.Net;
using Prism.Navigation;
using Prism.Services;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Logic.Constants;
using Prism.Mvvm;

namespace Ixdalin.Mobile.Sense.UI.Base
{
    /// <summary>
    /// Base viewmodel.
    /// </summary>
    public class BaseViewModel : BindableBase
    {
        private readonly IPopupPageManager _popupPageManager;
        private readonly ILogger _logger;
        /// <summary>
        /// Backing field for IsBusy. Writing it through the property also drives the loading popup,
        /// while writing the field directly would not.
        /// </summary>
        private bool _isBusy;

        /// <summary>
        /// Is busy.
        /// </summary>
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                // The popup is shown or hidden only on an actual change, so setting true twice
                // does not call ShowLoadingPage twice. The popup call runs before SetProperty,
                // which means listeners to the change notification already see the new popup
                // state.
                if (value != _isBusy)
                {
                    if (value)
                    {
                        _popupPageManager.ShowLoadingPage(null);
                    }
                    else
                    {
                        _popupPageManager.HideLoadingPage();
                    }
                }

                SetProperty(ref _isBusy, value);
            }
        }

        #region Constructor

        /// <summary>
        /// All services are read once here. Only PageDialogService can be replaced later, since it
        /// is the only one with a setter.
        /// </summary>
        public BaseViewModel(IBaseViewModelDependencyContainer dependencyContainer)
        {
            _popupPageManager = dependencyContainer.PopupPageManager;
            NavigationService = dependencyContainer.NavigationService;
            I18NManager = dependencyContainer.I18NManager;
            PageDialogService = dependencyContainer.PageDialogService;
            _logger = dependencyContainer.Logger;

            // LogViewModel is virtual and runs from this constructor, so an override executes
            // before the derived class's constructor body and must not rely on fields that body
            // sets.
            LogViewModel();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Each of these texts is translated again on every read; nothing is cached.
        /// </summary>
        public string TxtGeneralErrorTitle => I18NManager.Translate("error_general_title");
        public string TxtGeneralError => I18NManager.Translate("error_general_message");
        public string TxtOk => I18NManager.Translate("general_ok");
        public string TxtCancel => I18NManager.Translate("general_cancel");
        public string TxtTryAgain => I18NManager.Translate("try_again");
        public string TxtConnectionErrorTitle => I18NManager.Translate("error_connection_title");
        public string TxtConnectionError => I18NManager.Translate("error_connection_message");
        public string TxtLocationPermissionAlertMessage => I18NManager.Translate("location_permission_alert_message");
        public string TxtLocationPermissionAlertSetPermission => I18NManager.Translate("location_permission_alert_set_permission");
        public string TxtLocationServicesAlertMessage => I18NManager.Translate("location_services_alert_message");
        public string TxtLocationServicesAlertTurnOnServices => I18NManager.Translate("location_services_alert_turn_on_services");
        
        /// <summary>
        /// Navigation service.
        /// </summary>
        public INavigationService NavigationService { get; }

        public II18nManager I18NManager { get; }

        public IPageDialogService PageDialogService { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Handle error.
        /// </summary>
        /// <param name="errorMessage"></param>
        /// <param name="funcTryAgain"></param>
        /// <param name="funcOk"></param>
        /// <param name="responses"></param>
        public virtual void HandleError(string errorMessage = null, Func<Task> funcTryAgain = null, Func<Task> funcOk = null, params Response[] responses)
        {
            // The responses are collapsed into a single code by GetErrorCode. The call then goes
            // to the string overload, which decides the title and message.
            HandleError(errorMessage, responses.GetErrorCode(), funcTryAgain, funcOk);
        }

        /// <summary>
        /// Handle error.
        /// </summary>
        /// <param name="errorMessage"></param>
        /// <param name="funcTryAgain"></param>
        /// <param name="funcOk"></param>
        public async void HandleError(string errorMessage = null, string errorCode = null, Func<Task> funcTryAgain = null,  Func<Task> funcOk = null)
        {
            // The comparison uses the enum's name, "Unauthorized", so only a code with exactly
            // that text is silenced. A code of "401" would still show an alert.
            if (errorCode == HttpStatusCode.Unauthorized.ToString()) return;
            // Only the NoConnectionInfo code selects the connection title and text; every other
            // code, null included, uses the general pair.
            var defaultErrorMessage = errorCode == AppErrorConstants.NoConnectionInfo ? TxtConnectionError : TxtGeneralError;
            var errorTitle = errorCode == AppErrorConstants.NoConnectionInfo ? TxtConnectionErrorTitle : TxtGeneralErrorTitle;

            // A caller-supplied message wins over the default, but a null or empty one falls back
            // to it.
            errorMessage = string.IsNullOrEmpty(errorMessage) ? defaultErrorMessage : errorMessage;

			// For example, code "500" with no message gives the general message followed by a line
			// with "Error code: 500". Connection errors and null codes get no suffix.
			if (errorCode != null && errorCode != AppErrorConstants.NoConnectionInfo)
			{
				errorMessage += $"\n Error code: {errorCode}";
			}

			// The alert is scheduled and this method returns at once, so the caller cannot await
			// the dialog or its callbacks.
			MainThread.BeginInvokeOnMainThread(async void () =>
			{
                //When adding new aistract sheet, on android it closes the bottom sheet.
                //Without adding async delay, the pop page is closed as well when pop up is shown for android.
                while (IsBusy)
                {
                    // The loop checks every 100 ms and continues only once IsBusy is false. If
                    // IsBusy stays true, the alert is never shown.
                    await Task.Delay(100);
                }

                if (DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    // On iOS there is a further 500 ms wait after the loading page closes, before
                    // the alert is displayed.
                    await Task.Delay(500);
                }
                
				await PopupPage(errorTitle,errorMessage, funcTryAgain, funcOk);
			});
		}

        /// <summary>
        /// With a retry callback the buttons read Try again and Cancel: Try again runs the retry,
        /// and Cancel runs locFuncOk if one was given. Without a retry callback the accept button
        /// reads Cancel and the dismiss button reads Ok, so only Ok returns false and runs
        /// locFuncOk.
        /// </summary>
        private async Task PopupPage(string locTitle, string locMessage, Func<Task> locFuncTryAgain = null, Func<Task> locFuncOk = null)
        {
            bool hasTryAgain = locFuncTryAgain != null;
            var tryAgain = hasTryAgain ? await PageDialogService.DisplayAlertAsync(locTitle, locMessage, TxtTryAgain, TxtCancel) : await PageDialogService.DisplayAlertAsync(locTitle, locMessage, TxtCancel, TxtOk);

            if (tryAgain && hasTryAgain)
            {
                await locFuncTryAgain();
            }
            else if (!tryAgain && locFuncOk != null)
            {
                await locFuncOk();
            }
        }

        /// <summary>
        /// Services are checked before permission, so the permission request is made only when
        /// location services are on. Either failure returns false right away, while its prompt is
        /// shown later on the main thread.
        /// </summary>
        public async Task<bool> IsLocationAccessible(IDeviceLocationManager deviceLocationManager)
        {
            var servicesOn = deviceLocationManager.IsLocationServicesTurnedOn();

            if (!servicesOn)
            {
                //Display dialog that says please turn on location services
                DisplayPopupToSetPermissions(TxtLocationServicesAlertMessage, TxtLocationServicesAlertTurnOnServices, deviceLocationManager);
                return false;
            }

            var permissionGranted = await deviceLocationManager.CheckForLocationPermissionAndRequestItIfNeededAsync();

            if (!permissionGranted)
            {
                //Display dialog that says please give location services permissions, if permissions are permanently denied go to settings
                DisplayPopupToSetPermissions(TxtLocationPermissionAlertMessage, TxtLocationPermissionAlertSetPermission,deviceLocationManager);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Unlike IsLocationAccessible, this only reads the current state and never requests
        /// permission or shows a prompt. The &amp;&amp; stops the permission query when services
        /// are off.
        /// </summary>
        public async Task<bool> CanAccessWifiSsid(IDeviceLocationManager deviceLocationManager)
        {
            //service requirement is mandatory for all OS but permission will only be asked for Android because on iOS the location permissions cannot be retrieved before
            //the connect button will be pressed. So iOS user will always be logged in successfuly but wifi ssid can be null on direct connect screen.
            return deviceLocationManager.IsLocationServicesTurnedOn() && await deviceLocationManager.IsLocationPermissionGrantedAsync();
        }

        protected virtual void LogViewModel()
        {
            // GetType gives the concrete derived class, so each log line names the actual view
            // model, followed by the UTC creation time.
            _logger.LogEvent($"Creating {GetType().Name} - {DateTime.UtcNow}");
        }

        /// <summary>
        /// The alert has an empty title, and only accepting it with okTitle opens the location
        /// settings. Like HandleError, it is fire-and-forget on the main thread.
        /// </summary>
        private void DisplayPopupToSetPermissions(string message, string okTitle, IDeviceLocationManager locDeviceLocationManager)
        {
            MainThread.BeginInvokeOnMainThread(async void () =>
            {
                var setPermission = await PageDialogService.DisplayAlertAsync(string.Empty, message, okTitle, TxtCancel);

                if (setPermission)
                {
                    locDeviceLocationManager.OpenLocationSettings();
                }
            });
        }
        #endregion
    }
}
