using Newtonsoft.Json.Linq;

namespace Cloud;

/// <summary>AiTips: feedback on tips (a tip with feedback is not offered again).</summary>
internal static partial class Api
{
    private static IEnumerable<Route> AiTipsRoutes() => new[]
    {
        Post("aitips/aitips/feedbacks", TipFeedback),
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
}
