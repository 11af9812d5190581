/*
 * Bindable residence in which only Name notifies on change. Id, IsEmpty, the date string and the
 * component, room and device collections are plain properties, so replacing them updates no
 * bindings.
 */
using System;
using System.Collections.ObjectModel;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public class Residence : Prism.Mvvm.BindableBase
    {
        private string _name;

        public Guid Id { get; set; }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public bool IsEmpty { get; set; }

        public string LastModifiedDate { get; set; }

        public ObservableCollection<Component> Components { get; set; }

        public ObservableCollection<Room> Rooms { get; set; }

        public ObservableCollection<Device> Devices { get; set; }
    }
}
