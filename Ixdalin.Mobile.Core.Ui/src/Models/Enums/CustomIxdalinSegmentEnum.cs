namespace Ixdalin.Mobile.Core.Ui.Models.Enums;

//In an A/B test, group A is the control group, while group B is typically the experimental or treatment group
public enum CustomIxdalinSegmentEnum
{ 
    /// <summary>
    /// A is the control group. B is the experimental or treatment group.
    /// </summary>
    A, B 
}
