/*
 * Builds a report popup entirely in code: a close icon, a title naming the reported player, a text
 * editor and a Report button. Report refuses blank text. Otherwise it fills the feedback fields of
 * its own ProfilePageViewModel, awaits SendFeedBack and shows the view model's Message as a toast
 * whatever the outcome. The popup closes only when the send returns true, so after a failure the
 * typed text stays for another try.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels.Profile;
using TelviVia.Views.ActionButton;
using Xamarin.Forms;

namespace TelviVia.Views.CocossharpGameTable.POPUPPAGES
{
    /// <summary>
    /// Report a player (from another player's profile at the table): the complaint goes to the
    /// server as the player's feedback of type "Complaint", naming the reported player.
    /// </summary>
    public class OtherUserComplaintData : PopupPage
    {
        readonly ProfilePageViewModel vm = new ProfilePageViewModel();
        readonly string PlayerName;
        readonly string PlayerId;
        Editor txtComplaint;
        SubmitImage btnReport;

        public OtherUserComplaintData(string userName, int userId)
        {
            PlayerName = userName;
            // The id is kept as text only to be placed in the complaint message.
            PlayerId = userId.ToString();
            BackgroundColor = Color.FromHex("#9907080A");
            txtComplaint = new Editor { HeightRequest = 120, TextColor = Color.White, Placeholder = "Write your complaint" };
            btnReport = new SubmitImage { RegularSource = "BtnBlank", LabelText = "Report", WidthRequest = 164, HeightRequest = 40, HorizontalOptions = LayoutOptions.Center };
            btnReport.Completed += OnReportClick;
            var ImgClosePopup = new Image { Source = AnimationCLS.Icon_PopupPageClose, HorizontalOptions = LayoutOptions.End, WidthRequest = 30 };
            var closeTap = new TapGestureRecognizer();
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
                    new Label { Text = "Report " + PlayerName, TextColor = Color.FromHex("#B9B9B9"), FontSize = 20, HorizontalOptions = LayoutOptions.Center },
                    txtComplaint,
                    btnReport
                }
            };
        }

        private async void OnReportClick(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // This also covers a Text that is still null because nothing has been typed.
                if (string.IsNullOrWhiteSpace(txtComplaint.Text))
                {
                    CustomToast.ShortMessage("Please enter your complaint");
                    return;
                }
                vm.FeedbackType = "Complaint";
                // For example, user "Ace" with id 42 and text "  slow play  " gives "Player Ace
                // (ID 42): slow play". Only the complaint text is trimmed.
                vm.FeedbackMessage = string.Format("Player {0} (ID {1}): {2}", PlayerName, PlayerId, txtComplaint.Text.Trim());
                bool sent = await vm.SendFeedBack();
                // The toast shows whatever Message SendFeedBack left, on success and on failure
                // alike.
                CustomToast.ShortMessage(vm.Message);
                if (sent)
                {
                    ClosePopup();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OtherUserComplaintData-OnReportClick " + ex.Message);
            }
        }

        private void ClosePopup()
        {
            try
            {
                // This removes this exact page from the popup stack, even if another popup is open
                // above it.
                PopupNavigation.Instance.RemovePageAsync(this);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OtherUserComplaintData-ClosePopup " + ex.Message);
            }
        }
    }
}
