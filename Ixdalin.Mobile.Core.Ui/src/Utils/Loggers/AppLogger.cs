/*
 * Writes each call to the static Serilog Log. Events and errors are also sent to the analytics
 * logger passed to the constructor; info and trace calls go to Serilog only. Each method wraps its
 * work in try/catch. When the work throws, the exception goes to analytics together with a
 * LoggerError event whose reason is the exception's type name. Property dictionaries are logged as
 * text and converted to object values for analytics.
 */
using Ixdalin.Mobile.Core.Ui.Constants;
using Serilog;


namespace Ixdalin.Mobile.Core.Ui.Utils.Loggers;

public class AppLogger : ShareableLogger
{
    private readonly IAnalyticsLogger _analyticsLogger;

    /// <summary>
    /// The argument is stored without a null check; every method, including the error handling,
    /// calls it.
    /// </summary>
    public AppLogger(IAnalyticsLogger analyticsLogger)
	{
        _analyticsLogger = analyticsLogger;
    }

    public override void LogEvent(string message)
    {
        try
        {
            Log.Information(message);
            _analyticsLogger.TrackEvent(message);
        }
        catch (Exception ex)
        {
            _analyticsLogger.TrackError(ex);
            // Only the type name of the failure is sent as the reason, not its message.
            _analyticsLogger.TrackEvent(LogInfoEvents.LoggerError, new Dictionary<string, object> { { LogInfoEvents.Properties.Reason, ex.GetType().ToString() } }); 
        }
    }

    public override void LogEvent(string message, Dictionary<string, string> properties)
    {
        try
        {
            Log.Information($"{message}; Values: {DictionaryToLogString(properties)}");
            // Analytics expects object values, so each string value is boxed into a new dictionary
            // with the same keys.
            var dictionaryOfObject = properties.ToDictionary(kvp => kvp.Key, kvp => (object)kvp.Value);
            _analyticsLogger.TrackEvent(message, dictionaryOfObject);
        }
        catch (Exception ex)
        {
            _analyticsLogger.TrackError(ex);
            _analyticsLogger.TrackEvent(LogInfoEvents.LoggerError, new Dictionary<string, object> { { LogInfoEvents.Properties.Reason, ex.GetType().ToString() } });
        }
    }

    public override void LogError(Exception exception)
    {
        try
        {
            Log.Error(ExceptionLogMessage(exception));
            _analyticsLogger.TrackError(exception);
        }
        catch (Exception ex)
        {
            _analyticsLogger.TrackError(ex);
            _analyticsLogger.TrackEvent(LogInfoEvents.LoggerError, new Dictionary<string, object> { { LogInfoEvents.Properties.Reason, ex.GetType().ToString() } });
        }
    }

    public override void LogError(Exception exception, Dictionary<string, string> properties)
    {
        try
        {
            Log.Error($"{ExceptionLogMessage(exception)} Values: {DictionaryToLogString(properties)}");
            var dictionaryOfObject = properties.ToDictionary(kvp => kvp.Key, kvp => (object)kvp.Value);
            _analyticsLogger.TrackError(exception, dictionaryOfObject);
        }
        catch (Exception ex)
        {
            _analyticsLogger.TrackError(ex);
            _analyticsLogger.TrackEvent(LogInfoEvents.LoggerError, new Dictionary<string, object> { { LogInfoEvents.Properties.Reason, ex.GetType().ToString() } });
        }
    }

    /// <summary>
    /// Info messages go to Serilog only, never to analytics.
    /// </summary>
    public override void LogInfo(string message)
    {
        try
        {
            Log.Information(message);
        }
        catch (Exception ex)
        {
            _analyticsLogger.TrackError(ex);
            _analyticsLogger.TrackEvent(LogInfoEvents.LoggerError, new Dictionary<string, object> { { LogInfoEvents.Properties.Reason, ex.GetType().ToString() } });
        }
    }

    public override void LogInfo(string message, Dictionary<string, string> properties)
    {
        try
        {
            Log.Information($"{message}; Values: {DictionaryToLogString(properties)}");
        }
        catch (Exception ex)
        {
            _analyticsLogger.TrackError(ex);
            _analyticsLogger.TrackEvent(LogInfoEvents.LoggerError, new Dictionary<string, object> { { LogInfoEvents.Properties.Reason, ex.GetType().ToString() } });
        }
    }

    public override void LogTrace(string message)
    {
        try
        {
            // Trace output is written at Serilog's Debug level.
            Log.Debug(message);
        }
        catch (Exception ex)
        {
            _analyticsLogger.TrackError(ex);
            _analyticsLogger.TrackEvent(LogInfoEvents.LoggerError, new Dictionary<string, object> { { LogInfoEvents.Properties.Reason, ex.GetType().ToString() } });
        }
    }

    /// <summary>
    /// The compiler fills in callerMethod with the calling member's name; a call from OnAppearing
    /// logs "Method called: OnAppearing".
    /// </summary>
    public override void LogCaller([System.Runtime.CompilerServices.CallerMemberName] string callerMethod = "")
    {
        this.LogInfo($"Method called: {callerMethod}");
    }
}
