// Stand-in for the phone's touch screen and back button: typed commands act on the controls of the screen, and the screen is shown again after each.
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace SenseHost;

/// <summary>
/// Reads commands (one a line) and runs them on the UI thread against the screen as it is then; after
/// each it waits until the app has settled and shows the screen. When the app later changes what is
/// shown by itself (a page, popup or alert), the screen is shown again.
/// </summary>
public sealed partial class CommandLoop
{
    public const string Help = """
        commands (a control is its [number] or its text):
          tap X             tap a button, link, list item, switch or alert button (a number alone taps too)
          type X = TEXT     type into an entry (X: number, placeholder or the label before it; "type TEXT" when there is one entry)
          enter X           press the keyboard's return key in an entry (search in a search bar)
          toggle X          switch a switch or checkbox
          pick X = OPTION   choose in a picker (or a date, time, slider value)
          swipe left|right  move a carousel
          menu              open or close the side menu
          back              the back button
          wait [SECONDS]    let the app work (default 5 s), then show
          network on|off    the phone's network
          wifi NAME         join a Wi-Fi network (as in the phone's Wi-Fi settings)
          show | help | quit
        """;

    private static readonly TimeSpan Quiet = TimeSpan.FromMilliseconds(500);
    private readonly HostApp _app;
    private readonly TextReader _input;
    private readonly TextWriter _output;
    private readonly HostPlatform _platform;
    private readonly object _showLock = new();
    private object? _lastShown;
    private volatile bool _busy = true;

    public CommandLoop(HostApp app, HostPlatform platform, TextReader input, TextWriter output)
    {
        _app = app;
        _platform = platform;
        _input = input;
        _output = output;
    }

    /// <summary>Settle time after a command before the screen is shown, at most.</summary>
    public TimeSpan SettleTimeout { get; set; } = TimeSpan.FromSeconds(30);

    public void Run()
    {
        using var watcher = new Timer(_ => ShowIfChanged(), null, 250, 250);
        _app.Ui.WaitUntilSettled(Quiet, SettleTimeout);
        Show();
        _busy = false;
        while (_input.ReadLine() is { } line)
        {
            line = line.Trim();
            if (line is "quit" or "exit")
            {
                break;
            }

            _busy = true;
            try
            {
                var message = Execute(line);
                if (message is not null)
                {
                    Write(message);
                }
            }
            finally
            {
                _busy = false;
            }
        }
    }

    /// <summary>Runs one command; returns a message for the user, if any. The screen is shown after it.</summary>
    public string? Execute(string line)
    {
        var (verb, rest) = Split(line);
        string? message;
        try
        {
            message = verb switch
            {
                "" or "show" => null,
                "help" => Help,
                "wait" => Wait(rest),
                "network" => Network(rest),
                "wifi" when rest.Length > 0 => JoinWifi(rest),
                _ => _app.Ui.Invoke(() => Act(verb, rest, line)),
            };
        }
        catch (Exception e)
        {
            message = $"[app] {e.GetType().Name}: {e.Message}";
        }

        if (verb == "help")
        {
            return message;
        }

        if (message is not null)
        {
            Write(message);
        }

        _app.Ui.WaitUntilSettled(Quiet, SettleTimeout);
        Show();
        return null;
    }

    /// <summary>Shows the screen as it is now.</summary>
    public Screen Show()
    {
        lock (_showLock)
        {
            var screen = _app.ReadScreen();
            _lastShown = screen.Shown;
            Write(screen.ToString());
            return screen;
        }
    }

    private void ShowIfChanged()
    {
        if (_busy || !_app.Ui.IsSettled(Quiet))
        {
            return;
        }

        try
        {
            if (!ReferenceEquals(ShownNow(), _lastShown))
            {
                Show();
            }
        }
        catch (InvalidOperationException)
        {
            // The page stack changed while it was read: the next tick reads it again.
        }
    }

    private object? ShownNow() =>
        (object?)SignInWindow.Open?.Content ?? (object?)HostAlerts.Top ?? (object?)HostPopups.Top ?? Screen.CurrentPage(_app.Window);

    private void Write(string text)
    {
        lock (_output)
        {
            _output.WriteLine(text);
            _output.Flush();
        }
    }

    private string? Wait(string rest)
    {
        var seconds = double.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : 5;
        Thread.Sleep(TimeSpan.FromSeconds(seconds));
        return null;
    }

    private string? Network(string rest)
    {
        var online = rest switch
        {
            "on" => true,
            "off" => false,
            _ => (bool?)null,
        };
        if (online is null)
        {
            return "network on|off";
        }

        _app.Ui.Invoke(() => _platform.Connectivity.Set(online.Value));
        return null;
    }

    private string JoinWifi(string ssid)
    {
        _platform.Wifi.JoinAsync(ssid).GetAwaiter().GetResult();
        return $"[wifi] joined \"{ssid}\"; the device at the hotspot address: {Ixdalin.Mobile.Sense.Logic.Constants.AuthConstants.APNetworkIP}";
    }

    /// <summary>A command on the screen's controls; runs on the UI thread.</summary>
    private string? Act(string verb, string rest, string line)
    {
        var screen = Screen.Read(_app.Window);
        if (NumberPattern().IsMatch(line))
        {
            return Tap(screen, line);
        }

        return verb switch
        {
            "tap" => Tap(screen, rest),
            "type" => Type(screen, rest),
            "enter" => Enter(screen, rest),
            "toggle" => Toggle(screen, rest),
            "pick" or "set" => Pick(screen, rest),
            "swipe" => Swipe(screen, rest),
            "menu" => Menu(),
            "back" => Back(screen),
            _ => $"unknown command \"{verb}\" (help lists them)",
        };
    }

    private string? Tap(Screen screen, string spec)
    {
        if (!Find(screen, spec, out var target, out var error, TargetKind.AlertButton, TargetKind.Button, TargetKind.Tappable, TargetKind.Item, TargetKind.Toggle, TargetKind.Toolbar))
        {
            return error;
        }

        switch (target.Kind)
        {
            case TargetKind.AlertButton:
                HostAlerts.Answer(target.Alert!, target.Accept);
                return null;
            case TargetKind.Toggle:
                return Toggle(target);
            case TargetKind.Toolbar:
                ((IMenuItemController)target.Element!).Activate();
                return null;
        }

        if (target.Element is VisualElement { IsEnabled: false })
        {
            return $"\"{target.Name}\" is disabled";
        }

        // A control on a swipe view's revealed item: the phone's swipe view takes the tap and invokes the item.
        for (var parent = (target.Element as Element)?.Parent; parent is not null; parent = parent.Parent)
        {
            if (parent is SwipeItemView swipeItem)
            {
                swipeItem.OnInvoked();
                return null;
            }
        }

        switch (target.Element)
        {
            case Button button:
                // The three events are raised back to back with no time between them, whereas on
                // the phone Pressed and Released follow the finger and Clicked comes on release.
                button.SendPressed();
                button.SendReleased();
                button.SendClicked();
                return null;
            case ImageButton imageButton:
                imageButton.SendPressed();
                imageButton.SendReleased();
                imageButton.SendClicked();
                return null;
        }

        if (target.Kind == TargetKind.Tappable)
        {
            return SendTapped((View)target.Element!);
        }

        return TapItem(target);
    }

    /// <summary>A list item: through its own tap gesture if it has one, else the list's row tap or selection.</summary>
    private static string? TapItem(Target target)
    {
        var view = target.Element switch
        {
            ViewCell cell => cell.View,
            View itemView => itemView,
            _ => null,
        };
        if (view is not null && Screen.TapGesture(view) is not null)
        {
            return SendTapped(view);
        }

        if (target.ListView is { } listView)
        {
            if (target.Group >= 0)
            {
                listView.NotifyRowTapped(target.Group, target.Index, target.Cell);
            }
            else
            {
                listView.NotifyRowTapped(target.Index, target.Cell);
            }

            return null;
        }

        if (target.ItemsView is SelectableItemsView selectable)
        {
            switch (selectable.SelectionMode)
            {
                case SelectionMode.Single:
                    selectable.SelectedItem = target.Item;
                    return null;
                case SelectionMode.Multiple when target.Item is not null:
                    if (!selectable.SelectedItems.Remove(target.Item))
                    {
                        selectable.SelectedItems.Add(target.Item);
                    }

                    return null;
            }
        }

        return $"\"{target.Name}\" does nothing when tapped";
    }

    private static string? SendTapped(View view)
    {
        var sendTapped = typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)!;
        foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().Where(tap => tap.NumberOfTapsRequired <= 1).ToList())
        {
            // No touch position goes with the tap, so a Tapped handler that asks its event
            // arguments for a position gets null, unlike a real tap on the phone.
            sendTapped.Invoke(tap, sendTapped.GetParameters().Length == 1 ? [view] : [view, null]);
        }

        return null;
    }

    private string? Type(Screen screen, string rest)
    {
        string spec;
        string text;
        var separator = rest.IndexOf('=');
        if (separator >= 0)
        {
            spec = rest[..separator].Trim();
            text = rest[(separator + 1)..].TrimStart();
        }
        else
        {
            var entries = screen.Targets.Where(t => t.Kind == TargetKind.Entry && t.Element is VisualElement { IsEnabled: true } and not InputView { IsReadOnly: true }).ToList();
            if (entries.Count != 1)
            {
                return "which entry? type X = TEXT";
            }

            spec = "#" + entries[0].Number;
            text = rest;
        }

        if (!Find(screen, spec, out var target, out var error, TargetKind.Entry))
        {
            return error;
        }

        if (target.Element is VisualElement { IsEnabled: false })
        {
            return $"\"{target.Name}\" is disabled";
        }

        if (target.Element is InputView { IsReadOnly: true })
        {
            return $"\"{target.Name}\" is read-only";
        }

        var input = (InputView)target.Element!;
        // Unlike a phone's keyboard, which changes Text one keystroke at a time and raises
        // TextChanged for each character, the new text replaces whatever the entry held, in one
        // step between focusing and unfocusing it.
        SetFocused(input, true);
        input.Text = text;
        SetFocused(input, false);
        return null;
    }

    private string? Enter(Screen screen, string spec)
    {
        if (string.IsNullOrEmpty(spec))
        {
            spec = screen.Targets.SingleOrDefault(t => t.Kind == TargetKind.Entry) is { } only ? "#" + only.Number : spec;
        }

        if (!Find(screen, spec, out var target, out var error, TargetKind.Entry))
        {
            return error;
        }

        switch (target.Element)
        {
            case Entry entry:
                entry.SendCompleted();
                return null;
            case SearchBar searchBar:
                searchBar.OnSearchButtonPressed();
                return null;
            default:
                return $"\"{target.Name}\" has no return key";
        }
    }

    /// <summary>Focus as the platform gives it: the IsFocused property (read-only outside MAUI), with its Focused/Unfocused events.</summary>
    private static void SetFocused(VisualElement element, bool focused)
    {
        var key = (BindablePropertyKey)typeof(VisualElement).GetField("IsFocusedPropertyKey", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)!.GetValue(null)!;
        element.SetValue(key, focused);
    }

    private string? Toggle(Screen screen, string spec) =>
        Find(screen, spec, out var target, out var error, TargetKind.Toggle) ? Toggle(target) : error;

    private static string? Toggle(Target target)
    {
        if (target.Element is VisualElement { IsEnabled: false })
        {
            return $"\"{target.Name}\" is disabled";
        }

        switch (target.Element)
        {
            case Switch toggle:
                toggle.IsToggled = !toggle.IsToggled;
                break;
            case CheckBox checkBox:
                checkBox.IsChecked = !checkBox.IsChecked;
                break;
            case RadioButton radio:
                radio.IsChecked = true;
                break;
        }

        return null;
    }

    private string? Pick(Screen screen, string rest)
    {
        var separator = rest.IndexOf('=');
        if (separator < 0)
        {
            return "pick X = OPTION";
        }

        var value = rest[(separator + 1)..].Trim();
        if (!Find(screen, rest[..separator].Trim(), out var target, out var error, TargetKind.Picker, TargetKind.Slider))
        {
            return error;
        }

        if (target.Element is VisualElement { IsEnabled: false })
        {
            return $"\"{target.Name}\" is disabled";
        }

        switch (target.Element)
        {
            case Picker picker:
                var options = picker.Items.ToList();
                var index = options.FindIndex(o => string.Equals(o, value, StringComparison.OrdinalIgnoreCase));
                if (index < 0)
                {
                    var matches = options.Select((o, i) => (o, i)).Where(p => p.o.Contains(value, StringComparison.OrdinalIgnoreCase)).ToList();
                    if (matches.Count != 1)
                    {
                        return matches.Count == 0 ? $"no option \"{value}\"" : $"\"{value}\" matches {string.Join(", ", matches.Select(m => m.o))}";
                    }

                    index = matches[0].i;
                }

                picker.SelectedIndex = index;
                return null;
            case DatePicker datePicker:
                datePicker.Date = DateTime.Parse(value, CultureInfo.InvariantCulture);
                return null;
            case TimePicker timePicker:
                timePicker.Time = TimeSpan.Parse(value, CultureInfo.InvariantCulture);
                return null;
            case Slider slider:
                slider.Value = double.Parse(value, CultureInfo.InvariantCulture);
                return null;
            case Stepper stepper:
                stepper.Value = double.Parse(value, CultureInfo.InvariantCulture);
                return null;
            case Ixdalin.Mobile.Sense.Controls.HorizontalSlider horizontalSlider:
                // As when the finger lets go: the value, then the slider's value-changed command.
                horizontalSlider.Value = int.Parse(value, CultureInfo.InvariantCulture);
                horizontalSlider.CommandValueChanged?.Execute(horizontalSlider.Value);
                return null;
        }

        return null;
    }

    private static string? Swipe(Screen screen, string direction)
    {
        var carousel = screen.Targets.Select(t => t.ItemsView).OfType<CarouselView>().FirstOrDefault();
        if (carousel is null)
        {
            return "nothing to swipe";
        }

        var count = carousel.ItemsSource?.Cast<object>().Count() ?? 0;
        // Swiping left brings the next item, as on the phone.
        var position = carousel.Position + (direction == "right" ? -1 : 1);
        if (position < 0 || position >= count)
        {
            // When the carousel loops, a swipe past either end leaves Position unchanged, whereas
            // on the phone a looping CarouselView wraps around to the item at the other end.
            return carousel.Loop ? null : "no more items that way";
        }

        carousel.Position = position;
        return null;
    }

    private string? Menu()
    {
        var page = _app.Window.Page;
        var modals = page?.Navigation.ModalStack;
        page = modals is { Count: > 0 } ? modals[^1] : page;
        while (page is not null and not FlyoutPage)
        {
            page = page switch
            {
                NavigationPage navigation => navigation.CurrentPage,
                TabbedPage tabbed => tabbed.CurrentPage,
                _ => null,
            };
        }

        if (page is not FlyoutPage flyout)
        {
            return "this page has no side menu";
        }

        flyout.IsPresented = !flyout.IsPresented;
        return null;
    }

    private string? Back(Screen screen)
    {
        if (SignInWindow.Open is not null)
        {
            SignInWindow.Cancel();
            return null;
        }

        if (screen.Alert is { } alert)
        {
            HostAlerts.Answer(alert, false);
            return null;
        }

        if (screen.Popup is { } popup)
        {
            if (!popup.CanBeDismissedByTappingOutsideOfPopup)
            {
                return "this popup does not close with back";
            }

            popup.Close();
            return null;
        }

        if (!((IWindow)_app.Window).BackButtonClicked())
        {
            return "(back not handled: on the phone the app goes to the background)";
        }

        return null;
    }

    /// <summary>
    /// The control a command means: "#N" or "N", else the name (or an entry's label) equal to the text,
    /// else starting with it, else containing it; the first of those on the screen.
    /// </summary>
    private static bool Find(Screen screen, string spec, out Target target, out string error, params TargetKind[] kinds)
    {
        target = null!;
        error = string.Empty;
        spec = spec.Trim().Trim('"');
        if (spec.Length == 0)
        {
            error = "which one? (a number or text)";
            return false;
        }

        var candidates = screen.Targets.Where(t => kinds.Contains(t.Kind)).ToList();
        var number = NumberPattern().Match(spec);
        if (number.Success)
        {
            var byNumber = screen.Targets.FirstOrDefault(t => t.Number == int.Parse(number.Groups[1].Value));
            if (byNumber is null || !kinds.Contains(byNumber.Kind))
            {
                error = byNumber is null ? $"no [{number.Groups[1].Value}] on this screen" : $"[{byNumber.Number}] is a {byNumber.Kind.ToString().ToLowerInvariant()}";
                return false;
            }

            target = byNumber;
            return true;
        }

        bool Matches(Target t, Func<string, bool> test) => test(t.Name) || (t.Caption is not null && test(t.Caption));
        var found = candidates.FirstOrDefault(t => Matches(t, n => string.Equals(n.Trim(), spec, StringComparison.OrdinalIgnoreCase)))
                    ?? candidates.FirstOrDefault(t => Matches(t, n => n.Trim().StartsWith(spec, StringComparison.OrdinalIgnoreCase)))
                    ?? candidates.FirstOrDefault(t => Matches(t, n => n.Contains(spec, StringComparison.OrdinalIgnoreCase)));
        if (found is null)
        {
            error = $"nothing like \"{spec}\" to {string.Join("/", kinds.Select(k => k.ToString().ToLowerInvariant()))} on this screen";
            return false;
        }

        target = found;
        return true;
    }

    private static (string Verb, string Args) Split(string line)
    {
        var space = line.IndexOf(' ');
        return space < 0 ? (line.ToLowerInvariant(), string.Empty) : (line[..space].ToLowerInvariant(), line[(space + 1)..].Trim());
    }

    [GeneratedRegex(@"^#?(\d+)$")]
    private static partial Regex NumberPattern();
}
