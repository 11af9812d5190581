// Stand-in for Plugin.Firebase: Firebase Crashlytics; reports are kept in memory (unsent until sent), nothing leaves the machine.
namespace Plugin.Firebase.Crashlytics;

public interface IFirebaseCrashlytics
{
    void SetCrashlyticsCollectionEnabled(bool enabled);

    void SendUnsentReports();

    void SetUserId(string? userId);

    void SetCustomKey(string key, string value);

    void RecordException(Exception exception);
}

public static class CrossFirebaseCrashlytics
{
    private static readonly Lazy<IFirebaseCrashlytics> Implementation = new(() => new FirebaseCrashlyticsImplementation());

    public static IFirebaseCrashlytics Current => Implementation.Value;
}

/// <summary>One recorded exception with the user id and custom keys set when it was recorded.</summary>
public sealed record CrashlyticsReport(Exception Exception, string? UserId, IReadOnlyDictionary<string, string> CustomKeys);

public sealed class FirebaseCrashlyticsImplementation : IFirebaseCrashlytics
{
    private readonly object _lock = new();
    private readonly Dictionary<string, string> _customKeys = new();
    private readonly List<CrashlyticsReport> _unsent = new();
    private readonly List<CrashlyticsReport> _sent = new();

    public bool IsCollectionEnabled { get; private set; }

    public string? UserId { get; private set; }

    public IReadOnlyList<CrashlyticsReport> UnsentReports
    {
        get { lock (_lock) return _unsent.ToList(); }
    }

    public IReadOnlyList<CrashlyticsReport> SentReports
    {
        get { lock (_lock) return _sent.ToList(); }
    }

    /// <summary>While collection is on, a recorded report counts as sent at once; before that it waits.</summary>
    public void SetCrashlyticsCollectionEnabled(bool enabled)
    {
        IsCollectionEnabled = enabled;
        if (enabled)
        {
            SendUnsentReports();
        }
    }

    public void SendUnsentReports()
    {
        lock (_lock)
        {
            _sent.AddRange(_unsent);
            _unsent.Clear();
        }
    }

    public void SetUserId(string? userId) => UserId = userId;

    public void SetCustomKey(string key, string value)
    {
        lock (_lock)
        {
            _customKeys[key] = value;
        }
    }

    public void RecordException(Exception exception)
    {
        lock (_lock)
        {
            var report = new CrashlyticsReport(exception, UserId, new Dictionary<string, string>(_customKeys));
            (IsCollectionEnabled ? _sent : _unsent).Add(report);
        }
    }
}
