/*
 * Minimal report shape: an identifier and whether it has been synced.
 */
namespace Ixdalin.Mobile.Sense.Logic.Models.Report.Interfaces;

public interface IReport
{
    Guid Id { get; set; }
    ReportStatusEnum Status { get; set; }
}
