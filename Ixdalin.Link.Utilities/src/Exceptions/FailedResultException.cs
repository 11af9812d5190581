/*
 * Message-only exception whose StackTrace always reports an empty string.
 */
using System;

namespace Ixdalin.Link.Utilities.Exceptions;

public class FailedResultException : Exception
{
    public FailedResultException(string message) : base(message)
    {
    }

    public override string StackTrace => "";
}
