/*
 * Exposes a settable callback that receives the keyboard height as a float.
 */
using System;

namespace Ixdalin.Mobile.Core.Ui.Managers
{
    public interface IKeyboardManager
    {
        Action<float> KeyboardHeightChanged { get; set; }
    }
}
