/*
 * Exception with a fixed message saying the given Id was null.
 */
using System;

namespace Ixdalin.Link.Utilities.Exceptions;

public class IdNullOrEmptyException : Exception
{
    public IdNullOrEmptyException() : base($"The Id you provided was null")
    {
        
    }
}
