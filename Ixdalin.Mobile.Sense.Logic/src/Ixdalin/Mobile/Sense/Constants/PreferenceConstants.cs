/*
 * Holds the string keys under which the app stores preferences, grouped by units, user, devices,
 * flows, and dialogs and prompts. Each key is a separate string, so every entry stores its own
 * value.
 */
namespace Ixdalin.Mobile.Sense.Constants;

/// <summary>
/// Preference keys of the Sense app; they persist across launches, so renaming one drops the stored
/// user value.
/// </summary>
public static class PreferenceConstants
{
    // Units
    public const string UnitSettingsFlowrate = "KEY_UNIT_FLOWRATE";
    /// <summary>
    /// Each unit setting has its own key, so units for flow rate, pressure, temperature, clock and
    /// area are chosen separately.
    /// </summary>
    public const string UnitSettingsPressure = "KEY_UNIT_PRESSURE";
    public const string UnitSettingsTemperature = "KEY_UNIT_TEMPERATURE";
    public const string UnitSettingsClock = "KEY_UNIT_CLOCK";
    public const string UnitSettingsArea = "KEY_UNIT_AREA";

    // User
    public const string IsInstallerAccount = "KEY_IS_INSTALLER_ACCOUNT";
    /// <summary>
    /// Stored separately from IsInstallerAccount, so the chosen role has its own value.
    /// </summary>
    public const string SelectedRole = "KEY_SELECTED_ROLE";

    // Devices
    public const string SelectedDeviceId = "KEY_SELECTED_DEVICE_ID";
    public const string SelectedDeviceType = "KEY_SELECTED_DEVICE_TYPE";
    public const string SelectedDeviceSerialNumber = "KEY_SELECTED_DEVICE_SERIAL_NUMBER";
    /// <summary>
    /// The settings and dashboard selections have their own keys, apart from SelectedDeviceId, so
    /// each can hold a different device id.
    /// </summary>
    public const string SettingsSelectedDeviceId = "KEY_SETTINGS_SELECTED_DEVICE_ID";
    public const string DashboardSelectedDeviceId = "KEY_DASHBOARD_SELECTED_DEVICE_ID";
    /// <summary>
    /// Holds a number of reconfigurations under one key for the whole app, not one key per device.
    /// </summary>
    public const string DeviceReconfigurationCount = "KEY_DEVICE_RECONFIGURATION_COUNT";
    /// <summary>
    /// Followed by the device id: the API key the device handed out at authorisation.
    /// </summary>
    public const string LocalApiKeyPrefix = "KEY_LOCAL_API_KEY_";

    // Flows
    public const string IsConfiguringDevice = "KEY_IS_CONFIGURING_DEVICE";
    /// <summary>
    /// Each flow state below is a separate key, so setting one leaves the others unchanged.
    /// </summary>
    public const string IsConfiguringAfterFactoryReset = "KEY_IS_CONFIGURING_AFTER_FACTORY_RESET";
    public const string IsReconfiguringSense = "KEY_IS_RECONFIGURING_SENSE";
    public const string IsReconfigureWifiFlow = "KEY_IS_RECONFIGURE_WIFI_FLOW";
    public const string IsReconfigureWifiFlowFromDashboard = "KEY_IS_RECONFIGURE_WIFI_FLOW_FROM_DASHBOARD";
    /// <summary>
    /// The warranty number and Wi-Fi name for the reconfigure-Wi-Fi flow are stored under their own
    /// keys, alongside the flow flags.
    /// </summary>
    public const string ReconfigureWifiFlowWarrantyNumber = "KEY_RECONFIGURE_WIFI_FLOW_WARRANTY_NUMBER";
    public const string ReconfigureWifiFlowWifiName = "KEY_RECONFIGURE_WIFI_FLOW_WIFI_NAME";
    public const string ShowSkipButtonOnConfigurationFlow = "KEY_SHOW_SKIP_BUTTON_ON_CONFIGURATION_FLOW";

    // Dialogs and prompts
    public const string DontShowManualModeDialogAgain = "KEY_DONT_SHOW_MANUAL_MODE_DIALOG_AGAIN";
    /// <summary>
    /// Holds the iOS local-network prompt state under its own key.
    /// </summary>
    public const string TriggerLocalNetworkPromptOniOS = "KEY_TRIGGER_LOCAL_NETWORK_PROMPT_IOS";
    public const string ShowDebugLogs = "KEY_SHOW_DEBUG_LOGS";
}
