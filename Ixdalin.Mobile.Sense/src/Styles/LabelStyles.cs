/*
 * A MAUI resource dictionary populated when constructed.
 */
namespace Ixdalin.Mobile.Sense.Styles;
public partial class LabelStyles : global::Microsoft.Maui.Controls.ResourceDictionary {
    public LabelStyles() {
        // Fills the dictionary's entries; must run before use.
        this.InitializeComponent();
    }
}
