/*
 * A page deriving from BaseContentPage, marked for compiled XAML, that adds nothing beyond an
 * empty constructor.
 */
using System.Runtime.CompilerServices;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

using Ixdalin.Mobile.Core.Ui.UI;

namespace Ixdalin.Mobile.Sense.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public class ModalContentPage : BaseContentPage
{
    #region Constructors

    public ModalContentPage()
    {
    }

    #endregion
}
