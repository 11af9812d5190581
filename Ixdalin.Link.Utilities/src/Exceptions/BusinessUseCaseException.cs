/*
 * Joins the distinct violations with "; ". For example, ["a","a","b"] ends the message with "a;
 * b", and an empty list leaves that part blank.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixdalin.Link.Utilities.Exceptions;

public class BusinessUseCaseException : Exception
{
    public BusinessUseCaseException(IList<string> violations) 
        : base($"Violation of following use case rules {(violations.Any() ? violations.Distinct().Aggregate((a, b) => a + "; " + b) : "")}")
    {
        
    }
}
