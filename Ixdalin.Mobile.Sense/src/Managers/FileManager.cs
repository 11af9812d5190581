using System.Collections.Generic;
using System.Reflection;
using Ixdalin.Mobile.Core.Ui.Models.Enums;
using Ixdalin.Mobile.Core.Ui.Utils.Loggers;

namespace Ixdalin.Mobile.Sense.Managers;

/// <summary>
/// The help documents of the Sense app: its own embedded resources and the FAQ and error files of
/// the devices it sets up.
/// </summary>
public class FileManager : Core.Ui.Managers.FileManager
{
    public FileManager(IAnalyticsLogger analyticsLogger) : base(analyticsLogger)
    {
    }

    public override Assembly ProjectAssembly => typeof(FileManager).Assembly;

    public override string EmbeddedResourcePath => ProjectAssembly.GetName().Name + ".Resources.";

    public override List<FileTypeEnum> FileTypesToDownload { get; } =
    [
        FileTypeEnum.FaqGeneralSense,
        FileTypeEnum.FaqSense,
        FileTypeEnum.FaqWaves,
        FileTypeEnum.FaqHealthboxGo,
        FileTypeEnum.ErrorsGeneralSense,
    ];
}
