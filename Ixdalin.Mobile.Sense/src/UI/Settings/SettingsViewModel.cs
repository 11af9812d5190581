/*
 * Builds the settings screen as a flat list of grouped cells and keeps it in step with the user's
 * devices, network state and language. CreateItemsAsync runs from InitializeAsync and again on
 * each LanguageChangedEvent. It reads connectivity and the device repository into two flags, and
 * those flags decide cell colours, arrows and whether navigation to the device list goes ahead.
 * The device cell is kept in a field so OnNavigatedTo can patch it on back navigation, which
 * relies on CreateItemsAsync having run first. Documents open through the PDF manager on Android
 * and through an in-app web browser page elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Prism.Common;
using Prism.Events;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Constants;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Helpers;
using Ixdalin.Mobile.Sense.Logic.Enums;
using Ixdalin.Mobile.Sense.Logic.Events;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using Ixdalin.Mobile.Sense.Logic.Repositories.Interfaces;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sense.Models.Enums;
using Ixdalin.Mobile.Core.Ui.Models.Enums;

namespace Ixdalin.Mobile.Sense.UI.Settings;

/// <summary>
/// Prism calls InitializeAsync once when the page is created and OnNavigatedTo on each arrival, so
/// the list is built in the first and only patched in the second.
/// </summary>
internal class SettingsViewModel : SettingsBaseViewModel, INavigationAware, IInitializeAsync
{
    private readonly IUrlManager _urlManager;
    private readonly IDeviceRepository _deviceRepository;
    private readonly IConnectionListener _connectionListener;
    private readonly IPdfManager _pdfManager;
    private readonly IConnectivityManager _connectivityManager;

    /// <summary>
    /// Set by CheckDevicesAvailable and read by both cell building and the navigation command, so
    /// it holds the answer from the most recent check.
    /// </summary>
    private bool _userHasLinkedDevices;
    /// <summary>
    /// Refreshed only in CreateItemsAsync, so it can go stale until the list is rebuilt.
    /// </summary>
    private bool _hasValidInternetConnection;
    /// <summary>
    /// Kept so OnNavigatedTo can update the same cell instance that is already in Items without
    /// rebuilding the whole list.
    /// </summary>
    private GroupedListButtonCell? _myDevicesButtonCell;

    public SettingsViewModel(ISettingsBaseViewModelDependencyContainer dependencyContainer, IEventAggregator eventAggregator, IUrlManager urlManager, IDeviceRepository deviceRepository, IConnectionListener connectionListener, IPdfManager pdfManager, IConnectivityManager connectivityManager) : base(dependencyContainer)
    {
        _urlManager = urlManager;
        _deviceRepository = deviceRepository;
        _connectionListener = connectionListener;
        _pdfManager = pdfManager;
        _connectivityManager = connectivityManager;

        // The handler rebuilds every cell, so translated titles and the language subtitle follow a
        // language switch.
        eventAggregator.GetEvent<LanguageChangedEvent>().Subscribe(OnLanguageChanged);
        CommandNavigateToMyDevices = new LockedAsyncCommand(OnNavigateToMyDevicesAsync);
        CommandChangeAppLanguage = new LockedAsyncCommand(OnChangeAppLanguageAsync);
        CommandChangeAppUnits = new LockedAsyncCommand(OnChangeAppUnitsAsync);
        CommandOpenDocument = new LockedAsyncCommand<DocumentEnum?>(OnOpenDocumentAsync);
    }

    #region [ Commands '&' Command Methods ]

    /// <summary>
    ///     Command to navigate to my devices.
    ///     Return <see cref="Task.CompletedTask" /> when the user is offline or he has no devices
    /// </summary>
    public ICommand CommandNavigateToMyDevices { get; }

    /// <summary>
    ///     Command to change the app language.
    /// </summary>
    public ICommand CommandChangeAppLanguage { get; }

    /// <summary>
    ///     Command to change the app units.
    /// </summary>
    public ICommand CommandChangeAppUnits { get; }

    /// <summary>
    ///     Command to open documents.
    /// </summary>
    public ICommand CommandOpenDocument { get; }

    #endregion

    #region [ Maui Bindings ]

    public string TxtTitle => I18NManager.Translate("menu_settings");

    public string TxtInternetUnavailable => I18NManager.Translate("settings_internet_unavailable_disclaimer");

    public string TxtMyDevices => I18NManager.Translate("settings_my_devices");

    public string TxtNoDevices => I18NManager.Translate("settings_no_devices");

    public string TxtAppSettings => I18NManager.Translate("settings_app_title").ToUpper();

    public string TxtLanguage => I18NManager.Translate("settings_app_language_title");

    public string TxtUnits => I18NManager.Translate("settings_app_units_title");

    public string TxtAbout => I18NManager.Translate("settings_about_title").ToUpper();

    public string TxtAppVersion => I18NManager.Translate("settings_about_app_version");

    public string TxtTermsAndConditions => I18NManager.Translate("settings_about_terms_and_conditions");

    public string TxtPrivacyPolicy => I18NManager.Translate("settings_about_privacy_policy");

    public string TxtLegalDisclaimer => I18NManager.Translate("settings_about_legal_disclaimer");

    #endregion

    #region [ Base Implementations ]

    public void OnNavigatedFrom(INavigationParameters parameters)
    {
    }

    public void OnNavigatedTo(INavigationParameters parameters)
    {
        // First arrival is covered by InitializeAsync, so only a return from a child page such as
        // the device list triggers a recheck here.
        if (parameters.GetNavigationMode() != NavigationMode.Back)
            return;

        // Every time we navigate back to settings we check if there are still available devices
        CheckDevicesAvailable();
        // Only the subtitle and arrow are refreshed; an empty subtitle hides the no-devices hint
        // once devices exist again.
        _myDevicesButtonCell!.Subtitle = _userHasLinkedDevices ? string.Empty : TxtNoDevices;
        _myDevicesButtonCell.ShowRightArrow = _userHasLinkedDevices;
    }

    public Task InitializeAsync(INavigationParameters? parameters)
    {
        // The SSID getter is passed as a delegate so the listener can query it on each change,
        // tagged with the settings location.
        _connectionListener.StartListeningToChanges(WifiConnectionHelper.GetPhoneWifiSsidAsync, AppLocationEnum.Settings);
        return ExecuteSafelyAsync(CreateItemsAsync);
    }

    #endregion

    private async Task CreateItemsAsync()
    {
        // Do not depend on the existing value (which could be out of date):
        _hasValidInternetConnection = await _connectivityManager.HasValidInternetConnectionAsync();

        var items = new List<BaseCell>();

        // Runs before any cell is built because the device cell's shape depends on the flag.
        CheckDevicesAvailable();

        // When offline, a header-less group with the disclaimer text is placed first so it appears
        // above the device entry.
        if (!_hasValidInternetConnection)
        {
            var descriptionCell = new GroupedListDescriptionCell { Description = TxtInternetUnavailable };
            items.AddRange(CreateCellsGroup(new List<BaseCell> { descriptionCell }, null, false, false, false, false, null, null));
        }

        // Without devices the cell gets no click command and no arrow, only the no-devices
        // subtitle.
        if (!_userHasLinkedDevices)
        {
            _myDevicesButtonCell = new GroupedListButtonCell
            {
                Title = TxtMyDevices,
                Subtitle = TxtNoDevices,
                ShowRightArrow = false,
                ShowSeparator = false
            };
        }
        else
        {
            // With devices the command is always attached but the title turns grey and the arrow
            // disappears when offline; the command itself checks the same flags before navigating.
            _myDevicesButtonCell = new GroupedListButtonCell
            {
                Title = TxtMyDevices,
                TitleColor = _hasValidInternetConnection ? Colors.Black : SenseColors.LightGreyBackground,
                CommandOnClick = CommandNavigateToMyDevices,
                ShowRightArrow = _hasValidInternetConnection,
                ShowSeparator = false
            };
        }

        // Unlike the other groups, this one receives the connection flag as its third argument, so
        // its group styling can change with connectivity.
        items.AddRange(CreateCellsGroup(new List<BaseCell> { _myDevicesButtonCell }, null, _hasValidInternetConnection, true, false, true, null, null));

        var languageCell = new GroupedListButtonCell
        {
            Title = TxtLanguage,
            Subtitle = GetCurrentLanguageString(),
            CommandOnClick = CommandChangeAppLanguage,
            ShowSeparator = true
        };
        var unitsCell = new GroupedListButtonCell { Title = TxtUnits, CommandOnClick = CommandChangeAppUnits, ShowSeparator = false };
        var appSettingsItems = new List<BaseCell> { languageCell, unitsCell };
        // Language and units share one group under the upper-cased app settings header; only the
        // language cell shows a separator.
        items.AddRange(CreateCellsGroup(appSettingsItems, TxtAppSettings, false, true, false, true, null, null));

        items.AddRange(CreateCellsGroup(CreateAboutItems(), TxtAbout, false, true, false, true, null, null));

        // Replacing the whole collection means a rebuild after a language change does not append
        // duplicate cells.
        Items.ReplaceWith(items);
    }

    private void CheckDevicesAvailable()
    {
        // A null result and an empty list both count as no linked devices.
        _userHasLinkedDevices = !_deviceRepository.GetAllDevices().IsNullOrEmpty();
    }

    /// <summary>
    ///     Navigates to my devices.
    ///     Returns a completed task if the user is offline or if the user has no linked devices.
    /// </summary>
    private Task OnNavigateToMyDevicesAsync()
    {
        // Both flags come from the last check rather than a fresh query, so a tap while offline,
        // or with no devices, does nothing.
        if (_userHasLinkedDevices && _hasValidInternetConnection)
            return NavigationService.NavigateAsync(NavigationUrls.SettingsMyDevices);
        else
            return Task.CompletedTask;
    }

    private Task OnChangeAppLanguageAsync()
    {
        return NavigationService.NavigateAsync(NavigationUrls.SettingsChangeLanguage);
    }

    private Task OnChangeAppUnitsAsync()
    {
        return NavigationService.NavigateAsync(NavigationUrls.SettingsChangeUnits);
    }

    private string GetCurrentLanguageString()
    {
        // The current language is compared with each enum's description; any value that matches
        // none, including null, falls through to the English label. For example, if
        // CurrentLanguage equals LanguageEnum.German.GetDescription(), the German label is
        // returned.
        string? currentLanguage = I18NManager.CurrentLanguage;

        if (currentLanguage == LanguageEnum.Dutch.GetDescription())
            return I18NManager.Translate("settings_app_language_dutch");

        if (currentLanguage == LanguageEnum.French.GetDescription())
            return I18NManager.Translate("settings_app_language_french");

        if (currentLanguage == LanguageEnum.German.GetDescription())
            return I18NManager.Translate("settings_app_language_german");

        if (currentLanguage == LanguageEnum.Russian.GetDescription())
            return I18NManager.Translate("settings_app_language_russian");

        return I18NManager.Translate("settings_app_language_english");
    }

    /// <summary>
    /// The method is async void because it is an event callback; ExecuteSafelyAsync wraps the
    /// rebuild so its failures go through the base class handling.
    /// </summary>
    private async void OnLanguageChanged()
    {
        // Update the title by hand when the language changes
        RaisePropertyChanged(nameof(TxtTitle));

        // Update other items translations:
        await ExecuteSafelyAsync(CreateItemsAsync);
    }

    private List<BaseCell> CreateAboutItems()
    {
        // The version row shows AppInfo.VersionString as subtitle and has no command, so it is
        // display only.
        var versionCell = new GroupedListButtonCell
        {
            Title = TxtAppVersion,
            Subtitle = AppInfo.VersionString,
            ShowSeparator = true,
            ShowRightArrow = false
        };

        // Offline, the title is greyed and the arrow hidden, but the command stays attached and
        // OnOpenDocumentAsync does not check connectivity itself.
        var termsAndConditionsCell = new GroupedListButtonCell
        {
            Title = TxtTermsAndConditions,
            TitleColor = _hasValidInternetConnection ? Colors.Black : SenseColors.LightGreyBackground,
            CommandOnClick = CommandOpenDocument,
            CommandOnClickParameter = DocumentEnum.TermsAndConditions,
            ShowSeparator = true,
            ShowRightArrow = _hasValidInternetConnection
        };

        var privacyPolicyCell = new GroupedListButtonCell
        {
            Title = TxtPrivacyPolicy,
            TitleColor = _hasValidInternetConnection ? Colors.Black : SenseColors.LightGreyBackground,
            CommandOnClick = CommandOpenDocument,
            CommandOnClickParameter = DocumentEnum.PrivacyPolicy,
            ShowSeparator = true,
            ShowRightArrow = _hasValidInternetConnection
        };

        // No command is attached, so tapping this row does nothing.
        var legalDisclaimerCell = new GroupedListButtonCell
        {
            Title = TxtLegalDisclaimer,
            ShowSeparator = true,
            ShowRightArrow = false,
        };

        return new List<BaseCell> { versionCell, termsAndConditionsCell, privacyPolicyCell, legalDisclaimerCell };
    }

    private Task OnOpenDocumentAsync(DocumentEnum? document)
    {
        string title;
        string url;

        // A null parameter or any value other than the two handled documents ends here with a
        // completed task.
        switch (document)
        {
            case DocumentEnum.PrivacyPolicy:
                title = TxtPrivacyPolicy;
                url = _urlManager.GetPrivacyPolicyUrl();
                break;
            case DocumentEnum.TermsAndConditions:
                title = TxtTermsAndConditions;
                url = _urlManager.GetTermsAndConditionsUrl();
                break;
            default:
                return Task.CompletedTask;
        }

        // On Android the PDF manager opens the URL with HandleError as its failure callback, and
        // the returned task is already complete, so the command is not held while the document
        // loads.
        if (DeviceInfo.Platform == DevicePlatform.Android)
        {
            _pdfManager.OpenPdf(url, I18NManager, HandleError);
            return Task.CompletedTask;
        }

        // Other platforms hand the URL and the translated title to the web browser page as
        // navigation parameters.
        var navigationParameters = new NavigationParameters();
        navigationParameters.Add(NavigationUrlParameters.DocumentUrl, url);
        navigationParameters.Add(NavigationUrlParameters.DocumentTitle, title);
        return NavigationService.NavigateAsync(NavigationUrls.WebBrowser, navigationParameters);
    }
}
