/*
 * Provides a header view whose title label is driven by two bindable properties: a text value
 * copied into the label, and a command run when the label is tapped. All work happens in the
 * static property-changed callbacks, which update the label directly instead of binding to it.
 * Replacing the command swaps the tap recognizer on the label.
 */
using Microsoft.Maui.Controls;
using System.Windows.Input;

namespace Ixdalin.Mobile.Sense.Controls;

public partial class SupportNavigationBar : ContentView
{
    public SupportNavigationBar()
    {
        InitializeComponent();
    }

    public static readonly BindableProperty TitleProperty = BindableProperty.Create(
       propertyName: nameof(Title),
       returnType: typeof(string),
       declaringType: typeof(SupportNavigationBar),
       defaultValue: string.Empty,
       propertyChanged: TitlePropertyChanged);

    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public static readonly BindableProperty CommandTitleClickedProperty = BindableProperty.Create(
        propertyName: nameof(CommandTitleClicked),
        returnType: typeof(ICommand),
        declaringType: typeof(SupportNavigationBar),
        propertyChanged: CommandTitleClickedChanged);

    public ICommand CommandTitleClicked
    {
        get => (ICommand)GetValue(CommandTitleClickedProperty);
        set => SetValue(CommandTitleClickedProperty, value);
    }

    private static void TitlePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // A non-string value, including null, fails this pattern and leaves the label showing its
        // previous text.
        if (bindable is SupportNavigationBar bar && newValue is string text)
        {
            bar.TitleLabel.Text = text;
        }
    }

    private static void CommandTitleClickedChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is SupportNavigationBar oldBar && oldValue is ICommand oldCommand)
        {
            // Walks backward so RemoveAt does not shift unvisited indices; only tap recognizers
            // holding the old command are removed, and any others on the label stay.
            for (int i = oldBar.TitleLabel.GestureRecognizers.Count - 1; i >= 0; i--)
            {
                if (oldBar.TitleLabel.GestureRecognizers[i] is TapGestureRecognizer tap && tap.Command == oldCommand)
                {
                    oldBar.TitleLabel.GestureRecognizers.RemoveAt(i);
                }
            }
        }

        // A null new command only clears the old tap, leaving no handler from this property.
        if (bindable is SupportNavigationBar bar && newValue is ICommand command)
        {
            bar.TitleLabel.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = command
            });
        }
    }
}
