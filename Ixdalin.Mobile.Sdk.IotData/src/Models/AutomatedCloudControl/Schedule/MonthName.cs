/*
 * Three-letter month names numbered 1 to 12 like DateTime.Month, so the zero default matches no
 * member.
 */
namespace Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl.Schedule
{
    public enum MonthName
    {
        Jan = 1,
        Feb = 2,
        Mar = 3,
        Apr = 4,
        May = 5,
        Jun = 6,
        Jul = 7,
        Aug = 8,
        Sep = 9,
        Oct = 10,
        Nov = 11,
        Dec = 12
    }
}
