// Stand-in for the phone: draws the visible page as text, numbering what can be tapped, typed into, picked or
// toggled, and raises ListView.ItemAppearing for each row when it is first shown.
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace TelreRen.Host
{
    // A numbered element of the screen and what the commands can do with it.
    sealed class Control
    {
        public int Number;
        public string Kind, Text, Near;   // what it is, its own text (or placeholder), and the text shown just before it
        public bool Disabled;
        public Action Tap, Toggle;
        public Action<string> Type, Pick;
        public override string ToString() => $"[{Number}] {Kind} {Text}".TrimEnd();
    }

    sealed class Screen
    {
        public string Text = "";
        public List<Control> Controls = new();
        public List<Action> ItemsAppearing = new();   // to raise once the screen is drawn

        static readonly ConditionalWeakTable<ListView, HashSet<object>> Appeared = new();
        static readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> ItemViews = new();
        static readonly MethodInfo CellOnTapped = typeof(Cell).GetMethod("OnTapped", BindingFlags.Instance | BindingFlags.NonPublic);
        static readonly FieldInfo CellTapped = typeof(Cell).GetField("Tapped", BindingFlags.Instance | BindingFlags.NonPublic);

        StringBuilder _out = new();
        string _indent = "", _lastText;

        // chain: the visible pages, from the main page (or the top modal page) down to the page shown.
        public static Screen Draw(IReadOnlyList<Page> chain)
        {
            var s = new Screen();
            if (chain.Count == 0) { s.Text = "(no page)\n"; return s; }
            var page = chain[^1];
            var back = chain[0].Navigation.ModalStack.Count > 0 || chain.OfType<NavigationPage>().Any(n => n.StackDepth > 1);
            var name = page.GetType().Name;
            s.Line($"== {(back ? "< " : "")}{(string.IsNullOrEmpty(page.Title) ? name : $"{page.Title} ({name})")} ==");
            var toolbar = chain.SelectMany(p => p.ToolbarItems).Select(t => s.DrawMenuItem(t, t.Text ?? Source(t.IconImageSource))).ToList();
            if (toolbar.Count > 0) s.Line("toolbar: " + string.Join("  ", toolbar));
            foreach (var child in page.LogicalChildren) s.Element(child);
            foreach (var tabs in chain.OfType<TabbedPage>())
                s.Line("tabs: " + string.Join("  ", tabs.Children.Select(c =>
                    $"{s.Num("tab", c.Title, true, () => tabs.CurrentPage = c)} {c.Title}{(c == tabs.CurrentPage ? " (current)" : "")}")));
            s.Text = s._out.ToString();
            return s;
        }

        int Add(Control c)
        {
            c.Number = Controls.Count + 1;
            c.Near ??= _lastText;
            Controls.Add(c);
            return c.Number;
        }

        // Adds a numbered control; returns "[N]".
        string Num(string kind, string text, bool enabled, Action tap = null, Action toggle = null, Action<string> type = null, Action<string> pick = null) =>
            $"[{Add(new Control { Kind = kind, Text = text, Disabled = !enabled, Tap = tap, Toggle = toggle, Type = type, Pick = pick })}]";

        void Line(string text)
        {
            foreach (var line in text.Replace("\r", "").Split('\n'))
                _out.Append(_indent).AppendLine(line);
        }

        void Say(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return;
            Line(text);
            _lastText = text;
        }

        // A numbered control with content drawn below it (indented), or on its line when the content is one line.
        void Block(string marker, Control control, Action content)
        {
            var head = control == null ? marker : $"[{Add(control)}] {marker}";
            var (outer, indent) = (_out, _indent);
            (_out, _indent) = (new StringBuilder(), "");
            content();
            var lines = _out.ToString().Split('\n').Select(l => l.TrimEnd()).Where(l => l.Length > 0).ToList();
            (_out, _indent) = (outer, indent);
            if (control != null) control.Text = Regex.Replace(string.Join(" ", lines.Select(l => l.Trim())), @"\[\d+\] ", "");
            Line($"{head} {lines.FirstOrDefault()}".TrimEnd());
            foreach (var l in lines.Skip(1)) Line(new string(' ', Math.Min(head.Length + 1, 4)) + l);
        }

        void Element(Element e)
        {
            if (e is VisualElement { IsVisible: false }) return;
            var taps = (e as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
            if (e is not Label && taps?.Count > 0)
                Block("tap:", new Control { Kind = "tap", Disabled = !((View)e).IsEnabled, Tap = () => taps.ForEach(t => t.SendTapped((View)e)) }, () => Inner(e));
            else Inner(e);
        }

        void Inner(Element e)
        {
            switch (e)
            {
                case Label label: DrawLabel(label); break;
                case Button b: Line($"{Num("button", b.Text, b.IsEnabled, b.SendClicked)} button: {b.Text}{Off(b)}"); break;
                case ImageButton ib: Line($"{Num("image button", Source(ib.Source), ib.IsEnabled, ib.SendClicked)} image button: {Source(ib.Source)}{Off(ib)}"); break;
                case InputView input: DrawInput(input); break;
                case Switch sw: Line($"{Num("switch", null, sw.IsEnabled, toggle: () => sw.IsToggled = !sw.IsToggled)} switch: {(sw.IsToggled ? "on" : "off")}{Off(sw)}"); break;
                case CheckBox cb: Line($"{Num("checkbox", null, cb.IsEnabled, toggle: () => cb.IsChecked = !cb.IsChecked)} checkbox: {(cb.IsChecked ? "[x]" : "[ ]")}{Off(cb)}"); break;
                case Picker p:
                    var items = p.Items.ToList();
                    Line($"{Num("picker", p.Title, p.IsEnabled, pick: item => p.SelectedIndex = items.IndexOf(Match(items, item, x => x)))} picker{Paren(p.Title)}: " +
                         $"{(p.SelectedIndex >= 0 && p.SelectedIndex < items.Count ? items[p.SelectedIndex] : "")}{Off(p)}  options: {string.Join(" | ", items)}");
                    break;
                case DatePicker d:
                    Line($"{Num("date", null, d.IsEnabled, type: text => d.Date = DateTime.Parse(text, CultureInfo.InvariantCulture))} date: {d.Date.ToString(d.Format ?? "d")}{Off(d)}");
                    break;
                case ActivityIndicator { IsRunning: true }: Line("(loading...)"); break;
                case Image image when image.Parent is View parent && parent.GestureRecognizers.Count + image.GestureRecognizers.Count > 0:
                    Line($"image {Source(image.Source)}".TrimEnd());   // only a tappable image says what it shows
                    break;
                case WebView w:
                    Say(w.Source switch { UrlWebViewSource u => $"web page: {u.Url}", HtmlWebViewSource h => Html(h.Html), _ => null });
                    break;
                case ListView lv: DrawList(lv); break;
                case ItemsView iv: DrawItems(iv); break;
                case TableView tv: DrawTable(tv); break;
                default:
                    foreach (var child in e.LogicalChildren) Element(child);
                    break;
            }
        }

        void DrawLabel(Label l)
        {
            var shown = new StringBuilder();
            if (l.FormattedText is { Spans.Count: > 0 } formatted)
                foreach (var span in formatted.Spans)
                {
                    var taps = span.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                    if (taps.Count > 0) shown.Append(Num("link", span.Text, l.IsEnabled, () => taps.ForEach(t => t.SendTapped(l))) + " ");
                    shown.Append(span.Text);
                }
            else shown.Append(l.Text);
            var text = shown.ToString();
            var labelTaps = l.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
            if (labelTaps.Count > 0 && !string.IsNullOrWhiteSpace(text))
                text = $"{Num("tap", text, l.IsEnabled, () => labelTaps.ForEach(t => t.SendTapped(l)))} tap: {text}";
            Say(text);
        }

        void DrawInput(InputView input)
        {
            var (kind, placeholder) = input switch
            {
                Entry en => ("entry", en.Placeholder),
                SearchBar sb => ("search", sb.Placeholder),
                _ => ("editor", input.Placeholder)
            };
            var text = input.Text ?? "";
            if (input is Entry { IsPassword: true }) text = new string('*', text.Length);
            var n = Num(kind, placeholder, input.IsEnabled, type: value =>
            {
                // A device stops input once MaxLength characters are typed, while this stub takes
                // the whole value and then cuts it to the first MaxLength characters; a MaxLength
                // below zero is treated as no limit.
                input.Text = input.MaxLength >= 0 && value.Length > input.MaxLength ? value[..input.MaxLength] : value;
                // The new text is set and then Completed (or, for a SearchBar, the search button)
                // is raised straight away for every typed value, which a device does only when the
                // user presses its return or search key.
                switch (input) { case Entry en: en.SendCompleted(); break; case Editor ed: ed.SendCompleted(); break; case SearchBar sb: sb.OnSearchButtonPressed(); break; }
            });
            Line($"{n} {kind}{Paren(placeholder)}: {text}{Off(input)}");
        }

        // A list's rows, each tappable; "pick" on the list taps the row that shows the item's text.
        void DrawList(ListView lv)
        {
            var rows = new List<Control>();
            Line(Num("list", "list", lv.IsEnabled, pick: item => Match(rows, item, r => r.Text).Tap()) + " list:");
            _indent += "  ";
            if (lv.HeaderElement != null) Element(lv.HeaderElement);
            var appeared = Appeared.GetOrCreateValue(lv);
            void Row(Cell cell, Action tap)
            {
                // A tap on the row lands on the view that fills the cell: its tap gestures, where it has any, take it.
                var taps = (cell as ViewCell)?.View?.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                if (taps?.Count > 0) tap = () => taps.ForEach(t => t.SendTapped(((ViewCell)cell).View));
                var row = new Control { Kind = "row", Disabled = !lv.IsEnabled || !cell.IsEnabled, Tap = tap };
                rows.Add(row);
                Block("row:", row, () => DrawCell(cell));
                // A device raises ItemAppearing as rows scroll into view, and again when they
                // scroll back in; this stub raises it only once per bound item (or per cell, when
                // it has no binding context), the first time the row is drawn, whether or not the
                // row would fit on the screen.
                if (appeared.Add(cell.BindingContext ?? cell)) ItemsAppearing.Add(() => lv.SendCellAppearing(cell));
            }
            var templated = lv.TemplatedItems;
            if (lv.IsGroupingEnabled)
                for (var g = 0; g < templated.Count; g++)
                {
                    var group = ((ITemplatedItemsList<Cell>)templated).GetGroup(g);
                    if (group.HeaderContent is { } header) Block("--", null, () => DrawCell(header));
                    for (var i = 0; i < group.Count; i++) { var (gi, ii, cell) = (g, i, group[i]); Row(cell, () => lv.NotifyRowTapped(gi, ii, cell)); }
                }
            else
                for (var i = 0; i < templated.Count; i++) { var (ii, cell) = (i, templated[i]); Row(cell, () => lv.NotifyRowTapped(ii, cell)); }
            if (lv.FooterElement != null) Element(lv.FooterElement);
            _indent = _indent[..^2];
        }

        void DrawTable(TableView tv)
        {
            foreach (var section in tv.Root)
            {
                if (!string.IsNullOrEmpty(section.Title)) Line($"-- {section.Title} --");
                foreach (var cell in section)
                    if (cell is TextCell { Command: not null } || CellTapped.GetValue(cell) != null)
                        Block("row:", new Control { Kind = "row", Disabled = !cell.IsEnabled, Tap = () => CellOnTapped.Invoke(cell, null) }, () => DrawCell(cell));
                    else DrawCell(cell);
            }
        }

        void DrawCell(Cell cell)
        {
            switch (cell)
            {
                case SwitchCell sc: Line($"{Num("switch", sc.Text, sc.IsEnabled, toggle: () => sc.On = !sc.On)} switch {sc.Text}: {(sc.On ? "on" : "off")}"); break;
                case TextCell tc: Say(string.IsNullOrEmpty(tc.Detail) ? tc.Text : $"{tc.Text} - {tc.Detail}"); break;
                case ViewCell vc when vc.View != null: Element(vc.View); break;
            }
            if (cell.ContextActions.Count > 0)
                Line("actions: " + string.Join("  ", cell.ContextActions.Select(m => DrawMenuItem(m, m.Text))));
        }

        string DrawMenuItem(MenuItem m, string text) =>
            $"{Num("menu item", text, m.IsEnabled, ((IMenuItemController)m).Activate)} {text}{(m.IsEnabled ? "" : " (disabled)")}";

        // CollectionView and CarouselView: the item template filled from each item; selectable items are numbered.
        void DrawItems(ItemsView iv)
        {
            var selectable = iv is SelectableItemsView { SelectionMode: not SelectionMode.None } sv ? sv : null;
            var rows = new List<Control>();
            var indent = _indent;
            if (selectable != null)
            {
                Line(Num("list", "list", iv.IsEnabled, pick: item => Match(rows, item, r => r.Text).Tap()) + " list:");
                _indent += "  ";
            }
            var old = ItemViews.TryGetValue(iv, out var cached) ? cached : new();
            var views = new Dictionary<object, View>(ReferenceEqualityComparer.Instance);
            foreach (var item in iv.ItemsSource ?? Array.Empty<object>())
            {
                if (!old.TryGetValue(item, out var view))
                {
                    var template = iv.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, iv) : iv.ItemTemplate;
                    view = template?.CreateContent() as View ?? new Label { Text = item?.ToString() };
                    view.BindingContext = item;
                    view.Parent = iv;
                }
                views[item] = view;
                if (selectable == null) { Block("-", null, () => Element(view)); continue; }
                var row = new Control { Kind = "item", Disabled = !iv.IsEnabled, Tap = () => selectable.SelectedItem = item };
                rows.Add(row);
                Block("item:", row, () => Element(view));
            }
            ItemViews.AddOrUpdate(iv, views);
            _indent = indent;
        }

        // The item whose text is the given text, else the first that contains it.
        public static T Match<T>(IEnumerable<T> items, string text, Func<T, string> textOf) =>
            items.FirstOrDefault(i => string.Equals(textOf(i)?.Trim(), text.Trim(), StringComparison.OrdinalIgnoreCase))
            ?? items.FirstOrDefault(i => textOf(i)?.Contains(text.Trim(), StringComparison.OrdinalIgnoreCase) == true)
            ?? throw new ArgumentException($"nothing shows \"{text}\" here");

        static string Off(VisualElement v) => v.IsEnabled ? "" : " (disabled)";
        static string Paren(string text) => string.IsNullOrEmpty(text) ? "" : $" ({text})";

        static string Source(ImageSource source) => source switch
        {
            FileImageSource f => f.File,
            UriImageSource u => u.Uri?.ToString(),
            _ => ""
        };

        static string Html(string html) => html == null ? null : System.Net.WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]+>", " ")).Trim();
    }
}
