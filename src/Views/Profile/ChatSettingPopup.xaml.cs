/*
 * Shows a popup where the user edits chat colours for dealer, player and winning text, the chat
 * font size, and whether emoticons are disabled. A ProfilePageViewModel instance is the binding
 * context and holds the edited values: OnAppearing copies them in from the static
 * SettingsImplementationChanges store, and SaveChatSetting copies them back. Four slide-in pickers
 * share the screen, and opening any one of them through its handler hides the other three. The
 * save touch handler stores the values and closes, the cancel and close handlers close without
 * storing, and ResetSetting writes defaults and stores them straight away.
 */
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using System;
using System.Runtime.CompilerServices;
using TelviVia.UtilityClasses;
using TelviVia.Views.Menu;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelviVia.ViewModels.Profile;

namespace TelviVia.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatSettingPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        #region Declaration
        /// <summary>
        /// Public flag that this class only ever sets to false, in OnDisappearing.
        /// </summary>
        public bool IsPageOpen = false;

        /// <summary>
        /// Created once with the page, so the same view model survives repeated appearances of this
        /// popup; OnAppearing overwrites its values from the store each time.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();

        // The controls InitializeComponent (ChatSettingPopup.Layout.cs) builds.
        private Label lblchatheader, lblDealerchat, lblPlayerchat, lblWinText, lblfontsize, lblDisableEmo;
        private Image ImgClosePopup, Uncheck, Check, ImgFooterBG;
        private RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView DealerChatPicker, PlayerChatPicker, WinningTextPicker, FontSizePicker;
        private DealerColorPicker ColorPickerSlide1;
        private PlayerColorPicker ColorPickerSlide2;
        private WinningTextColorPicker ColorPickerSlide3;
        private FontSizeSlide FontSizeSLide;
        private ActionButton.SubmitImage LblBack, lblSaveButton;
        #endregion

        public ChatSettingPopup()
        {          
            // Set before InitializeComponent so the controls built next bind to vm from the start.
            BindingContext = vm;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Reloading here rather than in the constructor discards edits left from an earlier
            // opening that closed without saving, because vm itself is reused.
            vm.SelectedDealerColor = SettingsImplementationChanges.DColor;
            vm.SelectedPlayerColor = SettingsImplementationChanges.PColor;
            vm.SelectedWinningTextColor = SettingsImplementationChanges.WColor;
            vm.SelectedFontColor = SettingsImplementationChanges.FColor;
            vm.ChatFontSizeText = SettingsImplementationChanges.ChatFontSizeText;
            vm.ChatFontSize = SettingsImplementationChanges.ChatFontSize;
            vm.DisableEmo = SettingsImplementationChanges.DisableEmoticons;
            // Every picker starts closed each time the popup appears.
            ColorPickerSlide1.IsVisible = false;
            ColorPickerSlide2.IsVisible = false;
            ColorPickerSlide3.IsVisible = false;
            FontSizeSLide.IsVisible = false;
            try
            {
                // Check and Uncheck are layered images that act as one checkbox, where Check at
                // opacity 1 means emoticons are disabled. OnDisableEmo and ResetSetting read
                // Check.Opacity back as the current state, so both images must always be set
                // together.
                if (vm.DisableEmo)
                {
                    Check.Opacity = 1;
                    Uncheck.Opacity = 0;
                }
                else
                {
                    Check.Opacity = 0;
                    Uncheck.Opacity = 1;
                }

                FontSizeSLide.FontSizeViewLoad(vm.ChatFontSizeText);
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-OnAppearing " + e.Message.ToString());
            }
        }    

        /// <summary>
        /// To Open/Close Dealer Color Picker
        /// </summary>
        private void OnDealerChatPicker(object sender, EventArgs args)
        {
            try
            {
                // Tapping the dealer swatch toggles its picker. Opening it closes the other three
                // slides so only one shows at a time.
                if (ColorPickerSlide1.IsVisible)
                {
                    ColorPickerSlide1.IsVisible = false;
                }
                else
                {
                    ColorPickerSlide1.IsVisible = true;
                    // The picker reports the chosen colour through this event, which
                    // LoadColorSlide1 handles.
                    ColorPickerSlide1.DealerColorCommand += LoadColorSlide1;
                    ColorPickerSlide2.IsVisible = false;
                    ColorPickerSlide3.IsVisible = false;
                    FontSizeSLide.IsVisible = false;
                }
            }
            catch(Exception e)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-OnDealerChatPicker " + e.Message.ToString());
            }
            
        }

        /// <summary>
        /// To Open/Close Player Color Picker
        /// </summary>
        private void OnPlayerChatPicker(object sender, EventArgs args)
        {
            try
            {
                // Same toggle as OnDealerChatPicker, applied to the player colour picker and its
                // PlayerColorCommand event.
                if (ColorPickerSlide2.IsVisible)
                {
                    ColorPickerSlide2.IsVisible = false;
                }
                else
                {
                    ColorPickerSlide2.IsVisible = true;
                    ColorPickerSlide2.PlayerColorCommand += LoadColorSlide2;
                    ColorPickerSlide1.IsVisible = false;
                    ColorPickerSlide3.IsVisible = false;
                    FontSizeSLide.IsVisible = false;
                }
            }
            catch(Exception e)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-OnPlayerChatPicker " + e.Message.ToString());
            }           
        }

        /// <summary>
        /// To Open/Close Winning Text Color Picker
        /// </summary>
        private void OnWinningTextPicker(object sender, EventArgs args)
        {
            try
            {
                // Same toggle as OnDealerChatPicker, applied to the winning-text colour picker and
                // its WinningColorCommand event.
                if (ColorPickerSlide3.IsVisible)
                {
                    ColorPickerSlide3.IsVisible = false;
                }
                else
                {
                    ColorPickerSlide3.IsVisible = true;
                    ColorPickerSlide3.WinningColorCommand += LoadColorSlide3;
                    ColorPickerSlide1.IsVisible = false;
                    ColorPickerSlide2.IsVisible = false;
                    FontSizeSLide.IsVisible = false;
                }
            }
            catch(Exception e)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-OnWinningTextPicker " + e.Message.ToString());
            }
            
        }

        /// <summary>
        /// To Open/Close Font Size Picker
        /// </summary>
        private void OnFontSizePicker(object sender, EventArgs args)
        {
            try
            {
                // Same toggle for the font-size slide, except that no event is subscribed when it
                // opens.
                if (FontSizeSLide.IsVisible)
                {
                    FontSizeSLide.IsVisible = false;
                }
                else
                {
                    FontSizeSLide.IsVisible = true;
                    ColorPickerSlide1.IsVisible = false;
                    ColorPickerSlide2.IsVisible = false;
                    ColorPickerSlide3.IsVisible = false;
                }
            }
            catch(Exception e)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-OnFontSizePicker " + e.Message.ToString());
            }
            
        }

        /// <summary>
        /// Maps a size name to a point size kept as a string. For example, "Medium" sets
        /// ChatFontSize to "15" and ChatFontSizeText to "Medium". Any other value leaves both
        /// unchanged, but the slide is still hidden.
        /// </summary>
        private void FontSizeCommand(dynamic ObjParameter)
        {
            try
            {
                // ObjParameter is dynamic, so == is bound at runtime; with a string argument this
                // compares values, not references.
                if (ObjParameter == "Small")
                {
                    vm.ChatFontSize = "12";
                    vm.ChatFontSizeText = "Small";
                }
                else if (ObjParameter == "Medium")
                {
                    vm.ChatFontSize = "15";
                    vm.ChatFontSizeText = "Medium";
                }
                else if (ObjParameter == "Large")
                {
                    vm.ChatFontSize = "18";
                    vm.ChatFontSizeText = "Large";
                }
                HideRakeSlide();
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error ChatSettingPopup FontSizeCommand " + e.Message.ToString() + e.StackTrace);
            }
        }

        /// <summary>
        /// Called after a size is chosen, so the font-size slide closes while the other pickers
        /// stay as they are.
        /// </summary>
        private void HideRakeSlide()
        {
            FontSizeSLide.IsVisible = false;
        }

        private void OnDisableEmo(object sender, EventArgs args)
        {
            try
            {
                // Flips the checkbox using Check.Opacity as the source of truth, so vm.DisableEmo
                // follows the images. For example, opacity 0 becomes 1 and DisableEmo becomes
                // true.
                if(Check.Opacity == 0)
                {
                    Check.Opacity = 1;
                    Uncheck.Opacity = 0;
                    vm.DisableEmo = true;
                }
                else
                {
                    Uncheck.Opacity = 1;
                    Check.Opacity = 0;
                    vm.DisableEmo = false;
                }
            }
            catch(Exception e)
            {
                ModCommon.TraceLog("Error ChatSettingPopup OnDisableEmo " + e.Message.ToString() + e.StackTrace);
            }
            
        }

        /// <summary>
        /// Writes the edited values to SettingsImplementationChanges. Nothing reaches the store
        /// until this runs, so closing the popup without calling it discards the edits held in vm.
        /// </summary>
        public void SaveChatSetting()
        {
            try
            {                
                SettingsImplementationChanges.DColor = vm.SelectedDealerColor;
                SettingsImplementationChanges.PColor = vm.SelectedPlayerColor;
                SettingsImplementationChanges.WColor = vm.SelectedWinningTextColor;
                SettingsImplementationChanges.ChatFontSizeText = vm.ChatFontSizeText;
                SettingsImplementationChanges.DisableEmoticons = vm.DisableEmo;
                SettingsImplementationChanges.ChatFontSize = vm.ChatFontSize;

            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error ChatSettingPopup SaveChatSetting " + e.Message.ToString() + e.StackTrace);
            }
        }

        /// <summary>
        /// To Hide All Slides
        /// </summary>
        private void HideAllSlides(object sender, EventArgs args)
        {
            // Closes every picker at once and leaves the values already chosen in vm untouched.
            try
            {
                ColorPickerSlide1.IsVisible = false;
                ColorPickerSlide2.IsVisible = false;
                ColorPickerSlide3.IsVisible = false;
                FontSizeSLide.IsVisible = false;
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error ChatSettingPopup HideAllSlides " + e.Message.ToString() + e.StackTrace);
            }
        }

        private void CancelHandle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            // Closes the popup without saving. The count check means PopAsync is only called when
            // a popup is on the stack, and the call is not awaited, so the handler returns before
            // the animation ends.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
        }

        private void Handle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // Saving comes before the pop so the store already holds the new values when the
                // popup closes.
                SaveChatSetting();
                CustomToast.ShortMessage("Chat settings saved successfully!!!");
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }

            catch (Exception e) 
            {
                ModCommon.TraceLog("Error ChatSettingPopup Handle_TouchCompleted " + e.Message.ToString() + e.StackTrace);
            }
        }

        /// <summary>
        /// Behaves like CancelHandle_TouchCompleted: it closes the popup without calling
        /// SaveChatSetting.
        /// </summary>
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
        }

        private void ResetSetting(object sender, EventArgs args)
        {
            try
            {
                // Each default is written to vm and to the store in one chained assignment, and
                // then the matching picker reloads its colour list.
                vm.SelectedDealerColor = SettingsImplementationChanges.DColor = "#00ffff";
                ColorPickerSlide1.GetDColorList();
                vm.SelectedPlayerColor = SettingsImplementationChanges.PColor = "#FFFFFF";
                ColorPickerSlide2.GetPColorList();
                vm.SelectedWinningTextColor = SettingsImplementationChanges.WColor = "#FFFFFF";
                ColorPickerSlide3.GetWTColorList();
                vm.ChatFontSizeText = "Small";
                vm.ChatFontSize = "12";
                // The emoticon state changes only when it is currently disabled; otherwise it is
                // already at the default, enabled.
                if(Check.Opacity == 1)
                {
                    Check.Opacity = 0;
                    Uncheck.Opacity = 1;
                    vm.DisableEmo = false;
                }
                // Refreshes the size slide to "Small" and then saves everything, so a reset takes
                // effect without a separate save.
                FontSizeSLide.FontSizeViewLoad(vm.ChatFontSizeText);
                SaveChatSetting();
                CustomToast.ShortMessage("Chat settings Reset successfully!!!");
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error ChatSettingPopup ResetSetting " + e.Message.ToString() + e.StackTrace);
            }
        }


        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Cleared on every disappearance, whether the popup closed by save, cancel, close or
            // back.
            IsPageOpen = false;
        }

        #region methods
        /// <summary>
        /// Because back follows the default handling here, no method in this class calls
        /// SaveChatSetting on that path.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            //Handle the button press and return true if you don't want to close this popup

            return false;
        }

        #endregion
    }
}
