/*
 * Bindable detail model of one device: name, address, network interfaces, residence, owner flag
 * and components. A device counts as configured once it has an address, and setting Address also
 * notifies listeners of IsConfigured. Components added to the initial collection are stamped with
 * this device's DeviceType.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Newtonsoft.Json;
using Prism.Mvvm;


namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public class DeviceDetails : BindableBase
    {
        private string _name;
        private Address _address;
        private ObservableCollection<Component> _components = new ObservableCollection<Component>();
        
        public DeviceDetails()
        {
            // The handler is attached to this initial collection only; the Components setter
            // attaches none.
            _components.CollectionChanged += ComponentsOnCollectionChanged;
        }

        public Guid DeviceId { get; set; }

        public DeviceType DeviceType { get; set; }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public Address Address
        {
            get => _address;
            set
            {
                SetProperty(ref _address, value);
                // IsConfigured is computed from Address and has no setter, so its change is raised
                // here.
                RaisePropertyChanged(nameof(IsConfigured));
            }
        }

        public ObservableCollection<Component> Components
        {
            get
            {
                return this._components;
            }
            set
            {
                this.SetProperty(ref this._components, value);
            }
        }

        public bool IsConfigured
        {
            get
            {
                return this.Address != null;
            }
            
        }

        public bool? Online { get; set; }

        [Obsolete("Use DeviceNetworkInfos",false)]
        public List<ConnectionInfo> Connections { get; set; }
        public List<DeviceNetworkInfo> DeviceNetworkInfos { get; set; }
        public string Description { get; set; }
        public string FirmwareVersion { get; set; }
        public string DeviceApiKey { get; set; }
        public string WarrantyNumber { get; set; }
        public string SerialNumber { get; set; }
        public Residence Residence { get; set; }
        public bool CurrentUserHasOwnerRole { get; set; }

        private void ComponentsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // Stamps DeviceType as it is at add time: members added before DeviceType is set
                // get the enum's default, and later changes to DeviceType are not pushed to them.
                // Remove, Replace and Reset are ignored.
                foreach (Component newItem in e.NewItems)
                {
                    newItem.ConnectedDeviceType = this.DeviceType;
                }
            }
        }
    }
}
