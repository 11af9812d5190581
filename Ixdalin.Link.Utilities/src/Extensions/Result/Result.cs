namespace Ixdalin.Link.Utilities.Extensions.Result
{
    /// <summary>
    /// Outcome of an operation: success, or failure with the error text.
    /// </summary>
    public class Result
    {
        protected Result(bool isSuccess, string error)
        {
            IsSuccess = isSuccess;
            Error = error;
        }

        public bool IsSuccess { get; }

        public bool IsFailure => !IsSuccess;

        public string Error { get; }

        public static Result Ok() => new Result(true, string.Empty);

        public static Result<T> Ok<T>(T value) => new Result<T>(value, true, string.Empty);

        public static Result Fail(string message) => new Result(false, message);

        public static Result<T> Fail<T>(string message) => new Result<T>(default, false, message);
    }

    /// <summary>
    /// Outcome of an operation that yields a value on success.
    /// </summary>
    public class Result<T> : Result
    {
        protected internal Result(T value, bool isSuccess, string error) : base(isSuccess, error)
        {
            Value = value;
        }

        public T Value { get; }
    }
}
