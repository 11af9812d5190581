/*
 * Logging contract; info, error and event each also take a string-keyed property dictionary.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Ixdalin.Mobile.Sdk.Core.Logging
{
  public interface ILogger
  {
    /// <summary>
    /// Callers normally omit the argument, and the compiler then passes the calling member's name.
    /// </summary>
    void LogCaller([CallerMemberName] string callerMethod = "");
    void LogTrace(string message);
    void LogInfo(string message);
    void LogInfo(string message, Dictionary<string, string> properties);
    void LogError(System.Exception exception);
    void LogError(System.Exception exception, Dictionary<string, string> properties);
    void LogEvent(string message);
    void LogEvent(string message, Dictionary<string, string> properties);
  }
}
