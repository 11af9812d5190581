/*
 * Shared shape of status objects: component id and optional manual-override flag.
 */
namespace Ixdalin.Mobile.Sdk.Core.Models
{
  public interface IComponentStatus
  {
    string ComponentId { get; set; }
    bool? IsManualOverrideEnabled { get; set; }
  }
}
