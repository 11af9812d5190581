using Ixdalin.Mobile.Sense.Constants;

// ReSharper disable once CheckNamespace
namespace Ixdalin.Mobile.Sense.Controls;

/// <summary>
///     Contentview used to show the history graphs xaml file.
/// </summary>
public partial class HistoryGraphsContentView
{
    /// <summary>
    ///     Default constructor to initialize the xaml file.
    /// </summary>
    public HistoryGraphsContentView()
    {
        // Must run first, because Container is created here and is null before this call.
        InitializeComponent();
        
        Container.GestureRecognizers.Add(new GestureRecognizer());
    }
    
    /// <summary>
    ///     Sets the colors of the history buttons based on what is visible.
    /// </summary>
    /// <param name="showDayHistory">True to show the day history, false otherwise.</param>
    /// <param name="backgroundColor">The backgroundcolor of the view.</param>
    public void SetHistoryButtonsColors(bool showDayHistory, Color backgroundColor)
    {
        // Exactly one of the two period buttons is filled with the given color and the other stays
        // transparent, so the highlight follows the selected period.
        HistoryDayButton.BackgroundColor = showDayHistory ? backgroundColor : Colors.Transparent;
        HistoryWeekButton.BackgroundColor = !showDayHistory ? backgroundColor : Colors.Transparent;
        // White text is only readable on the filled button, so the unselected one uses dark grey.
        HistoryDayButton.TextColor = showDayHistory ? Colors.White : SenseColors.TextDarkGrey;
        HistoryWeekButton.TextColor = !showDayHistory ? Colors.White : SenseColors.TextDarkGrey;
    }
}
