// Host stand-in for the Android head, written for this project: the app's screen as text.
// It finds the page on top (popup, modal page, current page of MainPage), tells pages when
// they appear and disappear as a real platform would, and prints the visible elements.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TelviVia.Host
{
    /// <summary>One printed line of the screen, with what it stands for.</summary>
    public sealed class ScreenNode
    {
        public Element Element;          // null for row and group lines
        public string Label;             // what the line says after the indent
        public string Name;              // x:Name (or field name), if any
        public string Text;              // the text that 'tap <text>' matches
        public string Path;              // e.g. "0.2.1"
        public ScreenNode Parent;
        public List<ScreenNode> Children = new List<ScreenNode>();
        // Set on row lines: the list and the row's place in it.
        public Element List;
        public int RowIndex = -1;
        public int GroupIndex = -1, InGroupIndex = -1;
        public object Item;
        public Cell Cell;

        public IEnumerable<ScreenNode> Descendants()
        {
            foreach (var c in Children)
            {
                yield return c;
                foreach (var d in c.Descendants()) yield return d;
            }
        }
    }

    public static class HostScreen
    {
        /// <summary>
        /// Lists print at most this many rows, followed by a "... more rows" line. An item further
        /// down is therefore not in the tree, and Find cannot reach it, although the real list
        /// scrolls to every item.
        /// </summary>
        const int MaxRows = 200;

        // ---------------------------------------------------------------- the page on top

        /// <summary>Rg.Plugins.Popup's popup stack, bottom first (empty when there is none).</summary>
        public static IReadOnlyList<Page> PopupStack()
        {
            var nav = PopupNavigation();
            var stack = nav?.GetType().GetProperty("PopupStack")?.GetValue(nav) as IEnumerable;
            return stack == null ? new List<Page>() : stack.OfType<Page>().ToList();
        }

        internal static object PopupNavigation()
        {
            var type = Type.GetType("Rg.Plugins.Popup.Services.PopupNavigation, Rg.Plugins.Popup");
            if (type == null) return null;
            try { return type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static)?.GetValue(null); }
            catch { return null; }
        }

        public static IReadOnlyList<Page> ModalStack()
        {
            var main = Application.Current?.MainPage;
            return main?.Navigation?.ModalStack ?? (IReadOnlyList<Page>)new List<Page>();
        }

        /// <summary>The page a person would see: top popup, else top modal page, else MainPage's current page.</summary>
        public static Page TopPage()
        {
            var popups = PopupStack();
            if (popups.Count > 0) return popups[popups.Count - 1];
            var modals = ModalStack();
            if (modals.Count > 0) return Innermost(modals[modals.Count - 1]);
            return Innermost(Application.Current?.MainPage);
        }

        /// <summary>Follows NavigationPage, TabbedPage and FlyoutPage to the page they show.</summary>
        public static Page Innermost(Page page)
        {
            while (page != null)
            {
                Page next = Shown(page);
                if (next == null || next == page) return page;
                page = next;
            }
            return null;
        }

        static Page Shown(Page page)
        {
            switch (page)
            {
                case NavigationPage nav: return nav.CurrentPage;
                case FlyoutPage fly: return fly.IsPresented ? fly.Flyout : fly.Detail;
                case IPageContainer<Page> container: return container.CurrentPage;
            }
            return null;
        }

        // ---------------------------------------------------------------- starting the app

        /// <summary>
        /// On the UI thread: creates the application, makes it Application.Current, sends its start
        /// and shows its MainPage (Appearing), as the Android head's LoadApplication does.
        /// </summary>
        public static T StartApplication<T>(Func<T> create) where T : Application
        {
            HostPlatform.Init();
            return HostPlatform.RunOnUi(() =>
            {
                var app = create();
                Application.Current = app;
                app.SendStart();
                UpdateShown();
                return app;
            });
        }

        // ---------------------------------------------------------------- appearing / disappearing

        static List<Page> s_shown = new List<Page>();
        static readonly HashSet<object> s_hooked = new HashSet<object>();
        static bool s_updating, s_again;

        /// <summary>
        /// Sends Appearing to pages that became visible and Disappearing to pages that no longer are,
        /// as a platform does when pages are pushed, popped, switched or covered by a modal page.
        /// Runs on the UI thread; called on navigation events and after each command.
        /// </summary>
        public static void UpdateShown()
        {
            if (s_updating) { s_again = true; return; }
            s_updating = true;
            try
            {
                int rounds = 0;
                do
                {
                    s_again = false;
                    var now = new List<Page>();
                    var app = Application.Current;
                    if (app != null)
                    {
                        Hook(app);
                        Hook(PopupNavigation());
                        var modals = ModalStack();
                        AddChain(modals.Count > 0 ? modals[modals.Count - 1] : app.MainPage, now);
                        foreach (var popup in PopupStack()) AddChain(popup, now);
                    }
                    var gone = s_shown.Where(p => !now.Contains(p)).Reverse().ToList();
                    var come = now.Where(p => !s_shown.Contains(p)).ToList();
                    s_shown = now;
                    foreach (var p in gone) p.SendDisappearing();
                    foreach (var p in come) p.SendAppearing();
                } while (s_again && ++rounds < 20);
            }
            finally { s_updating = false; }
        }

        static void AddChain(Page page, List<Page> into)
        {
            while (page != null && !into.Contains(page))
            {
                into.Add(page);
                Hook(page);
                page = Shown(page);
            }
        }

        static void Hook(object target)
        {
            if (target == null || !s_hooked.Add(target)) return;
            switch (target)
            {
                case Application app:
                    app.ModalPushed += (s, e) => UpdateShown();
                    app.ModalPopped += (s, e) => UpdateShown();
                    app.PropertyChanged += (s, e) => { if (e.PropertyName == "MainPage") UpdateShown(); };
                    break;
                case NavigationPage nav:
                    nav.Pushed += (s, e) => UpdateShown();
                    nav.Popped += (s, e) => UpdateShown();
                    nav.PoppedToRoot += (s, e) => UpdateShown();
                    nav.PropertyChanged += (s, e) => { if (e.PropertyName == "CurrentPage") UpdateShown(); };
                    break;
                case Page page:
                    page.PropertyChanged += (s, e) =>
                    {
                        if (e.PropertyName == "CurrentPage" || e.PropertyName == "Detail" || e.PropertyName == "Flyout"
                            || e.PropertyName == "Master" || e.PropertyName == "IsPresented")
                            UpdateShown();
                    };
                    break;
                default:
                    // The popup navigation: hook its Pushed/Popped events, whatever their handler type.
                    foreach (var ev in target.GetType().GetEvents())
                    {
                        if (ev.Name != "Pushed" && ev.Name != "Popped") continue;
                        try { ev.AddEventHandler(target, MakeHandler(ev.EventHandlerType)); } catch { }
                    }
                    break;
            }
        }

        static Delegate MakeHandler(Type handlerType)
        {
            var invoke = handlerType.GetMethod("Invoke");
            var ps = invoke.GetParameters().Select(p => System.Linq.Expressions.Expression.Parameter(p.ParameterType)).ToArray();
            var call = System.Linq.Expressions.Expression.Call(typeof(HostScreen).GetMethod(nameof(UpdateShown)));
            return System.Linq.Expressions.Expression.Lambda(handlerType, call, ps).Compile();
        }

        // ---------------------------------------------------------------- building the tree

        /// <summary>The top page's visible elements as lines (the page itself is the root).</summary>
        public static ScreenNode Build(Page page = null)
        {
            page = page ?? TopPage();
            var names = new Dictionary<Element, string>();
            var root = new ScreenNode { Element = page, Label = page?.GetType().Name ?? "(no page)", Path = "" };
            if (page != null)
            {
                // A page declared inside another page's XAML (a tab, say) has its names there.
                for (Element e = page; e != null && !(e is Application); e = e.Parent) Harvest(e, names);
                foreach (var child in ChildrenOf(page))
                {
                    var n = BuildNode(child, names);
                    if (n != null) root.Children.Add(n);
                }
            }
            Number(root);
            return root;
        }

        /// <summary>The screen as printed: a header line and the indented tree.</summary>
        public static string Render()
        {
            string alert = HostAlerts.Render();
            if (alert != null) return alert;
            var root = Build();
            var sb = new StringBuilder();
            sb.Append("== ").Append(root.Label).Append(" ==\n");
            foreach (var c in root.Children) Print(c, 0, sb);
            return sb.ToString();
        }

        static void Print(ScreenNode n, int depth, StringBuilder sb)
        {
            sb.Append(' ', depth * 2).Append(n.Label);
            if (n.Name == null && n.Path != null) sb.Append("  #").Append(n.Path);
            sb.Append('\n');
            foreach (var c in n.Children) Print(c, depth + 1, sb);
        }

        static void Number(ScreenNode n)
        {
            for (int i = 0; i < n.Children.Count; i++)
            {
                var c = n.Children[i];
                c.Parent = n;
                c.Path = string.IsNullOrEmpty(n.Path) ? i.ToString() : n.Path + "." + i;
                Number(c);
            }
        }

        static ScreenNode BuildNode(Element el, Dictionary<Element, string> names)
        {
            if (el is VisualElement ve && !ve.IsVisible) return null;
            Harvest(el, names);
            names.TryGetValue(el, out var name);
            var node = new ScreenNode { Element = el, Name = name };
            string text = Describe(el, out string extras);
            node.Text = text;

            if (el is ListView lv) AddListRows(lv, node, names);
            else if (el is ItemsView iv) AddItemsRows(iv, node, names);
            else
                foreach (var child in ChildrenOf(el))
                {
                    var c = BuildNode(child, names);
                    if (c != null) node.Children.Add(c);
                }

            bool hasGestures = el is View v && v.GestureRecognizers.Count > 0;
            if (name == null && !hasGestures && text == null && extras == null)
            {
                if (el is Layout || el is TemplatedView || el is ScrollView)
                {
                    // A plain container: show its one child in its place, drop it when empty.
                    if (node.Children.Count == 0) return null;
                    if (node.Children.Count == 1) return node.Children[0];
                }
                if (el is BoxView) return null;
                if (el is ActivityIndicator) return null; // not running: nothing to see
            }

            var sb = new StringBuilder(el.GetType().Name);
            if (name != null) sb.Append(" [").Append(name).Append(']');
            if (text != null) sb.Append(" \"").Append(OneLine(text)).Append('"');
            if (extras != null) sb.Append(' ').Append(extras);
            node.Label = sb.ToString();
            return node;
        }

        static string OneLine(string s) => s.Replace("\r", "").Replace("\n", "\\n");

        /// <summary>The elements shown inside an element (templated children where a ControlTemplate is set).</summary>
        static IEnumerable<Element> ChildrenOf(Element el)
        {
            if (el is ListView || el is ItemsView) return Enumerable.Empty<Element>();
            if (el is ViewCell cell) return cell.View == null ? Enumerable.Empty<Element>() : new Element[] { cell.View };
            // LogicalChildren holds a layout's children, a ContentView's/ContentPage's content, or the
            // template root when a ControlTemplate is set.
            return ((IElementController)el).LogicalChildren.ToList();
        }

        /// <summary>The element's text (what 'tap <text>' matches) and its value, both null when it has none.</summary>
        static string Describe(Element el, out string extras)
        {
            var ex = new List<string>();
            string text = null;
            switch (el)
            {
                case Label l:
                    text = l.FormattedText != null ? string.Concat(l.FormattedText.Spans.Select(s => s.Text)) : l.Text;
                    // Colours the app sets from data (a seat's note, the chat's chosen colours and size).
                    if (l.BackgroundColor.A > 0) ex.Add("bg=" + l.BackgroundColor.ToHex());
                    if (l.BindingContext is TelviVia.Models.Message || l.BindingContext is TelviVia.Models.AdminMessage)
                        ex.Add("color=" + l.TextColor.ToHex() + " size=" + l.FontSize);
                    break;
                case Button b:
                    text = b.Text;
                    AddSource(ex, b.ImageSource);
                    if (!b.IsEnabled) ex.Add("disabled");
                    break;
                case Entry e:
                    text = e.IsPassword && !string.IsNullOrEmpty(e.Text) ? new string('*', e.Text.Length) : e.Text;
                    if (!string.IsNullOrEmpty(e.Placeholder)) ex.Add("placeholder=\"" + e.Placeholder + "\"");
                    break;
                case Editor ed:
                    text = ed.Text;
                    if (!string.IsNullOrEmpty(ed.Placeholder)) ex.Add("placeholder=\"" + ed.Placeholder + "\"");
                    break;
                case SearchBar sbar:
                    text = sbar.Text;
                    if (!string.IsNullOrEmpty(sbar.Placeholder)) ex.Add("placeholder=\"" + sbar.Placeholder + "\"");
                    break;
                case Image img:
                    AddSource(ex, img.Source);
                    break;
                case WebView web:
                    if (web.Source is UrlWebViewSource page) ex.Add("url=" + page.Url);
                    break;
                case ImageButton ib:
                    AddSource(ex, ib.Source);
                    break;
                case Switch sw:
                    ex.Add(sw.IsToggled ? "[on]" : "[off]");
                    break;
                case CheckBox cb:
                    ex.Add(cb.IsChecked ? "[x]" : "[ ]");
                    break;
                case Slider sl:
                    ex.Add("value=" + sl.Value);
                    break;
                case Stepper st:
                    ex.Add("value=" + st.Value);
                    break;
                case Picker p:
                    if (p.SelectedIndex >= 0)
                    {
                        string item = p.SelectedIndex < p.Items.Count ? p.Items[p.SelectedIndex] : p.SelectedItem?.ToString();
                        ex.Add("item=\"" + item + "\" index=" + p.SelectedIndex);
                    }
                    else if (!string.IsNullOrEmpty(p.Title)) ex.Add("title=\"" + p.Title + "\"");
                    ex.Add("of " + p.Items.Count);
                    break;
                case DatePicker dp:
                    ex.Add("date=" + dp.Date.ToString(string.IsNullOrEmpty(dp.Format) ? "d" : dp.Format));
                    break;
                case TimePicker tp:
                    ex.Add("time=" + tp.Time);
                    break;
                case ActivityIndicator ai:
                    if (ai.IsRunning) ex.Add("running");
                    break;
                case ProgressBar pb:
                    ex.Add("progress=" + pb.Progress);
                    break;
                case TextCell tc:
                    text = tc.Text;
                    if (!string.IsNullOrEmpty(tc.Detail)) ex.Add("detail=\"" + tc.Detail + "\"");
                    if (tc is ImageCell ic) AddSource(ex, ic.ImageSource);
                    break;
                case SwitchCell sc:
                    text = sc.Text;
                    ex.Add(sc.On ? "[on]" : "[off]");
                    break;
                case EntryCell ec:
                    text = ec.Text;
                    if (!string.IsNullOrEmpty(ec.Label)) ex.Add("label=\"" + ec.Label + "\"");
                    break;
                default:
                    DescribeOther(el, ex, ref text);
                    break;
            }
            extras = ex.Count == 0 ? null : string.Join(" ", ex);
            return string.IsNullOrEmpty(text) ? null : text;
        }

        /// <summary>Controls of the app or of a package stand-in: Text/LabelText, an image source, a range.</summary>
        static void DescribeOther(Element el, List<string> ex, ref string text)
        {
            var t = el.GetType();
            if (t.Assembly == typeof(Element).Assembly) return;
            foreach (var propName in new[] { "Text", "LabelText" })
            {
                var p = t.GetProperty(propName, BindingFlags.Public | BindingFlags.Instance);
                if (p != null && p.PropertyType == typeof(string) && p.GetIndexParameters().Length == 0)
                {
                    var s = SafeGet(p, el) as string;
                    if (!string.IsNullOrEmpty(s)) { text = s; break; }
                }
            }
            var src = t.GetProperty("Source", BindingFlags.Public | BindingFlags.Instance);
            if (src == null || !typeof(ImageSource).IsAssignableFrom(src.PropertyType))
                src = t.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                       .FirstOrDefault(p => typeof(ImageSource).IsAssignableFrom(p.PropertyType) && p.GetIndexParameters().Length == 0 && SafeGet(p, el) != null);
            if (src != null) AddSource(ex, SafeGet(src, el) as ImageSource);
            var lower = t.GetProperty("LowerValue");
            var upper = t.GetProperty("UpperValue");
            if (lower != null && upper != null) ex.Add("range=" + SafeGet(lower, el) + ".." + SafeGet(upper, el));
            if (t.GetProperty("IsToggled")?.PropertyType == typeof(bool)) ex.Add((bool)SafeGet(t.GetProperty("IsToggled"), el) ? "[on]" : "[off]");
        }

        static object SafeGet(PropertyInfo p, object o)
        {
            try { return p.GetValue(o); } catch { return null; }
        }

        static void AddSource(List<string> ex, ImageSource source)
        {
            switch (source)
            {
                case null: return;
                case FileImageSource f: if (!string.IsNullOrEmpty(f.File)) ex.Add("src=" + f.File); return;
                case UriImageSource u: if (u.Uri != null) ex.Add("src=" + u.Uri); return;
                case FontImageSource fi: ex.Add("glyph=" + fi.Glyph); return;
                case StreamImageSource _: ex.Add("src=(stream)"); return;
                default: ex.Add("src=(" + source.GetType().Name + ")"); return;
            }
        }

        // ---------------------------------------------------------------- names

        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
        static FieldInfo s_namesField;

        /// <summary>Names from the element's XAML name scope and from its class's element-typed fields.</summary>
        static void Harvest(Element el, Dictionary<Element, string> names)
        {
            if (NameScope.GetNameScope(el) is NameScope scope)
            {
                if (s_namesField == null)
                    s_namesField = typeof(NameScope).GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                        .FirstOrDefault(f => typeof(IDictionary<string, object>).IsAssignableFrom(f.FieldType));
                if (s_namesField?.GetValue(scope) is IDictionary<string, object> dict)
                    foreach (var kv in dict)
                        if (kv.Value is Element e && !names.ContainsKey(e)) names[e] = kv.Key;
            }
            var type = el.GetType();
            if (type.Assembly == typeof(Element).Assembly) return;
            FieldInfo[] fields;
            lock (s_fields)
                if (!s_fields.TryGetValue(type, out fields))
                {
                    var list = new List<FieldInfo>();
                    for (var t = type; t != null && t.Assembly != typeof(Element).Assembly; t = t.BaseType)
                        list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                            .Where(f => typeof(Element).IsAssignableFrom(f.FieldType)));
                    s_fields[type] = fields = list.ToArray();
                }
            foreach (var f in fields)
            {
                if (f.GetValue(el) is Element e && e != el && !names.ContainsKey(e))
                {
                    string n = f.Name;
                    if (n.StartsWith("<")) n = n.Substring(1, n.IndexOf('>') - 1); // auto-property
                    names[e] = n;
                }
            }
        }

        // ---------------------------------------------------------------- list rows

        static void AddListRows(ListView lv, ScreenNode node, Dictionary<Element, string> names)
        {
            AddHeaderFooter(lv.Header, node, names);
            var flowItems = lv.GetType().GetProperty("FlowItemsSource")?.GetValue(lv) as IEnumerable;
            if (flowItems != null || lv.GetType().GetProperty("FlowItemsSource") != null)
            {
                // FlowListView: one row per flow item, drawn from FlowColumnTemplate.
                var template = lv.GetType().GetProperty("FlowColumnTemplate")?.GetValue(lv) as DataTemplate;
                int i = 0;
                foreach (var item in flowItems ?? new object[0])
                {
                    if (i >= MaxRows) { node.Children.Add(new ScreenNode { Label = "... more rows" }); break; }
                    var row = new ScreenNode { Label = "row " + i + ":", List = lv, RowIndex = i, Item = item };
                    AddRowContent(row, MakeRowContent(lv, template, item), names);
                    node.Children.Add(row);
                    i++;
                }
            }
            else if (lv.IsGroupingEnabled)
            {
                int flat = 0;
                var items = ((ITemplatedItemsView<Cell>)lv).TemplatedItems;
                for (int g = 0; g < items.Count; g++)
                {
                    var group = items.GetGroup(g);
                    var header = new ScreenNode { Label = "group " + g + ":" };
                    var headerCell = group.HeaderContent;
                    if (headerCell != null) AddRowContent(header, headerCell, names);
                    if (header.Children.Count == 0 && group.Name != null) header.Label += " \"" + group.Name + "\"";
                    node.Children.Add(header);
                    for (int j = 0; j < group.Count; j++, flat++)
                    {
                        if (flat >= MaxRows) { node.Children.Add(new ScreenNode { Label = "... more rows" }); return; }
                        var cell = group[j];
                        var row = new ScreenNode { Label = "row " + flat + ":", List = lv, RowIndex = flat, GroupIndex = g, InGroupIndex = j, Cell = cell, Item = cell.BindingContext };
                        AddRowContent(row, cell, names);
                        header.Children.Add(row);
                    }
                }
            }
            else
            {
                var items = lv.TemplatedItems;
                for (int i = 0; i < items.Count; i++)
                {
                    if (i >= MaxRows) { node.Children.Add(new ScreenNode { Label = "... more rows" }); break; }
                    var cell = items[i];
                    var row = new ScreenNode { Label = "row " + i + ":", List = lv, RowIndex = i, Cell = cell, Item = cell.BindingContext };
                    AddRowContent(row, cell, names);
                    node.Children.Add(row);
                }
            }
            AddHeaderFooter(lv.Footer, node, names);
        }

        static void AddHeaderFooter(object headerOrFooter, ScreenNode node, Dictionary<Element, string> names)
        {
            if (headerOrFooter is View v)
            {
                var n = BuildNode(v, names);
                if (n != null) node.Children.Add(n);
            }
        }

        /// <summary>
        /// Unlike a Xamarin.Forms CollectionView, this neither prints its Header and Footer nor,
        /// when IsGrouped, a header or footer from GroupHeaderTemplate or GroupFooterTemplate.
        /// Grouped items are flattened into one numbered run of rows. An empty or null ItemsSource
        /// gives no rows, and the EmptyView that the real control displays in that case is not
        /// shown.
        /// </summary>
        static void AddItemsRows(ItemsView iv, ScreenNode node, Dictionary<Element, string> names)
        {
            var items = new List<object>();
            bool grouped = iv is GroupableItemsView g && g.IsGrouped;
            if (iv.ItemsSource != null)
                foreach (var item in iv.ItemsSource)
                {
                    if (grouped && item is IEnumerable group && !(item is string))
                        foreach (var inner in group) items.Add(inner);
                    else items.Add(item);
                }
            for (int i = 0; i < items.Count; i++)
            {
                if (i >= MaxRows) { node.Children.Add(new ScreenNode { Label = "... more rows" }); break; }
                var row = new ScreenNode { Label = "row " + i + ":", List = iv, RowIndex = i, Item = items[i] };
                AddRowContent(row, MakeRowContent(iv, iv.ItemTemplate, items[i]), names);
                node.Children.Add(row);
            }
        }

        static void AddRowContent(ScreenNode row, Element content, Dictionary<Element, string> names)
        {
            if (content == null) return;
            if (content is ViewCell vc)
            {
                Harvest(vc, names);
                content = vc.View;
                if (content == null) return;
            }
            var n = BuildNode(content, names);
            if (n != null) row.Children.Add(n);
        }

        // Row contents drawn from a template are kept per list and item, so what is typed or
        // toggled in a row stays between screens.
        static readonly ConditionalWeakTable<Element, Dictionary<object, Element>> s_rowCache =
            new ConditionalWeakTable<Element, Dictionary<object, Element>>();

        static Element MakeRowContent(Element list, DataTemplate template, object item)
        {
            if (template == null)
                return new Label { Text = item?.ToString(), BindingContext = item };
            var cache = s_rowCache.GetOrCreateValue(list);
            var key = item ?? "(null)";
            if (cache.TryGetValue(key, out var made)) return made;
            if (template is DataTemplateSelector selector) template = selector.SelectTemplate(item, list);
            var content = template?.CreateContent() as Element;
            if (content == null) return null;
            content.BindingContext = item;
            content.Parent = list;
            cache[key] = content;
            return content;
        }

        // ---------------------------------------------------------------- finding an element

        /// <summary>
        /// Resolves a command's argument on the top screen: an x:Name first, then an element whose
        /// text equals it, then a path as printed beside a line ("1.0.2" or "#1.0.2").
        /// </summary>
        public static ScreenNode Find(string arg, ScreenNode root = null)
        {
            root = root ?? Build();
            var all = root.Descendants().ToList();
            return all.FirstOrDefault(n => n.Name == arg)
                ?? all.FirstOrDefault(n => n.Text == arg)
                ?? all.FirstOrDefault(n => n.Path == arg.TrimStart('#'))
                ?? throw new InvalidOperationException("nothing named \"" + arg + "\" on the screen");
        }
    }
}
