/*
 * A read and an update of a Sense device's ESPDarkModeSettings, each returning a Response.
 */
using System.Threading.Tasks;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Logic.Models.Sense;

namespace Ixdalin.Mobile.Sense.Logic.Devices.Sense.Interfaces;

public interface ISenseDarkModeManager
{
    Task<Response<ESPDarkModeSettings>> GetDarkModeSettingsAsync();
    Task<Response> UpdateDarkModeSettingsAsync(ESPDarkModeSettings darkModeSettings);
}
