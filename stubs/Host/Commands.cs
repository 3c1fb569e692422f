// Host stand-in for the Android head, written for this project: the commands a person would
// give the phone (tap, type, toggle, pick, slide, swipe, rotate, back, wait), read one a line.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xamarin.Forms;

namespace TelviVia.Host
{
    public static class HostCommands
    {
        /// <summary>
        /// Runs one command line on the UI thread, waits for the app to settle and prints the
        /// screen. Returns false for 'quit'. Errors are printed as "[error] ..." and do not stop it.
        /// </summary>
        public static bool Execute(string line)
        {
            line = (line ?? "").Trim();
            if (line.Length == 0) return true;
            HostPlatform.Print("> " + line);
            int space = line.IndexOf(' ');
            string verb = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            try
            {
                switch (verb)
                {
                    case "quit": return false;
                    case "show": break;
                    case "wait":
                        // The reader sleeps; the UI thread keeps running timers and replies.
                        Thread.Sleep(int.Parse(rest, CultureInfo.InvariantCulture));
                        break;
                    default:
                        HostPlatform.RunOnUi(() => Run(verb, rest));
                        break;
                }
            }
            catch (Exception ex)
            {
                HostPlatform.ReportError(ex);
            }
            ShowScreen();
            return true;
        }

        /// <summary>Waits until the UI thread is idle, then prints "== Page ==" and the screen.</summary>
        public static void ShowScreen()
        {
            HostPlatform.WaitIdle(50);
            try
            {
                HostPlatform.RunOnUi(HostScreen.UpdateShown);
                HostPlatform.WaitIdle(0);
                HostPlatform.Print(HostPlatform.RunOnUi(HostScreen.Render).TrimEnd('\n'));
            }
            catch (Exception ex)
            {
                HostPlatform.ReportError(ex);
            }
        }

        static void Run(string verb, string rest)
        {
            switch (verb)
            {
                case "tap":
                    if (HostAlerts.Answer(rest)) break;
                    Tap(HostScreen.Find(rest));
                    break;
                case "type":
                {
                    int sp = rest.IndexOf(' ');
                    string name = sp < 0 ? rest : rest.Substring(0, sp);
                    string text = sp < 0 ? "" : rest.Substring(sp + 1);
                    TypeText(HostScreen.Find(name).Element, text);
                    break;
                }
                case "enter":
                    Enter(HostScreen.Find(rest).Element);
                    break;
                case "toggle":
                    Toggle(HostScreen.Find(rest).Element);
                    break;
                case "pick":
                {
                    SplitLast(rest, out string name, out string index);
                    Pick(HostScreen.Find(name), int.Parse(index, CultureInfo.InvariantCulture));
                    break;
                }
                case "slide":
                {
                    SplitLast(rest, out string name, out string value);
                    Slide(HostScreen.Find(name).Element, double.Parse(value, CultureInfo.InvariantCulture));
                    break;
                }
                case "swipe":
                {
                    SplitLast(rest, out string name, out string direction);
                    Swipe(HostScreen.Find(name), (SwipeDirection)Enum.Parse(typeof(SwipeDirection), direction, true));
                    break;
                }
                case "rotate":
                    Rotate(HostScreen.Find(rest));
                    break;
                case "back":
                    Back();
                    break;
                default:
                    throw new InvalidOperationException("unknown command '" + verb + "' (show, tap, type, enter, toggle, pick, slide, swipe, rotate, back, wait, quit)");
            }
        }

        static void SplitLast(string rest, out string name, out string last)
        {
            int sp = rest.LastIndexOf(' ');
            if (sp < 0) throw new InvalidOperationException("expected: <name> <number>");
            name = rest.Substring(0, sp).Trim();
            last = rest.Substring(sp + 1);
        }

        static string Describe(ScreenNode n) => n.Name ?? n.Text ?? ("#" + n.Path);

        // ---------------------------------------------------------------- tap

        /// <summary>
        /// Taps the element: the nearest of it and its ancestors that reacts to a tap does, in this
        /// order per element: Button, TapGestureRecognizer, ImageButton, a control's own public
        /// SendCompleted/SendClicked/SendTapped, a list row.
        /// </summary>
        static void Tap(ScreenNode node)
        {
            for (var n = node; n != null; n = n.Parent)
            {
                var el = n.Element;
                if (el is Button b)
                {
                    if (!b.IsEnabled) throw new InvalidOperationException(Describe(n) + " is disabled");
                    // SendClicked raises Clicked and runs the Command, but not Pressed or
                    // Released, which a finger on a real button also raises.
                    b.SendClicked();
                    return;
                }
                if (el is View v)
                {
                    var taps = v.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                    if (taps.Count > 0)
                    {
                        var single = taps.Where(t => t.NumberOfTapsRequired <= 1).ToList();
                        foreach (var t in single.Count > 0 ? single : taps.Take(1).ToList()) t.SendTapped(v);
                        return;
                    }
                }
                if (el is ImageButton ib)
                {
                    // The ImageButton is clicked here whether or not it is enabled, while Android
                    // sends no click to a disabled view.
                    ib.SendClicked();
                    return;
                }
                if (el != null && el.GetType().Assembly != typeof(Element).Assembly)
                {
                    foreach (var methodName in new[] { "SendCompleted", "SendClicked", "SendTapped" })
                    {
                        var m = el.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
                        if (m != null && m.DeclaringType.Assembly != typeof(Element).Assembly)
                        {
                            m.Invoke(el, null);
                            return;
                        }
                    }
                }
                if (n.List != null && n.RowIndex >= 0)
                {
                    PickRow(n);
                    return;
                }
            }
            throw new InvalidOperationException("nothing to tap at " + Describe(node));
        }

        /// <summary>A swipe on the element (up, down, left, right): its swipe recognizers for that direction.</summary>
        static void Swipe(ScreenNode node, SwipeDirection direction)
        {
            var v = node.Element as View;
            var swipes = v?.GestureRecognizers.OfType<SwipeGestureRecognizer>().Where(s => s.Direction.HasFlag(direction)).ToList();
            if (swipes == null || swipes.Count == 0) throw new InvalidOperationException("nothing to swipe at " + Describe(node));
            foreach (var s in swipes) s.SendSwiped(v, direction);
        }

        /// <summary>A rotation on the element: the nearest of it and its parents that is an MR.Gestures layout raises Rotated.</summary>
        static void Rotate(ScreenNode node)
        {
            for (var el = node.Element; el != null; el = el.Parent)
            {
                if (el is MR.Gestures.RelativeLayout layout)
                {
                    layout.RaiseRotated();
                    return;
                }
            }
            throw new InvalidOperationException("nothing to rotate at " + Describe(node));
        }

        // ---------------------------------------------------------------- type, enter, toggle

        static void TypeText(Element el, string text)
        {
            // Text is set in one assignment here, so a TextChanged handler sees the whole string
            // at once, while typing on a phone keyboard changes the text one character at a time.
            switch (el)
            {
                case Entry e: e.Text = text; return;
                case Editor ed: ed.Text = text; return;
                case SearchBar sb: sb.Text = text; return;
                case EntryCell ec: ec.Text = text; return;
            }
            var p = el?.GetType().GetProperty("Text", BindingFlags.Public | BindingFlags.Instance);
            if (p != null && p.CanWrite && p.PropertyType == typeof(string) && !(el is Label) && !(el is Button))
            {
                p.SetValue(el, text);
                return;
            }
            throw new InvalidOperationException("cannot type into " + el?.GetType().Name);
        }

        static void Enter(Element el)
        {
            switch (el)
            {
                case Entry e: e.SendCompleted(); return;
                case SearchBar sb: ((ISearchBarController)sb).OnSearchButtonPressed(); return;
            }
            var m = el?.GetType().GetMethod("SendCompleted", BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
            if (m == null) throw new InvalidOperationException("cannot enter on " + el?.GetType().Name);
            m.Invoke(el, null);
        }

        static void Toggle(Element el)
        {
            switch (el)
            {
                case Switch sw:
                    if (!sw.IsEnabled) throw new InvalidOperationException("switch is disabled");
                    sw.IsToggled = !sw.IsToggled; return;
                case CheckBox cb:
                    if (!cb.IsEnabled) throw new InvalidOperationException("check box is disabled");
                    cb.IsChecked = !cb.IsChecked; return;
                case SwitchCell sc: sc.On = !sc.On; return;
            }
            foreach (var name in new[] { "IsToggled", "IsChecked" })
            {
                var p = el?.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                if (p != null && p.CanWrite && p.PropertyType == typeof(bool))
                {
                    p.SetValue(el, !(bool)p.GetValue(el));
                    return;
                }
            }
            throw new InvalidOperationException("cannot toggle " + el?.GetType().Name);
        }

        // ---------------------------------------------------------------- pick, slide

        static void Pick(ScreenNode node, int index)
        {
            var el = node.Element;
            if (el is Picker p)
            {
                if (index < -1 || index >= p.Items.Count)
                    throw new InvalidOperationException("picker has " + p.Items.Count + " items");
                p.SelectedIndex = index;
                return;
            }
            if (el is ListView || el is ItemsView)
            {
                var row = node.Descendants().FirstOrDefault(r => r.List == el && r.RowIndex == index);
                if (row == null) throw new InvalidOperationException("no row " + index + " in " + Describe(node));
                PickRow(row);
                return;
            }
            throw new InvalidOperationException("cannot pick in " + el?.GetType().Name);
        }

        /// <summary>A row tapped: ListView.NotifyRowTapped, FlowListView.RaiseFlowItemTapped, or the item selected.</summary>
        static void PickRow(ScreenNode row)
        {
            switch (row.List)
            {
                case ListView lv:
                {
                    var flowTapped = lv.GetType().GetMethod("RaiseFlowItemTapped", BindingFlags.Public | BindingFlags.Instance, null, new[] { typeof(object) }, null);
                    if (flowTapped != null && lv.GetType().GetProperty("FlowItemsSource") != null)
                        flowTapped.Invoke(lv, new[] { row.Item });
                    else if (row.GroupIndex >= 0)
                        lv.NotifyRowTapped(row.GroupIndex, row.InGroupIndex, row.Cell);
                    else
                        lv.NotifyRowTapped(row.RowIndex, row.Cell);
                    return;
                }
                case CarouselView cv:
                    cv.Position = row.RowIndex;
                    return;
                case SelectableItemsView sv:
                    sv.SelectedItem = row.Item;
                    return;
            }
            throw new InvalidOperationException("cannot pick a row of " + row.List?.GetType().Name);
        }

        static void Slide(Element el, double value)
        {
            // The value jumps straight to the target, so DragStarted and DragCompleted never fire
            // and no in-between values are reported, unlike a finger dragging the thumb.
            if (el is Slider s) { s.Value = value; return; }
            if (el is Stepper st) { st.Value = value; return; }
            // A range slider: the lower thumb where the control listens to its change, else the upper one.
            foreach (var name in new[] { Heard(el, "LowerValueChanged") ? "LowerValue" : "UpperValue", "Value" })
            {
                var p = el?.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                if (p != null && p.CanWrite)
                {
                    p.SetValue(el, Convert.ChangeType(value, p.PropertyType, CultureInfo.InvariantCulture));
                    return;
                }
            }
            throw new InvalidOperationException("cannot slide " + el?.GetType().Name);
        }

        /// <summary>True if the element's event (declared on it or a base type) has a handler.</summary>
        static bool Heard(Element el, string eventName)
        {
            for (var t = el?.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(eventName, BindingFlags.NonPublic | BindingFlags.Instance);
                if (f != null) return f.GetValue(el) != null;
            }
            return false;
        }

        // ---------------------------------------------------------------- back

        /// <summary>The hardware back button: top popup, else top modal page, else MainPage.</summary>
        static void Back()
        {
            var popups = HostScreen.PopupStack();
            if (popups.Count > 0)
            {
                var top = popups[popups.Count - 1];
                if (!top.SendBackButtonPressed()) RemovePopup(top);
                return;
            }
            var modals = HostScreen.ModalStack();
            if (modals.Count > 0)
            {
                var top = modals[modals.Count - 1];
                if (!top.SendBackButtonPressed()) Application.Current.MainPage.Navigation.PopModalAsync();
                return;
            }
            var main = Application.Current?.MainPage;
            // When nothing handles back, this stub only prints a line, while on Android the
            // activity's own back handling would run and leave the app.
            if (main == null || !main.SendBackButtonPressed()) HostPlatform.Print("[back] not handled");
        }

        static void RemovePopup(Page page)
        {
            var nav = HostScreen.PopupNavigation();
            var type = nav.GetType();
            var remove = type.GetMethods().FirstOrDefault(m => m.Name == "RemovePageAsync" && m.GetParameters().Length >= 1
                && m.GetParameters()[0].ParameterType.IsInstanceOfType(page));
            if (remove != null)
            {
                var args = remove.GetParameters().Select((p, i) => i == 0 ? page : (p.ParameterType == typeof(bool) ? (object)true : p.DefaultValue)).ToArray();
                remove.Invoke(nav, args);
                return;
            }
            var pop = type.GetMethods().FirstOrDefault(m => m.Name == "PopAsync" && m.GetParameters().All(p => p.ParameterType == typeof(bool)));
            pop?.Invoke(nav, pop.GetParameters().Select(p => (object)true).ToArray());
        }
    }
}
