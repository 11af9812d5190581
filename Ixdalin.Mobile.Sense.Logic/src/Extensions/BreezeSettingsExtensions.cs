/*
 * Decides whether two BreezeSettings carry the same values: two nulls match, one null does not,
 * and otherwise Enable and TempThreshold are compared.
 */
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using System.Reflection.Emit;
using static Ixdalin.Mobile.Sense.Logic.Extensions.ObjectExtensions;

namespace Ixdalin.Mobile.Sense.Logic.Extensions
{
    public static class BreezeSettingsExtensions
    {
        #region "Public Methodes"
        public static bool ValuesEqual(this BreezeSettings originalBreezeSettings, BreezeSettings newBreezeSettings)
        {
            // The switch returns early for BOTH_NULL and SINGLE_NULL; BOTH_NOT_NULL falls through,
            // so the member access below never runs on a null.
            switch (originalBreezeSettings.CompareNull(newBreezeSettings))
            {
                case NullComparisonStateEnum.BOTH_NULL:
                    return true;
                case NullComparisonStateEnum.SINGLE_NULL:
                    return false;
            }

            return
                originalBreezeSettings.Enable == newBreezeSettings.Enable &&
                originalBreezeSettings.TempThreshold == newBreezeSettings.TempThreshold;
        }
        #endregion
    }
}
