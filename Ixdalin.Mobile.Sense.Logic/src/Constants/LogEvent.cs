/*
 * Fixed event names logged for login refresh, automatic logout, startup steps and
 * ManualDecisionSettings problems. The nested Properties class holds the key names attached to
 * those events as structured values, such as success, caller, error code and versions.
 */
namespace Ixdalin.Mobile.Sense.Logic.Constants;

public static class LogEvent
{
    // Users
    public const string LoginRefresh = "Login refresh";
    public const string LoggedOutAutomatically = "Automatically logged out";

    // Startup
    public const string StartupRefreshUserNotCompleted = "[STARTUP] Refresh of use not completed in time";
    /// <summary>
    /// The startup events share the "[STARTUP]" prefix, which groups them together in the log text.
    /// </summary>
    public const string StartupNotLoggedIn = "[STARTUP] Not logged in";
    public const string StartupNoDevicesNavigation = "[STARTUP] No Devices navigation";
    public const string StartupRetrieveDevices = "[STARTUP] Retrieve devices";

    // ManualDecisionSettings
    public const string EmptyManualDecisionSettingsResponse = "Empty ManualDecisionSettingsResponse on Sense";
    public const string EmptyManualDecisionSettingsRequest = "Empty ManualDecisionSettingsRequest on Sense";
    public const string EqualLimitsManualDecisionSettingsRequest = "Equal Limits for ManualDecisionSettingsRequest on Sense";

    /// <summary>
    /// Every key is camelCase except Limits, so anything matching on that key must use the capital
    /// L.
    /// </summary>
    public static class Properties
    {
        //Generic
        public const string IsSuccess = "isSuccess";
        public const string Caller = "caller";
        public const string ErrorCode = "errorCode";
        public const string Message = "message";

        public const string Completed = "completed";
        public const string IsInstaller = "isInstaller";

        public const string HasValues = "hasValues";
        public const string DeviceVersion = "deviceVersion";
        public const string AppVersion = "appVersion";
        public const string Limits = "Limits";
    }
}
