using Ixdalin.Mobile.Core.Ui.Managers;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Prism.Ioc;

namespace Ixdalin.Mobile.Core.Ui.Behaviors
{
    /// <summary>
    /// Lifts the attached view above the on-screen keyboard by adding the keyboard height, reported
    /// by the platform's IKeyboardManager, to the view's bottom margin. Detaching restores the
    /// margin and stops listening.
    /// </summary>
    public class KeyboardResizeBehavior : Behavior<View>
    {
        private View _view;
        private Thickness _originalMargin;
        private IKeyboardManager _keyboardManager;

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);

            _view = bindable;
            _originalMargin = bindable.Margin;
            _keyboardManager = ContainerLocator.Container.Resolve<IKeyboardManager>();
            _keyboardManager.KeyboardHeightChanged = OnKeyboardHeightChanged;
        }

        protected override void OnDetachingFrom(View bindable)
        {
            _keyboardManager.KeyboardHeightChanged = null;
            bindable.Margin = _originalMargin;
            _view = null;

            base.OnDetachingFrom(bindable);
        }

        private void OnKeyboardHeightChanged(float keyboardHeight)
        {
            // A height of zero means the keyboard closed, which gives the original margin back.
            _view.Margin = new Thickness(_originalMargin.Left, _originalMargin.Top, _originalMargin.Right,
                                         _originalMargin.Bottom + keyboardHeight);
        }
    }
}
