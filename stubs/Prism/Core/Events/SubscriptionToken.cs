// Stand-in for Prism.Events.SubscriptionToken.
namespace Prism.Events;

/// <summary>Identifies one subscription; pass it to Unsubscribe.</summary>
public sealed class SubscriptionToken
{
}
