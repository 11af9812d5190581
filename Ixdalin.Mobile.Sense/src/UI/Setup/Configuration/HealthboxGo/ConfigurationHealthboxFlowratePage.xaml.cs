using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Utils;

namespace Ixdalin.Mobile.Sense.UI.Setup.Configuration.HealthboxGo;

public partial class ConfigurationHealthboxFlowratePage : SetupBasePage
{
    #region Constructor

    /// <summary>
    /// Constructor
    /// </summary>
    public ConfigurationHealthboxFlowratePage()
    {
        InitializeComponent();
    }

    #endregion

    #region Protected methods

    /// <summary>
    /// The actions that are executed when the page appears.
    /// </summary>
    protected override void OnAppearing()
    {
        base.OnAppearing();

        FloatingDotsView.StartDotsAnimation();
    }

    /// <summary>
    /// The actions that are executed when the page disappears.
    /// </summary>
    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        // Stops the dots animation so it does not keep running while another page is shown.
        FloatingDotsView.StopDotsAnimation();
    }

    /// <inheritdoc />
    protected override void UpdateToolbarItems()
    {
        // Without this view model there is no info command to bind, so the toolbar is left
        // untouched.
        if (BindingContext is not ConfigurationHealthboxFlowrateViewModel vm) return;

        // Clearing first keeps repeated calls from stacking duplicate info buttons.
        ToolbarItems.Clear();

        ToolbarItems.Add(new ToolbarItem
        {
            IconImageSource = new FontImageSource()
            {
                FontFamily = Fonts.Icons,
                Glyph = "\uE937",
                Size = UIConstants.ToolbarItemIconSize
            },
            Command = vm.CommandShowInfo
        });
    }

    #endregion
}
