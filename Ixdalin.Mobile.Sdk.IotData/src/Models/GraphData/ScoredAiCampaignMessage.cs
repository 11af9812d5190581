/*
 * Pairs an AiCampaignMessage with an integer score; with no JSON attributes, property names are
 * used.
 */
using Ixdalin.Mobile.Sdk.IotData.Enums;

namespace Ixdalin.Mobile.Sdk.IotData.Models.GraphData
{
    public class ScoredAiCampaignMessage
    {
        public int Score { get; set; }
        public AiCampaignMessage Message { get; set; }
    }
}
