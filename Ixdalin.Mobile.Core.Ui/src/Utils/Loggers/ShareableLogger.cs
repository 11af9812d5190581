/*
 * Defines the logging methods subclasses must implement and adds a way to share log files by
 * email. SendEmail zips the newest log files, up to a size limit, and opens the platform email
 * composer with the zip attached. The subject names the current app and user. In the finally
 * block, the zip and its temporary folder are removed on both success and failure. The user id
 * starts as the unknown-user text, is set by UpdateUserId and is reset by ClearUserId.
 */
using System.IO.Compression;
using System.Runtime.CompilerServices;
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Core.Ui.Constants;
using Ixdalin.Mobile.Core.Ui.Extensions;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Devices;
using IxdalinEnvironment = Ixdalin.Mobile.Core.Ui.Utils.IxdalinEnvironment;

namespace Ixdalin.Mobile.Core.Ui.Utils.Loggers;

public abstract class ShareableLogger : IShareableLogger, Ixdalin.Mobile.Sdk.Core.Logging.ILogger
{
    private const string LogsEmail = "service@vendor.example";
    private const string UnknownUser = "unknown user";

    /// <summary>
    /// Log files are read from the local application data folder, while the temp folder and the zip
    /// are placed under LoggingConstants.LogFilesPath.
    /// </summary>
    private static readonly string LogFilesPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
    private static readonly string TempZipFilesPath = Path.Combine(LoggingConstants.LogFilesPath, "tempzip");
    private static readonly string ZipFilePath = Path.Combine(LoggingConstants.LogFilesPath, "logs.zip");

    private string _userId = "unknown user";

    public abstract void LogCaller([CallerMemberName] string callerMethod = "");
    public abstract void LogTrace(string message);
    public abstract void LogInfo(string message);
    public abstract void LogInfo(string message, Dictionary<string, string> properties);
    public abstract void LogError(Exception exception);
    public abstract void LogError(Exception exception, Dictionary<string, string> properties);
    public abstract void LogEvent(string message);
    public abstract void LogEvent(string message, Dictionary<string, string> properties);
     
    protected static string DictionaryToLogString(Dictionary<string, string> dictionary)
    {
        // Each pair is written with KeyValuePair's text form, so {a:1, b:2} becomes "[a, 1];[b,
        // 2]".
        return dictionary.IsNullOrEmpty() ? string.Empty : string.Join(";", dictionary);
    }

    protected static string ExceptionLogMessage(Exception exception)
    {
        return $"Type: {exception.GetType().Name}; Message: {exception.Message}";
    }

    public void UpdateUserId(string userId)
    {
        _userId = userId;
    }

    public void ClearUserId()
    {
        _userId = UnknownUser;
    }

    /// <summary>
    /// Failures are logged through the subclass's LogError and returned as an error response
    /// instead of being thrown.
    /// </summary>
    public async Task<Response> SendEmail()
    {
        try
        {
            CreateZipWithEmailLogFiles();

            var message = new EmailMessage
            {
                To = new List<string> { LogsEmail },
                Subject = $"{IxdalinEnvironment.App.GetDescription()} app: Logs from user {_userId}",
                Body = "\n\n" +
                       $"- App Version: {AppInfo.VersionString}\n" +
                       $"- Build Version: {AppInfo.BuildString}\n" +
                       $"- OS: {DeviceInfo.Platform} {DeviceInfo.VersionString}\n" +
                       $"- Device: {DeviceInfo.Model}\n",
                Attachments = new List<EmailAttachment>
                {
                    new(ZipFilePath)
                }
            };
            
            await global::Microsoft.Maui.ApplicationModel.Communication.Email.ComposeAsync(message);
            
            return new Response();
        }
        catch (Exception e)
        {
            LogError(e);
            return e.AsErrorResponse();
        }
        finally
        {
            CleanupZip();
        }
    }

    private static void CreateZipWithEmailLogFiles()
    {
        // Removes any zip or temp folder left from an earlier attempt; otherwise
        // CreateFromDirectory would fail on the existing zip.
        CleanupZip();
        
        var directory = new DirectoryInfo(LogFilesPath);
        // With no log folder, no zip is created, and the attachment then points to a file that
        // does not exist.
        if (!directory.Exists)
            return;

        Directory.CreateDirectory(TempZipFilesPath);
        
        long sum = 0;
        // Newest files come first, and the running total includes the current file. With a limit
        // of 10 and sizes 4, 5 and 3, the totals are 4, 9 and 12, so only the first two are taken.
        directory.EnumerateFiles("logs*")
            .OrderByDescending(e => e.CreationTimeUtc)
            .TakeWhile(f =>
            {
                sum += f.Length;
                return sum < LoggingConstants.MaxFileSizeToShareInBytes;
            })
            .ForEach(f =>
            {
                try
                {
                    // A file that cannot be copied is left out of the zip, and the remaining files
                    // are still copied.
                    f.CopyTo(Path.Combine(TempZipFilesPath, f.Name), true);
                }
                catch (Exception) { }
            });
        
        ZipFile.CreateFromDirectory(TempZipFilesPath, ZipFilePath);
    }

    private static void CleanupZip()
    {
        File.Delete(ZipFilePath);
        
        // The recursive delete also removes the copied log files inside the temp folder.
        if (Directory.Exists(TempZipFilesPath))
            Directory.Delete(TempZipFilesPath, true);
    }
}
