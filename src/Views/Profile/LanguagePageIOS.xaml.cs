/*
 * Shows a language picker with English and Hindi options, keeping the current choice in the view
 * model's SelectedLang. OnAppearing loads the stored language and highlights its option. The
 * language buttons and reset change that highlight and the choice. Confirm or a completed touch
 * calls OnSaveClick, which writes the choice to settings, applies it as the culture, then replaces
 * the app's root page. Handlers catch exceptions and log them through TraceLog instead of
 * throwing.
 */
using System;
using System.Globalization;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelviVia.ViewModels.Profile;
using TelviVia.UtilityClasses;
using TelviVia.Models.Lobby;
using RedPoker.Interface;
using RedPoker.ServiceClasses.Lobby;
using TouchEffect.EventArgs;
using TelviVia.Views.InGame;
using Plugin.Multilingual;


namespace TelviVia.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LanguagePageIOS : ContentPage
    {
        #region define local variables
        string callFrom;
        public bool IsPageOpen = false;
        /// <summary>
        /// A new view model per page instance; its SelectedLang holds the unsaved choice until
        /// SaveLanguageSetting copies it into settings.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();
        #endregion

        #region Page Events

        public LanguagePageIOS(string CallFrom)
        {
            callFrom = CallFrom;

            BindingContext = vm;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // If the stored value is neither "en" nor "hi", SetLangTab changes nothing and the
                // view model keeps that stored value.
                vm.SelectedLang = SettingsImplementationChanges.Lang;
                SetLangTab(vm.SelectedLang);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-OnAppearing " + ex.Message.ToString());
            }
        }

        public void OnEnglishBtnClick(object sender, EventArgs args)
        {
            try
            {
                SetLangTab("en");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-OnDisableBtnClick " + ex.Message.ToString());
            }
        }

        public void OnHindiBtnClick(object sender, EventArgs args)
        {
            try
            {
                SetLangTab("hi");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-OnDisableBtnClick " + ex.Message.ToString());
            }
        }

        private void SetLangTab(string StrBtnName)
        {
            try
            {
                // Each language has a pair of overlapping buttons whose opacities are swapped: for
                // "en", EnglishBtn is hidden and EnglishBtn1 shown, while HindiBtn is shown and
                // HindiBtn1 hidden. Any other code leaves the opacities and SelectedLang as they
                // were.
                if (StrBtnName == "en")
                {
                    EnglishBtn.Opacity = 0.0;
                    EnglishBtn1.Opacity = 1.0;
                    HindiBtn.Opacity = 1.0;
                    HindiBtn1.Opacity = 0.0;
                    vm.SelectedLang = "en";
                }
                else if (StrBtnName == "hi")
                {
                    EnglishBtn.Opacity = 1.0;
                    EnglishBtn1.Opacity = 0.0;
                    HindiBtn.Opacity = 0.0;
                    HindiBtn1.Opacity = 1.0;
                    vm.SelectedLang = "hi";
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Language Settings-SetLangTab " + ex.Message.ToString());
            }
        }

        async public void OnConfirm(object sender, EventArgs args)
        {
            try
            {
                OnSaveClick();
            }
            catch (Exception)
            {

            }
        }

        private void Handle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                OnSaveClick();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Language Settings-Handle_TouchCompleted " + ex.Message.ToString());
            }
        }
        async public void OnSaveClick()
        {
            try
            {
                // Settings and culture are written before the root page is replaced, so the new
                // LoginPage and the MainTabPage passed to it are created after the culture change.
                SaveLanguageSetting();
                Application.Current.MainPage = new Views.LOGIN.LoginPage(new Views.Lobby.MainTabPage());
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Language Settings-OnSaveClick " + ex.Message.ToString());
            }
        }

        public void SaveLanguageSetting()
        {
            try
            {
                SettingsImplementationChanges.Lang = vm.SelectedLang;
                // Only an empty ShowLangPopup is set to "NO"; any existing value, including one
                // set earlier, is kept.
                if (SettingsImplementationChanges.ShowLangPopup == "")
                {
                    SettingsImplementationChanges.ShowLangPopup = "NO";
                }

                // The CultureInfo constructor throws CultureNotFoundException for an unrecognised
                // name; it is caught and logged below, but by then Lang has already been written
                // to settings.
                CultureInfo ci = new CultureInfo(vm.SelectedLang);
                CrossMultilingual.Current.CurrentCultureInfo = ci;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Language Settings-SaveLanguageSetting " + ex.Message.ToString());
            }
        }

        public void OnResetButton(object sender, EventArgs args)
        {
            try
            {
                // Reset only selects English in the view model and UI; nothing is written to
                // settings until a save runs, so the toast appears without any stored change.
                SetLangTab("en");
                CustomToast.ShortMessage("Language settings Reset successfully!!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Language Settings-OnResetButton " + ex.Message.ToString());
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Cleared whenever the page leaves the screen.
            IsPageOpen = false;
        }
        #endregion
    }
}
