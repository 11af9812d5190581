using Ixdalin.Mobile.Core.Ui.Models.Enums;
using Ixdalin.Mobile.Sdk.Core.Models;
using Microsoft.Maui.ApplicationModel;

namespace Ixdalin.Mobile.Core.Ui.Utils;

/// <summary>
/// Class to retrieve the current version of the application.
/// </summary>
public static class BuildVersion
{
    /// <summary>
    /// Get the version label of the app for non-production configurations.
    /// </summary>
    /// <returns>Configuration and version number, or an empty string in production.</returns>
    public static string Version
    {
        get
        {
            // The version is read on every access; production returns an empty string so that no
            // label is shown.
            var version = VersionTracking.CurrentVersion; 

            if (IxdalinEnvironment.Configuration != ConfigurationEnum.Production)
            {
                // The configuration description and the version are joined with a dash, for
                // example a description "Test" and version "1.2" give "Test-1.2".
                return $"{IxdalinEnvironment.Configuration.GetDescription()}-{version}";
            }

            return string.Empty;
        }
    }
}
