/*
 * Contract for checking and requesting location permission, opening the location settings and
 * testing whether location services are on.
 */
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Core.Ui.Managers
{
    public interface IDeviceLocationManager
    {
        Task<bool> IsLocationPermissionGrantedAsync();

        Task<bool> CheckForLocationPermissionAndRequestItIfNeededAsync();

        void OpenLocationSettings();

        bool IsLocationServicesTurnedOn();
    }
}
