/*
 * Declares a page deriving from BaseContentPage that adds no behavior of its own.
 */
using Ixdalin.Mobile.Core.Ui.UI;

namespace Ixdalin.Mobile.Sense.UI.Base
{
    public class WhiteNavigationContentPage : BaseContentPage
    {
        public WhiteNavigationContentPage()
        {
        }
    }
}
