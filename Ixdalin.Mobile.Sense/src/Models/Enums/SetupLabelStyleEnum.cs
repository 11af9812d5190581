/*
 * Declares eleven label styles; no values are assigned, so Header is 0, the default, and
 * reordering members renumbers them.
 */
namespace Ixdalin.Mobile.Sense.Models.Enums;

public enum SetupLabelStyleEnum
{
    Header,
    Subheader,
    Description,
    BulletPoint,
    TriangularBulletPoint,
    BulletPointNumberedPoint,
    SmallCenteredDescription,
    GreyDescription,
    MediumHeader,
    JustifiedDescription,
    BulletPointNumberedDescription,
}
