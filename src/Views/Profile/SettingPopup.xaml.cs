/*
 * Shows a settings menu as a popup and opens the matching settings popup for whichever menu entry
 * is tapped. The constructor binds the page to a profile view model, then loads the menu list from
 * it asynchronously. A tap passes the item's SMenuName to OnSetttingTap, which compares it against
 * fixed strings and pushes one popup onto the shared popup stack. Most sub-popups are held in
 * fields and guarded by their IsPageOpen flag, so repeated taps do not stack copies. Errors are
 * caught and written to the trace log instead of being thrown.
 */
using TelviVia.LanguageHelpers;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels.Profile;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingPopup : PopupPage
    {
        /// <summary>
        /// Serves both as the page's BindingContext and as the source of the menu items.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();
        /// <summary>
        /// These popups are built once with this page and reused on every open, so any state they
        /// keep carries over between opens.
        /// </summary>
        GeneralSettingPopupPage ObjGeneralSettingPopupPage = new GeneralSettingPopupPage();
        SoundSettingPopupPage ObjSoundSettingPopupPage = new SoundSettingPopupPage();
        ThemeSettingPopupPage ObjThemeSettingPopupPage = new ThemeSettingPopupPage();
        GameSettingPopupPage ObjGameSettingPopupPage = new GameSettingPopupPage();
        LanguagePopup ObjLanguagePopup = new LanguagePopup("Settings");
        /// <summary>
        /// Stays null until the first Password tap, then gets a new instance on each open.
        /// </summary>
        Changepassword ObjChangepassword;
        SwitchAccountPopup ObjSwitchAccountPopup = new SwitchAccountPopup("SETTINGS");
        ChatSettingPopup ObjChatSettingPopup = new ChatSettingPopup();
        BindMailBox ObjBindMailBox;
        public SettingPopup()
        {
            // Set before InitializeComponent so that XAML bindings resolve against vm from the
            // moment they are created.
            BindingContext = vm;
            InitializeComponent();
            // Because the method is async void, the constructor returns before the list is filled.
            BindDataToSettingsListView();
        }
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // The check keeps PopAsync from being called when no popup is on the stack.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception)
            {
            }
        }
        public async void BindDataToSettingsListView()
        {
            try
            {

                // ItemsSource is assigned only after this await completes, so the list stays empty
                // until ShowSettingList finishes, and it also stays empty if that call throws.
                await vm.ShowSettingList();
                SettingsMenu.ItemsSource = vm.SettingsMenuList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Settings-BindDataToSettingsListView " + ex.Message.ToString());
            }
        }
        private void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // A tap that carries no item is ignored.
                if (e.Item == null) return;

                OnSetttingTap(e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Settings-Handle_ItemTapped " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// ObjSettings is dynamic, so SMenuName is looked up at run time. A name that matches none
        /// of the branches does nothing.
        /// </summary>
        public async void OnSetttingTap(dynamic ObjSettings)
        {
            try
            {
                #region GENERAL
                if (ObjSettings.SMenuName == "General")
                {
                    // The flag is set before the push so that a second tap during the push sees
                    // the page as open. This file only ever sets the flag to true, so whether the
                    // page can open again depends on the popup clearing the flag itself.
                    if (!ObjGeneralSettingPopupPage.IsPageOpen)
                    {
                        ObjGeneralSettingPopupPage.IsPageOpen = true;
                        await PopupNavigation.Instance.PushAsync(ObjGeneralSettingPopupPage);
                    }
                    return;
                }
                #endregion

                #region SOUND
                else if (ObjSettings.SMenuName == "Sound")
                {
                    if (!ObjSoundSettingPopupPage.IsPageOpen)
                    {
                        ObjSoundSettingPopupPage.IsPageOpen = true;
                        await PopupNavigation.Instance.PushAsync(ObjSoundSettingPopupPage);
                    }
                    return;
                }

                #endregion

                #region THEME
                else if (ObjSettings.SMenuName == "Theme")
                {
                    if (!ObjThemeSettingPopupPage.IsPageOpen)
                    {
                        ObjThemeSettingPopupPage.IsPageOpen = true;
                        await PopupNavigation.Instance.PushAsync(ObjThemeSettingPopupPage);
                    }
                    return;
                }
                #endregion

                #region PASSWORD
                else if (ObjSettings.SMenuName == "Password")
                {
                    try
                    {
                        // The null check covers the first tap, when no Changepassword has been
                        // created yet.
                        if (ObjChangepassword != null && (ObjChangepassword.IsPageOpen))
                            return;

                        ObjChangepassword = new Changepassword();
                        ObjChangepassword.IsPageOpen = true;
                        await PopupNavigation.Instance.PushAsync(ObjChangepassword);
                    }
                    catch (Exception ex)
                    {
                        // This inner catch logs the failure under a Password-specific tag. The
                        // outer catch is not reached for it.
                        ModCommon.TraceLog("Error Settings-OnSetttingTap[OPEN CHANNGE PASSWORD] " + ex.Message.ToString());
                    }
                    return;
                }
                #endregion

                #region GAME
                else if (ObjSettings.SMenuName == "Game")
                {
                    if (!ObjGameSettingPopupPage.IsPageOpen)
                    {
                        ObjGameSettingPopupPage.IsPageOpen = true;
                        await PopupNavigation.Instance.PushAsync(ObjGameSettingPopupPage);
                    }
                    return;
                }
                #endregion

                #region LANGUAGE
                else if (ObjSettings.SMenuName == "Language")
                {
                    if (!ObjLanguagePopup.IsPageOpen)
                    {
                        ObjLanguagePopup.IsPageOpen = true;
                        await PopupNavigation.Instance.PushAsync(ObjLanguagePopup);
                    }
                    return;
                }
                #endregion

                #region SWITCH ACCOUNT
                else if (ObjSettings.SMenuName == "SwitchAccount")
                {
                    // The check reads the flag of the previous instance before a fresh instance
                    // replaces it.
                    if (!ObjSwitchAccountPopup.IsPageOpen)
                    {
                        // Made anew for each open: the popup drops its content when it closes.
                        ObjSwitchAccountPopup = new SwitchAccountPopup("SETTINGS");
                        ObjSwitchAccountPopup.IsPageOpen = true;
                        await PopupNavigation.Instance.PushAsync(ObjSwitchAccountPopup);
                    }
                    return;
                }
                #endregion

                #region CHATSETTING
                else if (ObjSettings.SMenuName == "Chat")
                {
                    if (!ObjChatSettingPopup.IsPageOpen)
                    {
                        ObjChatSettingPopup.IsPageOpen = true;
                        await PopupNavigation.Instance.PushAsync(ObjChatSettingPopup);
                    }
                    return;
                }
                #endregion

                #region BIND EMAIL BOX
                else if (ObjSettings.SMenuName == "BINDEMAIL")
                {
                    try
                    {
                        // Works the same way as the Password branch: it is skipped while an
                        // earlier instance is still open, and otherwise a new instance is created.
                        if (ObjBindMailBox != null && (ObjBindMailBox.IsPageOpen))
                            return;

                        ObjBindMailBox = new BindMailBox();
                        ObjBindMailBox.IsPageOpen = true;
                        await PopupNavigation.Instance.PushAsync(ObjBindMailBox);
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error Settings-OnSetttingTap[OPEN BINDEMAIL POPUP] " + ex.Message.ToString());
                    }
                    return;
                }
                #endregion

                #region CONTACT
                else if (ObjSettings.SMenuName == "Contact")
                {
                    // There is no open check here, so each tap pushes another new ContactPopup.
                    await PopupNavigation.Instance.PushAsync(new ContactPopup());
                    return;
                }
                #endregion

            }
            catch (Exception ex)
            {
                // This also catches the run-time binding error raised when a tapped item has no
                // SMenuName member.
                ModCommon.TraceLog("Error Settings-OnSetttingTap " + ex.Message.ToString());
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // Returns false without calling the base implementation.
            return false;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Clearing Content means this same instance shows no content if it is pushed again.
            this.Content = null;
        }
    }
}
