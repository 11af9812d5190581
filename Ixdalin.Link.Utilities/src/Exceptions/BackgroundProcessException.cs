/*
 * Wraps a process's error text into one message that quotes both the process name and the error.
 */
using System;

namespace Ixdalin.Link.Utilities.Exceptions;

public class BackgroundProcessException : Exception
{
    public BackgroundProcessException(string exceptionInfo, string processName) 
        : base($"Process \"{processName}\" encountered an error \"{exceptionInfo}\"")
    {
        
    }
}
