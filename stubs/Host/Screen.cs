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
        public bool Disabled, IsTab;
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
                    $"[{s.Add(new Control { Kind = "tab", Text = c.Title, IsTab = true, Tap = () => tabs.CurrentPage = c })}] {c.Title}{(c == tabs.CurrentPage ? " (current)" : "")}")));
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
            var lines = _out.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            (_out, _indent) = (outer, indent);
            if (control != null) control.Text = Regex.Replace(string.Join(" ", lines), @"\[\d+\] ", "");
            if (lines.Length <= 1) Line($"{head} {lines.FirstOrDefault()}".TrimEnd());
            else { Line(head); foreach (var l in lines) Line("    " + l); }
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
                case Button b:
                    Line($"[{Add(new Control { Kind = "button", Text = b.Text, Disabled = !b.IsEnabled, Tap = b.SendClicked })}] button: {b.Text}{Off(b)}");
                    break;
                case ImageButton ib:
                    Line($"[{Add(new Control { Kind = "image button", Text = Source(ib.Source), Disabled = !ib.IsEnabled, Tap = ib.SendClicked })}] image button: {Source(ib.Source)}{Off(ib)}");
                    break;
                case InputView input: DrawInput(input); break;
                case Switch sw:
                    Line($"[{Add(new Control { Kind = "switch", Disabled = !sw.IsEnabled, Toggle = () => sw.IsToggled = !sw.IsToggled })}] switch: {(sw.IsToggled ? "on" : "off")}{Off(sw)}");
                    break;
                case CheckBox cb:
                    Line($"[{Add(new Control { Kind = "checkbox", Disabled = !cb.IsEnabled, Toggle = () => cb.IsChecked = !cb.IsChecked })}] checkbox: {(cb.IsChecked ? "[x]" : "[ ]")}{Off(cb)}");
                    break;
                case Picker p:
                    var items = p.Items.ToList();
                    var pick = Add(new Control { Kind = "picker", Text = p.Title, Disabled = !p.IsEnabled, Pick = item => p.SelectedIndex = items.IndexOf(Match(items, item, x => x)) });
                    Line($"[{pick}] picker{(string.IsNullOrEmpty(p.Title) ? "" : $" ({p.Title})")}: {(p.SelectedIndex >= 0 && p.SelectedIndex < items.Count ? items[p.SelectedIndex] : "")}{Off(p)}  options: {string.Join(" | ", items)}");
                    break;
                case DatePicker d:
                    Line($"[{Add(new Control { Kind = "date", Disabled = !d.IsEnabled, Type = text => d.Date = DateTime.Parse(text, CultureInfo.InvariantCulture) })}] date: {d.Date.ToString(d.Format ?? "d")}{Off(d)}");
                    break;
                case ActivityIndicator { IsRunning: true }: Line("(loading...)"); break;
                case WebView w:
                    Say(w.Source switch { UrlWebViewSource u => $"web page: {u.Url}", HtmlWebViewSource h => WebUtility(h.Html), _ => null });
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
                    if (taps.Count > 0) shown.Append($"[{Add(new Control { Kind = "link", Text = span.Text, Disabled = !l.IsEnabled, Tap = () => taps.ForEach(t => t.SendTapped(l)) })}] ");
                    shown.Append(span.Text);
                }
            else shown.Append(l.Text);
            var text = shown.ToString();
            var labelTaps = l.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
            if (labelTaps.Count > 0 && !string.IsNullOrWhiteSpace(text))
                text = $"[{Add(new Control { Kind = "tap", Text = text, Disabled = !l.IsEnabled, Tap = () => labelTaps.ForEach(t => t.SendTapped(l)) })}] tap: {text}";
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
            var n = Add(new Control
            {
                Kind = kind, Text = placeholder, Disabled = !input.IsEnabled || input.IsReadOnly, Type = value =>
                {
                    input.Text = input.MaxLength >= 0 && value.Length > input.MaxLength ? value[..input.MaxLength] : value;
                    switch (input) { case Entry en: en.SendCompleted(); break; case Editor ed: ed.SendCompleted(); break; case SearchBar sb: sb.OnSearchButtonPressed(); break; }
                }
            });
            Line($"[{n}] {kind}{(string.IsNullOrEmpty(placeholder) ? "" : $" ({placeholder})")}: {text}{Off(input)}{(input.IsReadOnly ? " (read-only)" : "")}");
        }

        // A list's rows, each tappable; "pick" on the list taps the row that shows the item's text.
        void DrawList(ListView lv)
        {
            var rows = new List<Control>();
            Line($"[{Add(new Control { Kind = "list", Text = "list", Disabled = !lv.IsEnabled, Pick = item => Match(rows, item, r => r.Text).Tap() })}] list:");
            _indent += "  ";
            if (lv.HeaderElement != null) Element(lv.HeaderElement);
            var appeared = Appeared.GetOrCreateValue(lv);
            void Row(Cell cell, Action tap)
            {
                var row = new Control { Kind = "row", Disabled = !lv.IsEnabled || !cell.IsEnabled, Tap = tap };
                rows.Add(row);
                Block("row:", row, () => DrawCell(cell));
                if (appeared.Add(cell.BindingContext ?? cell)) ItemsAppearing.Add(() => lv.SendCellAppearing(cell));
            }
            var templated = lv.TemplatedItems;
            if (lv.IsGroupingEnabled)
                for (var g = 0; g < templated.Count; g++)
                {
                    var group = ((ITemplatedItemsList<Cell>)templated).GetGroup(g);
                    var header = group.HeaderContent;
                    Line("-- " + (header is TextCell tc ? tc.Text : header?.BindingContext?.ToString()) + " --");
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
                case SwitchCell sc:
                    Line($"[{Add(new Control { Kind = "switch", Text = sc.Text, Disabled = !sc.IsEnabled, Toggle = () => sc.On = !sc.On })}] switch {sc.Text}: {(sc.On ? "on" : "off")}");
                    break;
                case EntryCell ec:
                    var n = Add(new Control { Kind = "entry", Text = ec.Placeholder ?? ec.Label, Near = ec.Label, Disabled = !ec.IsEnabled, Type = v => { ec.Text = v; ec.SendCompleted(); } });
                    Line($"[{n}] entry {ec.Label}{(string.IsNullOrEmpty(ec.Placeholder) ? "" : $" ({ec.Placeholder})")}: {ec.Text}");
                    break;
                case TextCell tc: Say(string.IsNullOrEmpty(tc.Detail) ? tc.Text : $"{tc.Text} - {tc.Detail}"); break;
                case ViewCell vc when vc.View != null: Element(vc.View); break;
            }
            if (cell.ContextActions.Count > 0)
                Line("actions: " + string.Join("  ", cell.ContextActions.Select(m => DrawMenuItem(m, m.Text))));
        }

        string DrawMenuItem(MenuItem m, string text) =>
            $"[{Add(new Control { Kind = "menu item", Text = text, Disabled = !m.IsEnabled, Tap = ((IMenuItemController)m).Activate })}] {text}{(m.IsEnabled ? "" : " (disabled)")}";

        // CollectionView and CarouselView: the item template filled from each item; selectable items are numbered.
        void DrawItems(ItemsView iv)
        {
            var items = iv.ItemsSource?.Cast<object>().ToList() ?? new();
            var selectable = iv as SelectableItemsView;
            if (selectable?.SelectionMode == SelectionMode.None) selectable = null;
            var rows = new List<Control>();
            var indent = _indent;
            if (selectable != null)
            {
                Line($"[{Add(new Control { Kind = "list", Text = "list", Disabled = !iv.IsEnabled, Pick = item => Match(rows, item, r => r.Text).Tap() })}] list:");
                _indent += "  ";
            }
            if (items.Count == 0)
            {
                if (iv.EmptyView is View empty) Element(empty);
                else Say(iv.EmptyView?.ToString());
            }
            var old = ItemViews.GetOrCreateValue(iv);
            var views = new Dictionary<object, View>(ReferenceEqualityComparer.Instance);
            var grouped = iv is GroupableItemsView { IsGrouped: true } gv ? gv : null;
            void Item(object item, DataTemplate template, string marker)
            {
                if (!old.TryGetValue(item, out var view))
                {
                    if (template is DataTemplateSelector selector) template = selector.SelectTemplate(item, iv);
                    view = template?.CreateContent() as View ?? new Label { Text = item?.ToString() };
                    view.BindingContext = item;
                    view.Parent = iv;
                }
                views[item] = view;
                if (selectable == null) { Block(marker, null, () => Element(view)); return; }
                var row = new Control { Kind = "item", Disabled = !iv.IsEnabled, Tap = () => Select(selectable, item) };
                rows.Add(row);
                Block("item:", row, () => Element(view));
            }
            var current = (iv as CarouselView)?.CurrentItem;
            foreach (var item in items)
            {
                if (grouped == null) { Item(item, iv.ItemTemplate, item == current ? "*" : "-"); continue; }
                if (grouped.GroupHeaderTemplate != null) Item(item, grouped.GroupHeaderTemplate, "--");
                foreach (var child in item as System.Collections.IEnumerable ?? Array.Empty<object>()) Item(child, iv.ItemTemplate, "-");
            }
            old.Clear();
            foreach (var pair in views) old[pair.Key] = pair.Value;
            _indent = indent;
        }

        static void Select(SelectableItemsView view, object item)
        {
            if (view.SelectionMode == SelectionMode.Single) view.SelectedItem = item;
            else if (!view.SelectedItems.Remove(item)) view.SelectedItems.Add(item);
        }

        // The item whose text is the given text, else the first that contains it.
        public static T Match<T>(IEnumerable<T> items, string text, Func<T, string> textOf) =>
            items.FirstOrDefault(i => string.Equals(textOf(i)?.Trim(), text.Trim(), StringComparison.OrdinalIgnoreCase))
            ?? items.FirstOrDefault(i => textOf(i)?.Contains(text.Trim(), StringComparison.OrdinalIgnoreCase) == true)
            ?? throw new ArgumentException($"nothing shows \"{text}\" here");

        static string Off(VisualElement v) => v.IsEnabled ? "" : " (disabled)";

        static string Source(ImageSource source) => source switch
        {
            FileImageSource f => f.File,
            UriImageSource u => u.Uri?.ToString(),
            null => "",
            _ => "image"
        };

        static string WebUtility(string html) => html == null ? null :
            System.Net.WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(html, @"<(br|/p|/div|/h\d|/li)\s*/?>", "\n", RegexOptions.IgnoreCase), "<[^>]+>", "")).Trim();
    }
}
