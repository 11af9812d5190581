/*
 * A fixed clock time stored as text in stamp; Span reads unparsable or null text as zero and
 * writes back in hh:mm:ss form.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl.Schedule
{
    public class FixedTimeOfDay: TimeOfDay
    {
        public override string TodType => "fixed";

        [JsonProperty("stamp")] public string Stamp { get; set; }

        [JsonIgnore]
        public TimeSpan Span { get => Stamp.ToTimeSpan() ?? TimeSpan.Zero; set => Stamp = value.ToTimeOfDay(); }

    }
}
