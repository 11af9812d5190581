/*
 * Classifies a pair of references as both null, one null or neither, so the ValuesEqual extensions
 * can settle the null cases in a switch before reading any members.
 */
namespace Ixdalin.Mobile.Core.Ui.Extensions;

public static class ObjectExtensions
{
    public enum NullComparisonStateEnum
    {
        BOTH_NULL,
        BOTH_NOT_NULL,
        SINGLE_NULL
    }

    public static NullComparisonStateEnum CompareNull(this object object1, object object2)
    {
        if (object1 is null && object2 is null)
        {
            return NullComparisonStateEnum.BOTH_NULL;
        }

        if ((object1 is null && object2 is not null) || (object1 is not null && object2 is null))
        {
            return NullComparisonStateEnum.SINGLE_NULL;
        }

        return NullComparisonStateEnum.BOTH_NOT_NULL;
    }
}
