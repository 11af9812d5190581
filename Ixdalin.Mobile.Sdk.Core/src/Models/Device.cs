/*
 * Bindable device model holding identity, network and product data plus an observable list of its
 * components. Only Components raises change notifications; the other properties are plain.
 */
using System;
using System.Collections.ObjectModel;
using Prism.Mvvm;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public class Device : BindableBase
    {
        public Guid DeviceId { get; set; }

        public String IoTHubDeviceId
        {
            get
            {
                // Built on each read, not stored: the device type's Description text, two dashes,
                // then the serial number, so it follows any change to either.
                return this.DeviceType.GetDescription() + "--" + this.SerialNumber;
            }
        }

        public string IpAddress { get; set; }

        public string MacAddress { get; set; }

        public DeviceType DeviceType { get; set; }

        public string ProductFamily { get; set; }

        public string ProductFamilySubtype { get; set; }

        public string SerialNumber { get; set; }

        public string WarrantyNumber { get; set; }

        public string FirmwareVersion { get; set; }

        public string DeviceApiKey { get; set; }

        public string Description { get; set; }

        public bool? IsOnline { get; set; }


        private ObservableCollection<Component> _components = new ObservableCollection<Component>();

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


        
    }
}
