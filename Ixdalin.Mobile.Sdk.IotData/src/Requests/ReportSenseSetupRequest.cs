/*
 * Collects the values of a setup report: device identifiers, installation address and room, setup
 * date, customer, building, occupancy and sensor types. Only CountryCode and RoomType raise change
 * notifications through Prism's BindableBase.
 */
using Prism.Mvvm;
using Ixdalin.Mobile.Sdk.Core.Models;
using System;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.IotData.Requests
{
    public class ReportSenseSetupRequest : BindableBase
    {
        private string _countryCode;
        public string CountryCode
        {
            get { return _countryCode; }
            // SetProperty raises PropertyChanged only when the new value differs from the stored
            // one, so bound views refresh once per real change.
            set { SetProperty(ref _countryCode, value); }
        }

        /// <summary>
        /// The auto-properties from here on raise no PropertyChanged, so a bound view does not see
        /// later changes to them.
        /// </summary>
        public Address InstallationAddress { get; set; }

        private RoomType _roomType;
        public RoomType RoomType
        {
            get { return _roomType; }
            set { SetProperty(ref _roomType, value); }
        }

        public DateTime SetupDate { get; set; }

        public string MacAddress { get; set; }

        public string SerialNumber { get; set; }

        public string WarrantyNumber { get; set; }

        public string FirmwareVersion { get; set; }

        public string ProductFamily { get; set; }

        public string CustomerName { get; set; }

        public BuildingType BuildingType { get; set; }

        public string Information { get; set; }

        public string Notes { get; set; }

        public IEnumerable<string> SensorTypes { get; set; }

        public int ZoneSize { get; set; }

        public int Occupation { get; set; }

        public bool PossibilityToVentilate { get; set; }
    }
}
