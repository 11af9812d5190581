/*
 * Classifies a pair of references by nullness so that the ValuesEqual methods can return early
 * before touching members.
 */
namespace Ixdalin.Mobile.Sense.Logic.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Takes object, so it applies to any pair; a boxed value type is never null and gives
        /// BOTH_NOT_NULL.
        /// </summary>
        public static NullComparisonStateEnum CompareNull(this object object1, object object2)
        {
            if (object1 == null && object2 == null)
            {
                return NullComparisonStateEnum.BOTH_NULL;
            }
            else if ((object1 == null && object2 != null) || (object1 != null && object2 == null))
            {
                return NullComparisonStateEnum.SINGLE_NULL;
            }

            return NullComparisonStateEnum.BOTH_NOT_NULL;
        }

        public enum NullComparisonStateEnum
        {
            BOTH_NULL = 0,
            BOTH_NOT_NULL = 1,
            SINGLE_NULL = 2
        }
    }
}
