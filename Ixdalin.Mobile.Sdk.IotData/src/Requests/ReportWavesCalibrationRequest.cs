/*
 * Collects the values of a calibration report: units, installation address and room, calibration
 * result and date, device identifiers, measurement state and customer. As with the setup report,
 * only CountryCode and RoomType notify through BindableBase.
 */
using Prism.Mvvm;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Models;
using System;

namespace Ixdalin.Mobile.Sdk.IotData.Requests
{
    public class ReportWavesCalibrationRequest : BindableBase
    {
        private string _countryCode;
        public string CountryCode
        {
            get { return _countryCode; }
            // SetProperty raises PropertyChanged only when the value differs, so assigning the
            // same code twice notifies once.
            set { SetProperty(ref _countryCode, value); }
        }

        /// <summary>
        /// The three unit fields are free strings, and nothing here limits their values.
        /// </summary>
        public string FlowRateUnit { get; set; }

        public string TemperatureUnit { get; set; }

        public string ClockUnit { get; set; }

        public Address InstallationAddress { get; set; }

        private RoomType _roomType;
        public RoomType RoomType
        {
            get { return _roomType; }
            set { SetProperty(ref _roomType, value); }
        }

        public WavesCalibrationResult CalibrationResult { get; set; }

        public DateTime CalibrationDate { get; set; }

        public string MacAddress { get; set; }

        public string SerialNumber { get; set; }

        public string WarrantyNumber { get; set; }

        public string FirmwareVersion { get; set; }

        public string ProductFamily { get; set; }

        public DeviceMeasurementStateEnum State { get; set; }

        public string CustomerName { get; set; }

        public string CustomerId { get; set; }
    }
}
