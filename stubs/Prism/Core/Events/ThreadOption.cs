// Stand-in for Prism.Events.ThreadOption.
namespace Prism.Events;

/// <summary>Where a subscriber is called when an event is published.</summary>
public enum ThreadOption
{
    /// <summary>Inline, on the thread that publishes.</summary>
    PublisherThread,
    /// <summary>Posted to the UI thread (the SynchronizationContext captured by the EventAggregator).</summary>
    UIThread,
    /// <summary>On a thread-pool thread.</summary>
    BackgroundThread
}
