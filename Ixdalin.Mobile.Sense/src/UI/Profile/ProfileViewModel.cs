/*
 * Builds the profile settings screen as grouped list cells and runs its four actions: opening
 * profile info, opening the password reset page in a browser, logging out, and drafting an account
 * deletion email. InitializeAsync loads the current user, then CreateItemsAsync checks
 * connectivity once and keeps the answer in _hasValidInternetConnection. That flag styles the
 * cells, and the profile info and password reset handlers read it again when tapped. The commands
 * are built once in the constructor and bound to the cells. A successful log out clears the device
 * cache and the user ids held by analytics and the logger, then resets navigation to onboarding.
 */
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Core.Ui.Utils;
using Ixdalin.Mobile.Core.Ui.Utils.Loggers;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Logic.Managers.Devices.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sense.UI.Settings;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Ixdalin.Mobile.Sense.UI.Profile;

internal class ProfileViewModel : SettingsBaseViewModel, IInitializeAsync
{
    private readonly IUserManager _userManager;
    private readonly IAuthenticationManager _authenticationManager;
    private readonly IDeviceManager _deviceManager;
    private readonly IConnectivityManager _connectivityManager;
    private readonly IAnalyticsLogger _analyticsLogger;
    /// <summary>
    /// Set only in CreateItemsAsync, so it reflects connectivity at the time the list was last
    /// built, not at the time of a tap.
    /// </summary>
    private bool _hasValidInternetConnection;
    /// <summary>
    /// Null when no user is signed in. CreateItemsAsync uses it to enable the deletion cell, and
    /// OnRequestAccountDeletionAsync checks it again before reading it.
    /// </summary>
    private ApplicationUser _currentUser;

    public ICommand CommandNavigateToProfileInfo { get; }
    public ICommand CommandResetPassword { get; }
    public ICommand CommandLogOut { get; }
    public ICommand CommandDeleteAccount { get; }

    public string TxtTitle => I18NManager.Translate("profile_title");
    public string TxtEmail => I18NManager.Translate("account_settings_email");
    public string TxtProfileInfo => I18NManager.Translate("account_settings_profile_info");
    public string TxtResetPassword => I18NManager.Translate("account_settings_reset_password");
    public string TxtLogOut => I18NManager.Translate("account_settings_log_out");
    public string TxtLogOutDisclaimer => I18NManager.Translate("account_settings_log_out_disclaimer");
    public string TxtGeneralCancel => I18NManager.Translate("general_cancel");
    public string TxtInternetUnavailable => I18NManager.Translate("settings_internet_unavailable_disclaimer");
    public string TxtRequestAccountDeletion => I18NManager.Translate("profile_request_account_deletion");
    public string TxtAccountDeletionError => I18NManager.Translate("profile_request_account_deletion_error");

    public ProfileViewModel(
        ISettingsBaseViewModelDependencyContainer dependencyContainer,
        IUserManager userManager,
        IAuthenticationManager authenticationManager,
        IDeviceManager deviceManager,
        IConnectivityManager connectivityManager,
        IAnalyticsLogger analyticsLogger) : base(dependencyContainer)
    {
        _userManager = userManager;
        _authenticationManager = authenticationManager;
        _deviceManager = deviceManager;
        _connectivityManager = connectivityManager;
        _analyticsLogger = analyticsLogger;
        CommandNavigateToProfileInfo = new LockedAsyncCommand(OnNavigateToProfileInfoAsync);
        CommandResetPassword = new LockedAsyncCommand(OnResetPasswordAsync);
        // The log out command takes a nullable bool that chooses whether a confirmation dialog is
        // shown first. The log out cell passes true.
        CommandLogOut = new LockedAsyncCommand<bool?>(OnLogOutAsync);
        CommandDeleteAccount = new LockedAsyncCommand(OnRequestAccountDeletionAsync);
    }

    public Task InitializeAsync(INavigationParameters parameters)
    {
        _currentUser = _userManager.GetCurrentUser();

        // With no current user, a null email is passed and the email cell shows an empty subtitle.
        return ExecuteSafelyAsync(() => CreateItemsAsync(_currentUser?.EmailAddress));
    }

    private async Task CreateItemsAsync(string emailAddress)
    {
        var items = new List<BaseCell>();
        // The connectivity check happens once per build. Going online or offline later does not
        // change the cells or the handler guards until the items are rebuilt.
        _hasValidInternetConnection = await _connectivityManager.HasValidInternetConnectionAsync();
        if (!_hasValidInternetConnection)
        {
            var descriptionCell = new GroupedListDescriptionCell
            {
                Description = TxtInternetUnavailable
            };
            // The offline disclaimer group is added only when there is no connection, so it
            // appears above the email group only in that case.
            items.AddRange(CreateCellsGroup(new List<BaseCell> { descriptionCell }, null, true, false, false, false, null, null));
        }
        var emailCell = new GroupedListButtonCell
        {
            Title = TxtEmail,
            Subtitle = emailAddress,
            ShowRightArrow = false,
            MaxLines = 2,
            LineBreakMode = LineBreakMode.CharacterWrap
        };
        var profileInfoCell = new GroupedListButtonCell
        {
            Title = TxtProfileInfo,
            TitleColor = _hasValidInternetConnection ? Colors.Black : SenseColors.LightGreyBackground,
            CommandOnClick = CommandNavigateToProfileInfo,
            ShowRightArrow = _hasValidInternetConnection
        };

        items.AddRange(CreateCellsGroup(new List<BaseCell> { emailCell, profileInfoCell }, null, _hasValidInternetConnection, true, false, true, null, null));

        var resetPasswordCell = new GroupedListButtonCell
        {
            Title = TxtResetPassword,
            TitleColor = _hasValidInternetConnection ? Colors.Black : SenseColors.LightGreyBackground,
            CommandOnClick = CommandResetPassword,
            ShowRightArrow = _hasValidInternetConnection
        };
        // Unlike the profile group, this group's third argument is always false, whatever the
        // connection state.
        items.AddRange(CreateCellsGroup(new List<BaseCell> { resetPasswordCell }, null, false, true, false, true, null, null));

        // CommandOnClickParameter is true, so a tap on this cell always reaches OnLogOutAsync with
        // askConfirmation set and shows the dialog first.
        var logOutCell = new GroupedListButtonCell
        {
            Title = TxtLogOut,
            TitleColor = SenseColors.ErrorTextRed,
            ShowRightArrow = false,
            CommandOnClick = CommandLogOut,
            CommandOnClickParameter = true,
        };
        items.AddRange(CreateCellsGroup(new List<BaseCell> { logOutCell }, null, false, true, false, true, null, null));

        // Enabled only when online and a user was loaded. OnRequestAccountDeletionAsync still
        // checks for a null user, because the command can run without the cell.
        var accountDeletionCell = new GroupedListButtonCell
        {
            Title = TxtRequestAccountDeletion,
            TitleColor = SenseColors.ErrorTextRed,
            CommandOnClick = CommandDeleteAccount,
            IsEnabled = _hasValidInternetConnection && _currentUser != null,
            ShowRightArrow = false,
            ShowSeparator = false
        };
        items.AddRange(CreateCellsGroup(new List<BaseCell> { accountDeletionCell }, null, false, true, false, true, null, null));

        // All cells are swapped in with one call after the full list is built, rather than added
        // to Items one by one.
        Items.ReplaceWith(items);
    }

    private Task OnNavigateToProfileInfoAsync()
    {
        // When offline the tap does nothing. Without this guard, a greyed-out cell would still
        // open the modal.
        if (_hasValidInternetConnection)
        {
            NavigationParameters navigationParameters = new NavigationParameters
            {
                { "useModalNavigation", true },
                { "animated", true }
            };
            return NavigationService.NavigateAsync(NavigationUrls.ProfileInfo, navigationParameters);
        }

        return Task.CompletedTask;
    }

    private async Task OnResetPasswordAsync()
    {
        // Same offline guard as for profile info: with no connection the reset URL is never
        // requested or opened.
        if (_hasValidInternetConnection)
        {
            var url = _authenticationManager.GetPasswordResetURL();
            await OpenURLAsync(url);
        }
    }

    private async Task OpenURLAsync(string url)
    {
        try
        {
            // new Uri throws on a null or malformed URL. That exception and any failure from the
            // browser are caught below, logged, and not shown to the user.
            await Browser.OpenAsync(new Uri(url), new BrowserLaunchOptions
            {
                LaunchMode = BrowserLaunchMode.SystemPreferred,
                TitleMode = BrowserTitleMode.Default,
                PreferredControlColor = SenseColors.IxdalinBlue,
                Flags = BrowserLaunchFlags.PresentAsFormSheet
            });
        }
        catch (Exception ex)
        {
            _logger.LogError(ex);
        }
    }

    private async Task OnLogOutAsync(bool? askConfirmation)
    {
        // Only an explicit true shows the dialog. Null or false goes straight to the logout call.
        if (askConfirmation == true)
        {
            var result = await PageDialogService.DisplayAlertAsync(TxtLogOutDisclaimer, null, TxtLogOut, TxtGeneralCancel);
            // The dialog returns false when the cancel button is chosen, so the user stays signed
            // in and on this page.
            if (result is false)
            {
                return;
            }
        }
        Response logoutResult = await _authenticationManager.LogoutAsync();
        // On failure the error is reported and nothing local is cleared, so cache, user ids and
        // navigation stay as they were.
        if (!logoutResult.IsSuccess)
        {
            HandleError(responses: logoutResult);
        }
        else
        {
            // Local cleanup runs only after the server logout succeeds, and it finishes before
            // navigating away so the next screens start without the old user's data.
            _deviceManager.ClearCache();
            _analyticsLogger.SetUserId(string.Empty);
            // The user id can only be cleared when the logger is the concrete AppLogger. Other
            // logger implementations are left untouched.
            if (_logger is AppLogger logger)
            {
                logger.ClearUserId();
            }
            await NavigationService.NavigateAsync(NavigationUrls.OnboardingResetStack);
        }
    }

    private async Task OnRequestAccountDeletionAsync()
    {
        // Without a loaded user there is no name or address to put in the email, so an error is
        // shown instead.
        if (_currentUser == null)
        {
            HandleError(TxtAccountDeletionError);
            return;
        }
        try
        {
            // This opens a prefilled draft with the user's full name and email address in the
            // body. Sending is left to the user in their mail app.
            await Email.ComposeAsync(new EmailMessage
            {
                To = new List<string> { "deleteaccount@vendor.example" },
                Subject = "Delete my-lio account",
                Body = $"Dear Ixdalin,\n\nI have an account in your database with the name {_currentUser.FullName} and the email address {_currentUser.EmailAddress}.\nPlease delete my account."
            });
        }
        catch (Exception e)
        {
            _logger.LogError(e);
            // Any failure to compose, such as no mail support on the device, is logged and then
            // reported with the same deletion error text.
            HandleError(TxtAccountDeletionError);
        }
    }
}
