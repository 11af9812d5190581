/*
 * A time relative to sunrise or sunset, with an offset and a limit. The offset is kept as private
 * text behind OffsetSpan, which reads unparsable text as zero. The limit lives in a single _limit
 * field and reaches JSON through private not_before for sunrise or not_after for sunset; the
 * property that does not match the sun position reads as null.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl.Schedule
{
    public class SunBasedTimeOfDay: TimeOfDay
    {
        public override string TodType => "sun_based";
        [JsonProperty("sun_position")]
        [JsonConverter(typeof(StringEnumConverter))]
        public SunPosition SunPosition { get; set; }
        [JsonProperty("offset")] 
        public TimeSpan OffsetSpan { get => Offset.ToTimeSpan() ?? TimeSpan.Zero; set => Offset = value.ToTimeOfDay();  }

        [JsonProperty("limit")]
        [JsonIgnore]
        public TimeSpan Limit
        {
            // Throws for any sun position other than Sunrise or Sunset.
            get => SunPosition switch
            {
                SunPosition.Sunrise => NotBefore.ToTimeSpan() ?? TimeSpan.Zero,
                SunPosition.Sunset => NotAfter.ToTimeSpan() ?? TimeSpan.Zero,
                _ => throw new Exception("Invalid sun position value")
            };
            set
            {
                if (SunPosition == SunPosition.Sunrise)
                {
                    NotBefore = value.ToString();
                    NotAfter = null;
                }
                else
                {
                    NotBefore = null;
                    NotAfter = value.ToString();
                }
            }
        }

        [JsonIgnore]
        string Offset { get; set; }

        [JsonProperty("not_before")]
        string NotBefore
        {
            get => SunPosition == SunPosition.Sunrise ? _limit.ToString() : null;
            // Ignored unless the position is already Sunrise, and NotAfter likewise needs Sunset,
            // so SunPosition must be set before a limit is assigned or the value is lost.
            set { if (SunPosition == SunPosition.Sunrise) _limit = value.ToTimeSpan() ?? TimeSpan.Zero; }
        }

        [JsonProperty("not_after")]
        string NotAfter
        {
            get => SunPosition == SunPosition.Sunset ? _limit.ToString() : null;
            set { if (SunPosition == SunPosition.Sunset) _limit = value.ToTimeSpan() ?? TimeSpan.Zero; }
        }

        private TimeSpan _limit;
    }
}
