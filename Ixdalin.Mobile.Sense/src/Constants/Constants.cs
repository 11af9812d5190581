/*
 * Holds fixed values shared across the app: an account-deletion mail template, country codes, wait
 * times, a device-name length limit, minimum versions and a set of string keys for navigation
 * parameters. Nothing here computes anything. Other code compares or passes these values, so
 * changing a string changes what both sides of an exchange must agree on.
 */
using System;

namespace Ixdalin.Mobile.Sense.Constants
{
    public static class Constants
    {
        public static class AccountDeletion
        {
            public const string Email = "deleteaccount@vendor.example";
            public const string Subject = "Delete my-lio account";
            /// <summary>
            /// Composite format string where {0} takes the account name and {1} the email address;
            /// string.Format given fewer than two arguments throws a FormatException.
            /// </summary>
            public const string Body = "Dear Ixdalin,\n\nI have an account in your database with the name {0} and the email address {1}.\nPlease delete my account.";
        }

        public const string BelgiumCountryCode = "BE";
        public const string OtherCountryCode = "OTH";

        /// <summary>
        /// Milliseconds, so 2000 is two seconds; the three waits rise from 2 s to 4 s to 10 s.
        /// </summary>
        public const int InstallerLoadingWaitTimeInMs = 2000;
        public const int UserLoadingWaitTimeInMs = 4000;
        public const int ResidenceLoadingWaitTimeInMs = 10000;

        public const int MaxDeviceNameLength = 50;

        /// <summary>
        /// Version compares each part as a number, so 1.1.10 ranks above 1.1.9 where a string
        /// comparison would not. Three-part strings leave Revision at -1, so 1.2.0 ranks below
        /// 1.2.0.0.
        /// </summary>
        public static readonly Version MinimumCompleteSenseVersion = new ("1.2.0");
        public static readonly Version MinimumCompleteWavesVersion = new ("1.1.10");
        public static readonly Version MinimumCompleteHealthboxGoVersion = new Version("0.0.1");
    }

    /// <summary>
    /// Constants
    /// </summary>
    internal static class NavigationUrlParameters
    {
        #region Public Properties
        /// <summary>
        /// These are mutable statics, not const, so any code can reassign a key at run time. The
        /// string value, not the field name, is the key that must match on both ends.
        /// </summary>
        public static string AccountCreatedParameter = "Email";
        public static string SelectedRoleType = "SelectedRoleType";
        public static string SelectedCountryCodeParameter = "SelectedCountryCode";
        public static string IsDeviceAuthorised = "IsDeviceAuthorised";
        public static string SelectedStepNumber = "SelectedStepNumber";
        public static string SelectedErrorId = "SelectedErrorId";
        public static string SelectedError = "SelectedError";
        public static string SelectedErrorTitle = "SelectedErrorTitle";
        public static string SelectedSolutionId = "SelectedSolutionId";
        public static string ConfigurationDetails = "ConfigurationDetails";
        public static string LinkedToHomeWifi = "LinkedToHomeWifi";
        public static string CalibrationStatus = "CalibrationStatus";
        public static string SelectedDeviceId = "SelectedDeviceId";
        public static string SelectedWifi = "SelectedWifi";
        public static string WifiConfiguration = "WifiConfiguration";
        public static string WifiUsername = "WifiUsername";
        public static string WifiPassword = "WifiPassword";
        public static string IsLinkingToHomeWifiSuccessful = "IsLinkingToHomeWifiSuccessful";
        public static string SelectedDeviceType = "SelectedDeviceType";
        public static string DocumentUrl = "DocumentUrl";
        public static string DocumentTitle = "DocumentTitle";
        public static string SelectedResidenceId = "SelectedResidenceId";
        public static string InstallerProfile = "InstallerProfile";
        public static string EmailAddress = "EmailAddress";
        public static string CommandLogout = "CommandLogout";
        public static string DeviceName = "DeviceName";
        public static string RoomIconString = "RoomIconString";
        public static string RoomType = "RoomType";
        public static string IsInstalling = "IsInstalling";
        public static string IsInstaller = "IsInstaller";
        public static string WiFiConnectionStatus = "WiFiConnectionStatus";
        public static string FuncConnectionInterrupted = "FuncConnectionInterrupted";
        public static string WiFiReconfigureDeviceNotFound = "WiFiReconfigureDeviceNotFound";
        public static string SelectedFaq = "SelectedFaq";
        public static string FilePath = "FilePath";
        public static string BuildingType = "BuildingType";
        public static string UpdateSensors = "UpdateSensors";
        public static string ShouldUpdateSensors = "ShouldUpdateSensors";
        public static string IsCo2SensorConnected = "IsCo2SensorConnected";
        /// <summary>
        /// The key here is "FactoryReset", which differs from the field name, so code that reads it
        /// by literal must use that value.
        /// </summary>
        public static string IsFactoryResetFlow = "FactoryReset";
        public static string HasSkippedWifi = "HasSkippedWifi";
        public static string UpdateBelgianCitiesTask = "UpdateBelgianCitiesTask";
        /// <summary>
        /// Likewise, the key here is "ErrorDuringConfiguration".
        /// </summary>
        public static string ErrorDuringCalibration = "ErrorDuringConfiguration";
        public static string LedFeedbackSettingsDisplayTime = "LedFeedbackSettingsDisplayTime";

        public static string IsIxdalinBlueStyling = "IsIxdalinBlueStyling";

        #endregion
    }
}
