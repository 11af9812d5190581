// Stand-in for the phone's screen: what the app shows (the top alert, popup or page), read as lines of text with numbered controls.
using System.Collections;
using System.Runtime.CompilerServices;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;

namespace SenseHost;

/// <summary>
/// Turns what the app currently shows into text. Read picks one layer in a fixed order: the sign-in
/// window, then the top alert, then the top popup, then the page. It walks that layer's visual
/// tree, writing one indented line per plain text and one numbered line per control that can be
/// acted on, and each number matches a Target in Targets. While walking, the last plain text seen
/// is kept and used to name a following switch, picker, slider or entry that has no text of its
/// own. List items and tappable views reserve their line first and fill it in once the texts inside
/// them are gathered; a list prints only its first 25 items but still numbers the rest as targets.
/// </summary>
public enum TargetKind
{
    AlertButton,
    Button,
    Tappable,
    Item,
    Entry,
    Toggle,
    Picker,
    Slider,
    Toolbar,
}

/// <summary>A control of the screen that commands can reach, by its number or its text.</summary>
public sealed class Target
{
    public required int Number { get; init; }

    public required TargetKind Kind { get; init; }

    public required string Name { get; set; }

    public Element? Element { get; init; }

    /// <summary>For an item: the list it is in, its group and index, its cell (ListView) or data item.</summary>
    public ItemsView? ItemsView { get; init; }

    public ListView? ListView { get; init; }

    public int Group { get; init; } = -1;

    public int Index { get; init; }

    public Cell? Cell { get; init; }

    public object? Item { get; init; }

    public HostAlert? Alert { get; init; }

    public bool Accept { get; init; }

    /// <summary>An entry's label: the text shown just before it.</summary>
    public string? Caption { get; init; }
}

/// <summary>
/// One reading of the screen. The shown page is the top modal page (else the window's page) followed down
/// through FlyoutPage (its menu while it is presented, else its detail), NavigationPage and TabbedPage;
/// an open popup, alert or sign-in window is shown over it. Lists show their items through their templates, with the
/// bound values.
/// </summary>
public sealed class Screen
{
    private static readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> ItemViews = new();
    private const int ShownItems = 25;
    private readonly List<string> _lines = [];
    private string? _lastText;
    private int _itemsInList;
    private int _hiddenItems;

    private Screen()
    {
    }

    public IReadOnlyList<string> Lines => _lines;

    public List<Target> Targets { get; } = [];

    /// <summary>What is shown: the sign-in window, alert, popup or page object (to notice when it changes).</summary>
    public object? Shown { get; private set; }

    public Page? Page { get; private set; }

    public Popup? Popup { get; private set; }

    public HostAlert? Alert { get; private set; }

    public override string ToString() => string.Join(Environment.NewLine, _lines);

    /// <summary>Reads the screen; run on the UI thread.</summary>
    public static Screen Read(Window? window)
    {
        var screen = new Screen();
        screen.Page = window is null ? null : CurrentPage(window);
        screen.Popup = HostPopups.Top;
        screen.Alert = HostAlerts.Top;
        if (SignInWindow.Open is { } signIn)
        {
            screen.Shown = signIn.Content;
            screen._lines.Add($"== browser: {signIn.Address} ==");
            screen.Walk(signIn.Content, null, 0);
        }
        else if (screen.Alert is { } alert)
        {
            screen.Shown = alert;
            screen.ReadAlert(alert);
        }
        else if (screen.Popup is { } popup)
        {
            screen.Shown = popup;
            screen._lines.Add($"== popup {popup.GetType().Name} over {screen.Page?.GetType().Name} ==");
            if (popup.Content is { } content)
            {
                screen.Walk(content, null, 0);
            }
        }
        else if (screen.Page is { } page)
        {
            screen.Shown = page;
            screen.ReadPage(page);
        }
        else
        {
            screen._lines.Add("== (no page) ==");
        }

        return screen;
    }

    /// <summary>The page the user sees: the top modal page or the window's page, down to the shown content page.</summary>
    public static Page? CurrentPage(Window window)
    {
        var root = window.Page;
        var modals = root?.Navigation.ModalStack;
        Page? page = modals is { Count: > 0 } ? modals[^1] : root;
        while (true)
        {
            switch (page)
            {
                case FlyoutPage flyout:
                    page = flyout.IsPresented ? flyout.Flyout : flyout.Detail;
                    break;
                case NavigationPage navigation when navigation.CurrentPage is not null:
                    page = navigation.CurrentPage;
                    break;
                case TabbedPage tabbed when tabbed.CurrentPage is not null:
                    page = tabbed.CurrentPage;
                    break;
                default:
                    return page;
            }
        }
    }

    private void ReadAlert(HostAlert alert)
    {
        _lines.Add($"== alert: {alert.Title} ==");
        if (!string.IsNullOrWhiteSpace(alert.Message))
        {
            _lines.Add(alert.Message.Trim());
        }

        if (alert.AcceptButton is not null)
        {
            AddTarget(new Target { Number = Targets.Count + 1, Kind = TargetKind.AlertButton, Name = alert.AcceptButton, Alert = alert, Accept = true }, "button");
        }

        AddTarget(new Target { Number = Targets.Count + 1, Kind = TargetKind.AlertButton, Name = alert.CancelButton, Alert = alert, Accept = false }, "button");
    }

    private void ReadPage(Page page)
    {
        var flyout = page.Parent as FlyoutPage;
        var title = string.IsNullOrWhiteSpace(page.Title) ? string.Empty : page.Title + " ";
        _lines.Add($"== {title}({page.GetType().Name}{(flyout?.IsPresented == true ? ", menu" : string.Empty)}) ==");
        if (NavigationPage.GetTitleView(page) is { } titleView)
        {
            Walk(titleView, null, 0);
        }

        foreach (var item in page.ToolbarItems)
        {
            if (item.IsEnabled && !string.IsNullOrEmpty(item.Text))
            {
                AddTarget(new Target { Number = Targets.Count + 1, Kind = TargetKind.Toolbar, Name = item.Text, Element = item }, "toolbar");
            }
        }

        switch (page)
        {
            case ContentPage { Content: { } content }:
                Walk(content, null, 0);
                break;
            case TemplatedPage templated:
                WalkChildren(templated, null, 0);
                break;
        }
    }

    /// <summary>
    /// Lines for an element and what it holds. <paramref name="texts"/> collects the plain texts of an item
    /// or a tappable view (they become its name); controls inside it still get their own lines.
    /// </summary>
    private void Walk(Element element, List<string>? texts, int indent)
    {
        if (element is VisualElement { IsVisible: false })
        {
            return;
        }

        if (element is View view && element is not Button and not ImageButton && TapGesture(view) is not null)
        {
            ReadTappable(view, indent);
            return;
        }

        switch (element)
        {
            case Label label:
                AddText(LabelText(label), texts, indent);
                return;
            case Button button:
                AddControl(TargetKind.Button, button, button.Text, "button", null, Disabled(button), indent);
                return;
            case ImageButton imageButton:
                AddControl(TargetKind.Button, imageButton, ImageName(imageButton), "image button", null, Disabled(imageButton), indent);
                return;
            case SearchBar searchBar:
                AddEntry(searchBar, searchBar.Placeholder, searchBar.Text, "search", false, indent);
                return;
            case Entry entry:
                AddEntry(entry, entry.Placeholder, entry.Text, "entry", entry.IsPassword, indent);
                return;
            case Editor editor:
                AddEntry(editor, editor.Placeholder, editor.Text, "editor", false, indent);
                return;
            case Switch toggle:
                AddControl(TargetKind.Toggle, toggle, _lastText, "switch", OnOff(toggle.IsToggled), Disabled(toggle), indent);
                return;
            case CheckBox checkBox:
                AddControl(TargetKind.Toggle, checkBox, _lastText, "checkbox", OnOff(checkBox.IsChecked), Disabled(checkBox), indent);
                return;
            case RadioButton radio:
                AddControl(TargetKind.Toggle, radio, radio.Content?.ToString() ?? _lastText, "radio", OnOff(radio.IsChecked), Disabled(radio), indent);
                return;
            case Picker picker:
                ReadPicker(picker, indent);
                return;
            case DatePicker datePicker:
                AddControl(TargetKind.Picker, datePicker, _lastText, "date", $"{datePicker.Date:yyyy-MM-dd}", Disabled(datePicker), indent);
                return;
            case TimePicker timePicker:
                AddControl(TargetKind.Picker, timePicker, _lastText, "time", $"{timePicker.Time:hh\\:mm}", Disabled(timePicker), indent);
                return;
            case Slider slider:
                AddControl(TargetKind.Slider, slider, _lastText, "slider", $"{slider.Value:0.##} ({slider.Minimum:0.##}..{slider.Maximum:0.##})", Disabled(slider), indent);
                return;
            case Stepper stepper:
                AddControl(TargetKind.Slider, stepper, _lastText, "stepper", $"{stepper.Value:0.##} ({stepper.Minimum:0.##}..{stepper.Maximum:0.##})", Disabled(stepper), indent);
                return;
            case Ixdalin.Mobile.Sense.Controls.HorizontalSlider horizontalSlider:
                // The app's own drawn slider (zone size, occupation, flow rates).
                AddControl(TargetKind.Slider, horizontalSlider, _lastText, "slider", $"{horizontalSlider.Value?.ToString() ?? "-"} ({horizontalSlider.MinValue}..{horizontalSlider.MaxValue})", Disabled(horizontalSlider), indent);
                return;
            case Ixdalin.Mobile.Sense.Controls.GraphView { GraphData: { } graph }:
                // The app's own drawn graph (dashboard and history): what it plots.
                AddText(GraphText(graph), texts, indent);
                return;
            case ActivityIndicator { IsRunning: true }:
                AddText("(busy)", texts, indent);
                return;
            case WebView webView:
                AddText($"(web page {WebSource(webView.Source)})", texts, indent);
                return;
            case ListView listView:
                ReadListView(listView, indent);
                return;
            case ItemsView itemsView:
                ReadItemsView(itemsView, indent);
                return;
        }

        WalkChildren(element, texts, indent);
    }

    private void WalkChildren(Element element, List<string>? texts, int indent)
    {
        foreach (var child in ((IVisualTreeElement)element).GetVisualChildren())
        {
            if (child is Element childElement)
            {
                Walk(childElement, texts, indent);
            }
        }
    }

    /// <summary>A view with a tap gesture: one line named by its texts, controls inside it on their own lines.</summary>
    private void ReadTappable(View view, int indent)
    {
        var line = ReserveLine();
        var target = new Target { Number = Targets.Count + 1, Kind = TargetKind.Tappable, Name = string.Empty, Element = view };
        Targets.Add(target);
        var texts = new List<string>();
        if (view is Label label)
        {
            texts.Add(LabelText(label));
        }
        else
        {
            WalkChildren(view, texts, indent + 1);
        }

        target.Name = Join(texts, view);
        _lines[line] = $"{Indent(indent)}[{target.Number}] {target.Name}{(view.IsEnabled ? string.Empty : " (disabled)")}";
        _lastText = target.Name;
    }

    private void ReadPicker(Picker picker, int indent)
    {
        var selected = picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "-";
        var options = string.Join(", ", picker.Items.Take(8)) + (picker.Items.Count > 8 ? $", … ({picker.Items.Count})" : string.Empty);
        var name = !string.IsNullOrWhiteSpace(picker.Title) ? picker.Title : _lastText ?? "picker";
        AddControl(TargetKind.Picker, picker, name, "picker", $"{selected} [{options}]", Disabled(picker), indent);
    }

    /// <summary>A ListView: its cells as the platform makes them (TemplatedItems), grouped where grouping is on.</summary>
    private void ReadListView(ListView listView, int indent)
    {
        if (listView.Header is View header)
        {
            Walk(header, null, indent);
        }

        var templated = ((ITemplatedItemsView<Cell>)listView).TemplatedItems;
        BeginList();
        if (listView.IsGroupingEnabled)
        {
            for (var group = 0; group < templated.Count; group++)
            {
                var groupItems = templated.GetGroup(group);
                if (groupItems.HeaderContent is { } headerCell)
                {
                    var headerTexts = new List<string>();
                    WalkCell(headerCell, headerTexts, indent);
                    if (headerTexts.Count > 0)
                    {
                        _lines.Add($"{Indent(indent)}-- {string.Join(" | ", headerTexts)}");
                    }
                }

                for (var index = 0; index < groupItems.Count; index++)
                {
                    var cell = groupItems[index];
                    ReadItem(cell, indent + 1, name => new Target
                    {
                        Number = Targets.Count + 1, Kind = TargetKind.Item, Name = name, Element = cell, ListView = listView,
                        Group = group, Index = index, Cell = cell, Item = cell.BindingContext,
                    });
                }
            }
        }
        else
        {
            for (var index = 0; index < templated.Count; index++)
            {
                var cell = templated[index];
                ReadItem(cell, indent, name => new Target
                {
                    Number = Targets.Count + 1, Kind = TargetKind.Item, Name = name, Element = cell, ListView = listView,
                    Index = index, Cell = cell, Item = cell.BindingContext,
                });
            }
        }

        EndList(indent);
        if (listView.Footer is View footer)
        {
            Walk(footer, null, indent);
        }
    }

    /// <summary>A CollectionView or CarouselView: each item through its template (or selector), made once and kept.</summary>
    private void ReadItemsView(ItemsView itemsView, int indent)
    {
        if (itemsView is StructuredItemsView { Header: View header })
        {
            Walk(header, null, indent);
        }

        var items = itemsView.ItemsSource?.Cast<object?>().ToList() ?? [];
        if (items.Count == 0)
        {
            switch (itemsView.EmptyView)
            {
                case View emptyView:
                    Walk(emptyView, null, indent);
                    break;
                case string emptyText:
                    AddText(emptyText, null, indent);
                    break;
            }
        }

        BeginList();
        var carousel = itemsView as CarouselView;
        var grouped = itemsView is GroupableItemsView { IsGrouped: true } groupable ? groupable : null;
        var number = 0;
        for (var index = 0; index < items.Count; index++)
        {
            var item = items[index];
            if (carousel is not null && index != carousel.Position)
            {
                continue;
            }

            if (grouped is not null && item is IEnumerable group and not string)
            {
                if (grouped.GroupHeaderTemplate is not null)
                {
                    var headerTexts = new List<string>();
                    Walk(ItemView(itemsView, item!, grouped.GroupHeaderTemplate, "header"), headerTexts, indent);
                    _lines.Add($"{Indent(indent)}-- {string.Join(" | ", headerTexts)}");
                }

                foreach (var inner in group)
                {
                    ReadCollectionItem(itemsView, inner, number++, indent + 1);
                }

                continue;
            }

            ReadCollectionItem(itemsView, item, index, indent);
        }

        EndList(indent);
        if (carousel is not null && items.Count > 1)
        {
            _lines.Add($"{Indent(indent)}(item {carousel.Position + 1} of {items.Count}; swipe left / right)");
        }

        if (itemsView is StructuredItemsView { Footer: View footer })
        {
            Walk(footer, null, indent);
        }
    }

    private void ReadCollectionItem(ItemsView itemsView, object? item, int index, int indent)
    {
        if (itemsView.ItemTemplate is null || item is null)
        {
            var text = item?.ToString() ?? string.Empty;
            Targets.Add(new Target { Number = Targets.Count + 1, Kind = TargetKind.Item, Name = text, ItemsView = itemsView, Index = index, Item = item });
            _lines.Add($"{Indent(indent)}[{Targets.Count}] {text}");
            if (++_itemsInList > ShownItems)
            {
                _lines.RemoveAt(_lines.Count - 1);
                _hiddenItems++;
            }

            return;
        }

        var view = ItemView(itemsView, item, itemsView.ItemTemplate, "item");
        ReadItem(view, indent, name => new Target
        {
            Number = Targets.Count + 1, Kind = TargetKind.Item, Name = name, Element = view, ItemsView = itemsView, Index = index, Item = item,
        });
    }

    /// <summary>
    /// One list item: a line named by its texts, the controls inside it below it. Past the first
    /// <see cref="ShownItems"/> items of a list the lines are left out; the items can still be tapped by their text.
    /// </summary>
    private void ReadItem(Element content, int indent, Func<string, Target> makeTarget)
    {
        var line = ReserveLine();
        var target = makeTarget(string.Empty);
        Targets.Add(target);
        var texts = new List<string>();
        if (content is Cell cell)
        {
            WalkCell(cell, texts, indent + 1);
        }
        else if (content is View view && TapGesture(view) is not null)
        {
            // The item is tapped through its gesture.
            WalkChildren(view, texts, indent + 1);
        }
        else
        {
            Walk(content, texts, indent + 1);
        }

        target.Name = Join(texts, content);
        _lines[line] = $"{Indent(indent)}[{target.Number}] {target.Name}";
        if (++_itemsInList > ShownItems)
        {
            _lines.RemoveRange(line, _lines.Count - line);
            _hiddenItems++;
        }
    }

    private void BeginList()
    {
        _itemsInList = 0;
        _hiddenItems = 0;
    }

    private void EndList(int indent)
    {
        if (_hiddenItems > 0)
        {
            _lines.Add($"{Indent(indent)}… {_hiddenItems} more items (tap one by its text)");
        }

        _itemsInList = 0;
        _hiddenItems = 0;
    }

    private void WalkCell(Cell cell, List<string> texts, int indent)
    {
        switch (cell)
        {
            case ViewCell { View: { } view }:
                Walk(view, texts, indent);
                break;
            case TextCell textCell:
                AddText(textCell.Text, texts, indent);
                AddText(textCell.Detail, texts, indent);
                break;
            case SwitchCell switchCell:
                AddText($"{switchCell.Text} {OnOff(switchCell.On)}", texts, indent);
                break;
            case EntryCell entryCell:
                AddText($"{entryCell.Label} = {entryCell.Text}", texts, indent);
                break;
        }
    }

    /// <summary>The view a template makes for an item: made once per item and list, bound to the item, a child of the list.</summary>
    private static View ItemView(ItemsView itemsView, object item, DataTemplate template, string kind)
    {
        // Each item's view is made once and kept for as long as the list object lives, keyed by
        // the item, or by a HeaderKey for a group header, so later readings reuse the same bound
        // view. On the phone, a CollectionView instead makes views only for the items near the
        // visible area and recycles them while scrolling.
        var views = ItemViews.GetOrCreateValue(itemsView);
        var key = (object)(kind == "item" ? item : new HeaderKey(item));
        if (views.TryGetValue(key, out var existing))
        {
            return existing;
        }

        var chosen = template is DataTemplateSelector selector ? selector.SelectTemplate(item, itemsView) : template;
        var content = chosen.CreateContent();
        var view = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item.ToString() };
        view.BindingContext = item;
        itemsView.AddLogicalChild(view);
        views[key] = view;
        return view;
    }

    private sealed record HeaderKey(object Group);

    private void AddEntry(Element element, string? placeholder, string? text, string kind, bool password, int indent)
    {
        var caption = _lastText;
        var name = !string.IsNullOrWhiteSpace(placeholder) ? placeholder : caption ?? kind;
        var shown = password && !string.IsNullOrEmpty(text) ? new string('*', text.Length) : text ?? string.Empty;
        Targets.Add(new Target { Number = Targets.Count + 1, Kind = TargetKind.Entry, Name = name, Element = element, Caption = caption });
        var disabled = element is VisualElement { IsEnabled: false } ? " (disabled)" : string.Empty;
        _lines.Add($"{Indent(indent)}[{Targets.Count}] {kind} \"{name}\" = \"{shown}\"{disabled}");
    }

    /// <summary>A numbered line: kind "name" (= value).</summary>
    private void AddControl(TargetKind kind, Element element, string? name, string kindName, string? value, bool disabled, int indent)
    {
        name = string.IsNullOrWhiteSpace(name) ? kindName : name.Trim();
        Targets.Add(new Target { Number = Targets.Count + 1, Kind = kind, Name = name, Element = element });
        var shown = value is null ? string.Empty : " = " + value;
        _lines.Add($"{Indent(indent)}[{Targets.Count}] {kindName} \"{name}\"{shown}{(disabled ? " (disabled)" : string.Empty)}");
    }

    private void AddTarget(Target target, string description)
    {
        Targets.Add(target);
        _lines.Add($"[{target.Number}] {description} \"{target.Name}\"");
    }

    private void AddText(string? text, List<string>? texts, int indent)
    {
        if (string.IsNullOrWhiteSpace(text))
        {
            return;
        }

        // Icon-font glyphs (private use characters) draw a picture, not text.
        text = string.Join(" ", new string(text.Where(c => c is < '\uE000' or > '\uF8FF').ToArray()).Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries));
        if (text.Length == 0)
        {
            return;
        }

        _lastText = text;
        if (texts is not null)
        {
            texts.Add(text);
        }
        else
        {
            _lines.Add(Indent(indent) + text);
        }
    }

    private int ReserveLine()
    {
        _lines.Add(string.Empty);
        return _lines.Count - 1;
    }

    private static string Join(List<string> texts, Element element) =>
        texts.Count > 0 ? string.Join(" | ", texts)
        : element is VisualElement { AutomationId: { Length: > 0 } id } ? id
        : FirstImage(element) is { Source: FileImageSource { File: { Length: > 0 } file } } ? "image " + Path.GetFileNameWithoutExtension(file)
        : element.GetType().Name;

    private static Image? FirstImage(Element element) =>
        element as Image ?? ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>().Select(FirstImage).FirstOrDefault(image => image is not null);

    private static string Indent(int indent) => new(' ', indent * 2);

    private static string OnOff(bool on) => on ? "on" : "off";

    private static bool Disabled(VisualElement element) => !element.IsEnabled;

    internal static string LabelText(Label label) =>
        label.FormattedText is { Spans.Count: > 0 } formatted ? string.Concat(formatted.Spans.Select(span => span.Text)) : label.Text ?? string.Empty;

    private static string ImageName(ImageButton button) =>
        SemanticProperties.GetDescription(button) is { Length: > 0 } description ? description
        : !string.IsNullOrEmpty(button.AutomationId) ? button.AutomationId
        : button.Source is FileImageSource file ? Path.GetFileNameWithoutExtension(file.File) : "image";

    private static string GraphText(Ixdalin.Mobile.Sense.UI.Dashboard.GraphDataModel graph)
    {
        var entries = graph.Entries ?? [];
        var name = string.IsNullOrEmpty(graph.Name) ? graph.SensorType.ToString() : graph.Name;
        if (entries.Count == 0)
        {
            return $"(graph {name}: no points)";
        }

        var last = entries.Last().Value is { } value ? $"{value.ToString("0.#", System.Globalization.CultureInfo.InvariantCulture)} {graph.SensorInfo?.Unit}".TrimEnd() : "-";
        return $"(graph {name}: {entries.Count} points, {entries[0].DateTime:ddd HH:mm} to {entries[^1].DateTime:ddd HH:mm}, last {last})";
    }

    private static string WebSource(WebViewSource? source) => source switch
    {
        UrlWebViewSource url => url.Url,
        HtmlWebViewSource html => $"of {html.Html?.Length ?? 0} characters",
        _ => string.Empty,
    };

    /// <summary>The single-tap gesture of a view, if it has one.</summary>
    internal static TapGestureRecognizer? TapGesture(View view) =>
        view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault(tap => tap.NumberOfTapsRequired <= 1);
}
