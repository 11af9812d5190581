/*
 * Logger that writes each entry through System.Diagnostics.Trace with a UTC timestamp, so the
 * output goes to whatever trace listeners are configured. The entry formats match StringLogger's,
 * except that info lines begin with "Log info:". Each overload without properties calls the one
 * that takes a dictionary. Properties that are not empty follow as separate "-- key: value" lines.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Ixdalin.Mobile.Sdk.Core.Logging
{
    public class TraceLogger : ILogger
    {
        private static readonly string StampFormat;

        static TraceLogger()
        {
            // Built once, the first time the class is used, from the universal sortable pattern
            // with the seconds extended by milliseconds. A stamp therefore shows seconds with
            // three decimals before the trailing Z, and later culture changes do not affect it.
            StampFormat = CultureInfo.CurrentCulture.DateTimeFormat
                .UniversalSortableDateTimePattern.Replace("ss", "ss'.'fff");
        }

        public void LogCaller([CallerMemberName] string callerMethod = "")
        {
            WriteLine("Method called: " + callerMethod);
        }

        public void LogTrace(string message)
        {
            WriteLine("Trace: " + message);
        }

        public void LogInfo(string message)
        {
            LogInfo(message, null);
        }

        public void LogInfo(string message, Dictionary<string, string> properties)
        {
            WriteLine("Log info: " + message);

            if (properties != null && properties.Any())
            {
                OutputPropertiesToDebug(properties);
            }
        }

        public void LogError(System.Exception exception)
        {
            LogError(exception, null);
        }

        public void LogError(System.Exception exception, Dictionary<string, string> properties)
        {
            WriteLine("Exception caught: " + exception.Message);
            WriteLine(exception.StackTrace);

            if (properties != null && properties.Any())
            {
                OutputPropertiesToDebug(properties);
            }
        }

        public void LogEvent(string message)
        {
            WriteLine("Event logged: " + message);
        }

        public void LogEvent(string message, Dictionary<string, string> properties)
        {
            WriteLine("Event logged: " + message);

            if (properties != null && properties.Any())
            {
                OutputPropertiesToDebug(properties);
            }
        }

        private void OutputPropertiesToDebug(Dictionary<string, string> properties)
        {
            WriteLine("Extra properties:");
            foreach (var dictionaryE in properties)
            {
                WriteLine("-- " + dictionaryE.Key + ": " + dictionaryE.Value);
            }
        }

        private void WriteLine(string msg)
        {
            // UtcNow matches the Z in the pattern. Each call writes its own line, so an error and
            // its stack trace appear as two timestamped lines.
            Trace.WriteLine($"[{System.DateTime.UtcNow.ToString(StampFormat)}] {msg}");
        }
    }
}
