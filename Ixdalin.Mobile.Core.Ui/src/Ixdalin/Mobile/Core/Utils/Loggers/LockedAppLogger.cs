/*
 * Logs through Serilog on one dedicated thread. Each Log* call queues a closure that does the
 * Serilog write, and the polling thread started in the constructor runs the closures one by one.
 * The LogEvent and LogError overloads also send to analytics at once on the caller's thread.
 * LogInfo, LogTrace and LogCaller only write to the log. If queueing or forwarding throws, the
 * exception is caught and sent to analytics, so a logging call does not pass that failure to its
 * caller.
 */
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using Ixdalin.Mobile.Core.Ui.Constants;
using Ixdalin.Mobile.Core.Ui.Utils.Loggers;
using Serilog;

namespace Ixdalin.Mobile.Core.Utils.Loggers;

/// <summary>
/// A logger which writes its logs on a background thread and forwards events and errors to analytics.
/// </summary>
public class LockedAppLogger : ShareableLogger
{
	/// <summary>
	/// Gets events and errors directly. Info and trace calls reach it only when queueing them
	/// fails.
	/// </summary>
	private readonly IAnalyticsLogger _analyticsLogger;
	/// <summary>
	/// The default BlockingCollection is backed by a FIFO queue, so entries are written in the
	/// order their calls queued them.
	/// </summary>
	private readonly BlockingCollection<Action> _logActions = new();

	public LockedAppLogger(IAnalyticsLogger analyticsLogger)
	{
		// The consumer runs at below-normal priority, so writing log lines competes less with the
		// threads producing them.
		new Thread(PollOnLogActions)
		{
			Name = "Custom Logging Thread",
			Priority = ThreadPriority.BelowNormal
		}.Start();
		
		_analyticsLogger = analyticsLogger;
	}

	public override void LogEvent(string message)
	{
		try
		{
			_logActions.Add(() =>
			{
				Log.Information(message);
			});
			
			_analyticsLogger.TrackEvent(message);
		}
		catch (Exception e)
		{
			_analyticsLogger.TrackError(e);
			_analyticsLogger.TrackEvent(LogInfoEvents.LoggerError, new Dictionary<string,object>{ {LogInfoEvents.Properties.Reason, e.GetType().ToString()} });
		}
	}

	public override void LogEvent(string message, Dictionary<string, string> properties)
	{
		try
		{
			_logActions.Add(() =>
			{
				Log.Information($"{message}; Values: {DictionaryToLogString(properties)}");
			});
			
			// Analytics takes object values, so the string map is copied. If properties is null,
			// this throws and the catch reports it, but the log entry has already been queued.
			var props = properties.ToDictionary(kvp => kvp.Key, kvp => kvp.Value as object);
			_analyticsLogger.TrackEvent(message, props);
		}
		catch (Exception e)
		{
			_analyticsLogger.TrackError(e);
			_analyticsLogger.TrackEvent(LogInfoEvents.LoggerError, new Dictionary<string,object>{ {LogInfoEvents.Properties.Reason, e.GetType().ToString()} });
		}
	}

	public override void LogError(Exception exception)
	{
		try
		{
			_logActions.Add(() => { Log.Error(ExceptionLogMessage(exception)); });
			_analyticsLogger.TrackError(exception);
		}
		catch (Exception e)
		{
			_analyticsLogger.TrackError(e);
			_analyticsLogger.TrackEvent(LogInfoEvents.LoggerError, new Dictionary<string,object>{ {LogInfoEvents.Properties.Reason, e.GetType().ToString()} });
		}
	}

	public override void LogError(Exception exception, Dictionary<string, string> properties)
	{
		try
		{
			_logActions.Add(() =>
			{
				Log.Error($"{ExceptionLogMessage(exception)} Values: {DictionaryToLogString(properties)}");
			});
			
			var props = properties.ToDictionary(kvp => kvp.Key, kvp => kvp.Value as object);
			_analyticsLogger.TrackError(exception, props);
		}
		catch (Exception e)
		{
			_analyticsLogger.TrackError(e);
			_analyticsLogger.TrackEvent(LogInfoEvents.LoggerError, new Dictionary<string,object>{ {LogInfoEvents.Properties.Reason, e.GetType().ToString()} });
		}
	}
		
	/// <summary>
	/// Unlike LogEvent, this writes only to the log and sends nothing to analytics.
	/// </summary>
	public override void LogInfo(string message)
	{
		try
		{
			_logActions.Add(() =>
			{
				Log.Information(message);
			});
		}
		catch (Exception e)
		{
			_analyticsLogger.TrackError(e);
			_analyticsLogger.TrackEvent(LogInfoEvents.LoggerError, new Dictionary<string,object>{ {LogInfoEvents.Properties.Reason, e.GetType().ToString()} });
		}
	}
	
	public override void LogInfo(string message, Dictionary<string, string> properties)
	{
		try
		{
			_logActions.Add(() =>
			{
				Log.Information($"{message}; Values: {DictionaryToLogString(properties)}");
			});
		}
		catch (Exception e)
		{
			_analyticsLogger.TrackError(e);
			_analyticsLogger.TrackEvent(LogInfoEvents.LoggerError, new Dictionary<string,object>{ {LogInfoEvents.Properties.Reason, e.GetType().ToString()} });
		}
	}
	
	public override void LogTrace(string message)
	{
		try
		{
			_logActions.Add(() =>
			{
				Log.Debug(message);
			});
		}
		catch (Exception e)
		{
			_analyticsLogger.TrackError(e);
			_analyticsLogger.TrackEvent(LogInfoEvents.LoggerError, new Dictionary<string,object>{ {LogInfoEvents.Properties.Reason, e.GetType().ToString()} });
		}
	}

	/// <summary>
	/// The compiler fills in the caller's name, so a call from OnAppearing logs "Method called:
	/// OnAppearing" at information level.
	/// </summary>
	public override void LogCaller([CallerMemberName]string callerMethod = "")
	{
		LogInfo($"Method called: {callerMethod}");
	}

	private void PollOnLogActions()
	{
		try
		{
			while (true)
			{
				 // Take blocks while the queue is empty, so the loop waits without spinning. Each
				 // action runs on this thread.
				 _logActions.Take().Invoke();
			}
		}
		catch (InvalidOperationException e)
		{
			// Happens when the _logActions.Take() is called after _logActions.CompleteAdding() 
			Log.Error(ExceptionLogMessage(e));
			// These writes run directly on this thread because the queue no longer accepts work.
			_analyticsLogger.TrackError(e);
			Log.Information("Logging stopped");
			_analyticsLogger.TrackEvent(LogInfoEvents.LoggingStopped);
		}
	}
}
