/*
 * Deletion failure that names the entity and key. DeleteFailureMessages carries Description text
 * that EnumExtensions.GetDescription can read.
 */
using System;
using System.ComponentModel;

namespace Ixdalin.Link.Utilities.Exceptions;

public enum DeleteFailureMessages
{
    [Description("Entity is not deletable")]
    EntityNotDeletable = 1,
}

public class DeleteFailureException : Exception
{
    public DeleteFailureException(string name, object key, string message) 
        : base($"Deletion of entity \"{name}\" ({key}) failed. {message}")
    {
        
    }
}
