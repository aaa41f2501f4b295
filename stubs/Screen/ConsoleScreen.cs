// Stand-in for the Xamarin.Forms Android platform (Platform, PopupManager, renderers): prints the shown page, acts on typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.ConsoleRenderer
{
    /// <summary>
    /// Drives a Xamarin.Forms app from a text console, taking the place of the Android platform.
    /// Init installs a MainLoop as the calling thread's SynchronizationContext and as
    /// Device.PlatformServices, and subscribes to the alert and action-sheet messages, stacking
    /// them in dialogs instead of drawing them. Execute pumps the loop, renders the app (or the
    /// newest dialog) into lines, and sends the verb to a handler that finds its target among those
    /// lines by label or x:Name. Each handler returns an error text or null. On an error only the
    /// error is printed; otherwise the loop is pumped for the quiet period and the new screen is
    /// printed. Printed text collects in a buffer until Flush writes and returns it, and while a
    /// dialog is open the commands that act on the page are refused.
    /// </summary>
    public sealed class ConsoleScreen
    {
        static readonly TimeSpan Quiet = TimeSpan.FromMilliseconds(150);
        readonly TextReader input;
        readonly TextWriter output;
        readonly StringBuilder printed = new();
        readonly List<object> dialogs = new();
        readonly Renderer renderer = new();
        MainLoop loop;
        Application app;
        List<Line> lines;
        bool quit;

        public ConsoleScreen(TextReader input, TextWriter output)
        {
            this.input = input;
            this.output = output;
        }

        public static ConsoleScreen Current { get; private set; }

        // Commands added by the host, e.g. the Android head's "push"; the action gets the rest of the line.
        public IDictionary<string, Action<string>> ExtraCommands { get; } = new Dictionary<string, Action<string>>(StringComparer.OrdinalIgnoreCase);

        // Makes the calling thread the main thread: installs Device.PlatformServices and its SynchronizationContext, and shows alerts.
        public void Init()
        {
            if (loop != null) return;
            Current = this;
            loop = new MainLoop(e => Print(Describe(e)));
            SynchronizationContext.SetSynchronizationContext(loop);
            Device.PlatformServices = loop;
            MessagingCenter.Subscribe<Page, AlertArguments>(this, "Xamarin.SendAlert", (_, alert) => { lock (dialogs) dialogs.Add(alert); });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, "Xamarin.ShowActionSheet", (_, sheet) => { lock (dialogs) dialogs.Add(sheet); });
        }

        public void Show(Application application)
        {
            Init();
            app = application;
            loop.Pump(Quiet, TimeSpan.Zero);
            Print(ScreenText());
            Flush();
        }

        // Reads commands until quit or the end of the input.
        public void Run()
        {
            Init();
            string command;
            while (!quit && (command = input.ReadLine()) != null)
            {
                if (command.Trim().Length == 0 || command.TrimStart().StartsWith("#")) continue;
                output.WriteLine("> " + command.Trim());
                Execute(command);
            }
            if (!quit) Quit();
        }

        // Runs one command and returns what it printed (also written to the output).
        public string Execute(string command)
        {
            Init();
            loop.Pump(TimeSpan.Zero, TimeSpan.Zero);
            var words = command.Trim().Split(' ', 2);
            var verb = words[0].ToLowerInvariant();
            var arg = words.Length > 1 ? words[1].Trim() : "";
            string error;
            try
            {
                lines = renderer.Render(App, Dialog);
                error = Dialog != null && verb is "tap" or "type" or "enter" or "toggle" or "pick" or "date" or "time" or "slide" or "menu"
                    ? "an alert is open: answer it (answer <button>) or go back"
                    : verb switch
                    {
                        "tap" => Tap(arg),
                        "type" => Type(arg),
                        "enter" => Enter(arg),
                        "toggle" => Toggle(arg),
                        "pick" => Pick(arg),
                        "scroll" => Scroll(arg),
                        "date" => PickDate(arg),
                        "time" => PickTime(arg),
                        "slide" => Slide(arg),
                        "answer" => Answer(arg),
                        "back" => Back(),
                        "menu" => Menu(),
                        "wait" => Wait(arg),
                        "show" => null,
                        "quit" => Quit(),
                        _ when ExtraCommands.TryGetValue(verb, out var extra) => Extra(extra, arg),
                        _ => "unknown command: " + verb,
                    };
            }
            catch (Exception e)
            {
                Print(Describe(e));
                error = null;
            }
            if (error != null) Print(error);
            else if (!quit)
            {
                loop.Pump(Quiet, TimeSpan.Zero);
                Print(ScreenText());
            }
            return Flush();
        }

        // Prints a line with the next screen (toasts, notifications, launched URIs).
        public void Print(string line)
        {
            lock (printed) printed.AppendLine(line);
        }

        string Flush()
        {
            string text;
            lock (printed) { text = printed.ToString(); printed.Clear(); }
            output.Write(text);
            output.Flush();
            return text;
        }

        Application App => app ?? Application.Current;

        object Dialog { get { lock (dialogs) return dialogs.LastOrDefault(); } }

        string ScreenText()
        {
            try
            {
                return string.Join(Environment.NewLine, renderer.Render(App, Dialog).Where(l => !l.Hidden).Select(l => l.Pad + l.Text));
            }
            catch (Exception e)
            {
                return Describe(e);
            }
        }

        static string Describe(Exception e) => "[error] " + e.GetBaseException().GetType().Name + ": " + e.GetBaseException().Message;

        string Extra(Action<string> extra, string arg)
        {
            extra(arg);
            return null;
        }

        // The user leaves the app: as the platform does when its activity pauses, the app goes to sleep (Xamarin.Forms saves Application.Properties then).
        string Quit()
        {
            quit = true;
            App?.SendSleep();
            return null;
        }

        string Wait(string arg)
        {
            if (arg.Length == 0) loop.Pump(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
            else loop.Pump(Quiet, TimeSpan.FromSeconds(double.Parse(arg, CultureInfo.InvariantCulture)));
            return null;
        }

        string Tap(string arg)
        {
            int? rowNumber = null;
            var inRow = System.Text.RegularExpressions.Regex.Match(arg, @"^(.+) in row (\d+)$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            if (inRow.Success) { arg = inRow.Groups[1].Value; rowNumber = int.Parse(inRow.Groups[2].Value); }
            Line line;
            string error;
            if (arg.StartsWith("row ", StringComparison.OrdinalIgnoreCase))
            {
                var row = FindRow(null, arg.Substring(4).Trim(), out error);
                return row == null ? error : Select(row);
            }
            line = Find(arg, l => l.Kind != Kind.List && (rowNumber == null || l.Row?.Number == rowNumber), out error);
            if (line == null) return error;
            switch (line.Kind)
            {
                case Kind.Toolbar:
                    ((IMenuItemController)line.Element).Activate();
                    return null;
                case Kind.Tab:
                    ((TabbedPage)line.Tag).CurrentPage = (Page)line.Element;
                    return null;
            }
            // A disabled view takes no touch: it goes to the nearest view below it that has tap gestures, as on Android.
            var disabled = line.Element is VisualElement visual && !visual.IsEnabled;
            if (!disabled) switch (line.Element)
            {
                case Button button:
                    ((IButtonController)button).SendClicked();
                    return null;
                case ImageButton imageButton:
                    ((IButtonController)imageButton).SendClicked();
                    return null;
                case Switch toggle:
                    toggle.IsToggled = !toggle.IsToggled;
                    return null;
                // A label's spans with tap gestures (a link in the text) take the tap.
                case Label label when label.FormattedText?.Spans.SelectMany(s => s.GestureRecognizers).OfType<TapGestureRecognizer>().ToList() is { Count: > 0 } spanTaps:
                    foreach (var tap in spanTaps) tap.SendTapped(label);
                    return null;
            }
            for (var element = disabled ? line.Element.Parent : line.Element; element != null && element != line.Row?.List && element is not Page; element = element.Parent)
                if (element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList() is var taps && taps.Count > 0)
                {
                    foreach (var tap in taps) tap.SendTapped(view);
                    return null;
                }
            if (disabled) return "'" + arg + "' is disabled";
            return line.Row != null ? Select(line.Row) : "nothing happens: '" + arg + "' is not tappable";
        }

        string Select(Row row)
        {
            switch (row.List)
            {
                case ListView list:
                    list.NotifyRowTapped(row.Group, row.InGroup, row.Content as Cell);
                    return null;
                case SelectableItemsView items:
                    if (items.SelectionMode == SelectionMode.None) return "nothing happens: the rows can't be selected";
                    items.SelectedItem = row.Item;
                    return null;
            }
            var position = row.List.GetType().GetProperty("Position", BindingFlags.Public | BindingFlags.Instance);
            if (position == null || position.PropertyType != typeof(int) || !position.CanWrite) return "nothing happens: the rows can't be selected";
            position.SetValue(row.List, row.Index);
            return null;
        }

        string Type(string arg)
        {
            var (line, text, error) = Split(arg, Kind.Input);
            if (line == null) return error;
            var view = (VisualElement)line.Element;
            if (!view.IsEnabled) return "'" + line.Label + "' is disabled";
            view.Focus();
            loop.Pump(TimeSpan.Zero, TimeSpan.Zero); // what focusing posts to the main thread runs before the keys, as on a phone
            switch (view)
            {
                // The whole text is set in one assignment, so a TextChanged handler sees a single
                // change, where typing on a phone raises a change for each key.
                case Entry entry: entry.Text = text; break;
                case Editor editor: editor.Text = text; break;
                case SearchBar search: search.Text = text; break;
            }
            view.Unfocus();
            return null;
        }

        string Enter(string arg)
        {
            var line = Find(arg, l => l.Kind == Kind.Input, out var error);
            if (line == null) return error;
            switch (line.Element)
            {
                case Entry entry: ((IEntryController)entry).SendCompleted(); return null;
                case Editor editor: ((IEditorController)editor).SendCompleted(); return null;
                default: ((ISearchBarController)line.Element).OnSearchButtonPressed(); return null;
            }
        }

        string Toggle(string arg)
        {
            var line = Find(arg, l => l.Kind == Kind.Switch, out var error);
            if (line == null) return error;
            var toggle = (Switch)line.Element;
            if (!toggle.IsEnabled) return "'" + arg + "' is disabled";
            toggle.IsToggled = !toggle.IsToggled;
            return null;
        }

        // pick <list> <row text | N>, or pick [row] <row text | N> when the list needn't be named.
        string Pick(string arg)
        {
            var (line, which, error) = Split(arg, Kind.List, true);
            if (line == null) (which, error) = (arg.StartsWith("row ", StringComparison.OrdinalIgnoreCase) ? arg.Substring(4).Trim() : arg, null);
            var row = FindRow(line?.Element, which, out error);
            return row == null ? error : Select(row);
        }

        // The row comes into view, as when the list is scrolled to it: its cell appears (and the list raises ItemAppearing).
        string Scroll(string arg)
        {
            var row = FindRow(null, arg.StartsWith("row ", StringComparison.OrdinalIgnoreCase) ? arg.Substring(4).Trim() : arg, out var error);
            if (row == null) return error;
            if (row.Content is not Cell cell) return "nothing happens: the row has no cell";
            cell.SendAppearing();
            return null;
        }

        string PickDate(string arg)
        {
            var (line, value, error) = Split(arg, Kind.Date);
            if (line == null) return error;
            if (!DateTime.TryParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)) return "not a date (yyyy-MM-dd): " + value;
            var picker = (DatePicker)line.Element;
            picker.Focus();
            picker.Date = date;
            picker.Unfocus();
            return null;
        }

        string PickTime(string arg)
        {
            var (line, value, error) = Split(arg, Kind.Time);
            if (line == null) return error;
            if (!TimeSpan.TryParseExact(value, new[] { @"h\:mm", @"hh\:mm" }, CultureInfo.InvariantCulture, out var time)) return "not a time (HH:mm): " + value;
            var picker = (TimePicker)line.Element;
            picker.Focus();
            picker.Time = time;
            picker.Unfocus();
            return null;
        }

        string Slide(string arg)
        {
            var (line, value, error) = Split(arg, Kind.Slider);
            if (line == null) return error;
            if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var number)) return "not a number: " + value;
            var slider = (Slider)line.Element;
            ((ISliderController)slider).SendDragStarted();
            // Only the final value is set between drag start and drag completed, where a real drag
            // can pass through values on the way.
            slider.Value = number;
            ((ISliderController)slider).SendDragCompleted();
            return null;
        }

        string Answer(string arg)
        {
            var dialog = Dialog;
            var buttons = dialog switch
            {
                AlertArguments alert => new[] { alert.Accept, alert.Cancel },
                ActionSheetArguments sheet => sheet.Buttons.Prepend(sheet.Destruction).Append(sheet.Cancel).ToArray(),
                _ => null,
            };
            if (buttons == null) return "no alert is open";
            var matches = buttons.Where(b => b != null && string.Equals(b, arg, StringComparison.OrdinalIgnoreCase)).ToList();
            if (matches.Count == 0) matches = buttons.Where(b => b != null && b.Contains(arg, StringComparison.OrdinalIgnoreCase)).Distinct().ToList();
            if (matches.Count != 1) return (matches.Count == 0 ? "no such button: " : "ambiguous: ") + arg;
            lock (dialogs) dialogs.Remove(dialog);
            if (dialog is AlertArguments answered) answered.SetResult(matches[0] == answered.Accept);
            else ((ActionSheetArguments)dialog).SetResult(matches[0]);
            return null;
        }

        // Hardware back, as the Android platform routes it: dialog, date/time dialog, popup, modal page, then the shown page.
        string Back()
        {
            var dialog = Dialog;
            if (dialog != null)
            {
                lock (dialogs) dialogs.Remove(dialog);
                if (dialog is AlertArguments alert) alert.SetResult(false);
                else ((ActionSheetArguments)dialog).SetResult(null);
                return null;
            }
            var picker = lines.FirstOrDefault(l => (l.Kind == Kind.Date || l.Kind == Kind.Time) && ((VisualElement)l.Element).IsFocused);
            if (picker != null)
            {
                ((VisualElement)picker.Element).Unfocus();
                return null;
            }
            var popups = PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0)
            {
                if (!((IPageController)popups[popups.Count - 1]).SendBackButtonPressed()) PopupNavigation.Instance.PopAsync();
                return null;
            }
            var main = App?.MainPage;
            var modals = main?.Navigation.ModalStack;
            var shown = modals != null && modals.Count > 0 ? modals[modals.Count - 1] : main;
            if (shown != null && ((IPageController)shown).SendBackButtonPressed()) return null;
            if (shown != main) main.Navigation.PopModalAsync();
            else Print("back: nothing to go back to (the app would close)");
            return null;
        }

        string Menu()
        {
            for (var page = App?.MainPage; page != null; page = (page as NavigationPage)?.CurrentPage ?? (page as TabbedPage)?.CurrentPage)
                if (page is FlyoutPage master)
                {
                    master.IsPresented = true;
                    return null;
                }
            return "there is no menu here";
        }

        // Matching: exact shown text or x:Name (case-insensitive; "<text> #N" picks the Nth of the same name), else a unique substring; the popup is searched first.
        Line Find(string query, Func<Line, bool> filter, out string error)
        {
            error = null;
            var candidates = lines.Where(l => filter(l) && (l.Label != null || l.Name != null)).OrderByDescending(l => l.Layer).ToList();
            var nth = System.Text.RegularExpressions.Regex.Match(query, @"^(.*) #(\d+)$");
            if (nth.Success) query = nth.Groups[1].Value;
            var exact = candidates.Where(l => string.Equals(l.Label?.Trim(), query, StringComparison.OrdinalIgnoreCase) || string.Equals(l.Name, query, StringComparison.OrdinalIgnoreCase))
                .Skip(nth.Success ? int.Parse(nth.Groups[2].Value) - 1 : 0).FirstOrDefault();
            if (exact != null) return exact;
            var partial = candidates.Where(l => query.Length > 0 && ((l.Label?.Contains(query, StringComparison.OrdinalIgnoreCase) ?? false) || (l.Name?.Contains(query, StringComparison.OrdinalIgnoreCase) ?? false)))
                .GroupBy(l => (object)l.Element ?? l).Select(g => g.First()).ToList();
            if (partial.Count == 1) return partial[0];
            error = partial.Count == 0 ? "nothing matches '" + query + "'" : "'" + query + "' is ambiguous: " + string.Join(", ", partial.Take(5).Select(l => l.Label ?? l.Name));
            return null;
        }

        Row FindRow(Element list, string query, out string error)
        {
            error = null;
            var rows = lines.Where(l => l.Row != null && (list == null || l.Row.List == list)).Select(l => l.Row).Distinct().ToList();
            if (int.TryParse(query, out var number))
            {
                var row = list == null ? rows.FirstOrDefault(r => r.Number == number) : rows.ElementAtOrDefault(number - 1);
                if (row == null) error = "no row " + number;
                return row;
            }
            var line = Find(query, l => l.Row != null && rows.Contains(l.Row), out error);
            return line?.Row;
        }

        // Splits "<target> <rest>": the shortest leading words that name a target exactly, else the first word matched loosely.
        (Line line, string rest, string error) Split(string arg, Kind kind, bool exactOnly = false)
        {
            var words = arg.Split(' ');
            for (var i = 1; i <= words.Length; i++)
            {
                var name = string.Join(" ", words.Take(i));
                var line = lines.Where(l => l.Kind == kind).OrderByDescending(l => l.Layer)
                    .FirstOrDefault(l => string.Equals(l.Label, name, StringComparison.OrdinalIgnoreCase) || string.Equals(l.Name, name, StringComparison.OrdinalIgnoreCase));
                if (line != null) return (line, arg.Substring(name.Length).Trim(), null);
            }
            if (exactOnly) return (null, null, null);
            var loose = Find(words[0], l => l.Kind == kind, out var error);
            return (loose, loose == null ? null : arg.Substring(words[0].Length).Trim(), error);
        }
    }
}
