namespace Ixdalin.Mobile.Sense.Controls;

using Microsoft.Maui.Controls.Xaml;

/// <summary>
/// Represents a view cell with a step button displayed in a view.
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class StepButtonViewCell : ContentView
{
    #region CONSTRUCTORS

    /// <summary>
    /// Initializes a new instance of the <see cref="StepButtonViewCell"/> class.
    /// </summary>
    public StepButtonViewCell()
    {
        // Builds the compiled XAML row; StepNumber, Title, ButtonTitle and CommandOnClick bind to
        // whatever BindingContext the row inherits.
        this.InitializeComponent();
    }

    #endregion
}
