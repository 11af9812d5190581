/*
 * Exception that carries only a message supplied by the caller.
 */
using System;

namespace Ixdalin.Link.Utilities.Exceptions;

public class ExternalServiceException : Exception
{
    public ExternalServiceException(string message) : base(message)
    {
    }
}
