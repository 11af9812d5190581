// Stand-in for the Android managers that PlatformRegistrations registers (Wi-Fi settings, status bar, location, PDF, assets, keyboard, dialogs, parent window), for a phone that is this console.
using CommunityToolkit.Maui.Views;
using Ixdalin.Mobile.Core.Logic.IdentityProvider;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Sense.Managers;
using Ixdalin.Mobile.Sense.Platforms.Android.Managers;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Graphics;
using Prism.Ioc;
using SkiaSharp;
using IPopupPageManager = Ixdalin.Mobile.Sense.Managers.IPopupPageManager;

namespace SenseHost;

public static class PlatformManagers
{
    /// <summary>Registers the host's managers as PlatformRegistrations registers Android's, and Android's own popup manager (it serves both interfaces).</summary>
    public static void Register(IContainerRegistry containerRegistry, HostPlatform platform)
    {
        var popupPageManager = new PopupPageManagerAndroid();
        Popup.Shown += HostPopups.Opened;
        containerRegistry.RegisterInstance(typeof(IPopupPageManager), popupPageManager);
        containerRegistry.RegisterInstance(typeof(Ixdalin.Mobile.Core.Ui.Managers.IPopupPageManager), popupPageManager);
        containerRegistry.RegisterInstance(typeof(IDeviceWifiSettingsManager), new DeviceWifiSettingsManagerHost(platform.Wifi, platform.Output));
        containerRegistry.RegisterInstance(typeof(IStatusBarManager), new StatusBarManagerHost());
        containerRegistry.RegisterInstance(typeof(IDeviceLocationManager), new DeviceLocationManagerHost(platform.Output));
        containerRegistry.RegisterInstance(typeof(IPdfManager), new PdfManagerHost());
        containerRegistry.RegisterInstance(typeof(IAssetsManager), new AssetsManagerHost());
        containerRegistry.RegisterInstance(typeof(IKeyboardManager), new KeyboardManagerHost());
        containerRegistry.RegisterInstance(typeof(IDialogManager), new DialogManagerHost());
        containerRegistry.RegisterInstance(typeof(IParentWindowLocatorService), new ParentWindowLocatorServiceHost());
    }

    /// <summary>The phone's Wi-Fi settings: opening them tells the user to join a network with the host's "wifi" command.</summary>
    private sealed class DeviceWifiSettingsManagerHost(HostWifi wifi, TextWriter output) : IDeviceWifiSettingsManager
    {
        public void JumpToWifiSettings()
        {
            lock (output)
            {
                output.WriteLine($"[wifi settings] joined: \"{wifi.CurrentSsid}\"; join another network with: wifi NAME");
            }
        }

        public Task<string> GetCurrentWifiSSID() => Task.FromResult(wifi.CurrentSsid);
    }

    /// <summary>The status bar's theme; a console has no status bar to paint.</summary>
    private sealed class StatusBarManagerHost : IStatusBarManager
    {
        public object? Toolbar { get; set; }

        public bool IsDark { get; private set; }

        public Color? BackgroundColor { get; private set; }

        public void SetLightTheme()
        {
            IsDark = false;
            BackgroundColor = null;
        }

        public void SetDarkTheme(Color? backgroundColor = null)
        {
            IsDark = true;
            BackgroundColor = backgroundColor;
        }
    }

    /// <summary>Location permission as the phone asks for it (an alert; the answer is kept in the preferences); location services are on.</summary>
    private sealed class DeviceLocationManagerHost(TextWriter output) : IDeviceLocationManager
    {
        private const string PermissionKey = "host.location_permission";

        public Task<bool> IsLocationPermissionGrantedAsync() =>
            Task.FromResult(Microsoft.Maui.Storage.Preferences.Default.Get(PermissionKey, false));

        public async Task<bool> CheckForLocationPermissionAndRequestItIfNeededAsync()
        {
            if (await IsLocationPermissionGrantedAsync())
            {
                return true;
            }

            var granted = await HostAlerts.Show("Allow the app to access this device's location?", null, "While using the app", "Don't allow");
            Microsoft.Maui.Storage.Preferences.Default.Set(PermissionKey, granted);
            return granted;
        }

        public void OpenLocationSettings()
        {
            lock (output)
            {
                output.WriteLine("[location settings] location services are on");
            }
        }

        public bool IsLocationServicesTurnedOn() => true;
    }

    /// <summary>A PDF is opened by the launcher (which prints its address).</summary>
    private sealed class PdfManagerHost : IPdfManager
    {
        public void OpenPdf(string url, II18nManager iI18NManager, Action<string, string, Func<Task>, Func<Task>> handleErrorAction)
        {
            Launcher.Default.OpenAsync(new Uri(url));
        }
    }

    /// <summary>The app's bundled files are its build output; the fonts come from there, else from the system's fonts of that family.</summary>
    private sealed class AssetsManagerHost : IAssetsManager
    {
        public string GetBaseUrl() => new Uri(AppContext.BaseDirectory).AbsoluteUri;

        public SKTypeface GetSansProBoldSkTypeface() => GetSkTypeface("SourceSansPro-Bold.ttf", SKFontStyle.Bold);

        public SKTypeface GetSansProRegularSkTypeface() => GetSkTypeface("SourceSansPro-Regular.ttf", SKFontStyle.Normal);

        public SKTypeface GetSansProSemiBoldSkTypeface() =>
            GetSkTypeface("SourceSansPro-SemiBold.ttf", new SKFontStyle(SKFontStyleWeight.SemiBold, SKFontStyleWidth.Normal, SKFontStyleSlant.Upright));

        private static SKTypeface GetSkTypeface(string fontFile, SKFontStyle style)
        {
            var path = Path.Combine(AppContext.BaseDirectory, fontFile);
            return File.Exists(path) ? SKTypeface.FromFile(path) : SKTypeface.FromFamilyName("Source Sans Pro", style);
        }
    }

    /// <summary>A console has no on-screen keyboard, so its height never changes.</summary>
    private sealed class KeyboardManagerHost : IKeyboardManager
    {
        public Action<float>? KeyboardHeightChanged { get; set; }
    }

    /// <summary>A confirmation dialog is an alert of the host's screen.</summary>
    private sealed class DialogManagerHost : IDialogManager
    {
        public Task<bool> ShowConfirmationDialog(string title, string message, string acceptButton, string cancelButton) =>
            HostAlerts.Show(title, message, acceptButton, cancelButton);
    }

    /// <summary>The window the interactive sign-in opens in: the host's sign-in page, which MSAL drives as a custom web UI.</summary>
    private sealed class ParentWindowLocatorServiceHost : IParentWindowLocatorService
    {
        public object? GetCurrentParentWindow() => new SignIn.SignInBrowser(SignInWindow.AskAsync);
    }
}
