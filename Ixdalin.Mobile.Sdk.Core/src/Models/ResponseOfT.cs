/*
 * Response that carries a result value, which can come with a failure too; each constructor sets
 * IsSuccess itself after the base constructor has set it true.
 */
namespace Ixdalin.Mobile.Sdk.Core.Models
{
    public class Response<T> : Response
    {
        public Response(T result)
        {
            Result = result;
            IsSuccess = true;
        }

        public Response(T result, string errorCode)
        {
            Result = result;
            IsSuccess = false;
            ErrorCode = errorCode;
        }

        public Response(T result, string errorCode, string message) : this(result, errorCode)
        {
            Message = message;
        }

        public T Result { get; set; }
    }
}
