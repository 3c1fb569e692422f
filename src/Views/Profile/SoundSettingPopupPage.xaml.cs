/*
 * Shows a popup where the user picks which game sound effects are enabled, previews them, and
 * saves the choice into SettingsImplementationChanges. On appearing it loads the sound rows from
 * the view model and mirrors the stored mute-all flag onto a pair of indicator images:
 * RB_MuteImage visible means on, RB_MuteImage1 visible means off. Each row likewise uses
 * ImageOpacity1 and ImageOpacity2 as an off/on pair, with ImageOpacity2 == 1 meaning enabled. Taps
 * and the mute toggle only change these opacities. The save handler later turns them into the view
 * model's boolean flags, copies those into settings and closes the popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Plugin.SimpleAudioPlayer;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels.Profile;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SoundSettingPopupPage : PopupPage
    {
        /// <summary>
        /// Holds the same rows as vm.SoundList, cast and stored by GetSoundList. The tap and save
        /// handlers query it, so they depend on the list having finished loading.
        /// </summary>
        IEnumerable<ProfilePageViewModel.AllSoundType> allSoundType;
        readonly ProfilePageViewModel vm = new ProfilePageViewModel();
        object SelectedSound;
        /// <summary>
        /// Lock object used by OnSoundClick so that only one call at a time starts a sound.
        /// </summary>
        readonly object mulipleClick = new object();
        public bool IsPageOpen = false;

        static int SliderCount;
        public SoundSettingPopupPage()
        {
            // BindingContext is set before InitializeComponent, so the XAML bindings are created
            // against vm.
            BindingContext = vm;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // GetSoundList is async void and is not awaited, so the lines below run while the list
            // may still be loading.
            GetSoundList();
            try
            {
                vm.lblVolume = SettingsImplementationChanges.MaxVolume;
                vm.IsMuteAll = SettingsImplementationChanges.IsMuteAll;
                
                
                // Every assignment in this class sets the two mute images to opposite opacities,
                // so exactly one of them is visible.
                if (vm.IsMuteAll)
                {
                    RB_MuteImage.Opacity = 1;
                    RB_MuteImage1.Opacity = 0;
                }
                else
                {
                    RB_MuteImage.Opacity = 0;
                    RB_MuteImage1.Opacity = 1;

                }



            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error SoundSettings-OnAppearing " + e.Message.ToString());
            }
        }

        /// <summary>
        /// Awaits the view model's list load, binds the result to the ListView and keeps a typed
        /// reference to it for later queries.
        /// </summary>
        public async void GetSoundList()
        {
            try
            {
                await vm.ShowSoundList();
                SoundList.ItemsSource = vm.SoundList;
                allSoundType = (IEnumerable<ProfilePageViewModel.AllSoundType>)vm.SoundList;
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error SoundSettings-GetSoundList " + e.Message.ToString());
            }
        }

        void SoundItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // A tap that carries no item is ignored.
                if (e.Item == null) return;
                BankListItemTapped(e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-BankItemTapped " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Flips the tapped row between off (ImageOpacity1 = 1) and on (ImageOpacity2 = 1). A row
        /// where neither value is 1 is left unchanged.
        /// </summary>
        public async void BankListItemTapped(object ObjTemp)
        {
            try
            {
                dynamic sound = ObjTemp;
                if (sound.ImageOpacity2 == 1)
                {
                    sound.ImageOpacity2 = 0;
                    sound.ImageOpacity1 = 1;
                }
                else if (sound.ImageOpacity1 == 1)
                {
                    sound.ImageOpacity1 = 0;
                    sound.ImageOpacity2 = 1;
                }
                
                
                // Enabling any row while the mute-all indicator is on switches the indicator off.
                // For example, with mute-all shown and one row tapped to on, the Where finds one
                // ID, so the count is 1 and RB_MuteImage1 becomes visible.
                if (allSoundType.Where(x => x.ImageOpacity2 == 1).Select(x => x.SoundID).ToList().Count > 0 && RB_MuteImage.Opacity == 1)
                {
                    RB_MuteImage.Opacity = 0;
                    RB_MuteImage1.Opacity = 1;
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error Cashier-BankListItemTapped " + e.Message.ToString());
            }
        }

        public void OnSoundClick(object sender, EventArgs args)
        {
            try
            {
                lock (mulipleClick)
                {
                    object bindctx = ((Image)sender).BindingContext;
                    // The SoundID is read dynamically from the row bound to the tapped image, so
                    // the bound object must expose a SoundID member.
                    PlaySound(((dynamic)bindctx).SoundID);
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error OnSoundClick " + e.Message.ToString());
            }
        }

        public async void OnMuteClick(object sender, EventArgs args)
        {
            try
            {
                // Toggles the mute-all indicator. Turning it on marks every row as enabled.
                // Turning it off leaves the rows as they are.
                if (RB_MuteImage.Opacity == 0)
                {
                    RB_MuteImage.Opacity = 1;
                    RB_MuteImage1.Opacity = 0;
                    foreach (var item in vm.SoundList)
                    {
                        item.ImageOpacity1 = 0;
                        item.ImageOpacity2 = 1;
                    }
                }
                else
                {
                    RB_MuteImage.Opacity = 0;
                    RB_MuteImage1.Opacity = 1;
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error OnMuteClick " + e.Message.ToString());
            }
        }

        public void PlaySound(String soundId)
        {
            try
            {
                AnimationCLS.PlayGameSoundEffect(soundId);
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error SoundSetting-PlaySound " + e.Message.ToString());
            }
        }

        /// <summary>
        /// Copies every flag and the volume from vm into the stored settings. Any exception here is
        /// discarded without logging.
        /// </summary>
        public void SaveSoundSetting()
        {
            try
            {
                SettingsImplementationChanges.IsTurnEnd = vm.IsTurnEnd;
                SettingsImplementationChanges.IsCardShuffle = vm.IsCardShuffle;
                SettingsImplementationChanges.IsYourTurn = vm.IsYourTurn;
                SettingsImplementationChanges.IsPlayerFold = vm.IsPlayerFold;
                SettingsImplementationChanges.IsPlayerBet = vm.IsPlayerBet;
                SettingsImplementationChanges.IsPlayerCheck = vm.IsPlayerCheck;
                SettingsImplementationChanges.IsPlayerAllIn = vm.IsPlayerAllIn;
                SettingsImplementationChanges.IsMuteAll = vm.IsMuteAll;
                SettingsImplementationChanges.IsPlayerRaise = vm.IsPlayerRaise;
                SettingsImplementationChanges.IsCardDeal = vm.IsCardDeal;
                SettingsImplementationChanges.IsChipMove = vm.IsChipMove;
                SettingsImplementationChanges.MaxVolume = vm.lblVolume;
            }
            catch(Exception)
            {
                
            }
        }

        void CancelHandle_TouchCompleted(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            // The pop is only attempted when a popup is on the stack, so an empty stack is left
            // alone.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
        }

        /// <summary>
        /// Save handler. It derives the view model flags from the indicator and the row opacities,
        /// then stores them, shows a toast and closes the popup.
        /// </summary>
        void Handle_TouchCompleted(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // IDs of the rows whose ImageOpacity2 is 1, meaning the rows that are switched on.
                var enabledSoundIds = allSoundType.Where(x => x.ImageOpacity2 == 1).Select(x => x.SoundID).ToList();
                // With mute-all shown, every flag, including IsMuteAll, is set to true whatever
                // the rows show.
                if (RB_MuteImage.Opacity == 1)
                {
                    vm.IsMuteAll = true;
                    vm.IsTurnEnd = true;
                    vm.IsYourTurn = true;
                    vm.IsPlayerFold = true;
                    vm.IsPlayerBet = true;
                    vm.IsPlayerCheck = true;
                    vm.IsPlayerAllIn = true;
                    vm.IsPlayerRaise = true;
                    vm.IsCardDeal = true;
                    vm.IsChipMove = true;
                    vm.IsCardShuffle = true;
                }
                else if (enabledSoundIds.Count >= 0 && RB_MuteImage.Opacity != 1)
                {
                    // Every flag is cleared first, so only the sounds listed in enabledSoundIds end
                    // up true. If no row is selected, every flag is saved as false.
                    vm.IsMuteAll = false;
                    vm.IsTurnEnd = false;
                    vm.IsCardShuffle = false;
                    vm.IsYourTurn = false;
                    vm.IsPlayerFold = false;
                    vm.IsPlayerBet = false;
                    vm.IsPlayerCheck = false;
                    vm.IsPlayerAllIn = false;
                    vm.IsMuteAll = false;
                    vm.IsPlayerRaise = false;
                    vm.IsCardDeal = false;
                    vm.IsChipMove = false;
                    // Example: with the ENDTURN and FOLD rows on, IsTurnEnd and IsPlayerFold end
                    // up true and every other flag stays false.
                    foreach (String SoundId in enabledSoundIds)
                    {
                        // An ID not listed in these cases sets no flag.
                        switch (SoundId)
                        {
                            case "ENDTURN":
                                vm.IsTurnEnd = true;
                                break;
                            case "CARDSHUFF":
                                vm.IsCardShuffle = true;
                                break;
                            case "YOURTURN":
                                vm.IsYourTurn = true;
                                break;
                            case "POT":
                                vm.IsChipMove = true;
                                break;
                            case "DEALCARD":
                                vm.IsCardDeal = true;
                                break;
                            case "CHECK":
                                vm.IsPlayerCheck = true;
                                break;
                            case "BET":
                                vm.IsPlayerBet = true;
                                break;
                            case "RAISE":
                                vm.IsPlayerRaise = true;
                                break;
                            case "FOLD":
                                vm.IsPlayerFold = true;
                                break;
                            case "ALLIN":
                                vm.IsPlayerAllIn = true;
                                break;
                        }
                    }
                }

                // SaveSoundSetting must run after the flags above are set, because it copies
                // whatever vm holds at that moment.
                SaveSoundSetting();
                CustomToast.ShortMessage("Sound settings saved successfully!!!");
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error Handle_TouchCompleted " + e.Message.ToString());
            }
        }

        /// <summary>
        /// Resets the volume to "1" and turns mute-all on in the view model, reloads the rows and
        /// saves. The other per-sound flags are saved with whatever values vm already holds, and
        /// the mute indicator images are not changed here.
        /// </summary>
        public void OnReset(object sender, EventArgs args)
        {
            try
            {
                vm.lblVolume = "1";
                vm.IsMuteAll = true;
                // ShowSoundList is not awaited, so ItemsSource is assigned from vm.SoundList as it
                // stands at that point.
                vm.ShowSoundList();
                SoundList.ItemsSource = vm.SoundList;
                SaveSoundSetting();
                CustomToast.ShortMessage("Sound settings set successfully!!!");
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error SoundSetting-OnReset " + e.Message.ToString());
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Clears the public open flag whenever the popup leaves the screen, whichever handler
            // closed it.
            this.IsPageOpen = false;
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning false does not claim the back press, so the default back handling goes
            // ahead.
            return false;
        }
    }
}
