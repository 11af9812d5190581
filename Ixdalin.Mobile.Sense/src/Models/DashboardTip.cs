using System.Collections.Generic;
using Ixdalin.Mobile.Sdk.IotData.Enums;
using Ixdalin.Mobile.Sense.Models.Enums;

namespace Ixdalin.Mobile.Sense.Models;

/// <summary>
/// The tip shown on top of the dashboard: one made by the app (setup steps left) or one sent by
/// the server, whose id, type and action go back with the user's answer.
/// </summary>
public class DashboardTip
{
    public string Message { get; set; }
    public DashboardTipTypeEnum Type { get; set; }
    public string Url { get; set; }
    public IEnumerable<string> Answers { get; set; }
    public string ServerId { get; set; }
    public ServerTipTypeEnum ServerType { get; set; }
    public ServerTipActionEnum ServerAction { get; set; }
}
