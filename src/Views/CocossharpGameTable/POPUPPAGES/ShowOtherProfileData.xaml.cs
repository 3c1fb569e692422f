/*
 * Shows another player's profile as a popup at a game table, where the viewer can give that player
 * a color note, a short tag and a mute flag, or send an emoji. When the page appears, the name, id
 * and picture URL set by the opener go into the view model, then the tick marks and avatar
 * background are set from vm.NoteColorCode and profile data is requested. Color taps keep at most
 * one tick visible and change the avatar to match. Closing saves the note into the shared
 * SettingsImplementationChanges.ObjPlayerNote dictionary, stores the dictionary as JSON and
 * broadcasts the change. The opener hears back through the PopupClose and PopupCommand events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels.GameTables;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowOtherProfileData : PopupPage, IDisposable
    {
        #region Properties

        /// <summary>
        /// Raised when the popup closes, either from the close button or after an emoji is picked.
        /// </summary>
        public event PopupCloseDelegate PopupClose;
        /// <summary>
        /// Raised only on an emoji tap, with the array {"EMOJI", objEmoji, emoji key, ""}.
        /// </summary>
        public event PopupCommandDelegate PopupCommand;

        readonly GameTablePopupViewModel vm = new GameTablePopupViewModel();
        /// <summary>
        /// Public fields the opener fills before showing the page: PlayerName and PlayerID are read
        /// in OnAppearing, SeatNo in ListConvertToJson and objEmoji in the emoji tap handler.
        /// </summary>
        public dynamic objEmoji, PlayerName, PlayerID, SeatNo;
        public string ProfileURL;
        /// <summary>
        /// Set to false in OnDisappearing; nothing in this class sets it to true.
        /// </summary>
        public bool IsPageOpen;
        /// <summary>
        /// Filled asynchronously by GetProfileData.
        /// </summary>
        ProfileDataOnTable ObjProfileData;
        /// <summary>
        /// The note entry written into ObjPlayerNote on save; created again in each OnAppearing and
        /// cleared in OnDisappearing.
        /// </summary>
        PlayerNoteDetails ObjPlayerDetails;
        /// <summary>
        /// Read in OnSaveColorCode: when true, a note is stored even if the color, tag and mute are
        /// all empty.
        /// </summary>
        bool IsExists;
        public ShowOtherProfileData()
        {
            try
            {
                // The six palette colors are set before BindingContext and InitializeComponent so
                // the bindings see them on first load; SetColors, SetSavedValues and
                // GetPlayerAvatar compare vm.NoteColorCode against these same strings.
                vm.FNoteColor = "#ff84ff";
                vm.SNoteColor = "#83d7c0";
                vm.TNoteColor = "#00abe1";
                vm.FourNoteColor = "#f3595b";
                vm.FifthNoteColor = "#ffc875";
                vm.SixNoteColor = "#37c766";
                vm.TagText = "";

                BindingContext = vm;
                InitializeComponent();

                EmojiItemList.FlowItemsSource = AnimationCLS.objEmojiSpriteBtn.ToList();
                // Starts the emoji grid at its first item with no animation.
                EmojiItemList.FlowScrollTo(0, ScrollToPosition.Start, false);
            }
            catch (Exception e) { ModCommon.TraceLog("Error  ShowEmojiPopup ShowEmojiPopup " + e.Message.ToString() + e.StackTrace); }
        }

        #endregion

        #region Events

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // A fresh entry is made each time because OnDisappearing sets this field to null.
                ObjPlayerDetails = new PlayerNoteDetails();
                vm.lblUserName = PlayerName;
                vm.lblUserId = PlayerID;
                vm.PlayerImageURL = ProfileURL;
                vm.NoteColorCode = "";
                vm.TagText = "";
                // SetSavedValues and GetPlayerAvatar both read vm.NoteColorCode, so they run after
                // this call; GetProfileData is async void and OnAppearing does not wait for it.
                GetPlayerCodeData();
                SetSavedValues();
                GetPlayerAvatar();
                GetProfileData();
            }
            catch (Exception e) { ModCommon.TraceLog("Error ShowOtherProfileData OnAppearing " + e.Message.ToString() + e.StackTrace); }
        }
        public void OnSaveColorCode()
        {
            try
            {
                // A note is kept if any of color, tag or mute is set, or IsExists is true;
                // otherwise an existing entry for this user is removed. Either way the dictionary
                // is serialized and broadcast again.
                if (vm.NoteColorCode != "" || vm.TagText != "" || IsExists || vm.IsPlayerMute)
                {
                    ObjPlayerDetails.PlayerColorCode = vm.NoteColorCode;
                    ObjPlayerDetails.PlayerTagText = vm.TagText;
                    ObjPlayerDetails.IsMutePlayer = vm.IsPlayerMute;

                    // The indexer replaces an existing entry; Add is used only for a new key,
                    // since Add throws on a duplicate key.
                    if (SettingsImplementationChanges.ObjPlayerNote.ContainsKey(vm.lblUserId))
                    {
                        SettingsImplementationChanges.ObjPlayerNote[vm.lblUserId] = ObjPlayerDetails;
                    }
                    else
                    {
                        SettingsImplementationChanges.ObjPlayerNote.Add(vm.lblUserId, ObjPlayerDetails);
                    }
                    ListConvertToJson();
                    // Applies the chosen color to the player's color binding after the save.
                    vm.PlayerCodeColor = Color.FromHex(vm.NoteColorCode);
                    vm.TagText = vm.TagText;
                }
                else if (SettingsImplementationChanges.ObjPlayerNote.ContainsKey(vm.lblUserId))
                {
                    SettingsImplementationChanges.ObjPlayerNote.Remove(vm.lblUserId);
                    ListConvertToJson();
                }
            }
            catch (Exception e) { ModCommon.TraceLog("Error ShowOtherProfileData OnSaveColorCode " + e.Message.ToString() + e.StackTrace); }
        }
        public void GetPlayerAvatar()
        {
            try
            {
                // Maps the saved color string to an avatar image name, for example "#00abe1"
                // (TNoteColor) gives "AvatarBlue"; an empty or unknown code falls back to
                // "AvatarBlack".
                if (vm.NoteColorCode != "")
                {
                    if (vm.NoteColorCode == vm.FNoteColor)
                    {
                        BG_PlayerAvatar.Source = "AvatarPurple";
                    }
                    else if (vm.NoteColorCode == vm.SNoteColor)
                    {
                        BG_PlayerAvatar.Source = "AvatarSeaGreen";
                    }
                    else if (vm.NoteColorCode == vm.TNoteColor)
                    {
                        BG_PlayerAvatar.Source = "AvatarBlue";
                    }
                    else if (vm.NoteColorCode == vm.FourNoteColor)
                    {
                        BG_PlayerAvatar.Source = "AvatarRed";
                    }
                    else if (vm.NoteColorCode == vm.FifthNoteColor)
                    {
                        BG_PlayerAvatar.Source = "AvatarYellow";
                    }
                    else if (vm.NoteColorCode == vm.SixNoteColor)
                    {
                        BG_PlayerAvatar.Source = "AvatarGreen";
                    }
                    else
                    {
                        BG_PlayerAvatar.Source = "AvatarBlack";
                    }
                }
                else
                {
                    BG_PlayerAvatar.Source = "AvatarBlack";
                }
            }
            catch (Exception e) { ModCommon.TraceLog("Error ShowOtherProfileData-GetPlayerAvatar " + e.Message.ToString()); }
        }
        void ClubNotice_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Caps the note text at 30 characters: pasting 31 characters makes Remove(30) keep
                // the first 30, and the TextChanged event raised by that assignment sees a length
                // of 30 and stops.
                if (e.NewTextValue != null && e.NewTextValue.Length > 30)
                {
                    ColorNote.Text = ColorNote.Text.Remove(30);
                }
            }
            catch (Exception exp) { ModCommon.TraceLog("Error ShowOtherProfileData-ClubNotice_TextChanged " + exp.Message.ToString()); }
        }
        void CSTCheckBox_OnCheckedChanged(string arg1, bool arg2)
        {
            try
            {
                // Only the checkbox named "MutePlayer" is handled; the flag is saved to the note
                // later in OnSaveColorCode.
                if (arg1 == "MutePlayer")
                {
                    vm.IsPlayerMute = arg2;
                }
            }
            catch (Exception e) { ModCommon.TraceLog("Error ShowOtherProfileData CSTCheckBox_OnCheckedChanged " + e.Message.ToString() + e.StackTrace); }
        }
        public async void OnReportAbuse(object sender, EventArgs args)
        {
            try
            {
                // Opens the complaint popup on top of this one, passing the shown player's name
                // and id.
                await PopupNavigation.Instance.PushAsync(new OtherUserComplaintData(vm.lblUserName, vm.lblUserId), true);
            }
            catch (Exception e) { ModCommon.TraceLog("Error ShowOtherProfileData OnReportAbuse " + e.Message.ToString() + e.StackTrace); }
        }
        public async void GetProfileData()
        {
            try
            {
                // Any failure here is caught and dropped without logging, so ObjProfileData can
                // stay null.
                ObjProfileData = await vm.GetProfileDataOnTable(vm.lblUserId);
            }
            catch (Exception) { }
        }
        void Handle_EmojiItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // The tapped item is read dynamically, so it must expose a Key member or the call
                // fails and is logged.
                dynamic item = e.Item;

                // Unlike the close button, picking an emoji does not call OnSaveColorCode, so note
                // changes made before the tap are not saved.
                PopupCommand?.Invoke(new string[] { "EMOJI", Convert.ToString(objEmoji), Convert.ToString(item.Key), "" });
                PopupClose?.Invoke();

                // PopAsync is called only when a popup is on the stack, and its task is not
                // awaited.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception e1) { ModCommon.TraceLog("Error ShowEmojiPopup Handle_EmojiItemTapped " + e1.Message.ToString() + e1.StackTrace); }
        }
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // The note is saved before PopupClose is raised, so a handler of that event
                // already sees the updated ObjPlayerNote.
                OnSaveColorCode();
                PopupClose?.Invoke();
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception e) { ModCommon.TraceLog("Error ShowEmojiPopup OnBtnClosePopup " + e.Message.ToString() + e.StackTrace); }
        }
        void FirstTap(object sender, EventArgs args)
        {
            SetColors("FirstColor");
        }
        void SecondTap(object sender, EventArgs args)
        {
            SetColors("SecondColor");
        }
        void ThirdTap(object sender, EventArgs args)
        {
            SetColors("ThirdColor");
        }
        void FourthTap(object sender, EventArgs args)
        {
            SetColors("FourthColor");
        }
        void FifthTap(object sender, EventArgs args)
        {
            SetColors("FifthColor");
        }
        void SixthTap(object sender, EventArgs args)
        {
            SetColors("SixthColor");
        }
        /// <summary>
        /// Each tick's Opacity doubles as its selection state. Tapping a color toggles its tick
        /// between 0 and 1 and hides the other five. For example, tapping FirstColor when Tick1 is
        /// 0 gives Tick1 = 1, avatar "AvatarPurple" and NoteColorCode = FNoteColor. Tapping it
        /// again gives 0, "AvatarBlack" and an empty code.
        /// </summary>
        void SetColors(string StrName)
        {
            try
            {
                if (StrName == "FirstColor")
                {
                    Tick1.Opacity = (Tick1.Opacity == 0 ? 1 : 0);
                    BG_PlayerAvatar.Source = Tick1.Opacity == 0 ? "AvatarBlack" : "AvatarPurple";
                    vm.NoteColorCode = Tick1.Opacity == 1 ? vm.FNoteColor : "";
                    Tick2.Opacity = 0;
                    Tick3.Opacity = 0;
                    Tick4.Opacity = 0;
                    Tick5.Opacity = 0;
                    Tick6.Opacity = 0;
                }
                else if (StrName == "SecondColor")
                {
                    Tick2.Opacity = (Tick2.Opacity == 0 ? 1 : 0);
                    BG_PlayerAvatar.Source = Tick2.Opacity == 0 ? "AvatarBlack" : "AvatarSeaGreen";
                    vm.NoteColorCode = Tick2.Opacity == 1 ? vm.SNoteColor : "";
                    Tick1.Opacity = 0;
                    Tick3.Opacity = 0;
                    Tick4.Opacity = 0;
                    Tick5.Opacity = 0;
                    Tick6.Opacity = 0;
                }
                else if (StrName == "ThirdColor")
                {
                    Tick3.Opacity = (Tick3.Opacity == 0 ? 1 : 0);
                    BG_PlayerAvatar.Source = Tick3.Opacity == 0 ? "AvatarBlack" : "AvatarBlue";
                    vm.NoteColorCode = Tick3.Opacity == 1 ? vm.TNoteColor : "";
                    Tick1.Opacity = 0;
                    Tick2.Opacity = 0;
                    Tick4.Opacity = 0;
                    Tick5.Opacity = 0;
                    Tick6.Opacity = 0;
                }
                else if (StrName == "FourthColor")
                {
                    Tick4.Opacity = (Tick4.Opacity == 0 ? 1 : 0);
                    BG_PlayerAvatar.Source = Tick4.Opacity == 0 ? "AvatarBlack" : "AvatarRed";
                    vm.NoteColorCode = Tick4.Opacity == 1 ? vm.FourNoteColor : "";
                    Tick1.Opacity = 0;
                    Tick2.Opacity = 0;
                    Tick3.Opacity = 0;
                    Tick5.Opacity = 0;
                    Tick6.Opacity = 0;
                }
                else if (StrName == "FifthColor")
                {
                    Tick5.Opacity = (Tick5.Opacity == 0 ? 1 : 0);
                    BG_PlayerAvatar.Source = Tick5.Opacity == 0 ? "AvatarBlack" : "AvatarYellow";
                    vm.NoteColorCode = Tick5.Opacity == 1 ? vm.FifthNoteColor : "";
                    Tick1.Opacity = 0;
                    Tick2.Opacity = 0;
                    Tick3.Opacity = 0;
                    Tick4.Opacity = 0;
                    Tick6.Opacity = 0;
                }
                else if (StrName == "SixthColor")
                {
                    Tick6.Opacity = (Tick6.Opacity == 0 ? 1 : 0);
                    BG_PlayerAvatar.Source = Tick6.Opacity == 0 ? "AvatarBlack" : "AvatarGreen";
                    vm.NoteColorCode = Tick6.Opacity == 1 ? vm.SixNoteColor : "";
                    Tick1.Opacity = 0;
                    Tick2.Opacity = 0;
                    Tick3.Opacity = 0;
                    Tick4.Opacity = 0;
                    Tick5.Opacity = 0;
                }
            }
            catch (Exception e) { ModCommon.TraceLog("Error GameTable-SetColors " + e.Message.ToString()); }
        }
        void SetSavedValues()
        {
            try
            {
                // All ticks are cleared first, so at most one is visible after the match below; an
                // empty or unknown code leaves none shown.
                Tick1.Opacity = 0;
                Tick2.Opacity = 0;
                Tick3.Opacity = 0;
                Tick4.Opacity = 0;
                Tick5.Opacity = 0;
                Tick6.Opacity = 0;
                if (vm.NoteColorCode != "")
                {
                    if (vm.NoteColorCode == vm.FNoteColor)
                    {
                        Tick1.Opacity = 1;
                    }
                    else if (vm.NoteColorCode == vm.SNoteColor)
                    {
                        Tick2.Opacity = 1;
                    }
                    else if (vm.NoteColorCode == vm.TNoteColor)
                    {
                        Tick3.Opacity = 1;
                    }
                    else if (vm.NoteColorCode == vm.FourNoteColor)
                    {
                        Tick4.Opacity = 1;
                    }
                    else if (vm.NoteColorCode == vm.FifthNoteColor)
                    {
                        Tick5.Opacity = 1;
                    }
                    else if (vm.NoteColorCode == vm.SixNoteColor)
                    {
                        Tick6.Opacity = 1;
                    }
                }
            }
            catch (Exception e) { ModCommon.TraceLog("Error PlayerColorNotePopup-SetSavedValues " + e.Message.ToString()); }
        }
        public void ListConvertToJson()
        {
            try
            {
                // The whole dictionary, not just this player's entry, is stored as one JSON
                // string.
                SettingsImplementationChanges.PlayerNoteData = JsonConvert.SerializeObject(SettingsImplementationChanges.ObjPlayerNote);

                // Receivers get the seat, color and user id. After a removal vm.NoteColorCode is
                // empty, so an empty color is sent.
                string[] strPlayerNoteUpdate = new string[] { SeatNo.ToString(), vm.NoteColorCode, vm.lblUserId.ToString() };
                MessagingCenter.Send((App)App.Current, "SetPlayerNoteColor", strPlayerNoteUpdate);
            }
            catch (Exception e) { ModCommon.TraceLog("Error PlayerColorNotePopup-ListConvertToJson " + e.Message.ToString()); }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
            // Career stats in the view model are reset so they do not carry over to the next time
            // the page is shown.
            vm.Career_VIPI = 0;
            vm.Career_TotalHands = "0";
            vm.Career_TotalGames = "0";
            ObjPlayerDetails = null;
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press unhandled here, so the default back behavior
            // proceeds.
            return false;
        }

        #endregion

        #region IDisposable Support
        /// <summary>
        /// Makes repeated Dispose calls do nothing after the first.
        /// </summary>
        bool disposed = false;
        /// <summary>
        /// Wraps IntPtr.Zero with ownsHandle false, so disposing it does not release any OS handle.
        /// </summary>
        SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);
        /// <summary>
        /// The finalizer calls the public Dispose, which runs Dispose(true) and suppresses
        /// finalization.
        /// </summary>
        ~ShowOtherProfileData() { Dispose(); }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;  // get out
            }
            if (disposing)
            {
                handle.Dispose();
            }
            disposed = true;
        }
        #endregion
    }
}
