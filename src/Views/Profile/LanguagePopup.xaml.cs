/*
 * A popup page that lets the user pick English ("en") or Hindi ("hi"). On appearing, it loads the
 * stored language into the view model and highlights the matching choice. The language buttons
 * only update the selection, and nothing is stored until a save handler runs. Saving writes the
 * code to the stored settings and switches the current culture. When the popup was opened with
 * "Settings", saving also pushes a confirmation popup. The close handlers pop the top popup only
 * when the popup stack is not empty.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelviVia.ViewModels.Profile;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TelviVia.LanguageHelpers;
using System.Globalization;
using Plugin.Multilingual;
using TelviVia.UtilityClasses;
using Rg.Plugins.Popup.Extensions;

namespace TelviVia.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LanguagePopup : PopupPage
    {

        /// <summary>
        /// Backs both the bindings and SelectedLang, which holds the pending choice between the
        /// button clicks and the save.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();
        /// <summary>
        /// Context string passed in by the caller; the value "Settings" shows the reset, back, save
        /// and note controls and triggers the confirmation popup after saving.
        /// </summary>
        string callFrom;
        /// <summary>
        /// Reset to false whenever the popup disappears.
        /// </summary>
        public bool IsPageOpen;
        public LanguagePopup(string CallFrom)
        {
            callFrom = CallFrom;
            BindingContext = vm;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                #region Lang
                
                // The stored code becomes the initial selection, so a save without any click
                // writes the same value back.
                vm.SelectedLang = SettingsImplementationChanges.Lang;
                SetLangTab(vm.SelectedLang);

                // For any other caller these controls keep their XAML visibility.
                if (callFrom == "Settings")
                {
                    IconReset.IsVisible = true;
                    ImgBackgroundImagePopup.IsVisible = false;
                    LblBack.IsVisible = true;
                    lblSaveButton.IsVisible = true;
                    LblLanguageNote.IsVisible = true;
                }

                #endregion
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

        /// <summary>
        /// Each language has a pair of buttons, and exactly one of each pair is made opaque. Codes
        /// other than "en" or "hi" change nothing: a stored "fr" keeps SelectedLang as "fr" and
        /// leaves the opacities as in the XAML.
        /// </summary>
        private void SetLangTab(string StrBtnName)
        {
            try
            {
                if (StrBtnName == "en")
                {
                    EnglishBtn.Opacity = 0;
                    EnglishBtn1.Opacity = 1;
                    HindiBtn.Opacity = 1;
                    HindiBtn1.Opacity = 0;
                    vm.SelectedLang = "en";
                }
                else if (StrBtnName == "hi")
                {
                    EnglishBtn.Opacity = 1;
                    EnglishBtn1.Opacity = 0;
                    HindiBtn.Opacity = 0;
                    HindiBtn1.Opacity = 1;
                    vm.SelectedLang = "hi";
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Language Settings-SetLangTab " + ex.Message.ToString());
            }
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // The count check avoids popping when no popup is on the stack.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    PopupNavigation.Instance.PopAsync();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Language Settings-OnBtnClosePopup " + ex.Message.ToString());
            }
        }

        private void CancelHandle_TouchCompleted(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();
        }

        public async void OnConfirm(object sender, EventArgs args)
        {
            try
            {
                // Both scales are awaited, so the save starts only after the shrink animation of
                // about 200 ms.
                await btnConfirm.ScaleTo(0.6, 100);
                await btnConfirm.ScaleTo(0.7, 100);
                OnSaveClick();

            }
            catch (Exception ex)
            {
            }
        }

        private void Handle_TouchCompleted(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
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

        /// <summary>
        /// SaveLanguageSetting runs first, so the confirmation popup opens with the new culture
        /// already set.
        /// </summary>
        public async void OnSaveClick()
        {
            try
            {
                SaveLanguageSetting();

                if (callFrom == "Settings")
                    await PopupNavigation.Instance.PushAsync(new ConfirmLanguageSetting());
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
                // Lang is stored before the culture is built, so if CultureInfo throws for an
                // unknown code, the code stays saved and the error is only logged.
                SettingsImplementationChanges.Lang = vm.SelectedLang;

                // Only an empty value is replaced, so any value already stored is kept.
                if (SettingsImplementationChanges.ShowLangPopup == "")
                {
                    SettingsImplementationChanges.ShowLangPopup = "NO";
                }
                CultureInfo ci = new CultureInfo(vm.SelectedLang);
                CrossMultilingual.Current.CurrentCultureInfo = ci;

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Language Settings-SaveLanguageSetting " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Returning false leaves the back press unhandled here, so the default back handling
        /// applies.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        /// <summary>
        /// Resets only the pending selection to English; it is not stored until a save.
        /// </summary>
        public void OnResetButton(object sender, EventArgs args)
        {
            try
            {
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
            IsPageOpen = false;
        }


    }
}
