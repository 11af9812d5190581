/*
 * Setup page that runs its floating dots animation only while shown, starting it when the page
 * appears and stopping it when the page disappears.
 */
namespace Ixdalin.Mobile.Sense.UI.Setup;

public partial class SetupStartAuthorisationPage : SetupBasePage
{
    #region Constructor

    public SetupStartAuthorisationPage()
    {
        // Builds the controls declared in XAML, including FloatingDotsView, which the appearing
        // and disappearing overrides rely on.
        this.InitializeComponent();
    }

    #endregion //Constructor

    #region Methods

    protected override void OnAppearing()
    {
        base.OnAppearing();
        this.FloatingDotsView.StartDotsAnimation();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        this.FloatingDotsView.StopDotsAnimation();
    }

    #endregion //Methods
}
