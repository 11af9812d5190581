/*
 * Shows the registration choice screen, where the user picks the end-user or the professional
 * path. The page turns on iOS safe-area use and sets an empty back-button title. Its view model
 * supplies the translated texts and two locked async commands. The professional command navigates
 * in-app to the registration route. The end-user command gets a registration URL from the
 * authentication manager and opens it in the system browser, and any failure there is logged and
 * passed to the base error handling.
 */
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.UI.Base;
using Ixdalin.Mobile.Sense.Utils;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;
using Prism.Navigation;
using System;
using System.Threading.Tasks;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Sdk.Core.Logging;

namespace Ixdalin.Mobile.Sense.UI.Onboarding;

public partial class RegistrationSelectionPage : WhiteNavigationContentPage
{
    public RegistrationSelectionPage()
    {
        InitializeComponent();

        On<iOS>().SetUseSafeArea(true);
        // Pages pushed on top of this one show a back button with no text, because the title set
        // here is empty.
        Microsoft.Maui.Controls.NavigationPage.SetBackButtonTitle(this, string.Empty);
    }
}

public class RegistrationSelectionViewModel : BaseViewModel
{
    #region Fields

    private readonly IStatusBarManager _statusBarManager;

    private readonly IAuthenticationManager _authenticationManager;
    private readonly ILogger _logger;

    #endregion

    #region Init

    public RegistrationSelectionViewModel(IBaseViewModelDependencyContainer dependencyContainer, IStatusBarManager statusBarManager,
        IAuthenticationManager authenticationManager, ILogger logger) : base(dependencyContainer)
    {
        _authenticationManager = authenticationManager;
        _logger = logger;


        _statusBarManager = statusBarManager;
        // This runs once, at construction, so the light status bar is applied when the view model
        // is created, not each time the page appears.
        _statusBarManager.SetLightTheme();

        CommandRegisterEndUser = new LockedAsyncCommand(OnRegisterEndUser);
        CommandRegisterProfessional = new LockedAsyncCommand(OnRegisterProfessional);
    }

    #endregion

    #region Properties

    public string TxtDescription => I18NManager.Translate("register_selection_description");
    public string TxtRegisterEndUser => I18NManager.Translate("register_end");
    public string TxtRegisterProfessional => I18NManager.Translate("register_professional");

    #endregion

    #region Commands

    public LockedAsyncCommand CommandRegisterEndUser { get; }
    public LockedAsyncCommand CommandRegisterProfessional { get; }

    #endregion

    #region Tasks

    private async Task OnRegisterProfessional()
    {
        // Professional sign-up stays inside the app through Prism navigation instead of opening
        // the browser.
        await NavigationService.NavigateAsync(NavigationUrls.Register);
    }

    private Task OnRegisterEndUser()
    {
        var url = _authenticationManager.GetRegistrationURL();
        return OpenURLAsync(url);
    }

    private async Task OpenURLAsync(string url)
    {
        try
        {
            // new Uri throws on a null or malformed registration URL, and that exception is caught
            // below like any browser failure.
            await Browser.OpenAsync(new Uri(url), new BrowserLaunchOptions()
            {
                LaunchMode = BrowserLaunchMode.SystemPreferred,
                TitleMode = BrowserTitleMode.Default,
                PreferredControlColor = SenseColors.IxdalinBlue,
                Flags = BrowserLaunchFlags.PresentAsFormSheet
            });
        }
        catch (Exception e)
        {
            _logger.LogError(e);
            HandleError();
        }
    }

    #endregion
}
