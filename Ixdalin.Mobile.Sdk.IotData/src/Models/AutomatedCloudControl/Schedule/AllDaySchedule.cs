/*
 * A day schedule that is active all day, identified by day_type "all".
 */
namespace Ixdalin.Mobile.Sdk.IotData.Models.AutomatedCloudControl.Schedule
{
    public class AllDaySchedule : DaySchedule
    {
        public override string DayType => "all";
    }
}
