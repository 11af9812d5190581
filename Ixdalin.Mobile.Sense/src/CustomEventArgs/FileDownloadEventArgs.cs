/*
 * Reports to event handlers whether a downloaded file was saved and of what type, with Unknown
 * when the caller gives no type.
 */
using System;
using Ixdalin.Mobile.Core.Ui.Models.Enums;

namespace Ixdalin.Mobile.Sense.CustomEventArgs;

public class FileDownloadEventArgs : EventArgs
{
    public bool FileSaved { get; }
    public FileTypeEnum FileType { get; }

    public FileDownloadEventArgs(bool fileSaved, FileTypeEnum fileType = FileTypeEnum.Unknown)
    {
        FileSaved = fileSaved;
        FileType = fileType;
    }
}
