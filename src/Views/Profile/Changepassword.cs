/*
 * A popup page that lets the user change their password from three masked entries. Save checks
 * that the old and new passwords are filled in and that the new one matches the confirmation. It
 * then awaits vm.ChangePassword and shows vm.Message whatever the result. On success it also
 * stores the new password on App.objMainUserViewModel and removes the popup. Back closes the page
 * without calling the view model.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels.Profile;
using TelviVia.Views.ActionButton;
using Xamarin.Forms;

namespace TelviVia.Views.Profile
{
    /// <summary>
    /// Settings' change password: the old password and the new one twice.
    /// </summary>
    public class Changepassword : PopupPage
    {
        /// <summary>
        /// Within this class the flag is only ever set to false, in OnDisappearing.
        /// </summary>
        public bool IsPageOpen;
        /// <summary>
        /// A private view model whose ChangePassword result and Message drive the outcome of Save.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();
        Entry txtOldPassword;
        Entry txtNewPassword;
        Entry txtConfirmPassword;
        SubmitImage btnSavePassword;
        SubmitImage LblBack;

        public Changepassword()
        {
            // The eight-digit hex is read alpha first, so the backdrop is translucent and the page
            // behind stays visible.
            BackgroundColor = Color.FromHex("#9907080A");
            txtOldPassword = new Entry { IsPassword = true, Placeholder = "Old password", TextColor = Color.White };
            txtNewPassword = new Entry { IsPassword = true, Placeholder = "New password", TextColor = Color.White };
            txtConfirmPassword = new Entry { IsPassword = true, Placeholder = "Confirm password", TextColor = Color.White };
            btnSavePassword = new SubmitImage { RegularSource = "BtnBlank", LabelText = "Save", WidthRequest = 164, HeightRequest = 40 };
            btnSavePassword.Completed += OnSaveClick;
            LblBack = new SubmitImage { RegularSource = "BtnBlank", LabelText = "Back", WidthRequest = 164, HeightRequest = 40 };
            // Back only closes the page, so anything typed is discarded.
            LblBack.Completed += (s, e) => ClosePopup();
            Content = new StackLayout
            {
                Margin = new Thickness(30, 80),
                BackgroundColor = Color.FromHex("#232122"),
                Padding = 10,
                Children =
                {
                    new Label { Text = "Change Password", TextColor = Color.FromHex("#B9B9B9"), FontSize = 20, HorizontalOptions = LayoutOptions.Center },
                    txtOldPassword, txtNewPassword, txtConfirmPassword,
                    new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center, Children = { LblBack, btnSavePassword } }
                }
            };
        }

        private async void OnSaveClick(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // The confirmation is not checked for emptiness here; new "abc" with an empty
                // confirmation still stops at the mismatch check below.
                if (string.IsNullOrEmpty(txtOldPassword.Text) || string.IsNullOrEmpty(txtNewPassword.Text))
                {
                    CustomToast.ShortMessage("Please enter old and new password");
                    return;
                }
                // This is an exact, case-sensitive string comparison.
                if (txtNewPassword.Text != txtConfirmPassword.Text)
                {
                    CustomToast.ShortMessage("Passwords do not match");
                    return;
                }
                bool changed = await vm.ChangePassword(txtOldPassword.Text, txtNewPassword.Text);
                // The view model's message is shown on both success and failure.
                CustomToast.ShortMessage(vm.Message);
                if (changed)
                {
                    // Keeps the in-memory user's password in step with the one just accepted.
                    App.objMainUserViewModel.Password = txtNewPassword.Text;
                    ClosePopup();
                }
            }
            catch (Exception ex)
            {
                // Failures are only traced, and no toast tells the user about them.
                ModCommon.TraceLog("Error Changepassword-OnSaveClick " + ex.Message);
            }
        }

        private void ClosePopup()
        {
            try
            {
                // Removes this specific page from the popup stack, even when it is not the topmost
                // popup.
                PopupNavigation.Instance.RemovePageAsync(this);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Changepassword-ClosePopup " + ex.Message);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
    }
}
