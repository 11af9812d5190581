/*
 * Shows a dashboard tip made of a message, an icon, an optional tap action marked by an arrow, an
 * optional row of answer buttons and a swipe item for hiding it. Each bindable property's static
 * change callback writes the new value straight into the named child elements. CommandOnClick and
 * ActionAvailable both rebuild the tap action through SetupTipAction. Answers and
 * CommandOnSelectAnswer both rebuild the buttons through SetupAnswers. Within each pair the
 * properties can therefore be set in either order, because every rebuild reads the current values
 * of both. IsError switches the icon glyph and the colours between an error palette and a normal
 * palette.
 */
using Ixdalin.Mobile.Sense.Constants;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace Ixdalin.Mobile.Sense.Controls;

public partial class DashboardTipView : ContentView
{
    /// <summary>
    /// Key of the Style in the application resources that every generated answer button receives.
    /// </summary>
    private const string DashboardTipAnswerButtonStyleName = "DashboardTipAnswerButton";

    /// <summary>
    /// The callbacks run only when a value actually changes, so whatever the XAML sets up stays in
    /// place until the first change.
    /// </summary>
    public static readonly BindableProperty MessageProperty = BindableProperty.Create("Message",
                                                              typeof(string),
                                                              typeof(DashboardTipView),
                                                              propertyChanged: MessagePropertyChanged);

    public static readonly BindableProperty HideButtonTitleProperty = BindableProperty.Create("HideButtonTitle",
                                                              typeof(string),
                                                              typeof(DashboardTipView),
                                                              propertyChanged: HideButtonTitlePropertyChanged);

  /// <summary>
  /// The tap command takes effect only while ActionAvailable is true, because SetupTipAction
  /// attaches it only then.
  /// </summary>
  public static readonly BindableProperty CommandOnClickProperty = BindableProperty.Create("CommandOnClick",
                                                              typeof(ICommand),
                                                              typeof(DashboardTipView),
                                                              propertyChanged: CommandOnClickPropertyChanged);

  public static readonly BindableProperty CommandOnSelectAnswerProperty = BindableProperty.Create("CommandOnSelectAnswer",
                                                                typeof(ICommand),
                                                                typeof(DashboardTipView),
                                                                propertyChanged: CommandOnSelectAnswerPropertyChanged);

  public static readonly BindableProperty CommandOnHideProperty = BindableProperty.Create("CommandOnHide",
                                                              typeof(ICommand),
                                                              typeof(DashboardTipView),
                                                              propertyChanged: CommandOnHidePropertyChanged);

  /// <summary>
  /// A null value hides the answer row, while any non-null sequence shows it, even an empty one.
  /// </summary>
  public static readonly BindableProperty AnswersProperty = BindableProperty.Create("Answers",
                                                                typeof(IEnumerable<string>),
                                                                typeof(DashboardTipView),
                                                                propertyChanged: AnswersPropertyChanged);

    public static readonly BindableProperty IsErrorProperty = BindableProperty.Create("IsError",
                                                              typeof(bool),
                                                              typeof(DashboardTipView),
                                                              propertyChanged: IsErrorPropertyChanged);

    public static readonly BindableProperty ActionAvailableProperty = BindableProperty.Create("ActionAvailable",
                                                              typeof(bool),
                                                              typeof(DashboardTipView),
                                                              propertyChanged: ActionAvailablePropertyChanged);

    public DashboardTipView()
    {
        InitializeComponent();
    }

    public string Message
    {
        get => (string)GetValue(MessageProperty);
        set => SetValue(MessageProperty, value); 
    }

  public ICommand CommandOnClick
  {
    get => (ICommand)GetValue(CommandOnClickProperty);
    set => SetValue(CommandOnClickProperty, value);
  }

  public ICommand CommandOnSelectAnswer
  {
    get => (ICommand)GetValue(CommandOnSelectAnswerProperty);
    set => SetValue(CommandOnSelectAnswerProperty, value);
  }

  public ICommand CommandOnHide
  {
    get => (ICommand)GetValue(CommandOnHideProperty);
    set => SetValue(CommandOnHideProperty, value);
  }

  public IEnumerable<string> Answers
  {
    get => (IEnumerable<string>)GetValue(AnswersProperty);
    set => SetValue(AnswersProperty, value);
  }

  public bool IsError
    {
        get => (bool)GetValue(IsErrorProperty);
        set => SetValue(IsErrorProperty, value);
    }

    public bool ActionAvailable
    {
        get => (bool)GetValue(ActionAvailableProperty);
        set => SetValue(ActionAvailableProperty, value);
    }

    public string HideButtonTitle
    {
        get => (string)GetValue(HideButtonTitleProperty);
        set => SetValue(HideButtonTitleProperty, value);
    }

    private static void MessagePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // Only string values are copied. A null new value leaves the label's previous text in
        // place.
        if (bindable is DashboardTipView view && newValue is string message)
        {
            view.MessageLabel.Text = message;
        }
    }

    private static void HideButtonTitlePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is DashboardTipView view && newValue is string message)
        {
            view.HideButton.Text = message;
        }
    }

    /// <summary>
    /// Setting the command rebuilds the tap action even when ActionAvailable is false; in that case
    /// nothing is attached.
    /// </summary>
    private static void CommandOnClickPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is DashboardTipView view)
        {
            SetupTipAction(view);
        }
    }

    private static void ActionAvailablePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is DashboardTipView view)
        {
            SetupTipAction(view);
        }
    }

    private static void AnswersPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is DashboardTipView view)
        {
            SetupAnswers(view);
        }
    }

    private static void CommandOnSelectAnswerPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is DashboardTipView view)
        {
            SetupAnswers(view);
        }
    }

    private static void IsErrorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // The same flag drives five visual settings at once, so all of them change together.
        if (bindable is DashboardTipView view && newValue is bool isError)
        {
            view.Icon.Text = isError ? "\ue909" : "\ue937";
            view.Icon.TextColor = isError ? SenseColors.ErrorTextRed : Colors.White;
            view.MessageLabel.TextColor = isError ? SenseColors.ErrorTextRed : Colors.White;
            view.RightArrow.TextColor = isError ? SenseColors.ErrorTextRed : SenseColors.TransparentWhite;
            view.ContentContainer.BackgroundColor = isError ? SenseColors.DashboardTipErrorBackground : SenseColors.DashboardTipBackground;
        }
    }

    private static void CommandOnHidePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // A null command is ignored here, so the swipe item keeps whatever command it had before.
        if (bindable is DashboardTipView view && newValue is ICommand command)
        {
            view.HideSwipeItem.Command = command;
        }
    }

    private static void SetupTipAction(DashboardTipView view)
    {
        // Clearing first keeps repeated calls from stacking several tap recognizers that would
        // each run the command.
        view.ContentContainer.GestureRecognizers.Clear();

        if (view.ActionAvailable)
        {
            view.ContentContainer.GestureRecognizers.Add(new TapGestureRecognizer { Command = view.CommandOnClick });
        }

        // The arrow is shown exactly when a tap recognizer was attached.
        view.RightArrow.IsVisible = view.ActionAvailable;
    }

    private static void SetupAnswers(DashboardTipView view)
    {
        // The container's visibility is set before the rebuild, so a null value hides it and
        // leaves the old buttons in place but unseen.
        view.AnswersContainer.IsVisible = view.Answers != null;

        if (view.Answers != null)
        {
            // Old buttons and columns are removed so that a new answer list replaces the previous
            // one instead of being appended to it.
            view.AnswersContainer.Children.Clear();
            view.AnswersContainer.ColumnDefinitions.Clear();

            var answers = new List<Button>();
            var answersContainerColumnDefinitions = new ColumnDefinitionCollection();

            // Count() and ElementAt() walk the sequence again on each pass, so it must give the
            // same items every time it is enumerated.
            for (int i = 0; i < view.Answers.Count(); i++)
            {
                // The `as` cast yields a null Style when the resource is not a Style.
                var button = new Button() { Style = Application.Current.Resources[DashboardTipAnswerButtonStyleName] as Style, Text = view.Answers.ElementAt(i) };
                
                button.Clicked += (sender, eventArgs) =>
                {
                    // The click handler finds the answer by the button's position in the local
                    // list. For Answers ["Yes","No"], clicking the second button gives IndexOf 1,
                    // so "No" is passed to the command. The command is read when the click
                    // happens, so replacing it later needs no rebuild.
                    view.CommandOnSelectAnswer?.Execute(view.Answers.ElementAt(answers.IndexOf(button)));
                };

                answers.Add(button);
                // Each answer gets an equal star-sized column. With two answers each button gets
                // half the width, and with three answers each gets a third.
                answersContainerColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                view.AnswersContainer.Add(button, i, 0);
            }

            // The new column collection replaces the old one only after the loop. Every button has
            // already been placed in column i of row 0.
            view.AnswersContainer.ColumnDefinitions = answersContainerColumnDefinitions;
        }
    }
}
