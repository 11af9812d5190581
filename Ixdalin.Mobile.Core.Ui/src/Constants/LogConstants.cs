/*
 * Holds the logging settings: the log file name and its full path under the local application data
 * folder, a size limit for the log file, a larger limit for sharing, and event texts and property
 * keys for log entries.
 */
using System;
using System.IO;

namespace Ixdalin.Mobile.Core.Ui.Constants
{
    public static class LoggingConstants
    {
        public const string LogFileName = "logs.txt";
        public const string UnknownUser = "unknown user";

        /// <summary>
        /// Static initializers run in textual order, and LogFile is built from this path, so this
        /// field must stay above LogFile.
        /// </summary>
        public static readonly string LogFilesPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        public static readonly string LogFile = Path.Combine(LogFilesPath, LogFileName);

        /// <summary>
        /// 5 * 1024 * 1024 is 5,242,880 bytes. Times 0.98 that is 5,138,022.4, which
        /// Convert.ToInt64 rounds to 5,138,022.
        /// </summary>
        public static readonly long LogFileSizeInBytes = Convert.ToInt64(5 * 1024 * 1024 * 0.98); // Slightly less than 5 MB in bytes
        /// <summary>
        /// Twice the log file limit, which is 10,276,044 bytes.
        /// </summary>
        public static readonly long MaxFileSizeToShareInBytes = LogFileSizeInBytes * 2;
    }

    public static class LogInfoEvents
    {
        public static string PopupShown = "[POPUP] Popup shown";
        public static string LoggerError = "[LOGGING] logger has thrown exception";
        public static string LoggingStopped = "[LOGGING] logger stopped due to exception in polling log actions";

        public static class Properties
        {
            public static string Title = "title";
            public static string Message = "message";
            public static string CanTryAgain = "canTryAgain";
            public static string Reason = "reason";
        }
    }
}
