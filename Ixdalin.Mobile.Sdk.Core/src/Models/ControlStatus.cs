/*
 * Outcome of controlling one component: a success flag, or an error code and a reason.
 */
namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public class ControlStatus
    {
        public Component Component { get; set; }
        
        public bool Success { get; set; }
        
        public string ErrorCode { get; set; }
        
        public string Reason { get; set; }
    }
}
