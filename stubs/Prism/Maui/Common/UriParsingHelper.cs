// Stand-in for Prism.Common.UriParsingHelper: splitting navigation URIs into page segments and their parameters.
using Prism.Navigation;

namespace Prism.Common;

public static class UriParsingHelper
{
    private static readonly char[] PathDelimiter = { '/' };

    /// <summary>"/A/B" becomes an absolute URI; anything else keeps its own form ("app:///A" absolute, "A/B" relative).</summary>
    public static Uri Parse(string uri)
    {
        ArgumentNullException.ThrowIfNull(uri);
        return uri.StartsWith('/')
            ? new Uri("http://localhost" + uri, UriKind.Absolute)
            : new Uri(uri, UriKind.RelativeOrAbsolute);
    }

    /// <summary>The path segments in order, each with its own query ("A?x=1").</summary>
    public static Queue<string> GetUriSegments(Uri uri)
    {
        if (!uri.IsAbsoluteUri)
        {
            uri = new Uri("http://localhost/" + uri.OriginalString, UriKind.Absolute);
        }

        var segments = new Queue<string>();
        foreach (var segment in uri.PathAndQuery.Split(PathDelimiter, StringSplitOptions.RemoveEmptyEntries))
        {
            segments.Enqueue(Uri.UnescapeDataString(segment));
        }

        return segments;
    }

    public static string GetSegmentName(string segment) => segment.Split('?')[0];

    /// <summary>The parameters in the query of one segment ("A?x=1" gives x = "1").</summary>
    public static INavigationParameters GetSegmentParameters(string? segment)
    {
        var query = string.Empty;
        var indexOfQuery = segment?.IndexOf('?') ?? -1;
        if (indexOfQuery > 0)
        {
            query = segment![indexOfQuery..];
        }

        return new NavigationParameters(query);
    }

    /// <summary>The segment's own parameters followed by those given for the whole navigation.</summary>
    public static INavigationParameters GetSegmentParameters(string? segment, INavigationParameters? parameters)
    {
        var segmentParameters = GetSegmentParameters(segment);
        if (parameters is not null)
        {
            foreach (var parameter in parameters)
            {
                segmentParameters.Add(parameter.Key, parameter.Value);
            }
        }

        return segmentParameters;
    }
}
