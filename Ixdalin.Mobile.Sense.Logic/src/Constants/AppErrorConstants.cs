/*
 * String codes the app logic returns or reports when an operation fails, such as an empty field, a
 * lost connection or a missing device.
 */
namespace Ixdalin.Mobile.Sense.Logic.Constants;

public static class AppErrorConstants
{
    public static string StringEmpty = "error_empty_field";
    public static string NoConnection = "connection_lost";

    public static string NoResidenceFound = "no_residence_found";

    public static string TaskCanceled = "task_canceled";
    public static string RequestOutOfDate = "request_out_of_date";
    public static string DeviceNotFound = "device_not_found";

    public static string AuthorisationFailed = "authorisation_failed";
    /// <summary>
    /// The text differs from the name. HealthboxGoVentilationSetupManager returns it when no local
    /// connection info is stored for the device.
    /// </summary>
    public static string NoConnectionInfo = "service_not_found";
    public static string NoCountriesFound = "no_countries_found";
    public static string DeviceLinkingFailed = "device_linking_failed";
    public static string ConnectionRefusedErrorCode = "503";
}
