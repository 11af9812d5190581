/*
 * Carries one boolean, Success, as the outcome of a feedback request.
 */
namespace Ixdalin.Mobile.Sdk.IotData.Responses
{
    public class AiTipsFeedbackResponse
    {
        public bool Success { get; set; }
    }
}
