/*
 * View-model for the manual mode popup, in either a confirmation form or an information form.
 * Which message it shows depends on ShowAsInfoPopup and DeviceType. Closing only hides the popup.
 * Activating saves the "don't show again" choice, hides the popup and then runs the callback the
 * caller supplied, so the preference is saved only when the user confirms.
 */
using System;
using System.Windows.Input;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Managers;
using Ixdalin.Mobile.Sense.UI.Base;

namespace Ixdalin.Mobile.Sense.UI.Dashboard
{
    public class ManualModePopupViewModel : BaseViewModel
    {
        private readonly IPopupPageManager _popupPageManager;
        private readonly ISettingsManager _settingsManager;
        /// <summary>
        /// Caller-supplied action run after activation; it may be null, and the null-conditional
        /// invoke in OnActivate then does nothing.
        /// </summary>
        private Action _onActivateManualMode;
        /// <summary>
        /// Bound to the checkbox and written to settings in OnActivate only, so a value ticked
        /// before closing with CommandClose is never stored.
        /// </summary>
        private bool _dontShowAgain;
        private bool _showAsInfoPopup;
        private DeviceType _deviceType;

        public ManualModePopupViewModel(
            IBaseViewModelDependencyContainer dependencyContainer,
            ISettingsManager settingsManager)
            : base(dependencyContainer)
        {
            _popupPageManager = dependencyContainer.PopupPageManager;
            _settingsManager = settingsManager;

            CommandClose = new LockedCommand(OnClose);
            CommandActivate = new LockedCommand(OnActivate);
        }

        public string TxtManualModeTitle => I18NManager.Translate("manual_mode_popup_title");
        /// <summary>
        /// Computed on every read from the current _deviceType; only Waves and HealthBoxGo have a
        /// message, and reading it for any other type throws NotSupportedException.
        /// </summary>
        public string TxtManualModeMessage => GetPopupMessage(_deviceType);
        public string TxtManualModeInfoMessage => GetInfoPopupMessage(_deviceType);
        public string TxtManualModeDontShowAgain => I18NManager.Translate("manual_mode_popup_dont_show_again");
        public string TxtManualModeCancel => I18NManager.Translate("general_cancel");
        public string TxtManualModeActivate => I18NManager.Translate("manual_mode_popup_activate");
        public string TxtOk => I18NManager.Translate("general_ok").ToUpper();

        /// <summary>
        /// Only the message that ShowAsInfoPopup selects is built, so an unsupported device type
        /// throws only for that variant.
        /// </summary>
        public string TxtMessage => ShowAsInfoPopup ? TxtManualModeInfoMessage : TxtManualModeMessage;

        public ICommand CommandClose { get; }
        public ICommand CommandActivate { get; }

        public Action OnActivateManualMode
        {
            get => _onActivateManualMode;
            set => SetProperty(ref _onActivateManualMode, value);
        }

        public bool DontShowAgain
        {
            get => _dontShowAgain;
            set => SetProperty(ref _dontShowAgain, value);
        }

        public bool ShowAsInfoPopup
        {
            get => _showAsInfoPopup;
            set => SetProperty(ref _showAsInfoPopup, value);
        }

        public DeviceType DeviceType
        {
            get => _deviceType;
            set => SetProperty(ref _deviceType, value);
        }

        private void OnClose()
        {
            _popupPageManager.HidePage();
        }

        /// <summary>
        /// The checkbox value is written whether it is true or false, so unticking it overwrites an
        /// earlier true. The popup is hidden before the callback runs, so work the callback starts
        /// happens after the popup has been dismissed.
        /// </summary>
        private void OnActivate()
        {
            _settingsManager.SetSettingValue(PreferenceConstants.DontShowManualModeDialogAgain, DontShowAgain);
            _popupPageManager.HidePage();
            OnActivateManualMode?.Invoke();
        }

        /// <summary>
        /// Maps the device type to its own translation key; the info variant below uses the same
        /// two cases and the same exception.
        /// </summary>
        private string GetPopupMessage(DeviceType type)
        {
            return type switch
            {
                DeviceType.Waves => I18NManager.Translate("manual_mode_popup_message"),
                DeviceType.HealthBoxGo => I18NManager.Translate("manual_mode_popup_message_healthbox_go"),
                _ => throw new NotSupportedException($"{type} is not supported"),
            };
        }

        private string GetInfoPopupMessage(DeviceType type)
        {
            return type switch
            {
                DeviceType.Waves => I18NManager.Translate("manual_mode_popup_info_message"),
                DeviceType.HealthBoxGo => I18NManager.Translate("manual_mode_popup_info_message_healthbox_go"),
                _ => throw new NotSupportedException($"{type} is not supported"),
            };
        }
    }
}
