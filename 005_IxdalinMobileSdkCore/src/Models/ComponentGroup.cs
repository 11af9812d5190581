using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
    /// <summary>
    /// A component standing for several members. Amount tracks the member count. IsLocked is true
    /// while any member is locked.
    /// </summary>
    public class ComponentGroup : Component
    {
        private int _amount;
        private ObservableCollection<Component> _components = new ObservableCollection<Component>();

        public ComponentGroup()
        {
            // Subscribes to member changes to keep Amount and IsLocked current.
            _components.CollectionChanged += ComponentsOnCollectionChanged;
        }

        public ObservableCollection<Component> Components
        {
            get => _components;
            set
            {
                SetProperty(ref _components, value);
                // A null collection gives an Amount of 0.
                Amount = _components?.Count ?? 0;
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
            Amount = _components.Count;

            // Removed members are unsubscribed first so they stop affecting the lock. The lock is
            // then recomputed from the members left. Move, Replace and Reset only update Amount.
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
                // Adding can only turn the lock on, so OR-ing in each new member is enough and no
                // full scan is needed.
                foreach (Component newItem in e.NewItems)
                {
                    newItem.PropertyChanged += ItemOnPropertyChanged;
                    this.IsLocked |= newItem.IsLocked;
                }
            }
        }

        private void ItemOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A member that locks locks the group at once. A member that unlocks needs a full
            // scan, because others may still be locked.
            if(e.PropertyName == nameof(IsLocked)){
                if(sender is Component component && component.IsLocked)
                {
                    IsLocked = true;
                }
                else
                {
                    IterateAndSetLockedState();
                }
            }
        }
        private void IterateAndSetLockedState()
        {
            // An empty group ends up unlocked.
            bool newLockedState = false;
            foreach(var item in this.Components)
            {
                newLockedState |= item.IsLocked;
            }

            this.IsLocked = newLockedState;
        }
        
    }
}
