/*
 * A component that stands for a set of member components and tracks their count and combined lock
 * state. The group is locked while any member is locked. Members are watched through
 * CollectionChanged on the collection and PropertyChanged on each item, and a full scan recomputes
 * the lock when a member unlocks or leaves or the collection is replaced or reset. Assigning
 * Components moves all subscriptions from the old collection to the new one.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public class ComponentGroup : Component
    {
        private int _amount;
        /// <summary>
        /// The constructor subscribes to this initial collection; the Components setter re-wires
        /// handlers for any later one.
        /// </summary>
        private ObservableCollection<Component> _components = new ObservableCollection<Component>();

        public ComponentGroup()
        {
            _components.CollectionChanged += ComponentsOnCollectionChanged;
        }

        public ObservableCollection<Component> Components
        {
            get => _components;
            set
            {
                // Detaching from the old collection and its members stops their later events from
                // changing this group.
                if (_components != null)
                {
                    _components.CollectionChanged -= ComponentsOnCollectionChanged;
                    foreach (Component component in _components)
                    {
                        component.PropertyChanged -= ItemOnPropertyChanged;
                    }
                }

                SetProperty(ref _components, value);

                if (_components != null)
                {
                    _components.CollectionChanged += ComponentsOnCollectionChanged;
                    foreach (Component component in _components)
                    {
                        component.PropertyChanged += ItemOnPropertyChanged;
                    }
                }

                // Recomputed by hand because the new collection raises no events for members it
                // already holds; a null collection gives Amount 0 and an unlocked group.
                Amount = _components?.Count ?? 0;
                IterateAndSetLockedState();
            }
        }

        public int Amount
        {
            get => _amount;
            set => SetProperty(ref _amount, value);
        }

        private void ComponentsOnCollectionChanged(object sender,
            NotifyCollectionChangedEventArgs e)
        {
            // Updated for every action, Move included.
            Amount = _components.Count;

            // Removed members are unsubscribed first so they stop affecting the lock. The lock is
            // then recomputed from the members left. Move only updates Amount. Replace and Reset
            // resubscribe the current members and recompute the lock.
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (Component component in e.OldItems)
                {
                    component.PropertyChanged -= ItemOnPropertyChanged;
                }

                IterateAndSetLockedState();
            }
            else if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (Component newItem in e.NewItems)
                {
                    newItem.PropertyChanged += ItemOnPropertyChanged;
                    // Adding can only raise the lock, so an OR with each new member is enough and
                    // no scan is needed.
                    this.IsLocked |= newItem.IsLocked;
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Replace
                     || e.Action == NotifyCollectionChangedAction.Reset)
            {
                if (e.OldItems != null)
                {
                    foreach (Component component in e.OldItems)
                    {
                        component.PropertyChanged -= ItemOnPropertyChanged;
                    }
                }

                // Detaching before attaching keeps a member that was already present from being
                // handled twice.
                foreach (Component component in _components)
                {
                    component.PropertyChanged -= ItemOnPropertyChanged;
                    component.PropertyChanged += ItemOnPropertyChanged;
                }

                IterateAndSetLockedState();
            }
        }

        private void ItemOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A member that locks locks the group at once; one cleared from the group no longer
            // does. A member that unlocks needs a full scan, because others may still be locked.
            if(e.PropertyName == nameof(IsLocked)){
                // Example: members A and B are locked and A unlocks; the scan still finds B and
                // the group stays locked.
                if(sender is Component component && component.IsLocked && _components != null && _components.Contains(component))
                {
                    IsLocked = true;
                }
                else
                {
                    IterateAndSetLockedState();
                }
            }
        }
        /// <summary>
        /// ORs IsLocked over all members; an empty or null collection gives false. Setting the
        /// group's own IsLocked raises its notification, so a group held inside another group
        /// passes its lock upward through the same handler.
        /// </summary>
        private void IterateAndSetLockedState()
        {
            bool newLockedState = false;
            foreach(var item in this.Components ?? new ObservableCollection<Component>())
            {
                newLockedState |= item.IsLocked;
            }

            this.IsLocked = newLockedState;
        }
        
    }
}
