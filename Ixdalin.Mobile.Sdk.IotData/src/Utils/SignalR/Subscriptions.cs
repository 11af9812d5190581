/*
 * Indexes subscriptions both as a set and as lists keyed by component id. Subscription has no
 * equality override, so both structures compare by reference. Adding the same object twice
 * therefore leaves one set entry but two list entries.
 */
using Ixdalin.DeviceCommunicator.Dto;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.IotData.Utils.SignalR
{
    public class Subscriptions
    { // NOTE: thread safety is managed in Signalr instance
        private readonly HashSet<Subscription> _set;
        private readonly Dictionary<string, List<Subscription>> _byId;

        public Subscriptions()
        {
            _set = new HashSet<Subscription>();
            _byId = new Dictionary<string, List<Subscription>>();
        }

        public void Add(Subscription sub)
        {
            _set.Add(sub);

            if (!TryGetById(sub.Id, out var subs, clone: false))
            {
                subs = new List<Subscription>();
                _byId[sub.Id] = subs;
            }

            subs.Add(sub);
        }

        public bool TryGetById(string id, out List<Subscription> subs, bool clone = true)
        {
            var ok = _byId.TryGetValue(id, out var refSubs);
            // Outside callers get a copy; Add and Remove pass clone false so they can change the
            // stored list.
            subs = clone && refSubs != null ? new List<Subscription>(refSubs) : refSubs;

            return ok;
        }

        public bool Remove(Subscription sub)
        {
            if (TryGetById(sub.Id, out var subs, clone: false))
            {
                // An emptied list stays in _byId, so a later lookup can succeed with zero items.
                subs.Remove(sub);
            }

            return _set.Remove(sub);
        }

        public void Clear()
        {
            _set.Clear();
            _byId.Clear();
        }
    }
}
