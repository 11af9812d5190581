// Stand-in for Prism.Events.PubSubEvent and PubSubEvent<TPayload>.
namespace Prism.Events;

/// <summary>An event without payload.</summary>
public class PubSubEvent : EventBase
{
    public SubscriptionToken Subscribe(Action action) => Subscribe(action, ThreadOption.PublisherThread);

    public SubscriptionToken Subscribe(Action action, ThreadOption threadOption)
    {
        ArgumentNullException.ThrowIfNull(action);
        return InternalSubscribe(_ => action(), threadOption);
    }

    public virtual void Publish() => InternalPublish(null);
}

/// <summary>An event carrying a payload of type <typeparamref name="TPayload"/>.</summary>
public class PubSubEvent<TPayload> : EventBase
{
    public SubscriptionToken Subscribe(Action<TPayload> action) => Subscribe(action, ThreadOption.PublisherThread);

    /// <summary>
    /// Only the thread option is taken; Prism's overloads with keepSubscriberReferenceAlive and a
    /// filter are absent.
    /// </summary>
    public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption)
    {
        ArgumentNullException.ThrowIfNull(action);
        return InternalSubscribe(payload => action((TPayload)payload!), threadOption);
    }

    public virtual void Publish(TPayload payload) => InternalPublish(payload);
}
