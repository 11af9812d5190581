/*
 * Turns FluentValidation failures into Failures, a map from each property name to all of its error
 * messages. The parameterless constructor leaves the map empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FluentValidation.Results;

namespace Ixdalin.Link.Utilities.Exceptions;

[Serializable]
public class ValidationException : Exception
{
    public Dictionary<string, string[]> Failures { get; set; }

    public ValidationException() : base("one or more validation failures have occured")
    {
        Failures = new Dictionary<string, string[]>();
    }

    public ValidationException(List<ValidationFailure> failures) : this()
    {
        // For example, Name "required", Name "too long" and Age "negative" give Name → [required,
        // too long] and Age → [negative].
        foreach (var propertyName in failures.Select(e => e.PropertyName).Distinct())
        {
            var propertyFailures = failures
                .Where(e => e.PropertyName == propertyName)
                .Select(e => e.ErrorMessage)
                .ToArray();

            Failures.Add(propertyName, propertyFailures);
        }
    }
}
