namespace Ixdalin.Mobile.Core.Ui;

/// <summary>
/// Extension class for the IEnumerable.
/// </summary>
public static class IEnumerableExtensions
{
    /// <summary>
    /// Returns if there are any elements in the given IEnumerable.
    /// </summary>
    /// <typeparam name="T">The base Type of the IEnumerable.</typeparam>
    /// <param name="enumerable">The entered IEnumerable.</param>
    /// <returns>True if IEnumerable is null or empty.</returns>
    public static bool IsNullOrEmpty<T>(this IEnumerable<T> enumerable)
    {
        if (enumerable == null)
        {
            return true;
        }
        
        // An ICollection reports its Count without being enumerated, so a lazy sequence is only
        // touched for its first element.
        if (enumerable is ICollection<T> collection)
        {
            return collection.Count < 1;
        }

        return !enumerable.Any();
    }

    /// <summary>
    /// Runs the action on each element in order.
    /// </summary>
    /// <typeparam name="T">The base Type of the IEnumerable.</typeparam>
    /// <param name="enumerable">The entered IEnumerable.</param>
    /// <param name="action">The action to run on each element.</param>
    public static void ForEach<T>(this IEnumerable<T> enumerable, Action<T> action)
    {
        foreach (var item in enumerable)
        {
            action(item);
        }
    }
}
