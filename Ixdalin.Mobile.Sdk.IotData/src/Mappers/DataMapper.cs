/*
 * Turns sensor scale bands (Ticks), graph series and current-status readings into the SDK's
 * display models. Each band's or reading's Ap string is parsed, ignoring case, as a
 * SensorColorType name, so a string that is not a name makes Enum.Parse throw. The band mappers
 * differ in which end of the range they leave open, and in whether they mirror the scale around
 * 100 and swap High with Low.
 */
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.IotData.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Ixdalin.Mobile.Sdk.IotData.Enums;

namespace Ixdalin.Mobile.Sdk.IotData.Mappers
{
    internal static class DataMapper
    {
        public static SensorInfoStep ToModel(this Ticks source)
        {
            return new SensorInfoStep
            {
                ColorType = (SensorColorType)Enum.Parse(typeof(SensorColorType), source.Ap, true),
                Label = source.Label,
                LowerMargin = source.Min,
                UpperMargin = source.Max
            };
        }

        public static SensorInfoStep ToModelPollution(this Ticks source)
        {
            // The regex is case-sensitive, so only "High" and "Low" exactly as written are
            // swapped, wherever they appear: "TooHigh" becomes "TooLow". The range is mirrored on
            // a 0..100 scale and its ends trade places: Min 20 and Max 40 give LowerMargin 60 and
            // UpperMargin 80.
            string ap = Regex.Replace(source.Ap, "High|Low", m => m.Value.ToLower() == "high" ? "Low" : "High");
            string label = Regex.Replace(source.Label, "High|Low", m => m.Value.ToLower() == "high" ? "Low" : "High");

            var sensorInfoStep = new SensorInfoStep
            {
                ColorType = (SensorColorType)Enum.Parse(typeof(SensorColorType), ap, true),
                Label = label
            };
            sensorInfoStep.LowerMargin = 100 - source.Max;
            sensorInfoStep.UpperMargin = 100 - source.Min;

            return sensorInfoStep;
        }

        public static SensorInfoStep ToMinMaxFadeModel(this Ticks source)
        {
            var model = new SensorInfoStep
            {
                ColorType = (SensorColorType)Enum.Parse(typeof(SensorColorType), source.Ap, true),
                Label = source.Label,
                LowerMargin = source.Min,
                UpperMargin = source.Max
            };
            // The "too low" band gets a default lower margin and the "too high" band a default
            // upper margin, which leaves the outer bands open-ended. Label matching ignores case,
            // and every other label keeps Min and Max as the initializer set them.
            if (source.Label.ToLower() == "too low")
            {
                model.LowerMargin = default;
                model.UpperMargin = source.Max;
            }
            else if (source.Label.ToLower() == "too high")
            {
                model.LowerMargin = source.Min;
                model.UpperMargin = default;
            }
            else
            {
                model.LowerMargin = source.Min;
                model.UpperMargin = source.Max;
            }

            return model;
        }

        public static SensorInfoStep ToMaxFadeModel(this Ticks source)
        {
            var model = new SensorInfoStep
            {
                ColorType = (SensorColorType)Enum.Parse(typeof(SensorColorType), source.Ap, true),
                Label = source.Label,
                LowerMargin = source.Min,
                UpperMargin = source.Max
            };
            // Only the "too high" band is left open at the top.
            if (source.Label.ToLower() == "too high")
            {
                model.LowerMargin = source.Min;
                model.UpperMargin = default;
            }
            else
            {
                model.LowerMargin = source.Min;
                model.UpperMargin = source.Max;
            }

            return model;
        }

        public static SensorInfoStep ToMaxVOCFadeModel(this Ticks source)
        {
            var model = new SensorInfoStep
            {
                ColorType = (SensorColorType)Enum.Parse(typeof(SensorColorType), source.Ap, true),
                Label = source.Label,
                LowerMargin = source.Min,
                UpperMargin = source.Max
            };
            // This works like ToMaxFadeModel, but it keys on the label "high".
            if (source.Label.ToLower() == "high")
            {
                model.LowerMargin = source.Min;
                model.UpperMargin = default;
            }
            else
            {
                model.LowerMargin = source.Min;
                model.UpperMargin = source.Max;
            }

            return model;
        }

        /// <summary>
        /// Reads the entry at index datapoint from the shared time axis and from the named sensor's
        /// series. An unknown sensor gives the value type's default instead of failing. Each call
        /// copies the whole axis with ToArray.
        /// </summary>
        public static DeviceGraphDataPoint ToModel(this WeekDayGraphModel source, string sensor, int datapoint)
        {
            return new DeviceGraphDataPoint()
            {
                DateTime = source.Abscis.ToArray()[datapoint],
                Value = source.Sensor.ContainsKey(sensor) ? source.Sensor[sensor].Value[datapoint] : default,
                Event = null
            };
        }

        /// <summary>
        /// Event is the first trigger whose Abscis equals this point's time, or null if there is
        /// none; the axis is copied into an array again for each trigger checked.
        /// </summary>
        public static DeviceGraphDataPoint ToModel(this HomeModelEnum source, int datapoint, List<HomeTrigger> triggers)
        {
            return new DeviceGraphDataPoint
            {
                DateTime = source.Output.Graph.Abscis.ToArray()[datapoint],
                Value = source.Output.Graph.Value.ToArray()[datapoint],
                Event = triggers.FirstOrDefault(x => x.Abscis == source.Output.Graph.Abscis.ToArray()[datapoint])
            };
        }

        public static SensorCurrentStatus ToModel(this CurrentStatusSensor source)
        {
            return new SensorCurrentStatus
            {
                ColorType = (SensorColorType)Enum.Parse(typeof(SensorColorType), source.Ap, true),
                ApLabel = source.ApLabel,
                Icon = source.Icon,
                SubTitle = source.SubTitle,
                Title = source.Title,
                Unit = source.Unit,
                Value = source.Value
            };
        }

        /// <summary>
        /// Builds a new list. Each band keeps its Ap, and its label becomes "Low" for "high",
        /// "High" for "low" and "Medium" for anything else, ignoring case. Its range is mirrored,
        /// so Min 10 and Max 30 give Min 70 and Max 90. Unlike ToModelPollution, this does not swap
        /// Ap.
        /// </summary>
        public static List<Ticks> InvertedTicks(this IEnumerable<Ticks> comfortIndexTicks)
        {
            var result = new List<Ticks>();

            foreach (var ticks in comfortIndexTicks)
            {
                var invertedLabel = "Medium";
                if (ticks.Label.ToLower() == "high")
                {
                    invertedLabel = "Low";
                }
                else if (ticks.Label.ToLower() == "low")
                {
                    invertedLabel = "High";
                }

                var invertedTicks = new Ticks
                {
                    Ap = ticks.Ap,
                    Label = invertedLabel,

                    Min = 100 - ticks.Max,
                    Max = 100 - ticks.Min,
                };
                result.Add(invertedTicks);
            }

            return result;
        }
    }
}
