// Stand-in for Prism.Events.EventBase.
namespace Prism.Events;

/// <summary>Holds the subscriptions of one event and calls them on the thread each asked for.</summary>
public abstract class EventBase
{
    /// <summary>
    /// Delegates are held strongly here; Prism holds them weakly by default.
    /// </summary>
    private readonly List<(SubscriptionToken Token, Action<object?> Action, ThreadOption Option)> _subscriptions = new();

    /// <summary>Where UIThread subscribers are posted; set by the EventAggregator.</summary>
    public SynchronizationContext? SynchronizationContext { get; set; }

    protected SubscriptionToken InternalSubscribe(Action<object?> action, ThreadOption threadOption)
    {
        ArgumentNullException.ThrowIfNull(action);
        var token = new SubscriptionToken();
        lock (_subscriptions)
        {
            _subscriptions.Add((token, action, threadOption));
        }

        return token;
    }

    protected void InternalPublish(object? payload)
    {
        List<(SubscriptionToken Token, Action<object?> Action, ThreadOption Option)> subscriptions;
        lock (_subscriptions)
        {
            subscriptions = _subscriptions.ToList();
        }

        foreach (var (_, action, option) in subscriptions)
        {
            switch (option)
            {
                // Without a context, the subscriber runs on the publisher's thread; Prism throws
                // on such a UIThread subscription.
                case ThreadOption.UIThread when SynchronizationContext != null:
                    SynchronizationContext.Post(_ => action(payload), null);
                    break;
                case ThreadOption.BackgroundThread:
                    Task.Run(() => action(payload));
                    break;
                default:
                    action(payload);
                    break;
            }
        }
    }

    public virtual void Unsubscribe(SubscriptionToken token)
    {
        lock (_subscriptions)
        {
            _subscriptions.RemoveAll(s => s.Token == token);
        }
    }
}
