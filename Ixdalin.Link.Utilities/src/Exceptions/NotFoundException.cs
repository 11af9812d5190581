/*
 * Reports a missing entity, quoting its name and key.
 */
using System;

namespace Ixdalin.Link.Utilities.Exceptions;

public class NotFoundException : Exception
{
    public NotFoundException(string name, object key)
        : base($"Entity \"{name}\" ({key}) was not found.")
    { }
}
