/*
 * Drives the screen shown once a device has joined home Wi-Fi. When the screen is opened it looks
 * up the selected device by id and exposes a translated title, a subtitle and an image that depend
 * on that device. Its finish command goes to the dashboard with an installing flag. The
 * device-based properties stay empty until Initialize has run.
 */
using System;
using System.Windows.Input;
using System.Threading.Tasks;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using Prism.Navigation;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Extensions;

namespace Ixdalin.Mobile.Sense.UI.Setup
{
    internal class LinkToHomeWiFiLinkingSuccessfulViewModel : SetupBaseViewModel, IInitialize
    {
        private readonly IDeviceRepository _deviceRepository;
        /// <summary>
        /// Stays null until Initialize runs, so the subtitle and image fall back through
        /// null-propagation.
        /// </summary>
        private IDevice? _device;

        public LinkToHomeWiFiLinkingSuccessfulViewModel(ISetupBaseViewModelDependencyContainer dependencyContainer, IDeviceRepository deviceRepository) :
            base(dependencyContainer, true)
        {
            _deviceRepository = deviceRepository;
            CommandInstallerFinish = new LockedAsyncCommand(OnInstallerFinishAsync);
        }

        public ICommand CommandInstallerFinish { get; }
        public string TxtTitle => I18NManager.Translate("link_to_home_wifi_linking_status_success_title");
        /// <summary>
        /// While _device is null, the placeholder is formatted with null, leaving empty text in its
        /// place.
        /// </summary>
        public string TxtSubtitle => string.Format(I18NManager.Translate("link_to_home_wifi_linking_status_success_subtitle_installer"), _device?.GetTranslatedDeviceType(I18NManager));
        public string? StatusImageSource => _device?.GetLinkingSuccessImageName();
        public string TxtFinish => I18NManager.Translate("link_to_home_wifi_linking_device_status_finish");

        public void Initialize(INavigationParameters parameters)
        {
            var parameterId = parameters.GetValue<Guid>(NavigationUrlParameters.SelectedDeviceId);
            _device = _deviceRepository.GetDeviceById(parameterId);

            // These getters are computed from _device, so bindings that read them before the
            // lookup must be told to refresh.
            RaisePropertyChanged(nameof(TxtSubtitle));
            RaisePropertyChanged(nameof(StatusImageSource));
        }

        private Task OnInstallerFinishAsync()
        {
            // Marks the dashboard navigation as coming from the installation flow.
            var navigationParameters = new NavigationParameters { { NavigationUrlParameters.IsInstalling, true } };
            return NavigationService.NavigateAsync(NavigationUrls.MainPageDashboard, navigationParameters);
        }
    }
}
