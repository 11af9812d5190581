// Stand-in for Prism.Events.EventAggregator.
namespace Prism.Events;

/// <summary>
/// Keeps one event instance per type. The SynchronizationContext current when the aggregator is
/// created (the UI thread's) is where UIThread subscribers are posted.
/// </summary>
public class EventAggregator : IEventAggregator
{
    private readonly Dictionary<Type, EventBase> _events = new();
    private readonly SynchronizationContext? _synchronizationContext = SynchronizationContext.Current;

    public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
    {
        lock (_events)
        {
            if (!_events.TryGetValue(typeof(TEventType), out var existing))
            {
                existing = new TEventType { SynchronizationContext = _synchronizationContext };
                _events[typeof(TEventType)] = existing;
            }

            return (TEventType)existing;
        }
    }
}
