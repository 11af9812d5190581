// Stand-in for CommunityToolkit.Maui: the popup shown over a page, holding one content view.
using CommunityToolkit.Maui.Core;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace CommunityToolkit.Maui.Views;

[ContentProperty(nameof(Content))]
public class Popup : Element
{
    public static readonly BindableProperty ContentProperty =
        BindableProperty.Create(nameof(Content), typeof(View), typeof(Popup), propertyChanged: OnContentChanged);

    public static readonly BindableProperty ColorProperty =
        BindableProperty.Create(nameof(Color), typeof(Color), typeof(Popup), Colors.White);

    public static readonly BindableProperty CanBeDismissedByTappingOutsideOfPopupProperty =
        BindableProperty.Create(nameof(CanBeDismissedByTappingOutsideOfPopup), typeof(bool), typeof(Popup), true);

    public View? Content
    {
        get => (View?)GetValue(ContentProperty);
        set => SetValue(ContentProperty, value);
    }

    public Color Color
    {
        get => (Color)GetValue(ColorProperty);
        set => SetValue(ColorProperty, value);
    }

    public bool CanBeDismissedByTappingOutsideOfPopup
    {
        get => (bool)GetValue(CanBeDismissedByTappingOutsideOfPopupProperty);
        set => SetValue(CanBeDismissedByTappingOutsideOfPopupProperty, value);
    }

    /// <summary>True from <see cref="PopupExtensions.ShowPopup{TPopup}"/> until <see cref="Close"/>.</summary>
    public bool IsOpen { get; private set; }

    public event EventHandler<PopupOpenedEventArgs>? Opened;

    public event EventHandler<PopupClosedEventArgs>? Closed;

    /// <summary>Not the toolkit's: raised for every popup shown, so the phone's stand-in knows which is on top.</summary>
    public static event Action<Popup>? Shown;

    /// <summary>Closes the popup: it leaves the page it was shown on and <see cref="Closed"/> is raised with the result.</summary>
    public void Close(object? result = null)
    {
        if (!IsOpen)
        {
            return;
        }

        IsOpen = false;
        Parent = null;
        Closed?.Invoke(this, new PopupClosedEventArgs(result, false));
    }

    internal void Open(Page page)
    {
        Parent = page;
        IsOpen = true;
        Opened?.Invoke(this, new PopupOpenedEventArgs());
        Shown?.Invoke(this);
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        if (Content is not null)
        {
            SetInheritedBindingContext(Content, BindingContext);
        }
    }

    private static void OnContentChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var popup = (Popup)bindable;
        if (oldValue is View oldView)
        {
            popup.RemoveLogicalChild(oldView);
        }

        if (newValue is View newView)
        {
            popup.AddLogicalChild(newView);
            SetInheritedBindingContext(newView, popup.BindingContext);
        }
    }
}
