// Stand-in for the Rg.Plugins.Popup package, written for this project.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        /// <summary>The open popups, bottom first; a snapshot taken at the call.</summary>
        IReadOnlyList<PopupPage> PopupStack { get; }

        Task PushAsync(PopupPage page, bool animate = true);

        Task PopAsync(bool animate = true);

        Task RemovePageAsync(PopupPage page, bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupStackNavigation();

        /// <summary>The older static form of <c>Instance.PopAsync</c>.</summary>
        public static Task PopAsync(bool animate = true) => Instance.PopAsync(animate);

        /// <summary>
        /// Host hook for the hardware back button. The top popup gets the press first; unless it
        /// handles it (OnBackButtonPressed returns true) it is closed. Returns false when no popup
        /// is open, so the host passes the press on to the pages beneath.
        /// </summary>
        public static bool SendBackPressed()
        {
            var stack = Instance.PopupStack;
            if (stack.Count == 0)
                return false;
            var top = stack[stack.Count - 1];
            if (!top.SendBackButtonPressed())
                _ = Instance.RemovePageAsync(top);
            return true;
        }
    }

    /// <summary>
    /// Keeps the popups in a stack. A pushed page gets Application.Current as its parent, so its
    /// resources and bindings resolve, and the app's navigation as its Navigation, so it can pop
    /// the app's pages; it is sent Appearing. A removed one is sent Disappearing and loses its
    /// parent but keeps that navigation, as a closing popup goes on with the pages beneath. Both
    /// happen on the main thread.
    /// </summary>
    internal sealed class PopupStackNavigation : IPopupNavigation
    {
        private readonly object _gate = new object();
        private readonly List<PopupPage> _stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack
        {
            get { lock (_gate) return _stack.ToArray(); }
        }

        public async Task PushAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));
            await Device.InvokeOnMainThreadAsync(() =>
            {
                lock (_gate)
                {
                    if (_stack.Contains(page))
                        throw new InvalidOperationException("The page has been pushed already. Pop or remove it before pushing it again.");
                    _stack.Add(page);
                }
                page.Parent = Application.Current;
                ((NavigationProxy)page.Navigation).Inner = Application.Current?.MainPage?.Navigation;
                page.SendAppearing();
            });
        }

        public async Task PopAsync(bool animate = true)
        {
            await Device.InvokeOnMainThreadAsync(() =>
            {
                PopupPage page;
                lock (_gate)
                {
                    if (_stack.Count == 0)
                        throw new InvalidOperationException("No page in the popup stack.");
                    page = _stack[_stack.Count - 1];
                    _stack.RemoveAt(_stack.Count - 1);
                }
                Close(page);
            });
        }

        public async Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));
            await Device.InvokeOnMainThreadAsync(() =>
            {
                lock (_gate)
                {
                    if (!_stack.Remove(page))
                        throw new InvalidOperationException("The page has not been pushed yet or has been removed already.");
                }
                Close(page);
            });
        }

        private static void Close(PopupPage page)
        {
            page.SendDisappearing();
            INavigation navigation = ((NavigationProxy)page.Navigation).Inner;
            page.Parent = null;
            // Losing the parent drops the page's navigation.
            ((NavigationProxy)page.Navigation).Inner = navigation;
        }
    }
}
