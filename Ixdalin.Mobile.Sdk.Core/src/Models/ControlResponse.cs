using System.Collections.Generic;
using System.Linq;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
    /// <summary>
    /// Response of a control command: successful when no component failed. FailedStatuses holds
    /// the statuses of the components whose command failed; the first failure gives the error code
    /// and message.
    /// </summary>
    public class ControlResponse : Response
    {
        public ControlResponse(IList<ControlStatus> failedStatuses)
        {
            FailedStatuses = failedStatuses;
            IsSuccess = failedStatuses.Count == 0;
            ErrorCode = failedStatuses.FirstOrDefault()?.ErrorCode;
            Message = failedStatuses.FirstOrDefault()?.Reason;
        }

        public ControlResponse(Response response)
        {
            FailedStatuses = new List<ControlStatus>();
            IsSuccess = response.IsSuccess;
            ErrorCode = response.ErrorCode;
            Message = response.Message;
            ValidationErrors = response.ValidationErrors;
        }

        public IList<ControlStatus> FailedStatuses { get; }
    }
}
