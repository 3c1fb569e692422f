/*
 * Presents a feedback form as a popup. The type comes from a fixed picker and the text from an
 * editor; both are copied into a page-local ProfilePageViewModel, which performs the send and
 * supplies the message shown in a toast. A second button stacks the feedback list popup above this
 * one, and the close icon removes this popup. Every handler logs exceptions through
 * ModCommon.TraceLog instead of letting them escape, because async void handlers have no caller to
 * catch them.
 */
using System;
using System.Collections.Generic;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels.Profile;
using TelviVia.Views.ActionButton;
using Xamarin.Forms;

namespace TelviVia.Views.Profile
{
    /// <summary>
    /// The feedback form from the side menu: a type, the message, Send, and the list of the player's feedback.
    /// </summary>
    public class SendFeedback : PopupPage
    {
        /// <summary>
        /// A separate instance from the one ProfilePage uses; only the feedback fields and Message
        /// are used here.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();
        Picker FeedbackTypePicker;
        Editor txtFeedbackMessage;
        SubmitImage btnSendFeedback;
        SubmitImage btnFeedbackList;
        Image ImgClosePopup;

        public SendFeedback()
        {
            BindingContext = vm;
            BackgroundColor = Color.FromHex("#9907080A");
            // SelectedIndex 0 makes SelectedItem start as "Suggestion", so a send without touching
            // the picker still has a type.
            FeedbackTypePicker = new Picker { ItemsSource = new List<string> { "Suggestion", "Complaint", "Game", "Cashier" }, SelectedIndex = 0, TextColor = Color.White };
            txtFeedbackMessage = new Editor { HeightRequest = 120, TextColor = Color.White };
            btnSendFeedback = new SubmitImage { RegularSource = "BtnBlank", LabelText = "Send", WidthRequest = 164, HeightRequest = 40 };
            btnSendFeedback.Completed += OnSendClick;
            btnFeedbackList = new SubmitImage { RegularSource = "BtnBlank", LabelText = "My Feedback", WidthRequest = 164, HeightRequest = 40 };
            btnFeedbackList.Completed += OnFeedbackListClick;
            ImgClosePopup = new Image { Source = AnimationCLS.Icon_PopupPageClose, HorizontalOptions = LayoutOptions.End, WidthRequest = 30 };
            TapGestureRecognizer closeTap = new TapGestureRecognizer();
            closeTap.Tapped += (s, e) => ClosePopup();
            ImgClosePopup.GestureRecognizers.Add(closeTap);
            Content = new StackLayout
            {
                Margin = new Thickness(30, 80),
                BackgroundColor = Color.FromHex("#232122"),
                Padding = 10,
                Children =
                {
                    ImgClosePopup,
                    new Label { Text = "Feedback", TextColor = Color.FromHex("#B9B9B9"), FontSize = 20, HorizontalOptions = LayoutOptions.Center },
                    FeedbackTypePicker,
                    txtFeedbackMessage,
                    new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center, Children = { btnFeedbackList, btnSendFeedback } }
                }
            };
        }

        private async void OnSendClick(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Empty or whitespace-only text stops here with a toast; the view model is not
                // called.
                if (string.IsNullOrWhiteSpace(txtFeedbackMessage.Text))
                {
                    CustomToast.ShortMessage("Please enter your feedback");
                    return;
                }
                vm.FeedbackType = (string)FeedbackTypePicker.SelectedItem;
                vm.FeedbackMessage = txtFeedbackMessage.Text;
                // The toast shows vm.Message whether the send succeeds or fails.
                bool sent = await vm.SendFeedBack();
                CustomToast.ShortMessage(vm.Message);
                if (sent)
                {
                    // The text is cleared only on success, so a failed send leaves it for another
                    // try.
                    txtFeedbackMessage.Text = string.Empty;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SendFeedback-OnSendClick " + ex.Message);
            }
        }

        private async void OnFeedbackListClick(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // This popup stays underneath, so closing the list returns to the form with its
                // text intact.
                await PopupNavigation.Instance.PushAsync(new FeedbackRecordList());
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SendFeedback-OnFeedbackListClick " + ex.Message);
            }
        }

        private void ClosePopup()
        {
            try
            {
                // RemovePageAsync is not awaited, so the catch only sees exceptions thrown before
                // its task is returned.
                PopupNavigation.Instance.RemovePageAsync(this);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SendFeedback-ClosePopup " + ex.Message);
            }
        }
    }
}
