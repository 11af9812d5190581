// Stand-in for Plugin.Firebase: Firebase Analytics; events and the user id are kept in memory, nothing is sent.
namespace Plugin.Firebase.Analytics;

public interface IFirebaseAnalytics
{
    void SetUserId(string? id);

    void LogEvent(string eventName, IDictionary<string, object>? parameters);
}

public static class CrossFirebaseAnalytics
{
    private static readonly Lazy<IFirebaseAnalytics> Implementation = new(() => new FirebaseAnalyticsImplementation());

    public static IFirebaseAnalytics Current => Implementation.Value;
}

public sealed class FirebaseAnalyticsImplementation : IFirebaseAnalytics
{
    private readonly object _lock = new();
    private readonly List<(string Name, IReadOnlyDictionary<string, object> Parameters)> _events = new();

    public static bool IsInitialized { get; private set; }

    public static void Initialize(object activity) => IsInitialized = true;

    public string? UserId { get; private set; }

    /// <summary>The events logged so far, oldest first, each with a copy of its parameters.</summary>
    public IReadOnlyList<(string Name, IReadOnlyDictionary<string, object> Parameters)> LoggedEvents
    {
        get
        {
            lock (_lock)
            {
                return _events.ToList();
            }
        }
    }

    public void SetUserId(string? id) => UserId = id;

    public void LogEvent(string eventName, IDictionary<string, object>? parameters)
    {
        lock (_lock)
        {
            _events.Add((eventName, new Dictionary<string, object>(parameters ?? new Dictionary<string, object>())));
        }
    }
}
