/*
 * Reports the outcome of an AI tips feedback call as one Success flag.
 */
namespace Ixdalin.Mobile.Sdk.IotData.Responses
{
    public class AITipsFeedbackResponse
    {
         public bool Success { get; set; }
    }
}
