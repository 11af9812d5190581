/*
 * Logger that appends each entry as a prefixed line to an in-memory StringBuilder; GetLog returns
 * the whole log and Clear empties it. Each overload without properties calls the one that takes a
 * dictionary. Extra properties, when present and not empty, follow the entry as indented key-value
 * lines. Entries carry no timestamps.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace Ixdalin.Mobile.Sdk.Core.Logging
{
    public class StringLogger : ILogger
    {
        private readonly StringBuilder _builder = new StringBuilder();

        public string GetLog()
        {
            return _builder.ToString();
        }

        public void Clear()
        {
            _builder.Clear();
        }

        /// <summary>
        /// CallerMemberName fills in the calling method's name when the argument is left out.
        /// </summary>
        public void LogCaller([CallerMemberName] string callerMethod = "")
        {
            _builder.AppendLine("Method called: " + callerMethod);
        }

        public void LogTrace(string message)
        {
            _builder.AppendLine("Trace: " + message);
        }

        public void LogInfo(string message)
        {
            LogInfo(message, null);
        }

        public void LogInfo(string message, Dictionary<string, string> properties)
        {
            _builder.AppendLine("Info: " + message);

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
            // A null exception throws here. An exception that was never thrown has a null stack
            // trace, which appends only an empty line.
            _builder.AppendLine("Exception caught: " + exception.Message);
            _builder.AppendLine(exception.StackTrace);

            if (properties != null && properties.Any())
            {
                OutputPropertiesToDebug(properties);
            }
        }

        public void LogEvent(string message)
        {
            _builder.AppendLine("Event logged: " + message);
        }

        public void LogEvent(string message, Dictionary<string, string> properties)
        {
            _builder.AppendLine("Event logged: " + message);

            if (properties != null && properties.Any())
            {
                OutputPropertiesToDebug(properties);
            }
        }

        private void OutputPropertiesToDebug(Dictionary<string, string> properties)
        {
            _builder.AppendLine("Extra properties:");
            // Each property becomes one line; for example, key Room and value Kitchen give "--
            // Room: Kitchen".
            foreach (var dictionaryE in properties)
            {
                _builder.AppendLine("-- " + dictionaryE.Key + ": " + dictionaryE.Value);
            }
        }
    }
}
