/*
 * Holds default automated cloud control settings as read from and written to JSON under snake_case
 * names. These are the temperature minimum, maximum and default, a list of time offsets, per-day
 * active flags, a start and end time, controller and schedule strings, the screen positions at
 * start and end, and a flag for copying the settings to all rooms.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl
{
    public class AccDefaultValues
    {
        [JsonProperty("t_min")]
        public float Tmin { get; set; }

        [JsonProperty("t_max")]
        public float Tmax { get; set; }

        [JsonProperty("t_default")]
        public float Tdefault { get; set; }

        [JsonProperty("offsets")]
        public List<TimeSpan> Offsets { get; set; }

        [JsonProperty("active_days")]
        public List<bool> ActiveDays { get; set; }

        [JsonProperty("start_at")]
        public TimeSpan StartAt { get; set; }

        [JsonProperty("end_at")]
        public TimeSpan EndAt { get; set; }

        [JsonProperty("controller_start")]
        public string ControllerStart { get; set; }

        [JsonProperty("default_schedule")]
        public string DefaultSchedule { get; set; }

        /// <summary>
        /// Written and read as the enum name through StringEnumConverter, whereas ClimateControl
        /// writes its positions as numbers through PositionConverter.
        /// </summary>
        [JsonProperty("screen_position_start")]
        [JsonConverter(typeof(StringEnumConverter))]
        public ScreenPosition ScreenPositionStart { get; set; }

        [JsonProperty("screen_position_end")]
        [JsonConverter(typeof(StringEnumConverter))]
        public ScreenPosition ScreenPositionEnd { get; set; }

        [JsonProperty("copy_settings_to_all_rooms")]
        public bool CopySettingsToAllRooms { get; set; }
    }
}
