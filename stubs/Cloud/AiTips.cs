using Newtonsoft.Json.Linq;

namespace Cloud;

/// <summary>AiTips: feedback on tips (a tip with feedback is not offered again) and the alerts of the user's devices.</summary>
internal static partial class Api
{
    private static readonly string[] AlertStates = { "NOT_SEEN", "VIEWED", "DELETED" };

    private static IEnumerable<Route> AiTipsRoutes() => new[]
    {
        Post("aitips/aitips/feedbacks", TipFeedback),
        Post("aitips/feedbacks", TipFeedback),
        Get("aitips/alerts/user", c => Alerts(c, c.State.DevicesOf(c.User), 200)),
        Get("aitips/alerts/device/{type}/{serial}", c => DataDevice(c, c["serial"], out var device) ?? Alerts(c, new[] { device! }, 50)),
        Post("aitips/alerts/feedback", AlertFeedback),
    };

    private static Reply TipFeedback(Call c)
    {
        if (string.IsNullOrEmpty(c.Text("message_id")))
        {
            return new Reply(400, new JObject { ["error"] = "message_id is required" });
        }

        if (DataDevice(c, c.Text("serial") ?? "", out _) is { } error)
        {
            return error;
        }

        var feedback = (JObject)c.Body!.DeepClone();
        feedback["userId"] = c.User.Id;
        feedback["time"] = c.Now;
        c.State.TipFeedbacks.Add(feedback);
        return Ok(new { success = true });
    }

    private static Reply Alerts(Call c, IEnumerable<Device> devices, int defaultLimit)
    {
        var filters = c.Query["filters"].Select(f => int.TryParse(f, out var i) && i >= 0 && i < AlertStates.Length ? AlertStates[i] : null).OfType<string>().ToList();
        var limit = int.TryParse(c.Query["limit"], out var l) ? l : defaultLimit;
        var byserial = devices.ToDictionary(d => d.SerialNumber);
        return Ok(new JArray(c.State.Alerts
            .Where(a => byserial.ContainsKey(a.SerialNumber) && (filters.Count == 0 ? a.State != "DELETED" : filters.Contains(a.State)))
            .OrderByDescending(a => a.Timestamp).Take(limit)
            .Select(a => JObject.FromObject(new
            {
                user_id = c.User.Id.ToString(),
                alert_id = a.AlertId,
                alert_title = a.Title,
                alert_description = a.Description,
                alert_view_status = a.State,
                device_type = byserial[a.SerialNumber].ProductFamilyType,
                Serial = a.SerialNumber,
                Timestamp = a.Timestamp,
                Metadata = new { association_id = a.AssociationId },
            }))));
    }

    /// <summary>view_status comes as the number of AlertStateEnum or as its text.</summary>
    private static Reply AlertFeedback(Call c)
    {
        var alert = c.State.Alerts.FirstOrDefault(a => a.AlertId == c.Text("alert_id") && c.State.DevicesOf(c.User).Any(d => d.SerialNumber == a.SerialNumber));
        if (alert == null)
        {
            return NotFound("Unknown alert");
        }

        var status = c.Field("view_status");
        var state = status?.Type == JTokenType.Integer ? AlertStates.ElementAtOrDefault((int)status) : AlertStates.FirstOrDefault(s => s == (string?)status);
        if (state == null)
        {
            return new Reply(400, new JObject { ["error"] = "Unknown view_status" });
        }

        alert.State = state;
        return Ok(JValue.CreateString(state));
    }
}
