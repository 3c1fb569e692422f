/*
 * Shows a small popup with a "General" heading, the app's version and a Back button that removes
 * the popup from the popup navigation stack. IsPageOpen is the only state exposed to callers.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TelviVia.UtilityClasses;
using TelviVia.Views.ActionButton;
using Xamarin.Forms;

namespace TelviVia.Views.Profile
{
    /// <summary>
    /// Settings' general entry: the app's version and a way back.
    /// </summary>
    public class GeneralSettingPopupPage : PopupPage
    {
        /// <summary>
        /// Cleared when the popup disappears; nothing in this class sets it to true.
        /// </summary>
        public bool IsPageOpen;
        Label lblVersion;
        SubmitImage LblBack;

        public GeneralSettingPopupPage()
        {
            BackgroundColor = Color.FromHex("#9907080A");
            lblVersion = new Label { TextColor = Color.White, HorizontalOptions = LayoutOptions.Center };
            LblBack = new SubmitImage { RegularSource = "BtnBlank", LabelText = "Back", WidthRequest = 164, HeightRequest = 40 };
            // RemovePageAsync is not awaited, so the handler returns before the popup is gone.
            LblBack.Completed += (s, e) => PopupNavigation.Instance.RemovePageAsync(this);
            Content = new StackLayout
            {
                Margin = new Thickness(30, 80),
                BackgroundColor = Color.FromHex("#232122"),
                Padding = 10,
                Children = { new Label { Text = "General", TextColor = Color.FromHex("#B9B9B9"), FontSize = 20, HorizontalOptions = LayoutOptions.Center }, lblVersion, LblBack }
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Set on every appearance rather than in the constructor, so the label shows whatever
            // ModCommon.CurrentVersion holds when the popup opens.
            lblVersion.Text = "V " + ModCommon.CurrentVersion;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
    }
}
