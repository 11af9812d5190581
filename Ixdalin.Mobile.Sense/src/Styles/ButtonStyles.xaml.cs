/*
 * Code-behind whose constructor loads the companion XAML markup into each new instance.
 */
namespace Ixdalin.Mobile.Sense.Styles
{
    using Ixdalin.Mobile.Sense.Constants;
    using Ixdalin.Mobile.Sense.Utils;

    public partial class ButtonStyles
    {
        public ButtonStyles()
        {
            // Populates this instance from the XAML markup.
            InitializeComponent();
        }
    }
}
