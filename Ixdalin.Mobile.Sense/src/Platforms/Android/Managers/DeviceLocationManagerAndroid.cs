/*
 * Answers location questions for shared UI code on Android: whether the while-in-use location
 * permission is held, requesting it when it is not, opening the system location settings, and
 * whether location services are switched on. Permission checks go through MAUI's Permissions API.
 * The settings and service checks use an activity context that is resolved on first use and then
 * cached.
 */
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Provider;
using Microsoft.Maui.ApplicationModel;
using Ixdalin.Mobile.Core.Ui.Managers;
using static Microsoft.Maui.ApplicationModel.Permissions;

namespace Ixdalin.Mobile.Sense.Platforms.Android.Managers
{
    public class DeviceLocationManagerAndroid : IDeviceLocationManager
    {
        private Context _context;
        private Context Context => _context ?? (_context = Platform.CurrentActivity);

        public async Task<bool> IsLocationPermissionGrantedAsync()
        {
            var status = await Permissions.CheckStatusAsync<LocationWhenInUse>();
            return status == PermissionStatus.Granted;
        }

        public async Task<bool> CheckForLocationPermissionAndRequestItIfNeededAsync()
        {
            // The user is prompted only when the check says the permission is not granted; an
            // already granted permission returns true with no prompt.
            var isPermissionGranted = await IsLocationPermissionGrantedAsync();
            if (!isPermissionGranted)
            {
                var result = await Permissions.RequestAsync<LocationWhenInUse>();
                return result == PermissionStatus.Granted;
            }

            return true;
        }

        public void OpenLocationSettings()
        {
            Context.StartActivity(new Intent(Settings.ActionLocationSourceSettings));
        }

        public bool IsLocationServicesTurnedOn()
        {
            var manager = (LocationManager)Context.GetSystemService(Context.LocationService);
            // Before Android 9 (API 28) there is no single location switch, so services count as
            // on when either the GPS or the network provider is enabled; from API 28 on,
            // IsLocationEnabled answers directly.
            if (Build.VERSION.SdkInt < BuildVersionCodes.P)
            {
                var gpsEnabled = manager.IsProviderEnabled(LocationManager.GpsProvider);
                var networkEnabled = manager.IsProviderEnabled(LocationManager.NetworkProvider);
                return gpsEnabled || networkEnabled;
            }
            else
            {
                return manager.IsLocationEnabled;
            }
        }
    }
}
