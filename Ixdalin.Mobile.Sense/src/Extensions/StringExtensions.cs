using System.Text.RegularExpressions;
using Ixdalin.Mobile.Sense.Models;
using Ixdalin.Mobile.Sense.Models.Enums;
using Ixdalin.Mobile.Sense.Utils;


namespace Ixdalin.Mobile.Sense.Extensions;

public static class StringExtensions
{
    /// <summary>
    /// Will underline the part of the text. Used for making url's clickable. 
    /// </summary>
    /// <param name="searchString">the part to underline</param>
    public static FormattedString Underline(this string text, string searchString)
    {
        // When the search text is absent, the plain string converts to a FormattedString with a
        // single span.
        if (!text.Contains(searchString, StringComparison.OrdinalIgnoreCase))
        {
            return text;
        }

        FormattedString formattedString = new();
        // The capture group keeps the matched parts in the split result, with their original
        // casing. Escaping makes URL characters such as dots match literally.
        string[] splits = Regex.Split(text, "(" + Regex.Escape(searchString) + ")", RegexOptions.IgnoreCase);

        foreach (string split in splits)
        {
            formattedString.Spans.Add(split.Equals(searchString, StringComparison.OrdinalIgnoreCase) ? new Span { Text = split, TextDecorations = Microsoft.Maui.TextDecorations.Underline } : new Span { Text = split });
        }

        return formattedString;
    }

    /// <summary>
    /// Converts text with bold tags to a formattedstring with spans in the bold font.
    /// </summary>
    /// <param name="text">The string to convert.</param>
    /// <param name="fontSize">The fontsize.</param>
    /// <returns>A formatted string with the converted text.</returns>
    public static FormattedString ConvertBoldTags(this string text, double fontSize)
    {
        return text.ConvertTags(HtmlTagEnum.Bold, fontSize);
    }
    
    /// <summary>
    /// Converts text with italic tags to a formattedstring with spans in the italic font.
    /// </summary>
    /// <param name="text">The string to convert.</param>
    /// <param name="fontSize">The fontsize.</param>
    /// <returns>A formatted string with the converted text.</returns>
    public static FormattedString ConvertItalicTags(this string text, double fontSize)
    {
        return text.ConvertTags(HtmlTagEnum.Italic, fontSize);
    }
    
    /// <summary>
    /// Converts a string to a formattedstring with spans in the font of the tag.
    /// </summary>
    /// <param name="text">The string to convert.</param>
    /// <param name="htmlTag">The tag of the string to convert.</param>
    /// <param name="fontSize">The fontsize.</param>
    /// <returns>A formatted string with converted string.</returns>
    private static FormattedString ConvertTags(this string text, HtmlTagEnum htmlTag, double fontSize)
    {
        string startTag = GetStartTag(htmlTag);
        string endTag = GetEndTag(htmlTag);
        string font = GetFont(htmlTag);

        FormattedString formattedString = new();
        var splitStrings = new List<string>();

        // The tags contain no regex metacharacters, so they match literally. Pieces alternate
        // between plain and tagged text only for well-formed, non-nested tags.
        string[] splitOpenTag = Regex.Split(text, startTag);
        foreach (string s in splitOpenTag)
        {
            var splitEnd = Regex.Split(s, endTag).ToList();
            splitStrings.AddRange(splitEnd);
        }

        // Both flags are read before any removal, because removing the first piece of a one-piece
        // list would change what Last returns.
        var firstTagIsOpenTag = splitStrings.First() == "";
        var lastTagIsCloseTag = splitStrings.Last() == "";

        if (firstTagIsOpenTag)
        {
            splitStrings.Remove(splitStrings.First());
        }

        // Empty text splits into a single empty piece. Once it is removed as the first piece, the
        // count check stops Last from throwing, and the result has no spans.
        if (lastTagIsCloseTag && splitStrings.Count > 0)
        {
            splitStrings.Remove(splitStrings.Last());
        }

        // Example: "a <b>x</b> b" splits into "a ", "x" and " b". The first piece is not empty, so
        // the spans go plain, bold, plain.
        var convertText = firstTagIsOpenTag;
        foreach (string s in splitStrings)
        {
            if (convertText)
            {
                formattedString.Spans.Add(new Span { Text = s, FontFamily = font, FontSize = fontSize} );
            }
            else
            {
                formattedString.Spans.Add(new Span { Text = s });
            }
            
            convertText = !convertText;
        }

        return formattedString;
    }

    private static string GetStartTag(HtmlTagEnum htmlTag)
    {
        return htmlTag switch
        {
            HtmlTagEnum.Bold => "<b>",
            HtmlTagEnum.Italic => "<i>",
            _ => string.Empty
        };
    }

    private static string GetEndTag(HtmlTagEnum htmlTag)
    {
        return htmlTag switch
        {
            HtmlTagEnum.Bold => "</b>",
            HtmlTagEnum.Italic => "</i>",
            _ => string.Empty
        };
    }

    private static string GetFont(HtmlTagEnum htmlTag)
    {
        return htmlTag switch
        {
            HtmlTagEnum.Bold => Fonts.Bold,
            HtmlTagEnum.Italic => Fonts.RegularItalic,
            _ => Fonts.Regular
        };
    }

    /// <summary>
    /// Capitalises the first letter
    /// </summary>
    /// <param name="text">The text to capitalise</param>
    public static string CapitaliseFirstLetter(this string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }

        // char.ToUpper uses the current culture, and only the first character changes.
        return char.ToUpper(text[0]) + text.Substring(1);
    }
    
    public static bool Contains(this string text, string searchString, StringComparison comparison) 
        => text?.IndexOf(searchString, comparison) >= 0;

    public static bool IsEmbeddedResource(this string text)
    {
        // This is a case-sensitive substring test on the resource namespace.
        return text.Contains("Ixdalin.Mobile.Sense.Resources");
    }
}
