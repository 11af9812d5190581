/*
 * Abstract root of the SDK exceptions, which only passes a message and an optional inner exception
 * on to Exception.
 */
using System;

namespace Ixdalin.Mobile.Sdk.Core.Exceptions
{
    public abstract class BaseSdkException : Exception
    {
        protected BaseSdkException(string message)
            : base(message)
        {
        }

        protected BaseSdkException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
