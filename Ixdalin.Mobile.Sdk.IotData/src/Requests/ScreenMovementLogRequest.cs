/*
 * Defines the JSON query for screen movement logs. Device type and serials are mandatory, while
 * action types, states, a time window and a result limit get defaults when the object is built.
 * The attribute options decide which keys are always written and how missing keys are filled on
 * reading.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Ixdalin.Mobile.Sdk.IotData.Enums;
using System;
using System.ComponentModel;

namespace Ixdalin.Mobile.Sdk.IotData.Requests
{
    public class ScreenMovementLogRequest
    {
        /// <summary>
        /// JsonRequired makes Newtonsoft throw a JsonSerializationException when this value is
        /// null, or when the key is absent on reading.
        /// </summary>
        [JsonProperty("device_type")]
        [JsonRequired]
        public string DeviceType { get; set; }

        [JsonProperty("serial")]
        [JsonRequired]
        public string[] Serials { get; set; }

        /// <summary>
        /// When the key is missing, the initializer value is kept.
        /// </summary>
        [JsonProperty("action_type", DefaultValueHandling = DefaultValueHandling.Include)]
        [DefaultValue(typeof(ScreenLogActionType[]))]
        public ScreenLogActionType[] ActionType { get; set; } = new[] { ScreenLogActionType.ActuatorAction };

        /// <summary>
        /// Include writes the key even when it equals the attribute default, and a new instance
        /// asks for Success entries only.
        /// </summary>
        [JsonProperty("state", DefaultValueHandling = DefaultValueHandling.Include)]
        [JsonConverter(typeof(StringEnumConverter))]
        [DefaultValue(typeof(ScreenLogStateType[]))]
        public ScreenLogStateType[] State { get; set; } = new[] { ScreenLogStateType.Success };

        /// <summary>
        /// Start and Stop each read the clock at construction, Start first. An object built at
        /// 12:00 UTC spans from 12:00 the day before to a few ticks after 12:00, and that window
        /// does not move as the object ages.
        /// </summary>
        [JsonProperty("start", NullValueHandling = NullValueHandling.Ignore)]
        [DefaultValue(typeof(DateTime))]
        public DateTime Start { get; set; } = DateTime.UtcNow - TimeSpan.FromDays(1);

        [JsonProperty("stop", NullValueHandling = NullValueHandling.Ignore)]
        [DefaultValue(typeof(DateTime))]
        public DateTime Stop { get; set; } = DateTime.UtcNow;

        /// <summary>
        /// When the key is missing, Populate sets this to the declared default value, 200.
        /// </summary>
        [JsonProperty("limit", DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue(200)]
        public int Limit { get; set; } = 200;
    }
}
