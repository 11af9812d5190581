/*
 * Treats the public static string fields of T as its set of allowed values. The fields declared on
 * T are read lazily, once per T. Validity checks compare each choice against them with an exact,
 * case-sensitive match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Ixdalin.Link.Utilities.Extensions.Enums;

public class EnumerationBase<T> where T : class
{
    private static readonly Lazy<IEnumerable<string>> Enumerations =
        new(GetEnumerations);

    public static IEnumerable<string> GetAll()
    {
        return Enumerations.Value;
    }

    public static bool IsValidOrEmpty(string choice)
    {
        return IsValidChoice(choice, validIfNull: true);
    }

    public static bool IsValid(string choice)
    {
        return IsValidChoice(choice);
    }

    public static void EnsureIsValid(string choice)
    {
        if (!IsValid(choice))
        {
            throw new ApplicationException($"{choice} is not a valid value for {typeof(T).Name}");
        }
    }



    /// <summary>
    /// Returns null if any choice is invalid, null included. Valid choices "a" and "b" with the
    /// default separator give "a,b".
    /// </summary>
    public static string AsString(string separator = ",", params string[] choices)
    {
        // If any of choice(s) is not valid, return null.
        if (choices.Any(choice => !IsValid(choice)))
        {
            return null;
        }

        return string.Join(separator, choices);
    }

    private static IEnumerable<string> GetEnumerations()
    {
        // Cast<string> requires every such field to hold a string.
        return typeof(T).GetFields(BindingFlags.DeclaredOnly | BindingFlags.Static | BindingFlags.Public)
            .Select(info => info.GetValue(null))
            .Cast<string>()
            .ToList();
    }

    private static bool IsValidChoice(string choice, bool validIfNull = false)
    {
        // Null counts as valid only through IsValidOrEmpty.
        return choice == null
            ? validIfNull
            : GetAll().Any(c => c.Equals(choice));
    }
}
