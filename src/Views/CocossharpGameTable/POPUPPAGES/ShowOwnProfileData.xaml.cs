/*
 * Shows a popup on the game table with the current user's name, id and own emoji list. OnAppearing
 * copies PlayerName and PlayerID into the view model, so callers set them before the page appears.
 * Tapping an emoji raises PopupCommand with an "EMOJI" array, then PopupClose, then pops the top
 * popup. Tapping the profile opens one reused avatar popup for users who are not play-money users.
 */
using System;
using System.Linq;
using DLToolkit.Forms.Controls;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels.GameTables;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowOwnProfileData : PopupPage, IDisposable
    {
        #region  ======== CLASS VARIABLES ========

        public event PopupCloseDelegate PopupClose;
        public event PopupCommandDelegate PopupCommand;
        public dynamic objEmoji;
        public dynamic PlayerName;
        public dynamic PlayerID;
        public dynamic EmojiLeft;
        public dynamic TimeBankLeft;
        public bool IsPageOpen;
        /// <summary>
        /// This is also the BindingContext, assigned before InitializeComponent so the XAML
        /// bindings see it from the start.
        /// </summary>
        GameTablePopupViewModel vm = new GameTablePopupViewModel();
        ProfileDataOnTable ObjProfileData;
        SetPlayerAvatarPopup ObjSetPlayerAvatarPopup;
        #endregion

        #region CONSTRUCTOR      
        public ShowOwnProfileData()
        {
            try
            {
                BindingContext = vm;
                InitializeComponent();
                // Created once and reused on every profile tap; its IsPageOpen flag guards against
                // pushing it twice.
                ObjSetPlayerAvatarPopup = new SetPlayerAvatarPopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ShowOwnEmojiPopup ShowOwnEmojiPopup " + ex.Message + ex.StackTrace);
            }
        }
        #endregion

        public async void GetProfileData()
        {
            try
            {
                // Being async void, this is not awaited by OnAppearing, so ObjProfileData may
                // still be unset right after the page appears; any failure is swallowed here.
                ObjProfileData = await vm.GetProfileDataOnTable(App.objMainUserViewModel.UserId);
            }
            catch (Exception)
            {
            }

        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                GetUserProfile();
            // ToList takes a snapshot of the sprite buttons, and the scroll is reset to the first
            // item each time the page appears.
            OwnEmojiItemList.FlowItemsSource = AnimationCLS.objOwnEmojiSpriteBtn.ToList();
            OwnEmojiItemList.FlowScrollTo(0, ScrollToPosition.Start, animated: false);
            GetProfileData();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ShowOwnEmojiPopup OnAppearing " + ex.Message + ex.StackTrace);
            }
        }
        public async void GetUserProfile()
        {
            try
            {
                // The dynamic fields are assigned as they are; if the caller never set them, the
                // labels receive null.
                vm.lblUserName = PlayerName;
                vm.lblUserId = PlayerID;
            }
            catch (Exception)
            {

            }
        }
        void Handle_EmojiItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // Key is bound at runtime, so an item without it throws and is logged by the catch
                // below.
                dynamic item = e.Item;
                if (PopupCommand != null)
                    PopupCommand(new string[] { "EMOJI", Convert.ToString(objEmoji), Convert.ToString(item.Key), "ISOWNEMOJI" });
                PopupClose?.Invoke();
                // PopAsync is not awaited and removes whatever popup is on top of the stack.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ShowOwnEmojiPopup Handle_EmojiItemTapped " + ex.Message + ex.StackTrace);
            }
        }
        private void OnProfileClick(object sender, EventArgs args)
        {
            try
            {
                // Setting the flag before the push blocks a second push from quick repeated taps.
                if (ModCommon.IsPlayMoneyUser == false && !ObjSetPlayerAvatarPopup.IsPageOpen)
                {
                    ObjSetPlayerAvatarPopup.IsPageOpen = true;
                    PopupNavigation.Instance.PushAsync(ObjSetPlayerAvatarPopup);
                }
            }
            catch (Exception)
            {
            }
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                PopupClose?.Invoke();
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ShowOwnEmojiPopup OnBtnClosePopup " + ex.Message + ex.StackTrace);
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Cleared on every disappearance so the owner can test it before reopening; this class
            // never sets it to true.
            IsPageOpen = false;
        }
        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        #region SAFE DISPOSE

        /// <summary>
        /// Calls the public Dispose, so the finalizer path also runs Dispose(true).
        /// </summary>
        ~ShowOwnProfileData()
        {
            Dispose();
        }
        /// <summary>
        /// Wraps a zero handle with ownsHandle false, so disposing it releases nothing.
        /// </summary>
        readonly System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);
        bool disposed;
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes every call after the first a no-op.
            if (disposed)
                return;

            if (disposing)
            {
                handle.Dispose();
            }

            disposed = true;
        }
        #endregion SAFE DISPOSE
    }
}
