/*
 * Adapts the SDK's logger interface onto a Microsoft.Extensions.Logging logger: each method makes
 * one call on the wrapped logger at the matching level, with LogCaller and both LogTrace paths
 * going to Trace and LogInfo and LogEvent going to Information. Property dictionaries are
 * flattened into one string and logged as a single structured argument.
 */
using Microsoft.Extensions.Logging;
using IxdalinILogger = Ixdalin.Mobile.Sdk.Core.Logging.ILogger;

namespace Ixdalin.Link.NetworkAccessor.Infrastructure.Logger;

/// <summary>
/// Lets SDK code that logs through the Ixdalin logger write to an ASP.NET Core logger.
/// </summary>
public class TraceLoggerProxy : IxdalinILogger
{
    private readonly ILogger _logger;

    public TraceLoggerProxy(ILogger logger)
    {
        _logger = logger;
    }

    public void LogCaller(string callerMethod = "") => _logger.LogTrace("Method called: {Method}", callerMethod);

    /// <summary>
    /// The text goes in as an argument, not as the template, so braces inside a message are not
    /// read as placeholders.
    /// </summary>
    public void LogTrace(string message) => _logger.LogTrace("{Message}", message);

    public void LogInfo(string message) => _logger.LogInformation("{Message}", message);

    public void LogInfo(string message, Dictionary<string, string> properties) =>
        _logger.LogInformation("{Message} {Properties}", message, Format(properties));

    public void LogError(Exception exception) => _logger.LogError(exception, "{Message}", exception.Message);

    public void LogError(Exception exception, Dictionary<string, string> properties) =>
        _logger.LogError(exception, "{Message} {Properties}", exception.Message, Format(properties));

    public void LogEvent(string message) => _logger.LogInformation("Event: {Message}", message);

    public void LogEvent(string message, Dictionary<string, string> properties) =>
        _logger.LogInformation("Event: {Message} {Properties}", message, Format(properties));

    /// <summary>
    /// A null dictionary logs as an empty string; for example, { a: 1, b: 2 } becomes "a: 1, b: 2".
    /// </summary>
    private static string Format(Dictionary<string, string> properties) =>
        properties is null ? "" : string.Join(", ", properties.Select(x => $"{x.Key}: {x.Value}"));
}
