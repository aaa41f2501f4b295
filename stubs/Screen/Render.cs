// Stand-in for the Xamarin.Forms platform renderers: draws the shown pages as lines of text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.ConsoleRenderer
{
    /// <summary>
    /// Unlike the Xamarin.Forms platform renderers, which build native views and keep them in sync,
    /// this stub rebuilds a flat list of Line records on each Render call by walking the logical
    /// tree of the top modal or main page, then the top popup, then any pending alert or action
    /// sheet. Invisible elements are skipped except focused date and time pickers, and tabs,
    /// toolbar items, lists and named tap targets are added as hidden lines.
    /// </summary>
    enum Kind { Text, Input, Button, Switch, Date, Time, Slider, Tap, Tab, Toolbar, List, Web }

    sealed class Row
    {
        public Element List, Content;
        public object Item;
        public int Index, Number, Group, InGroup;
    }

    // One printed line (or, if Hidden, a named target that is not printed): what it shows and what it stands for.
    sealed class Line
    {
        public string Pad = "", Text, Label, Name;
        public Kind Kind;
        public Element Element;
        public Row Row;
        public int Layer;
        public bool Hidden;
        public object Tag;
    }

    sealed class Renderer
    {
        sealed class RowCache { public List<(object item, DataTemplate template, Element content)> Rows = new(); }
        readonly ConditionalWeakTable<Element, RowCache> rowCaches = new();
        readonly ConditionalWeakTable<Element, string> fieldNames = new();
        List<Line> lines;
        int layer, rowNumber;

        public List<Line> Render(Application app, object dialog)
        {
            lines = new List<Line>();
            layer = 0;
            rowNumber = 0;
            var page = app?.MainPage;
            var modals = page?.Navigation.ModalStack;
            if (modals != null && modals.Count > 0) page = modals[modals.Count - 1];
            if (page == null) Add(Kind.Text, "(no page)");
            else RenderPage(page);
            var popups = PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0)
            {
                layer = 1;
                var popup = popups[popups.Count - 1];
                Add(Kind.Text, "--- popup " + popup.GetType().Name + (string.IsNullOrEmpty(popup.Title) ? "" : ": " + popup.Title) + " ---");
                Walk(popup, "");
                Add(Kind.Text, "--- end of popup ---");
            }
            layer = 2;
            if (dialog is AlertArguments alert)
            {
                Add(Kind.Text, "*** " + alert.Title + " ***");
                if (!string.IsNullOrEmpty(alert.Message)) Add(Kind.Text, Short(alert.Message));
                Add(Kind.Text, "answer: " + string.Join(" | ", new[] { alert.Accept, alert.Cancel }.Where(b => b != null)));
            }
            else if (dialog is ActionSheetArguments sheet)
            {
                Add(Kind.Text, "*** " + sheet.Title + " ***");
                Add(Kind.Text, "answer: " + string.Join(" | ", sheet.Buttons.Prepend(sheet.Destruction).Append(sheet.Cancel).Where(b => b != null)));
            }
            return lines;
        }

        void RenderPage(Page page)
        {
            switch (page)
            {
                case FlyoutPage master:
                    if (master.IsPresented)
                    {
                        Add(Kind.Text, "--- menu ---");
                        RenderPage(master.Flyout);
                        Add(Kind.Text, "--- end of menu ---");
                    }
                    RenderPage(master.Detail);
                    break;
                case NavigationPage navigation:
                    RenderPage(navigation.CurrentPage);
                    break;
                case TabbedPage tabs:
                    Header(tabs);
                    Add(Kind.Text, "tabs: " + string.Join(" | ", tabs.Children.Select(c => c == tabs.CurrentPage ? "[" + c.Title + "]" : c.Title)));
                    foreach (var child in tabs.Children)
                        lines.Add(new Line { Kind = Kind.Tab, Label = child.Title, Name = child.GetType().Name, Element = child, Tag = tabs, Layer = layer, Hidden = true });
                    RenderPage(tabs.CurrentPage);
                    break;
                case null:
                    break;
                default:
                    Header(page);
                    Walk(page, "");
                    break;
            }
        }

        void Header(Page page)
        {
            Add(Kind.Text, "=== " + page.GetType().Name + (string.IsNullOrEmpty(page.Title) ? "" : ": " + page.Title) + (page.IsBusy ? " (busy)" : "") + " ===");
            var items = page.ToolbarItems.ToList();
            if (items.Count == 0) return;
            Add(Kind.Text, "toolbar: " + string.Join(" ", items.Select(t => "(" + ItemText(t) + ")")));
            foreach (var item in items)
                lines.Add(new Line { Kind = Kind.Toolbar, Label = ItemText(item), Name = NameOf(item), Element = item, Layer = layer, Hidden = true });
        }

        static string ItemText(ToolbarItem item) => !string.IsNullOrEmpty(item.Text) ? item.Text : item.IconImageSource is FileImageSource file ? file.File : "item";

        void Walk(Element element, string pad)
        {
            LearnNames(element);
            if (element is VisualElement visual && !visual.IsVisible)
            {
                FocusedPickers(element);
                return;
            }
            var name = NameOf(element);
            var count = lines.Count;
            switch (element)
            {
                case Label label:
                    // Formatted text is reduced to the plain concatenation of its span texts, so
                    // the fonts, colours and other span attributes that a real label renders are
                    // dropped.
                    var text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                    if (!string.IsNullOrWhiteSpace(text)) Add(Kind.Text, Short(text), text, element, pad);
                    break;
                case Entry entry:
                    Input(entry, name, entry.Placeholder, entry.IsPassword && !string.IsNullOrEmpty(entry.Text) ? new string('*', entry.Text.Length) : entry.Text, pad);
                    break;
                case Editor editor:
                    Input(editor, name, editor.Placeholder, editor.Text, pad);
                    break;
                case SearchBar search:
                    Input(search, name, search.Placeholder, search.Text, pad);
                    break;
                case Button button:
                    var caption = !string.IsNullOrEmpty(button.Text) ? button.Text : name ?? "button";
                    Add(Kind.Button, "(" + caption + ")" + (button.IsEnabled ? "" : " disabled"), caption, element, pad);
                    break;
                case ImageButton imageButton:
                    Add(Kind.Button, "(" + (name ?? FileOf(imageButton.Source) ?? "image button") + ")", name ?? FileOf(imageButton.Source), element, pad);
                    break;
                case Switch toggle:
                    Add(Kind.Switch, (toggle.IsToggled ? "[x] " : "[ ] ") + (name ?? "switch"), name ?? "switch", element, pad);
                    break;
                case DatePicker date:
                    // The DatePicker Format property, which real renderers use to display the date
                    // (default "d"), is ignored here; the date always prints as year-month-day.
                    Add(Kind.Date, "[" + (name ?? "date") + ": " + date.Date.ToString("yyyy-MM-dd") + "]", name, element, pad);
                    break;
                case TimePicker time:
                    // The TimePicker Format property, which real renderers use (default "t"), is
                    // ignored; the time always prints as two-digit hours and minutes.
                    Add(Kind.Time, "[" + (name ?? "time") + ": " + time.Time.ToString(@"hh\:mm") + "]", name, element, pad);
                    break;
                case Slider slider:
                    Add(Kind.Slider, "[" + (name ?? "slider") + ": " + slider.Value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + "]", name ?? "slider", element, pad);
                    break;
                case ActivityIndicator spinner:
                    if (spinner.IsRunning) Add(Kind.Text, "(loading...)", null, element, pad);
                    break;
                case WebView web:
                    Add(Kind.Web, "[web: " + (web.Source is UrlWebViewSource url ? url.Url : "html") + "]", name, element, pad);
                    break;
                case ListView list:
                    Rows(list, list.ItemsSource, list.ItemTemplate, list.IsGroupingEnabled ? list.GroupHeaderTemplate : null, list.IsGroupingEnabled, list.HeaderElement, list.FooterElement, pad);
                    break;
                case ItemsView items:
                    var structured = items as StructuredItemsView;
                    Rows(items, items.ItemsSource, items.ItemTemplate, null, false, structured?.HeaderElement, structured?.FooterElement, pad);
                    break;
                case View view when view is not Layout && Property(view, "ItemsSource") is IEnumerable source && Property(view, "ItemTemplate") is DataTemplate template:
                    Rows(view, source, template, null, false, null, null, pad);
                    break;
                default:
                    foreach (var child in ((IElementController)element).LogicalChildren.ToList()) Walk(child, pad);
                    break;
            }
            if (element is View tappable && tappable.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
            {
                if (lines.Count == count || lines.Skip(count).All(l => l.Hidden))
                {
                    var label = name ?? FileOf(OnlyImage(element)?.Source) ?? "tap";
                    Add(Kind.Tap, "* (" + label + ")", label, element, pad);
                }
                else
                {
                    var first = lines.Skip(count).First(l => !l.Hidden);
                    first.Text = "* " + first.Text;
                    if (name != null) lines.Add(new Line { Kind = Kind.Tap, Label = name, Element = element, Layer = layer, Hidden = true });
                }
            }
        }

        void Input(Element element, string name, string placeholder, string text, string pad) =>
            Add(Kind.Input, "[" + (name ?? placeholder ?? "entry") + ": " + Short(text ?? "") + "]", placeholder ?? (name == null ? "entry" : null), element, pad);

        // Date and time pickers opened by code (Focus on a hidden picker) show as an open dialog.
        void FocusedPickers(Element element)
        {
            if (element is DatePicker date && date.IsFocused) Add(Kind.Date, "*** pick a date: [" + (NameOf(date) ?? "date") + ": " + date.Date.ToString("yyyy-MM-dd") + "] ***", NameOf(date), date, "");
            if (element is TimePicker time && time.IsFocused) Add(Kind.Time, "*** pick a time: [" + (NameOf(time) ?? "time") + ": " + time.Time.ToString(@"hh\:mm") + "] ***", NameOf(time), time, "");
            foreach (var child in ((IElementController)element).LogicalChildren) FocusedPickers(child);
        }

        void Rows(Element list, IEnumerable source, DataTemplate template, DataTemplate groupTemplate, bool grouped, Element header, Element footer, string pad)
        {
            lines.Add(new Line { Kind = Kind.List, Label = NameOf(list), Name = NameOf(list), Element = list, Layer = layer, Hidden = true });
            var cache = rowCaches.GetOrCreateValue(list);
            var previous = cache.Rows;
            cache.Rows = new();
            if (header != null) Walk(header, pad);
            int index = 0, group = 0;
            foreach (var entry in (source ?? Array.Empty<object>()).Cast<object>().ToList())
            {
                if (grouped)
                {
                    if (groupTemplate != null) RowLines(Content(list, entry, groupTemplate, previous, cache), pad, "group: ");
                    else Add(Kind.Text, "group: " + entry, entry?.ToString(), null, pad);
                    var inGroup = 0;
                    foreach (var item in (entry as IEnumerable ?? Array.Empty<object>()).Cast<object>().ToList())
                        OneRow(list, item, template, previous, cache, pad, new Row { Index = index++, Group = group, InGroup = inGroup++ });
                    group++;
                }
                else OneRow(list, entry, template, previous, cache, pad, new Row { Index = index, InGroup = index++ });
            }
            if (footer != null) Walk(footer, pad);
        }

        void OneRow(Element list, object item, DataTemplate template, List<(object, DataTemplate, Element)> previous, RowCache cache, string pad, Row row)
        {
            row.List = list;
            row.Item = item;
            row.Number = ++rowNumber;
            row.Content = template == null ? null : Content(list, item, template, previous, cache);
            var start = lines.Count;
            if (row.Content == null) Add(Kind.Text, Short(item?.ToString() ?? ""), item?.ToString(), null, "");
            else RowLines(row.Content, "", null);
            var marker = row.Number + ") ";
            var shown = lines.Skip(start).Where(l => !l.Hidden).ToList();
            if (shown.Count == 0) { lines.Add(new Line { Kind = Kind.Text, Text = "", Layer = layer }); shown.Add(lines[lines.Count - 1]); }
            for (var i = start; i < lines.Count; i++)
            {
                lines[i].Row ??= row;
                lines[i].Pad = pad + "  " + (lines[i] == shown[0] ? marker : new string(' ', marker.Length)) + lines[i].Pad;
            }
        }

        void RowLines(Element content, string pad, string prefix)
        {
            var start = lines.Count;
            Walk(content, pad);
            if (prefix != null) foreach (var line in lines.Skip(start)) line.Text = prefix + line.Text;
        }

        Element Content(Element list, object item, DataTemplate template, List<(object item, DataTemplate template, Element content)> previous, RowCache cache)
        {
            if (template is DataTemplateSelector selector) template = selector.SelectTemplate(item, list);
            var found = previous.FirstOrDefault(r => Same(r.item, item) && r.template == template).content;
            if (found == null)
            {
                found = (Element)template.CreateContent();
                found.BindingContext = item;
                found.Parent = list;
            }
            else previous.RemoveAll(r => r.content == found);
            cache.Rows.Add((item, template, found));
            return found;
        }

        static bool Same(object a, object b) => ReferenceEquals(a, b) || (a is ValueType || a is string) && Equals(a, b);

        static object Property(object target, string name) =>
            target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance)?.GetValue(target);

        // A tap target showing nothing but an image (itself, or the one view it holds) is known by the image's file.
        static Image OnlyImage(Element element) =>
            element as Image ?? (((IElementController)element).LogicalChildren is { Count: 1 } children ? OnlyImage(children[0]) : null);

        static string FileOf(ImageSource source) => source is FileImageSource file ? file.File : (source as UriImageSource)?.Uri?.Segments.Last();

        void Add(Kind kind, string text, string label, Element element, string pad) =>
            lines.Add(new Line { Kind = kind, Text = text, Label = label, Name = element == null ? null : NameOf(element), Element = element, Pad = pad, Layer = layer });

        void Add(Kind kind, string text) => lines.Add(new Line { Kind = kind, Text = text, Layer = layer });

        static string Short(string text)
        {
            // Real labels and entries show their full text with its line breaks; here each line is
            // trimmed, blank lines are dropped, the rest are joined with " / ", and anything over
            // 100 characters is cut to 97 plus "...".
            text = string.Join(" / ", text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0));
            return text.Length > 100 ? text.Substring(0, 97) + "..." : text;
        }

        // x:Name: the field the XAML generator gave the owning class, else StyleId.
        public string NameOf(Element element)
        {
            if (fieldNames.TryGetValue(element, out var name)) return name;
            return string.IsNullOrEmpty(element.StyleId) ? null : element.StyleId;
        }

        void LearnNames(Element owner)
        {
            for (var type = owner.GetType(); type != null && type.Assembly != typeof(Element).Assembly; type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (typeof(Element).IsAssignableFrom(field.FieldType) && !field.Name.Contains('<') && field.GetValue(owner) is Element named && named != owner)
                        fieldNames.TryAdd(named, field.Name);
        }
    }
}
