/*
 * A game-settings popup for the bet bar's four pre-flop and four post-flop preset slots. Each time
 * the page appears, it copies the stored presets from SettingsImplementationChanges into the view
 * model, which is also the binding context. Tapping a slot toggles its option slide, and the
 * buttons on each slide are wired to pass their CommandParameter to that slot's command. The
 * command records the choice in the view model, shows or hides the slot's slider, and closes the
 * slide. Slider moves write rounded strings back to the view model. Nothing is stored until Save
 * copies the view model back to the settings, while Reset writes defaults to storage directly and
 * reloads them.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels.Profile;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.Profile
{
    /// <summary>
    /// Game settings: the bet bar's four pre-flop and four post-flop preset buttons. The option
    /// handlers (PrePostCommand1..4, PostCommand1..4) are in the other pieces; Save writes the
    /// PreFlopBtn/PostFlopBtn/PreRange/PostRange settings the bet bar reads.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GameSettingPopupPage : PopupPage
    {
        #region Declaration
        /// <summary>
        /// Within this class the flag starts false and is only set to false again, in
        /// OnDisappearing.
        /// </summary>
        public bool IsPageOpen = false;

        /// <summary>
        /// Holds the unsaved edits; it is discarded in effect by the reload in OnAppearing unless
        /// SaveGameSetting runs first.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();
        #endregion

        public GameSettingPopupPage()
        {
            // Set before InitializeComponent so bindings created during layout resolve against vm
            // straight away.
            BindingContext = vm;
            InitializeComponent();
            // Wiring must follow InitializeComponent, because that is what creates the slide
            // fields.
            WireSlide(PreFSlide1, PrePostCommand1);
            WireSlide(PreFSlide2, PrePostCommand2);
            WireSlide(PreFSlide3, PrePostCommand3);
            WireSlide(PreFSlide4, o => PrePostCommand4(o));
            WireSlide(PostFSlide1, o => PostCommand1(o));
            WireSlide(PostFSlide2, o => PostCommand2(o));
            WireSlide(PostFSlide3, o => PostCommand3(o));
            WireSlide(PostFSlide4, o => PostCommand4(o));
        }

        /// <summary>
        /// Each option button of a slide hands its CommandParameter to the slide's command.
        /// </summary>
        void WireSlide(StackLayout slide, Action<object> command)
        {
            // Only direct Button children are wired; a button nested inside another layout on the
            // slide would get no handler.
            foreach (var child in slide.Children)
            {
                if (child is Button option)
                {
                    // CommandParameter is read at click time, and each iteration captures its own
                    // button.
                    option.Clicked += (s, e) => command(option.CommandParameter);
                }
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // The page shows the stored presets each time it opens; unsaved changes are dropped.
                LoadSettings();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Gamesetting-OnAppearing " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Called from OnAppearing and after a reset, so the view model, sliders and slides always
        /// mirror the stored values.
        /// </summary>
        void LoadSettings()
        {
            vm.PreFlop1 = SettingsImplementationChanges.PreFlopBtn1;
            vm.PreFlop2 = SettingsImplementationChanges.PreFlopBtn2;
            vm.PreFlop3 = SettingsImplementationChanges.PreFlopBtn3;
            vm.PreFlop4 = SettingsImplementationChanges.PreFlopBtn4;
            vm.PostFlopS1 = SettingsImplementationChanges.PostFlopBtn1;
            vm.PostFlopS2 = SettingsImplementationChanges.PostFlopBtn2;
            vm.PostFlopS3 = SettingsImplementationChanges.PostFlopBtn3;
            vm.PostFlopS4 = SettingsImplementationChanges.PostFlopBtn4;
            vm.PreRange1 = SettingsImplementationChanges.PreRange1;
            vm.PreRange2 = SettingsImplementationChanges.PreRange2;
            vm.PreRange3 = SettingsImplementationChanges.PreRange3;
            vm.PreRange4 = SettingsImplementationChanges.PreRange4;
            vm.PostRange1 = SettingsImplementationChanges.PostRange1;
            vm.PostRange2 = SettingsImplementationChanges.PostRange2;
            vm.PostRange3 = SettingsImplementationChanges.PostRange3;
            vm.PostRange4 = SettingsImplementationChanges.PostRange4;

            // A pre-flop slider and its label show only when the slot's option is exactly "Big
            // Blind". For example, PreFlop1 "Min" hides them, though the slider value is still set
            // from PreRange1.
            SetSlider(BigBlind1Slider, lbelBigBlind1, vm.PreRange1, vm.PreFlop1 == "Big Blind");
            SetSlider(BigBlind2Slider, lbelBigBlind2, vm.PreRange2, vm.PreFlop2 == "Big Blind");
            SetSlider(BigBlindSlider3, lbelBigBlind3, vm.PreRange3, vm.PreFlop3 == "Big Blind");
            SetSlider(BigBlind4Slider, lbelBigBlind4, vm.PreRange4, vm.PreFlop4 == "Big Blind");
            // Post-flop sliders show only for the exact option "% of Pot".
            SetSlider(PostFlop1Slider, lbelPostFlop1, vm.PostRange1, vm.PostFlopS1 == "% of Pot");
            SetSlider(PostFlop2Slider, lbelPostFlop2, vm.PostRange2, vm.PostFlopS2 == "% of Pot");
            SetSlider(PostFlop3Slider, lbelPostFlop3, vm.PostRange3, vm.PostFlopS3 == "% of Pot");
            SetSlider(PostFlop4Slider, lbelPostFlop4, vm.PostRange4, vm.PostFlopS4 == "% of Pot");

            // Every option slide starts collapsed when the page is loaded.
            PreFSlide1.IsVisible = PreFSlide2.IsVisible = PreFSlide3.IsVisible = PreFSlide4.IsVisible = false;
            PostFSlide1.IsVisible = PostFSlide2.IsVisible = PostFSlide3.IsVisible = PostFSlide4.IsVisible = false;
        }

        /// <summary>
        /// Sets the slider from a stored string and applies the visibility flag to both the slider
        /// and its label.
        /// </summary>
        static void SetSlider(Slider slider, Label label, string value, bool visible)
        {
            double number;
            // Parsing uses the invariant culture, so "2.5" reads as 2.5 on any device. Null, empty
            // or unparsable text leaves the slider at its current value.
            if (double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number))
            {
                slider.Value = number;
            }
            // Visibility is applied whether or not parsing succeeded.
            slider.IsVisible = visible;
            label.IsVisible = visible;
        }

        #region Option slides
        /// <summary>
        /// Each slot's button flips only its own slide, so several slides can be open at once.
        /// </summary>
        void OnPreFlop1Click(object sender, EventArgs args) { PreFSlide1.IsVisible = !PreFSlide1.IsVisible; }
        void OnPreFlop2Click(object sender, EventArgs args) { PreFSlide2.IsVisible = !PreFSlide2.IsVisible; }
        void OnPreFlop3Click(object sender, EventArgs args) { PreFSlide3.IsVisible = !PreFSlide3.IsVisible; }
        void OnPreFlop4Click(object sender, EventArgs args) { PreFSlide4.IsVisible = !PreFSlide4.IsVisible; }
        void OnPostFlop1Click(object sender, EventArgs args) { PostFSlide1.IsVisible = !PostFSlide1.IsVisible; }
        void OnPostFlop2Click(object sender, EventArgs args) { PostFSlide2.IsVisible = !PostFSlide2.IsVisible; }
        void OnPostFlop3Click(object sender, EventArgs args) { PostFSlide3.IsVisible = !PostFSlide3.IsVisible; }
        void OnPostFlop4Click(object sender, EventArgs args) { PostFSlide4.IsVisible = !PostFSlide4.IsVisible; }

        /// <summary>
        /// The fourth post-flop slot, as PostCommand1..3 in the other pieces.
        /// </summary>
        void PostCommand4(dynamic ObjParameter)
        {
            try
            {
                // ObjParameter is dynamic, so a string parameter is compared by value. A null
                // parameter matches no branch and leaves vm unchanged.
                if (ObjParameter == "Disable")
                {
                    vm.PostFlopS4 = "Disable";
                    if (PostFlop4Slider.IsVisible)
                    {
                        // "Disable" has no amount, so the slider and its label are hidden.
                        PostFlop4Slider.IsVisible = false;
                        lbelPostFlop4.IsVisible = false;
                    }
                }
                else if (ObjParameter == "Min" || ObjParameter == "1/2 Pot" || ObjParameter == "2/3 Pot" || ObjParameter == "3/4 Pot")
                {
                    // The option text is stored as is, and the slider's visibility is left
                    // unchanged.
                    vm.PostFlopS4 = ObjParameter;
                }
                else if (ObjParameter == "% of Pot")
                {
                    // "% of Pot" is the one option that needs an amount, so the slider is revealed
                    // for it.
                    vm.PostFlopS4 = "% of Pot";
                    if (!PostFlop4Slider.IsVisible)
                    {
                        PostFlop4Slider.IsVisible = true;
                        lbelPostFlop4.IsVisible = true;
                    }
                }
                // The slide closes after any parameter, including one that matched no branch.
                HideRakeSlide8();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Gamesetting-PostCommand4 " + ex.Message.ToString());
            }
        }

        void HideRakeSlide8()
        {
            PostFSlide4.IsVisible = false;
        }
        #endregion

        #region Sliders
        /// <summary>
        /// Pre-flop values keep one decimal and use a '.' separator. Math.Round defaults to
        /// rounding halves to even, so 2.46 gives "2.5" and 2.25 gives "2.2".
        /// </summary>
        static string Round(double value) => Math.Round(value, 1).ToString(System.Globalization.CultureInfo.InvariantCulture);
        /// <summary>
        /// Post-flop values are whole numbers with the same half-to-even rule: 49.5 gives "50" and
        /// 50.5 also gives "50".
        /// </summary>
        static string Whole(double value) => Math.Round(value).ToString(System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>
        /// Each slider writes to its own view-model field immediately, but the value reaches
        /// storage only through SaveGameSetting.
        /// </summary>
        void OnPreRange1Changed(object sender, ValueChangedEventArgs e) { vm.PreRange1 = Round(e.NewValue); }
        void OnPreRange2Changed(object sender, ValueChangedEventArgs e) { vm.PreRange2 = Round(e.NewValue); }
        void OnPreRange3Changed(object sender, ValueChangedEventArgs e) { vm.PreRange3 = Round(e.NewValue); }
        void OnPreRange4Changed(object sender, ValueChangedEventArgs e) { vm.PreRange4 = Round(e.NewValue); }
        void OnPostRange1Changed(object sender, ValueChangedEventArgs e) { vm.PostRange1 = Whole(e.NewValue); }
        void OnPostRange2Changed(object sender, ValueChangedEventArgs e) { vm.PostRange2 = Whole(e.NewValue); }
        void OnPostRange3Changed(object sender, ValueChangedEventArgs e) { vm.PostRange3 = Whole(e.NewValue); }
        void OnPostRange4Changed(object sender, ValueChangedEventArgs e) { vm.PostRange4 = Whole(e.NewValue); }
        #endregion

        #region Save, reset, close
        /// <summary>
        /// Copies all sixteen view-model values into the stored settings. An exception is only
        /// traced, so the values copied before it stay written.
        /// </summary>
        public void SaveGameSetting()
        {
            try
            {
                SettingsImplementationChanges.PreFlopBtn1 = vm.PreFlop1;
                SettingsImplementationChanges.PreFlopBtn2 = vm.PreFlop2;
                SettingsImplementationChanges.PreFlopBtn3 = vm.PreFlop3;
                SettingsImplementationChanges.PreFlopBtn4 = vm.PreFlop4;
                SettingsImplementationChanges.PostFlopBtn1 = vm.PostFlopS1;
                SettingsImplementationChanges.PostFlopBtn2 = vm.PostFlopS2;
                SettingsImplementationChanges.PostFlopBtn3 = vm.PostFlopS3;
                SettingsImplementationChanges.PostFlopBtn4 = vm.PostFlopS4;
                SettingsImplementationChanges.PreRange1 = vm.PreRange1;
                SettingsImplementationChanges.PreRange2 = vm.PreRange2;
                SettingsImplementationChanges.PreRange3 = vm.PreRange3;
                SettingsImplementationChanges.PreRange4 = vm.PreRange4;
                SettingsImplementationChanges.PostRange1 = vm.PostRange1;
                SettingsImplementationChanges.PostRange2 = vm.PostRange2;
                SettingsImplementationChanges.PostRange3 = vm.PostRange3;
                SettingsImplementationChanges.PostRange4 = vm.PostRange4;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Gamesetting-SaveGameSetting " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// The success toast and the close happen even if SaveGameSetting caught an exception.
        /// </summary>
        private void Handle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            SaveGameSetting();
            CustomToast.ShortMessage("Game settings saved successfully!!!");
            ClosePopup();
        }

        /// <summary>
        /// Puts the default presets back in the settings and shows them.
        /// </summary>
        private void OnResetClick(object sender, EventArgs args)
        {
            try
            {
                // The defaults go straight to storage, so they persist without Save, and any
                // unsaved edits in vm are overwritten by the reload below.
                SettingsImplementationChanges.PreFlopBtn1 = "Min";
                SettingsImplementationChanges.PreFlopBtn2 = SettingsImplementationChanges.PreFlopBtn3 = SettingsImplementationChanges.PreFlopBtn4 = "Big Blind";
                SettingsImplementationChanges.PostFlopBtn1 = "Min";
                SettingsImplementationChanges.PostFlopBtn2 = "1/2 Pot";
                SettingsImplementationChanges.PostFlopBtn3 = "2/3 Pot";
                SettingsImplementationChanges.PostFlopBtn4 = "3/4 Pot";
                SettingsImplementationChanges.PreRange1 = "2";
                SettingsImplementationChanges.PreRange2 = "2.5";
                SettingsImplementationChanges.PreRange3 = "3";
                SettingsImplementationChanges.PreRange4 = "4";
                SettingsImplementationChanges.PostRange1 = SettingsImplementationChanges.PostRange2 = "50";
                SettingsImplementationChanges.PostRange3 = "75";
                SettingsImplementationChanges.PostRange4 = "100";
                // Reloads so the view model, slider positions and slider visibility reflect the
                // defaults just written.
                LoadSettings();
                CustomToast.ShortMessage("Game settings Reset successfully!!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Gamesetting-OnResetClick " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Closing without saving leaves the stored settings untouched; the next OnAppearing
        /// reloads them.
        /// </summary>
        private void CancelHandle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            ClosePopup();
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }

        public void ClosePopup()
        {
            try
            {
                // PopAsync removes the topmost popup, so this closes this page only when it is on
                // top. The count check avoids popping an empty stack.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Gamesetting-ClosePopup " + ex.Message.ToString());
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Clears the open flag on every way of leaving, whether by Save, Back, the close icon
            // or the hardware back button.
            IsPageOpen = false;
        }

        /// <summary>
        /// Returning false does not mark the press as handled, so the default back-button handling
        /// applies.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }
        #endregion
    }
}
