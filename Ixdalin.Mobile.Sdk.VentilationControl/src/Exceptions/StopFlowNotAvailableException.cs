namespace Ixdalin.Mobile.Sdk.VentilationControl.Exceptions
{
    using Ixdalin.Mobile.Sdk.Core.Exceptions;

    /// <summary>
    /// Thrown when the unit's room settings carry no stop flow decision control, i.e. the unit does
    /// not support it. ResponseContent holds what was known about the failure.
    /// </summary>
    public class StopFlowNotAvailableException<T> : BaseSdkException
    {
        public StopFlowNotAvailableException(T responseContent)
            : base($"Stop flow decision control is not available on this unit: {responseContent}")
        {
            ResponseContent = responseContent;
        }

        public T ResponseContent { get; }
    }
}
