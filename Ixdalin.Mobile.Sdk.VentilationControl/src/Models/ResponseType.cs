namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// Outcome of a call: IsSuccess with its Result, or the Errors that explain the failure.
    /// </summary>
    public class ResponseType<T>
    {
        public bool IsSuccess { get; set; }

        public T Result { get; set; }

        public List<Error> Errors { get; set; }
    }
}
