/*
 * Keeps FAQ and device error pages current and serves them as HTML. DownloadFileIfOutdatedAsync
 * reads the server's Last-Modified date for a file type and caches it; when that date is newer
 * than the stored download date, it starts an asynchronous WebClient download.
 * DownloadFileCompleted then unzips the archive into a folder under My Documents, deletes the
 * archive and stores the cached date. Lookups prefer that folder and fall back to resources
 * embedded in ProjectAssembly when no matching downloaded files exist. Error pages are found by
 * parsing names of the form prefix - Error - language - code.html, where XX, YY or ZZ stand for
 * any two digits.
 */
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using Ixdalin.Mobile.Core.Ui.Constants;
using Ixdalin.Mobile.Core.Ui.Extensions;
using Ixdalin.Mobile.Core.Ui.Managers.Interfaces;
using Ixdalin.Mobile.Core.Ui.Models;
using Ixdalin.Mobile.Core.Ui.Models.Enums;
using Ixdalin.Mobile.Core.Ui.Utils.Loggers;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Core.Ui.Managers;

/// <summary>
/// Subclasses supply the assembly whose embedded resources serve as fallback content, the
/// resource-name prefix that is stripped before names are parsed, and the list of file types to
/// download.
/// </summary>
public abstract class FileManager : IFileManager
{
    /// <summary>
    /// Keys under which DownloadFile stores the target path and file type on the WebClient, so
    /// DownloadFileCompleted can read them back from the sender.
    /// </summary>
    private const string FilePathQueryString = "FilePathQueryString";
    private const string FileTypeQueryString = "FileTypeQueryString";
    private const string IxdalinDownloadsFolderName = "IxdalinDownloads";
    private readonly IAnalyticsLogger _analyticsLogger;
    public abstract string EmbeddedResourcePath { get; }
    public abstract Assembly ProjectAssembly { get; }
    /// <summary>
    /// Holds the Last-Modified dates fetched by GetLastModifiedDate until the download's completion
    /// handler saves them. It is concurrent because that handler may run on a different thread from
    /// the one that wrote the date.
    /// </summary>
    private readonly ConcurrentDictionary<FileTypeEnum, DateTime> _cachedLastModifiedDictionary = new();
    /// <summary>
    /// Each wildcard sequence in a name is replaced by this pattern, so XX, YY and ZZ each match
    /// exactly two digits.
    /// </summary>
    private const string WildcardPattern = @"\d{2}";
    private string IxdalinDownloadsFolderPath => System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), IxdalinDownloadsFolderName);
    /// <summary>
    /// A new DirectoryInfo is built on each access, so Exists and GetFiles always reflect the
    /// folder's current state.
    /// </summary>
    private DirectoryInfo DirectoryInfo => new(IxdalinDownloadsFolderPath);
    private readonly string[] _wildcardsSequences = ["XX", "YY", "ZZ"];
    public abstract List<FileTypeEnum> FileTypesToDownload { get; }

    public FileManager(IAnalyticsLogger analyticsLogger)
    {
        _analyticsLogger = analyticsLogger;
    }

    /// <summary>
    /// Downloads only when the server copy is newer than the recorded one. With nothing stored, the
    /// saved date is DateTime.MinValue, so any real Last-Modified date triggers a download. If the
    /// date request fails or the header is missing, lastModified is also MinValue and nothing is
    /// downloaded. The method returns once the download has started; DownloadFileCompleted finishes
    /// the work.
    /// </summary>
    public async Task DownloadFileIfOutdatedAsync(FileTypeEnum fileType)
    {
        try
        {
            // For Unknown this throws NotSupportedException, which the catch below swallows, so
            // Unknown is silently ignored.
            var lastDownloadDatePreferencesKey = GetLastDownloadDatePreferenceKey(fileType);
            var url = GetFileUrl(fileType);
            var lastModified = await GetLastModifiedDate(fileType);
            var lastDownloadDate = Preferences.Get(lastDownloadDatePreferencesKey, default(DateTime));
            if (lastDownloadDate < lastModified)
            {
                DownloadFile(url, fileType);
            }
        }
        catch
        {
            //Ignored because we want the application to keep on running
        }
    }

    /// <summary>
    /// Names that IsEmbeddedResource recognises under EmbeddedResourcePath are read from the
    /// assembly manifest; anything else is read from disk. These are the two kinds of path that the
    /// error and FAQ lookups return.
    /// </summary>
    public string GetAllTextFromFile(string filePath)
    {
        // If the resource comes from an embedded resx:
        if (filePath.IsEmbeddedResource(EmbeddedResourcePath))
        {
            string fileContent;
            using (var stream = new StreamReader(ProjectAssembly.GetManifestResourceStream(filePath)))
                fileContent = stream.ReadToEnd();
            
            return fileContent;
        }
        
        // If the resource comes from a downloaded HTML file:
        return File.ReadAllText(filePath);
    }
    
    public string AddCssToHtml(CssFileEnum cssType, string html)
    {
        // The resource name is the assembly name, then .Resources.Css., then the enum's
        // description; for example, assembly App with description main.css gives
        // App.Resources.Css.main.css.
        var resourceName = ProjectAssembly.GetName().Name + ".Resources.Css." + cssType.GetDescription();
        string css;
        using (var stream = new StreamReader(ProjectAssembly.GetManifestResourceStream(resourceName)))
            css = stream.ReadToEnd();

        // Wraps the fragment in a full UTF-8 document with a device-width viewport and the
        // stylesheet inlined, so it renders without any external files.
        return $@"<html>
                                <head>
                                    <meta charset='UTF-8'>
                                    <meta name='viewport' content='width=device-width, initial-scale=1.0'>
                                    <style>
                                        {css}
                                    </style>
                                </head>
                                <body>
                                    {html}
                                </body>
                            </html>";
    }
    
    /// <summary>
    /// Any download error, or a missing path or type key, stops processing before unzipping. The
    /// stored download date then stays unchanged, so the next DownloadFileIfOutdatedAsync call
    /// downloads again.
    /// </summary>
    private void DownloadFileCompleted(object? sender, AsyncCompletedEventArgs e)
    {
        if (e.Error is not null) return;
        if (sender is not WebClient webClient) return;
        var filePath = webClient.QueryString[FilePathQueryString];
        if (filePath is null) return;
        var fileTypeQueryString = webClient.QueryString[FileTypeQueryString];
        if (fileTypeQueryString is null) return;
        // If parsing fails, fileType stays Unknown and the archive is left unzipped and in place.
        Enum.TryParse(fileTypeQueryString, out FileTypeEnum fileType);
        UnzipAndRemoveIfNecessary(filePath, fileType);
        // Stores the server date cached before the download rather than the current time, so the
        // next check compares server dates with server dates.
        UpdateLastDownloadDate(fileType);
    }
    
    /// <summary>
    /// Rejecting Unknown here makes callers fail before any network request is made.
    /// </summary>
    private string GetFileUrl(FileTypeEnum fileType)
    {
        if (fileType == FileTypeEnum.Unknown)
            throw new NotSupportedException("This file type is not supported");

        return fileType.GetUrl();
    }
    
    private string GetLastDownloadDatePreferenceKey(FileTypeEnum fileType)
    {
        if (fileType == FileTypeEnum.Unknown)
            throw new NotSupportedException("This file type is not supported");
        
        // Gives one preference key per file type, for example the LastDownloadDate constant
        // followed by _FaqWaves.
        return $"{PreferenceConstants.LastDownloadDate}_{fileType}";
    }
    
    private void UpdateLastDownloadDate(FileTypeEnum fileType)
    {
        try
        {
            // If no Last-Modified date was cached for this type, the indexer throws and the stored
            // date stays as it was.
            Preferences.Set(GetLastDownloadDatePreferenceKey(fileType),
                _cachedLastModifiedDictionary[fileType]);
        }
        catch
        {
            //Ignored because we want the application to keep on running
        }
    }

    private void UnzipAndRemoveIfNecessary(string filePath, FileTypeEnum fileType)
    {
        if (fileType == FileTypeEnum.Unknown) return;

        UnzipFile(filePath);
        // This runs even when UnzipFile failed partway, because UnzipFile catches and logs its own
        // errors; the archive is then deleted and any files already extracted remain.
        RemoveFile(filePath);
    }

    /// <summary>
    /// Extracts every file entry flat into the downloads folder, overwriting files with the same
    /// name; directory entries are skipped.
    /// </summary>
    private void UnzipFile(string filePath)
    {
        ZipFile? zipFile = null;
        ZipEntry? zipEntry = null;
        try
        {
            using var fileStreamIn = File.OpenRead(filePath);
            zipFile = new ZipFile(fileStreamIn);

            foreach (ZipEntry entry in zipFile)
            {
                if (!entry.IsFile) continue;
                // Remembered so that the error log can name the entry being processed when
                // extraction fails.
                zipEntry = entry;
                var entryFileName = entry.Name;
                entryFileName = Path.GetFileName(entryFileName); //Discard any paths that could be in the zip itself
                var buffer = new byte[4096];
                var zipStream = zipFile.GetInputStream(entry);
                // Because entry paths are dropped, two entries with the same name in different zip
                // folders end up as one file, and the later entry wins.
                var fullZipToPath = Path.Combine(IxdalinDownloadsFolderPath, entryFileName);
                var directoryName = Path.GetDirectoryName(fullZipToPath);
                if (directoryName.Length > 0)
                    Directory.CreateDirectory(directoryName);

                using var streamWriter = File.Create(fullZipToPath);
                StreamUtils.Copy(zipStream, streamWriter, buffer);
            }
        }
        catch (Exception exc)
        {
            // The error is reported to the analytics logger with the archive path and the last
            // file entry reached, then swallowed.
            var properties = new Dictionary<string, object>
            {
                { "FilePath", filePath },
                { "ZipEntry name", zipEntry?.Name ?? "No ZipEntry found" }
            };
            _analyticsLogger.TrackError(exc, properties);
        }
        finally
        {
            if (zipFile is not null)
            {
                // Making the ZipFile own the stream lets Close release the underlying file stream
                // as well.
                zipFile.IsStreamOwner = true;
                zipFile.Close();
            }
        }
    }

    private void RemoveFile(string filePath)
    {
        File.Delete(filePath);
    }

    /// <summary>
    /// Searches one source only. When the downloads folder holds any error page for this prefix and
    /// language, only downloaded files are searched, so a code missing from them gives null rather
    /// than falling back to embedded resources. Otherwise the embedded resources are searched. The
    /// full text of the page found is returned.
    /// </summary>
    public string? GetErrorFileHtml(string errorCode, DeviceType deviceType, string language)
    {
        string GetFilePathForErrorFromDownloadedFiles(string locFilePrefix, string locErrorCode, string locLanguage)
        {
            // Wildcard names are set aside on the first pass, so an exact name always wins over a
            // wildcard one, whatever order the directory lists them in.
            List<FileInfo> wildCardsResources = [];
            foreach (var fileInfo in DirectoryInfo.GetFiles())
            {
                // The check is case-sensitive: only upper-case XX, YY or ZZ marks a wildcard name.
                if (_wildcardsSequences.Any(seq => fileInfo.Name.Contains(seq)))
                {
                    wildCardsResources.Add(fileInfo);
                    continue;
                }

                // Is it an exact match?
                if (IsCorrectResource(locFilePrefix, fileInfo.Name, locErrorCode, locLanguage))
                    return fileInfo.Directory + "/" + fileInfo.Name;
            }

            // Did we find anything with wildcards?
            foreach (var fileInfo in wildCardsResources)
            {
                var resourceName = fileInfo.Name;
                // For example, ESP - Error - en - E1XX.html becomes ESP - Error - en -
                // E1\d{2}.html before matching, while the original name is still used for the
                // returned path.
                _wildcardsSequences.ForEach(w => resourceName = resourceName.Replace(w, WildcardPattern));
                if (IsCorrectResource(locFilePrefix, resourceName, locErrorCode, locLanguage))
                    return fileInfo.Directory + "/" + fileInfo.Name;
            }

            return null;
        }

        // Runs the same two-pass search over manifest resource names; the resource name returned
        // is later read from the assembly by GetAllTextFromFile.
        string GetFilePathForErrorFromAssemblyFiles(string locFilePrefix, string locErrorCode, string locLanguage)
        {
            List<string> wildCardsResources = [];
            foreach (var resourcePath in ProjectAssembly.GetManifestResourceNames())
            {
                if (_wildcardsSequences.Any(seq => resourcePath.Contains(seq))) //Defer checking wildcards
                {
                    wildCardsResources.Add(resourcePath);
                    continue;
                }

                //Is it an exact match?
                if (IsCorrectResource(locFilePrefix, resourcePath, locErrorCode, locLanguage))
                    return resourcePath;
            }

            //Did we find anything with wildcards?
            foreach (var resourcePath in wildCardsResources)
            {
                var resourceName = resourcePath;
                _wildcardsSequences.ForEach(w => resourceName = resourceName.Replace(w, WildcardPattern));
                if (IsCorrectResource(locFilePrefix, resourceName, locErrorCode, locLanguage))
                    return resourcePath;
            }

            return null;
        }
        
        bool AreErrorFilesDownloaded(string locFilePrefix, string locLanguage)
        {
            // Nothing has been downloaded before the first download creates the folder.
            if (!DirectoryInfo.Exists)
                return false;

            foreach (var fileInfo in DirectoryInfo.GetFiles())
            {
                var fileName = fileInfo.Name;
                Console.WriteLine(fileName);
                if (_wildcardsSequences.Any(seq => fileName.Contains(seq)))
                {
                    _wildcardsSequences.ForEach(w => fileName = fileName.Replace(w, WildcardPattern));

                    // The prefix is upper-cased and the match is case-sensitive and unanchored, so
                    // the file name only has to contain PREFIX - Error - language - followed by a
                    // name ending in html.
                    if (Regex.Match(fileName,
                        $"{locFilePrefix.ToUpperInvariant()} - Error - {locLanguage} - " + "(.*).html").Success)
                        return true;

                    continue;
                }

                if (Regex.Match(fileName, 
                    $"{locFilePrefix.ToUpperInvariant()} - Error - {locLanguage} - " + "(.*).html").Success)
                    return true;
            }

            return false;
        }

        // Within this method it shadows the static IsCorrectResource below. Unlike that one, it
        // first strips EmbeddedResourcePath, so an embedded resource name reduces to the four-part
        // file name before parsing.
        bool IsCorrectResource(string locFilePrefix, string locResourceName, string locErrorCode, string locLanguage)
        {
            // Names must have four parts separated by " - " and end in ".html", e.g. "ESP - Error
            // - en - E12.html"; matching is case-insensitive on the name and the error code.
            var match = Regex.Match(locResourceName.Replace(EmbeddedResourcePath, string.Empty).ToLowerInvariant(), "(.*) - (.*) - (.*) - (.*).html");
            if (!match.Success)
                return false;

            var filePrefix = match.Groups[1].Value; //Device type
            var pageKind = match.Groups[2].Value; //Error or FAQ
            var fileLanguage = match.Groups[3].Value; //Language
            var fileErrorCode = match.Groups[4].Value; //Error code
            // The prefix and language must match exactly after lower-casing; a name without the
            // wildcard pattern then needs an identical error code.
            if (filePrefix.Equals(locFilePrefix.ToLowerInvariant()) && pageKind.Equals("error") &&
                fileLanguage.Equals(locLanguage.ToLowerInvariant()))
            {
                //Is error code a wildcard?
                if (!locResourceName.Contains(WildcardPattern))
                    return fileErrorCode.Equals(locErrorCode.ToLowerInvariant());

                // For example, the file group e1\d{2} and the code E105 give the pattern
                // \be1\d{2}\b, which matches e105; E1050 fails because there is no word boundary
                // after e105.
                var wildcardMatch = Regex.Match(locErrorCode.ToLowerInvariant(), $"\\b{fileErrorCode}\\b");
                return wildcardMatch.Success;
            }

            return false;
        }

        var filePath = string.Empty;
        // Unmapped device types give an empty prefix, which then matches only names whose first
        // part is empty.
        var errorFilePrefix = deviceType.GetErrorFilePrefix();
        if (AreErrorFilesDownloaded(errorFilePrefix, language)) //If there are downloaded error files, search there
        {
            filePath = GetFilePathForErrorFromDownloadedFiles(errorFilePrefix, errorCode, language);
        }
        else //otherwise search in assembly resources
        {
            filePath = GetFilePathForErrorFromAssemblyFiles(errorFilePrefix, errorCode, language);
        }

        if (string.IsNullOrEmpty(filePath))
            return null;

        return GetAllTextFromFile(filePath);
    }
    
    /// <summary>
    /// Returns the first paragraph of the matching error page, or null when no page is found.
    /// </summary>
    public string? GetExplanationForError(string errorCode, DeviceType deviceType, string language)
    {
        var html = GetErrorFileHtml(errorCode, deviceType, language);
        return GetExplanationFromErrorHtml(html);
    }
    
    /// <summary>
    /// Removes exactly the paragraph taken as the explanation, so the rest of the HTML can be shown
    /// beside it without repeating it. If no paragraph matched, the explanation is empty and only
    /// literal &lt;p&gt;&lt;/p&gt; pairs are removed.
    /// </summary>
    public ErrorExplanationAndStrippedHtml StripExplanationFromErrorHtml(string html)
    {
        var errorExplanationAndStrippedHtml = new ErrorExplanationAndStrippedHtml
        {
            Explanation = GetExplanationFromErrorHtml(html)
        };
        //Replace explanation from html
        errorExplanationAndStrippedHtml.StrippedHtml = html.Replace($"<p>{errorExplanationAndStrippedHtml.Explanation}</p>", "");
        return errorExplanationAndStrippedHtml;
    }
    
    private string? GetExplanationFromErrorHtml(string html)
    {
        if (string.IsNullOrEmpty(html))
            return null;

        // The match is greedy and stays within one line: the capture runs from the first <p> to
        // the last </p> on that line, so <p>a</p><p>b</p> gives a</p><p>b. With no match the
        // result is an empty string, not null.
        var regex = new Regex("<p>(.*)</p>");
        var match = regex.Match(html);
        return match.Groups[1].Value;
    }
    
    /// <summary>
    /// Lists the FAQ pages of one kind in one language, sorted by title, from downloaded files when
    /// any are present and otherwise from embedded resources. Each item carries a path that
    /// GetAllTextFromFile can read.
    /// </summary>
    public List<FaqTitleAndFilePath> GetFaqTitlesAndFilePaths(FaqEnum type, string language)
    {
        var faqTitleAndFilePaths = new List<FaqTitleAndFilePath>();
        // The check looks only for English FAQ files of this kind, so once those exist the
        // downloads folder is used for every language, even one it does not contain.
        if (AreFaqFilesDownloaded(type)) //Read from the files that are downloaded
        {
            foreach (var fileInfo in DirectoryInfo.GetFiles())
            {
                var faqTitleAndFilePath = GetFaqTitleAndFilePath(type, language, fileInfo.Name, fileInfo);
                AddItemIfNotNull(faqTitleAndFilePaths, faqTitleAndFilePath);
            }
        }
        else //Read from assembly Resources folder
        {
            foreach (var resource in ProjectAssembly.GetManifestResourceNames())
            {
                var faqTitleAndFilePath = GetFaqTitleAndFilePath(type, language, resource, null);
                AddItemIfNotNull(faqTitleAndFilePaths, faqTitleAndFilePath);
            }
        }

        return faqTitleAndFilePaths
            .OrderBy(x => x.Title)
            .ToList();

        bool AreFaqFilesDownloaded(FaqEnum locType)
        {
            try
            {
                // GetFiles throws while the folder does not exist yet, and the catch turns that
                // into false.
                foreach (var fileInfo in DirectoryInfo.GetFiles())
                {
                    if (Regex.Match(fileInfo.Name, locType.GetDescription() + " - FAQ - en - " + "(.*).html").Success)
                        return true;
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        FaqTitleAndFilePath? GetFaqTitleAndFilePath(FaqEnum locType, string locLanguage, string locResourceName, FileInfo? locFileInfo)
        {
            // Only the language is lower-cased, not the name, so names must use a lower-case
            // language code. For example, a kind with description D, language EN and the name D -
            // FAQ - en - Setup.html give the title Setup.
            var match = Regex.Match(locResourceName, locType.GetDescription() + " - FAQ - " + locLanguage.ToLower() + " - (.*).html");

            if (!match.Success)
                return null;

            var title = match.Groups[1].Value;
            if (string.IsNullOrEmpty(title)) 
                return null;
            return new FaqTitleAndFilePath
            {
                Title = title,
                FilePath = locFileInfo is null ? locResourceName : $"{locFileInfo.Directory}/{locFileInfo.Name}"
            };
        }

        void AddItemIfNotNull(List<FaqTitleAndFilePath> locItems, FaqTitleAndFilePath? locFaqTitleAndFilePath)
        {
            if (locFaqTitleAndFilePath is not null)
                locItems.Add(locFaqTitleAndFilePath.Value);
        }
    }

    /// <summary>
    /// Requests the file URL and caches its Last-Modified header for UpdateLastDownloadDate. A
    /// missing header gives DateTime.MinValue. A non-success status, or any other failure, returns
    /// default without caching anything. DateTime keeps the header's clock time and drops its
    /// offset.
    /// </summary>
    private async Task<DateTime> GetLastModifiedDate(FileTypeEnum locFileType)
    {
        try
        {
            var url = new Uri(GetFileUrl(locFileType));
            using var client = new HttpClient();
            var response = await client.GetAsync(url);
            response.EnsureSuccessStatusCode();
            var lastModified = response.Content.Headers.LastModified.GetValueOrDefault().DateTime;
            _cachedLastModifiedDictionary[locFileType] = lastModified;
            return lastModified;
        }
        catch
        {
            return default;
        }
    }

    /// <summary>
    /// Creates the downloads folder and names the local archive after the last segment of the URL,
    /// so .../errors.zip is saved as errors.zip in that folder. It then starts an asynchronous
    /// download handled by DownloadFileCompleted and returns before the file is written. Errors
    /// raised while starting are swallowed.
    /// </summary>
    private void DownloadFile(string locUrl, FileTypeEnum locFileType)
    {
        Directory.CreateDirectory(IxdalinDownloadsFolderPath);
        var filePath = System.IO.Path.Combine(IxdalinDownloadsFolderPath, Path.GetFileName(locUrl));

        try
        {
            var webClient = new WebClient();
            webClient.DownloadFileCompleted += DownloadFileCompleted;
            webClient.QueryString.Add(FilePathQueryString, filePath);
            webClient.QueryString.Add(FileTypeQueryString, locFileType.ToString());
            webClient.DownloadFileAsync(new Uri(locUrl), filePath);
        }
        catch
        {
        }
    }

    /// <summary>
    /// A static form of the matching used by GetErrorFileHtml that does not strip
    /// EmbeddedResourcePath, so it can check a bare file name without an instance. For example,
    /// prefix ESP, language en and code E12 accept esp - error - en - e12.html.
    /// </summary>
    internal static bool IsCorrectResource(string locFilePrefix, string locResourceName, string locErrorCode, string locLanguage)
    {
        var match = Regex.Match(locResourceName.ToLowerInvariant(), "(.*) - (.*) - (.*) - (.*).html");
        if (!match.Success)
            return false;

        var filePrefix = match.Groups[1].Value; //Device type
        var pageKind = match.Groups[2].Value; //Error or FAQ
        var fileLanguage = match.Groups[3].Value; //Language
        var fileErrorCode = match.Groups[4].Value; //Error code
        if (filePrefix.Equals(locFilePrefix.ToLowerInvariant()) && pageKind.Equals("error") && fileLanguage.Equals(locLanguage.ToLowerInvariant()))
        {
            //Is error code a wildcard?
            if (!locResourceName.Contains(WildcardPattern))
                return fileErrorCode.Equals(locErrorCode.ToLowerInvariant());

            var wildcardMatch = Regex.Match(locErrorCode.ToLowerInvariant(), $"\\b{fileErrorCode}\\b");
            return wildcardMatch.Success;
        }

        return false;
    }
}
