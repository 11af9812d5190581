/*
 * Report sync state; NotSynced is zero, so it is the default.
 */
namespace Ixdalin.Mobile.Sense.Logic.Models.Report;

public enum ReportStatusEnum
{
    NotSynced,
    Synced
}
