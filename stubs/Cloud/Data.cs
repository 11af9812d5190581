/*
 * Serves the data endpoints from the in-memory CloudState: each handler finds a device linked to
 * the calling user, advances its sample series to the current time, and derives every value from
 * those samples and the bands of each parameter. The comfort index averages a score per comfort
 * parameter (100 minus 40 per severity step), and pollution is 100 minus that average. Home and
 * history graphs average samples into hourly or six-hourly buckets ending at the current hour.
 * Status and tip replies go through PerComponent, once per comma-separated component URI, and tips
 * the user already answered are skipped.
 */
using Newtonsoft.Json.Linq;

namespace Cloud;

/// <summary>
/// Data: every reply is computed from the measurement series of the device (its own reports, plus
/// what the add-measurement endpoints added) and the bands of each parameter.
/// </summary>
internal static partial class Api
{
    private const string ComfortIndex = "comfortIndex";
    private const string Pollution = "pollution";
    private const string AllGood = "All values are within their comfort range.";

    private static IEnumerable<Route> DataRoutes() => new[]
    {
        Get("dataapp/app/ticks/{parameter}", GetTicks),
        Get("dataapp/app/{deviceType}/{serial}/home", GetHome),
        Get("dataapp/app/{deviceType}/{serial}/zone/{zone}/history/{span}", GetHistory),
        Get("dataapp/data/status", c => PerComponent(c, (d, now) => StatusJson(c.State, d, now))),
        Get("dataapp/data/aitips", c => PerComponent(c, (d, now) => TipJson(c, d, now))),
    };

    /// <summary>The linked device with this serial, its series brought up to now; or the error reply.</summary>
    private static Reply? DataDevice(Call c, string serial, out Device? device)
    {
        device = c.State.Devices.FirstOrDefault(d => d.SerialNumber == serial);
        if (device == null)
        {
            return NotFound($"Unknown device {serial}");
        }

        if (!device.Roles.ContainsKey(c.User.Id))
        {
            return Forbidden($"Device {serial} is not linked to the user");
        }

        device.Advance(c.Now, c.Now, c.State.SeriesStepMinutes);
        return null;
    }

    /// <summary>Answers {uri: value} for each of the comma-separated "{type}/{serial}/{component}/{key}" URIs.</summary>
    private static Reply PerComponent(Call c, Func<Device, DateTime, JToken> value)
    {
        var result = new JObject();
        foreach (var uri in c.Query["component_uris"].ToString().Split(',', StringSplitOptions.RemoveEmptyEntries))
        {
            var parts = uri.Split('/');
            if (parts.Length < 2)
            {
                return new Reply(400, new JObject { ["error"] = $"Malformed component URI {uri}" });
            }

            if (DataDevice(c, parts[1], out var device) is { } error)
            {
                return error;
            }

            result[uri] = value(device!, c.Now);
        }

        return result.Count == 0 ? new Reply(400, new JObject { ["error"] = "component_uris is required" }) : Ok(result);
    }

    // ---- values

    private static IEnumerable<string> BaseParameters(CloudState state, Device device) =>
        state.Parameters.Keys.Where(p => device.Samples.Any(s => s.Parameter == p));

    private static IEnumerable<string> ComfortParameters(CloudState state, Device device) =>
        BaseParameters(state, device).Where(p => state.Parameters[p].InComfort);

    /// <summary>Comfort scores each parameter by its band (100, 60 or 20) and averages them; pollution is its complement.</summary>
    private static double? Derived(CloudState state, Device device, string parameter, Func<string, double?> valueOf)
    {
        var scores = ComfortParameters(state, device).Select(p => valueOf(p) is { } v ? 100 - 40 * state.Parameters[p].Rate(v).Severity : (double?)null)
            .OfType<double>().ToList();
        if (scores.Count == 0)
        {
            return null;
        }

        var comfort = Math.Round(scores.Average(), 1);
        return parameter == Pollution ? 100 - comfort : comfort;
    }

    private static bool IsDerived(string parameter) => parameter is ComfortIndex or Pollution;

    private static double? Average(CloudState state, Device device, string parameter, DateTime from, DateTime to)
    {
        if (IsDerived(parameter))
        {
            return Derived(state, device, parameter, p => Average(state, device, p, from, to));
        }

        var values = device.Samples.Where(s => s.Parameter == parameter && s.Time >= from && s.Time < to).Select(s => s.Value).ToList();
        return values.Count == 0 ? null : Math.Round(values.Average(), 1);
    }

    private static Sample? Latest(Device device, string parameter, DateTime now) =>
        device.Samples.Where(s => s.Parameter == parameter && s.Time <= now).MaxBy(s => s.Time);

    private static double? Current(CloudState state, Device device, string parameter, DateTime now) =>
        IsDerived(parameter) ? Derived(state, device, parameter, p => Latest(device, p, now)?.Value) : Latest(device, parameter, now)?.Value;

    private static string WorstAp(CloudState state, Device device, DateTime now) =>
        ComfortParameters(state, device).Select(p => state.Parameters[p].Rate(Latest(device, p, now)!.Value))
            .OrderByDescending(b => b.Severity).FirstOrDefault()?.AP ?? "UNKNOWN";

    /// <summary>Bucket starts and values; buckets end at the current hour.</summary>
    private static (List<DateTime> Abscis, List<double?> Values) Buckets(CloudState state, Device device, string parameter, DateTime from, DateTime to, TimeSpan step)
    {
        var abscis = new List<DateTime>();
        for (var t = from; t < to; t += step)
        {
            abscis.Add(t);
        }

        return (abscis, abscis.Select(t => Average(state, device, parameter, t, t + step)).ToList());
    }

    private static DateTime HourStart(DateTime time) => new(time.Year, time.Month, time.Day, time.Hour, 0, 0, DateTimeKind.Utc);

    // ---- ticks

    private static JArray TicksJson(ParameterInfo info) => new(info.Bands.Select((band, i) => JObject.FromObject(new
    {
        min = i == 0 ? null : info.Bands[i - 1].Max, max = band.Max, label = band.Label, AP = band.AP,
    })));

    private static Reply GetTicks(Call c)
    {
        if (!c.State.Parameters.TryGetValue(c["parameter"], out var info))
        {
            return NotFound($"Unknown parameter {c["parameter"]}");
        }

        return Ok(new JObject
        {
            ["parameter"] = c["parameter"],
            ["ticks"] = TicksJson(info),
            ["range"] = JObject.FromObject(new
            {
                minimal_lower = (int)info.YMin,
                maximal_lower = (int)(info.Bands.First().Max ?? info.YMax),
                minimal_upper = (int)(info.Bands.Count > 1 ? info.Bands[^2].Max ?? info.YMin : info.YMin),
                maximal_upper = (int)info.YMax,
            }),
            ["unit"] = info.Unit,
        });
    }

    // ---- status, tips, triggers

    private static JToken StatusJson(CloudState state, Device device, DateTime now)
    {
        var parameters = BaseParameters(state, device).Select(p =>
        {
            var info = state.Parameters[p];
            var band = info.Rate(Latest(device, p, now)!.Value);
            return new { name = p, title = info.Title, subtitle = band.Label, icon = info.Icon, value = (int)Math.Round(Latest(device, p, now)!.Value), AP_label = band.Label, AP = band.AP };
        }).ToList();
        return JObject.FromObject(new
        {
            metadata = new { icon = device.Icon },
            status = new { time = device.Samples.Max(s => s.Time).ToString("o"), AP = WorstAp(state, device, now) },
            parameters,
        });
    }

    private static JObject SensorJson(ParameterInfo info, double value)
    {
        var band = info.Rate(value);
        return JObject.FromObject(new { icon = info.Icon, AP = band.AP, AP_label = band.Label, value, unit = info.Unit, title = info.Title, subtitle = band.Label });
    }

    /// <summary>The advice of the worst band a parameter is in now, leaving out tips the user already answered.</summary>
    private static (string Id, string Text, Band? Band) Tip(Call c, Device device, DateTime now)
    {
        var answered = c.State.TipFeedbacks.Where(f => (string?)f["serial"] == device.SerialNumber).Select(f => (string?)f["message_id"]).ToHashSet();
        var worst = ComfortParameters(c.State, device)
            .Select(p => (Parameter: p, Band: c.State.Parameters[p].Rate(Latest(device, p, now)!.Value)))
            .Where(x => x.Band.Severity > 0 && x.Band.Advice != null && !answered.Contains($"{x.Parameter}:{x.Band.Label}"))
            .OrderByDescending(x => x.Band.Severity).FirstOrDefault();
        return worst.Parameter == null ? ("all-good", AllGood, null) : ($"{worst.Parameter}:{worst.Band.Label}", worst.Band.Advice!, worst.Band);
    }

    /// <summary>A band with answer options asks its advice as a question; one with a page links to it.</summary>
    private static JObject TipMessage(string id, string text, Band? band) => JObject.FromObject(new
    {
        id, type = band == null ? "INFO" : band.Options != null ? "QUESTION" : "CALL_TO_ACTION", action = band?.Url != null ? "OPEN_URL" : "NONE",
        url = band?.Url, text, options = band?.Options ?? new List<string>(), zone = "0",
    });

    private static JToken TipJson(Call c, Device device, DateTime now)
    {
        var (id, text, band) = Tip(c, device, now);
        return new JObject { ["AI_text"] = text, ["message"] = TipMessage(id, text, band) };
    }

    /// <summary>A trigger marks each moment a parameter left its normal band.</summary>
    private static IEnumerable<JObject> Triggers(CloudState state, Device device, DateTime from, DateTime to)
    {
        foreach (var parameter in ComfortParameters(state, device))
        {
            var info = state.Parameters[parameter];
            var previous = 0;
            foreach (var sample in device.Samples.Where(s => s.Parameter == parameter && s.Time < to).OrderBy(s => s.Time))
            {
                var band = info.Rate(sample.Value);
                if (band.Severity > 0 && previous == 0 && sample.Time >= from)
                {
                    yield return JObject.FromObject(new
                    {
                        abscis = sample.Time, type = parameter, zone = "0", label = $"{info.Title}: {band.Label}", icon = info.Icon, priority = 3 - band.Severity,
                    });
                }

                previous = band.Severity;
            }
        }
    }

    // ---- home, history

    private static JObject AxesJson(string parameter, ParameterInfo info) => JObject.FromObject(new
    {
        ymin = info.YMin, ymax = info.YMax, title = info.Title, subtitle = info.Unit, ticks = TicksJson(info), plotname = parameter,
    });

    private static Reply GetHome(Call c)
    {
        if (DataDevice(c, c["serial"], out var device) is { } error)
        {
            return error;
        }

        var state = c.State;
        var now = c.Now;
        var sensors = BaseParameters(state, device!).ToList();
        var zone = new JObject
        {
            ["name"] = device!.Name ?? device.RoomType,
            ["type"] = device.RoomType,
            ["parameter"] = JObject.FromObject(new { AP = WorstAp(state, device, now), profile = device.Profile, time = sensors.Max(p => Latest(device, p, now)!.Time) }),
        };
        var (id, text, band) = Tip(c, device, now);
        var message = TipMessage(id, text, band);
        // The app plots the pollution index for a Sense and the airflow for the ventilation units.
        var graphParameter = device.ProductFamilyType != "SENSE" && sensors.Contains("airflow") ? "airflow" : Pollution;
        var (abscis, values) = Buckets(state, device, graphParameter, HourStart(now).AddHours(-23), now, TimeSpan.FromHours(1));
        var sensorValues = new JObject();
        foreach (var p in sensors)
        {
            sensorValues[p] = SensorJson(state.Parameters[p], Latest(device, p, now)!.Value);
        }

        return Ok(new JObject
        {
            ["device_type"] = device.ProductFamilyType,
            ["device_name"] = device.Name,
            ["serial"] = device.SerialNumber,
            ["zone"] = new JObject { ["0"] = zone },
            ["zones"] = new JArray("0"),
            ["output"] = JObject.FromObject(new
            {
                AP = zone["parameter"]!["AP"],
                AI_text = text,
                graph = new { label = state.Parameters[graphParameter].Title, unit = state.Parameters[graphParameter].Unit, abscis, value = values },
                trigger = Triggers(state, device, abscis[0], now),
                message,
            }),
            ["zoneViews"] = new JObject
            {
                // The graphed parameter is listed (the app finds the graph by it); only measured ones have current values.
                ["0"] = new JObject { ["zone"] = zone, ["sensors"] = new JArray(sensors.Append(graphParameter).Distinct()), ["sensor"] = sensorValues, ["output"] = new JObject { ["AI_text"] = text, ["message"] = message } },
            },
        });
    }

    private static Reply GetHistory(Call c)
    {
        if (DataDevice(c, c["serial"], out var device) is { } error)
        {
            return error;
        }

        if (c["zone"] != "0")
        {
            return NotFound($"Unknown zone {c["zone"]}");
        }

        var (count, step) = c["span"] switch { "day" => (24, TimeSpan.FromHours(1)), "week" => (28, TimeSpan.FromHours(6)), _ => (0, TimeSpan.Zero) };
        if (count == 0)
        {
            return new Reply(400, new JObject { ["error"] = $"Unknown span {c["span"]}" });
        }

        var end = HourStart(c.Now).AddHours(1);
        var sensors = BaseParameters(c.State, device!).Concat(ComfortParameters(c.State, device!).Any() ? new[] { ComfortIndex } : Array.Empty<string>()).ToList();
        var sensor = new JObject();
        List<DateTime> abscis = new();
        foreach (var p in sensors)
        {
            var info = c.State.Parameters[p];
            (abscis, var values) = Buckets(c.State, device!, p, end - step * count, end, step);
            sensor[p] = JObject.FromObject(new { icon = info.Icon, unit = info.Unit, value = values, axes = AxesJson(p, info) });
        }

        return Ok(new JObject { ["sensors"] = new JArray(sensors), ["sensor"] = sensor, ["abscis"] = new JArray(abscis) });
    }
}
