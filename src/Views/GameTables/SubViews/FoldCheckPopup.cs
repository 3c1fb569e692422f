/*
 * A confirmation popup for folding a hand. Confirming raises PopupCommand with the single-element
 * array {"FOLD"} and then closes the popup. Cancel and the close button only close it, so
 * subscribers never hear about a cancel. Each handler and lifecycle override catches any exception
 * and writes it to the trace log instead of letting it propagate. ClosePopup pops whatever popup
 * is on top of the stack, while Close removes this specific instance.
 */
using System;

namespace TelviVia.Views.GameTables.SubViews {
    
    
    /// <summary>
    ///FoldCheckPopup
    /// </summary>
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class FoldCheckPopup : global::Rg.Plugins.Popup.Pages.PopupPage {
        
        /// <summary>
        /// The handle wraps IntPtr.Zero without owning it; it exists only so Dispose(true) has
        /// something to release.
        /// </summary>
        private global::System.Runtime.InteropServices.SafeHandle
         handle = new global::Microsoft.Win32.SafeHandles.SafeFileHandle(global::System.IntPtr.Zero, false);
        
        public object ObjFormdata;

        public FoldCheckPopup() {
            try {
                this.InitializeComponent();
            }
            catch (Exception error) {
                UtilityClasses.ModCommon.TraceLog("Error FoldCheckPopup InitializeComponent" + error.Message.ToString());
            }
        }

        protected override void OnAppearing() {
            try {
                base.OnAppearing();
            }
            catch (Exception error) {
                UtilityClasses.ModCommon.TraceLog("Error FoldCheckPopup OnAppearing" + error.Message.ToString());
            }
        }

        protected override void OnDisappearing() {
            try {
                base.OnDisappearing();
            }
            catch (Exception error) {
                UtilityClasses.ModCommon.TraceLog("Error FoldCheckPopup OnDisappearing " + error.Message.ToString());
            }
        }

        /// <summary>
        /// Subscribers are invoked before the popup is closed. If nothing is subscribed, the
        /// null-conditional call is skipped and the popup still closes. If a subscriber throws,
        /// ClosePopup is skipped and only the log entry remains.
        /// </summary>
        void OnBtnConfirmPopup(TouchEffect.TouchView sender, TouchEffect.EventArgs.TouchCompletedEventArgs args) {
            try {
                PopupCommand?.Invoke(new string[]{"FOLD"});
                ClosePopup();
            }
            catch (Exception error) {
                UtilityClasses.ModCommon.TraceLog("Error FoldCheckPopup OnBtnFoldPopup" + error.Message.ToString());
            }
        }

        /// <summary>
        /// Closes without raising PopupCommand, so no fold command is sent.
        /// </summary>
        void OnBtnCancelPopup(TouchEffect.TouchView sender, TouchEffect.EventArgs.TouchCompletedEventArgs args) {
            try {
                ClosePopup();
            }
            catch (Exception error) {
                UtilityClasses.ModCommon.TraceLog("Error FoldCheckPopup OnBtnCheckPopup" + error.Message.ToString());
            }
        }



        /// <summary>
        /// Takes plain EventArgs rather than touch arguments, but has the same effect as cancel.
        /// </summary>
        void OnBtnClosePopup(object sender, System.EventArgs args) {
            try {
                ClosePopup();
            }
            catch (Exception error) {
                UtilityClasses.ModCommon.TraceLog("Error FoldCheckPopup-OnBtnClosePopup " + error.Message.ToString());
            }
        }

        /// <summary>
        /// Pops the top of the shared popup stack, which is this page only if nothing was pushed
        /// after it. The count check avoids popping an empty stack. PopAsync is not awaited, so
        /// this returns before the animated removal finishes.
        /// </summary>
        void ClosePopup() {
            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0) {
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
            }
        }



        public event TelviVia.Views.CocossharpGameTable.POPUPPAGES.PopupCommandDelegate PopupCommand;

        /// <summary>
        /// Takes this popup off the popup stack when it is on it (the table closes it when its menus close).
        /// </summary>
        public void Close() {
            try {
                // Checking membership first makes Close do nothing when the popup was already
                // dismissed by one of its own buttons.
                if (System.Linq.Enumerable.Contains(Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack, this)) {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(this);
                }
            }
            catch (Exception error) {
                UtilityClasses.ModCommon.TraceLog("Error FoldCheckPopup-Close " + error.Message.ToString());
            }
        }



        /// <summary>
        /// Finalizes an instance of the <see cref="FoldCheckPopup"/> class.
        /// </summary>
        ~FoldCheckPopup() {
            this.Dispose();
        }
        
        /// <summary>
        /// Set once disposal has run, so a second Dispose call does nothing.
        /// </summary>
        bool disposed = false;
        
        public void Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The handle is released only when disposing is true. The flag is set in either case.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if ((disposed != true)) {
                if ((disposing == true)) {
                    this.handle.Dispose();
                }

                disposed = true;
            }
        }
    }
}
