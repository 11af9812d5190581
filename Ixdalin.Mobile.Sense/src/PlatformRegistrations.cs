using Ixdalin.Mobile.Core.Logic.IdentityProvider;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Sense.Managers;
#if ANDROID
using Ixdalin.Mobile.Sense.Platforms.Android.Managers;
#endif

using Prism.Ioc;

namespace Ixdalin.Mobile.Sense;

public static class PlatformRegistrations
{
    public static void RegisterTypes(IContainerRegistry containerRegistry)
    {
        // The managers exist for Android only; a host of another platform registers its own.
#if ANDROID
        // -----------------------
        //          APP
        // -----------------------
        containerRegistry.RegisterSingleton<IPopupPageManager, PopupPageManagerAndroid>();
        // Singletons: one instance is shared for the whole app lifetime.
        containerRegistry.RegisterSingleton<IDeviceWifiSettingsManager, DeviceWifiSettingsManagerAndroid>();
        containerRegistry.RegisterSingleton<IStatusBarManager, StatusBarManagerAndroid>();
        containerRegistry.RegisterSingleton<IDeviceLocationManager, DeviceLocationManagerAndroid>();
        containerRegistry.RegisterSingleton<IPdfManager, PdfManagerAndroid>();
        containerRegistry.RegisterSingleton<IAssetsManager, AssetManagerAndroid>();
        containerRegistry.RegisterSingleton<IKeyboardManager, KeyboardManagerAndroid>();
        containerRegistry.RegisterSingleton<IDialogManager, DialogManagerAndroid>();

        // Identity
        containerRegistry.Register<IParentWindowLocatorService, ParentWindowLocatorServiceAndroid>();
#endif
    }
}
