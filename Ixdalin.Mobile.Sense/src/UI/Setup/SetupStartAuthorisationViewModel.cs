/*
 * A Prism view model for a setup page that, on appearing, reads the selected device type and id
 * from settings, loads that device, refreshes its bound message and image, and then authorises the
 * device. A flag keeps the authorisation from running twice, and leaving or destroying the page
 * cancels it and clears the flag so the next appearance starts again. The result picks the next
 * step: success or the authorisation-failed code goes to the authorisation page with a true or
 * false flag, other codes go to HandleError, and a cancelled task or a missing code does nothing.
 */
using System.Windows.Input;
using Prism.AppModel;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Helpers;
using Ixdalin.Mobile.Sense.Logic.Constants;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using Ixdalin.Mobile.Sense.UI.Base;

namespace Ixdalin.Mobile.Sense.UI.Setup;

internal class SetupStartAuthorisationViewModel : BaseViewModel, IPageLifecycleAware, IDestructible
{
    #region Variables

    private readonly IDeviceRepository _deviceRepository;
    private readonly ISettingsManager _settingsManager;
    private readonly IDeviceLocationManager _deviceLocationManager;
    private IDevice _device;
    private DeviceType _selectedDeviceType;
    /// <summary>
    /// Created only after the location check passes and set back to null by CancelAuthorisation,
    /// which is how a finished AuthorizeAsync call can tell that the page was left meanwhile.
    /// </summary>
    private CancellationTokenSource? _authorisationCancellationTokenSource;
    /// <summary>
    /// Stays true from the start of an attempt, including the error and go-back paths, until
    /// CancelAuthorisation clears it.
    /// </summary>
    private bool _isAuthorisationStarted;

    #endregion

    #region Constructors

    public SetupStartAuthorisationViewModel(IBaseViewModelDependencyContainer dependencyContainer,
                                            IDeviceRepository deviceRepository,
                                            ISettingsManager settingsManager,
                                            IDeviceLocationManager deviceLocationManager) : base(dependencyContainer)
    {
        #region Dependency injections

        _deviceRepository = deviceRepository;
        _settingsManager = settingsManager;
        _deviceLocationManager = deviceLocationManager;

        #endregion

        CommandCantActivateTheAuthorisation = new LockedAsyncCommand(OnCantActivateTheAuthorisationAsync);
    }

    #endregion

    #region Properties

    public string TxtTitle => I18NManager.Translate("setup_start_authorization_title");

    public string TxtWavesMessage => I18NManager.Translate("setup_start_waves_authorization_subtitle");
    public string TxtSenseMessage => I18NManager.Translate("setup_start_sense_authorization_subtitle");
    public string TxtHealthboxGoMessage => I18NManager.Translate("setup_start_hbgo_authorization_subtitle");
    public string TxtCantActivateTheAuthorisation => I18NManager.Translate("setup_cant_activate_authorisation_title");

    /// <summary>
    /// Null until OnAppearing finds a device for the stored id.
    /// </summary>
    public string DeviceImageSource => _device?.GetAuthorizeImageName();

    public ICommand CommandCantActivateTheAuthorisation { get; }

    #endregion

    #region UI properties

    public string TxtMessage
    {
        get
        {
            // Any other type, including the default value left by a failed parse, gives an empty
            // message.
            switch (_selectedDeviceType)
            {
                case DeviceType.Waves: return TxtWavesMessage;
                case DeviceType.Sense: return TxtSenseMessage;
                case DeviceType.HealthBoxGo: return TxtHealthboxGoMessage;
                default: return string.Empty;
            }
        }
    }

    #endregion

    #region Methods

    public async void OnAppearing()
    {
        var deviceTypeString = _settingsManager.GetSettingValue(PreferenceConstants.SelectedDeviceType, string.Empty);
        // The parse result is ignored, so an empty or unknown setting leaves _selectedDeviceType
        // at default(DeviceType).
        Enum.TryParse(deviceTypeString, out _selectedDeviceType);

        // A null default means a missing id skips the lookup, leaving _device as it was.
        var deviceIdString = _settingsManager.GetSettingValue(PreferenceConstants.SelectedDeviceId, (string?)null);
        if (!string.IsNullOrEmpty(deviceIdString))
        {
            // The Guid constructor throws a FormatException if the stored string is not a valid
            // Guid.
            var deviceId = new Guid(deviceIdString);
            _device = _deviceRepository.GetDeviceById(deviceId);
        }

        // Raised before authorisation starts, so the message and image show while it runs.
        UpdateView();

        await AuthoriseDeviceAsync();
    }

    public void OnDisappearing()
    {
        CancelAuthorisation();
    }

    public void Destroy()
    {
        CancelAuthorisation();
    }
    
    /// <summary>
    /// A second call, such as Destroy after OnDisappearing, finds the field already null and only
    /// resets the flag.
    /// </summary>
    private void CancelAuthorisation()
    {
        _authorisationCancellationTokenSource?.Cancel();
        _authorisationCancellationTokenSource?.Dispose();
        _authorisationCancellationTokenSource = null;
        _isAuthorisationStarted = false;
    }

    private async Task AuthoriseDeviceAsync()
    {
        if (_isAuthorisationStarted)
        {
            return;
        }

        _isAuthorisationStarted = true;

        if (_device == null)
        {
            // No device could be loaded, so the error is reported and nothing is authorised.
            HandleError(errorCode: "E9000");
            return;
        }

        // When the setup screen is still visible, but the location is not accessible, it could be that the user has denied the deviceLocation.
        // This is a safety check to prevent navigating to the setup when the deviceLocation is not accessible.
        if (!await IsLocationAccessible(_deviceLocationManager))
        {
            await NavigationService.GoBackAsync();
            return;
        }

        // The token source is created only after the location check, so cancelling
        // before this point has nothing to cancel.
        _authorisationCancellationTokenSource = new CancellationTokenSource();
        var cancellationToken = _authorisationCancellationTokenSource.Token;

        var isPhoneConnectedToDevice = await WifiConnectionHelper.IsPhoneConnectedToDeviceAsync(_device!.Device!.WarrantyNumber);
        // The Wi-Fi check takes no token, so cancellation is checked once it returns.
        if (cancellationToken.IsCancellationRequested)
        {
            return;
        }

        var authorisationResult = await _device!.AuthorisationManager!.AuthorizeAsync(cancellationToken, isPhoneConnectedToDevice, _device.Device.IpAddress);
        // The field, not the token, is checked here, because CancelAuthorisation nulls it, so
        // leaving the page during AuthorizeAsync drops the result.
        if (_authorisationCancellationTokenSource == null)
        {
            return;
        }

        if (authorisationResult.IsSuccess)
        {
            NavigationParameters parameters = new NavigationParameters
            {
                { NavigationUrlParameters.IsDeviceAuthorised, true }
            };

            // The relative '../' path navigates to the authorisation page in place of this one,
            // passing IsDeviceAuthorised as true.
            await NavigationService.NavigateAsync($"../{NavigationUrls.SetupAuthorisation}", parameters);
        }
        else
        {
            // An authorisation-failed code is not shown as an error, but goes to the same page
            // with IsDeviceAuthorised false.
            if (authorisationResult.ErrorCode != null && authorisationResult.ErrorCode.Equals(AppErrorConstants.AuthorisationFailed))
            {
                NavigationParameters parameters = new NavigationParameters
                {
                    { NavigationUrlParameters.IsDeviceAuthorised, false }
                };

                await NavigationService.NavigateAsync($"../{NavigationUrls.SetupAuthorisation}", parameters);
                return;
            }

            // A cancelled task is expected when the page is left, so it is not reported.
            if (authorisationResult.ErrorCode != null && !authorisationResult.ErrorCode.Equals(AppErrorConstants.TaskCanceled))
            {
                HandleError(errorCode: authorisationResult.ErrorCode);
            }
        }
    }

    private Task OnCantActivateTheAuthorisationAsync()
    {
        // Navigates without '../', so this page stays on the stack, and its OnDisappearing cancels
        // any running authorisation.
        return NavigationService.NavigateAsync(NavigationUrls.SetupCantActivateAuthorisation);
    }

    /// <summary>
    /// TxtMessage and DeviceImageSource are computed from fields, so the view must be told
    /// explicitly after those fields change.
    /// </summary>
    private void UpdateView()
    {
        RaisePropertyChanged(nameof(TxtMessage));
        RaisePropertyChanged(nameof(DeviceImageSource));
    }

    #endregion
}
