/*
 * Result envelope for SDK calls. The parameterless constructor means success, and any constructor
 * given an error code means failure. ValidationErrors starts out empty rather than null.
 */
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public class Response
    {
        public Response()
        {
            IsSuccess = true;
        }
        
        public Response(string errorCode)
        {
            IsSuccess = false;
            ErrorCode = errorCode;
        }
        
        public Response(string errorCode, string message) : this(errorCode)
        {
            Message = message;
        }

        public bool IsSuccess { get; set; }
        public string ErrorCode { get; set; }
        public string Message { get; set; }
        public List<ValidationError> ValidationErrors { get; set; } = new List<ValidationError>();
    }
}
