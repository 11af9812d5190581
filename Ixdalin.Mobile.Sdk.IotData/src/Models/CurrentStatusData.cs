/*
 * In-memory snapshot of a device's current sensor state; the class carries no JSON mapping
 * attributes.
 */
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Enums;
using System;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.IotData.Models
{
    public class CurrentStatusData
    {
        public DeviceType DeviceType { get; set; }

        public RoomType RoomType { get; set; }

        public string Profile { get; set; }

        public SensorColorType ColorType { get; set; }

        public DateTime DateTime { get; set; }

        /// <summary>
        /// The tuple element names key and value exist only at compile time, so reflection-based
        /// serializers see them as Item1 and Item2.
        /// </summary>
        public List<(SensorType key, SensorCurrentStatus value)> SensorData { get; set; }

        public CurrentStatusData() { }
    }
}
