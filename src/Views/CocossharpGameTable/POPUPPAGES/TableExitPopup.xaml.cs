/*
 * Shows a confirmation popup for leaving a game table and reports the player's choice through two
 * events. The exit button raises PopupCommand with the single string "EXITTABLE" and then
 * PopupClose. The cancel and close handlers raise only PopupClose. Every handler then pops the top
 * popup when the popup stack is non-empty. Exceptions in the handlers and in Close are logged
 * through ModCommon.TraceLog and not rethrown.
 */
using Microsoft.Win32.SafeHandles;
using Rg.Plugins.Popup.Services;
using TelviVia.UtilityClasses;
using System;
using System.Runtime.InteropServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TableExitPopup : Rg.Plugins.Popup.Pages.PopupPage, IDisposable
    {
        public delegate void PopupCloseDelegate();
        /// <summary>
        /// Every button handler raises this before popping, so subscribers run while the popup is
        /// still on the stack.
        /// </summary>
        public event PopupCloseDelegate PopupClose;
        public delegate void PopupCommandDelegate(string[] commandStrings);
        /// <summary>
        /// Within this class it is only raised by the exit button, with a one-element array holding
        /// "EXITTABLE".
        /// </summary>
        public event PopupCommandDelegate PopupCommand;

        /// <summary>
        /// Within this class only OnDisappearing writes this field, setting it back to false.
        /// </summary>
        public bool IsPageOpen = false;
        /// <summary>
        /// Read only in OnAppearing, so it must be set before the popup appears for the matching
        /// message to show.
        /// </summary>
        public bool IsInGame = false;

        private bool disposed = false;
        private SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);

        #region Constructor and Destructor

        public TableExitPopup()
        {
            this.InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The text is chosen again on every appearance, so a reused instance picks up the
            // current IsInGame value.
            if(IsInGame)
            {
                TableExitMessage.Text = "You are in the middle of a hand.\n Are you sure want to leave the table.";
            }
            else
            {
                TableExitMessage.Text = "Are you sure want to leave the table.";
            }
        }

        private void OnBtnExit(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // The command is raised before PopupClose, so a subscriber to both sees the exit
                // request first.
                this.PopupCommand?.Invoke(new string[] { "EXITTABLE" });
                this.PopupClose?.Invoke();
                // The count check means that when no popups are open, the handler only raises the
                // events and pops nothing.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableExitPopup OnBtnExit " + ex.Message + ex.StackTrace);
            }
        }

        private void OnBtnCancel(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                this.PopupClose?.Invoke();
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableExitPopup OnBtnCancel " + ex.Message + ex.StackTrace);
            }
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                this.PopupClose?.Invoke();
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableExitPopup OnBtnClosePopup " + ex.Message + ex.StackTrace);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }

        /// <summary>
        /// Returning false leaves the back press unhandled, so the platform's default back
        /// behaviour applies.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        #endregion Constructor and Destructor

        /// <summary>
        /// Takes the popup off the popup stack when it is open there (the table closes its popups
        /// when it goes to the back or closes).
        /// </summary>
        public void Close()
        {
            try
            {
                // Removal is attempted only when this instance is on the stack, so calling Close
                // after the popup has already been popped does nothing.
                if (System.Linq.Enumerable.Contains(Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack, this))
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(this);
                }
            }
            catch (Exception ex)
            {
                TelviVia.UtilityClasses.ModCommon.TraceLog("Error TableExitPopup-Close " + ex.Message);
            }
        }

        ~TableExitPopup()
        {
            Dispose();
        }


        // The bulk of the clean-up code is implemented in Dispose(bool)
        public void Dispose()
        {
            Dispose(true);
            // After an explicit dispose, the finalizer is suppressed so Dispose does not run a
            // second time during collection.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes every call after the first one return immediately, so the handle is
            // released at most once.
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                handle.Dispose(); // free unmanaged resources  
            }

            disposed = true;
        }

 
    }
}
