/*
 * Receives the browser redirect that ends an MSAL interactive sign-in: view intents for the
 * msal-scheme URI with host auth go to MSAL's BrowserTabActivity, which this class inherits
 * unchanged.
 */
using Android.App;
using Android.Content.PM;
using Microsoft.Identity.Client;

#pragma warning disable CA1416 // This call site is reachable on all platforms. 'Activity' is unsupported on: 'ios'
[assembly: Android.App.UsesPermissionAttribute(Android.Manifest.Permission.ReceiveBootCompleted)]
[assembly: Android.App.UsesPermissionAttribute(Android.Manifest.Permission.Bluetooth)]
[assembly: Android.App.UsesPermissionAttribute(Android.Manifest.Permission.BluetoothAdmin)]
#pragma warning restore CA1416 // This call site is reachable on all platforms. 'Activity' is unsupported on: 'ios'

namespace Ixdalin.Mobile.Sense
{
    /// <summary>
    /// Exported so the external browser, another app, can launch it with the redirect URI.
    /// </summary>
    [Activity(Exported = true)]
    [IntentFilter(new[] { Android.Content.Intent.ActionView },
        DataHost = "auth",
        DataScheme = "msal00000000-0000-0000-0000-000000000000",
        Categories = new[] { Android.Content.Intent.CategoryBrowsable, Android.Content.Intent.CategoryDefault })]
    public class MsalActivity : BrowserTabActivity
    {
    }
}
