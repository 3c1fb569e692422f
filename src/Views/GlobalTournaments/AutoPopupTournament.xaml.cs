/*
 * Shows a popup of tournaments that have started for the player, lets the player tick some, and
 * joins each ticked one. The static OnTournamentStarted adds entries to the shared
 * ModCommon.RunningTourneyList on the main thread. It pushes a popup only if none of this type is
 * already on the popup stack. The open popup binds that same list, taps toggle an item's tick, and
 * Join sends each ticked tournament's data to the lobby through MessagingCenter. Closing the popup
 * clears the shared list, so each new popup starts with only the tournaments that started after
 * the last one closed.
 */
using Rg.Plugins.Popup.Pages;
using System;
using System.Linq;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using TelviVia.UtilityClasses;

namespace TelviVia.Views.GlobalTournaments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AutoPopupTournament : PopupPage
    {
        /// <summary>
        /// Set to true only by OnTournamentStarted before the push, and set back to false when the
        /// popup disappears.
        /// </summary>
        public bool IsPageOpen;

        ViewModels.CommanPages.CommonPagesViewModel vm = new ViewModels.CommanPages.CommonPagesViewModel();

        public AutoPopupTournament()
		{
			InitializeComponent ();
        }
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                BindRunningTourneyList();
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error AutoPopupTournament-OnAppearing " + e.Message.ToString());
            }

        }
        public void BindRunningTourneyList()
        {
            try
            {
                // Binds the shared collection itself rather than a copy, so the tick flags set in
                // Handle_ItemTapped are the same ones OnBtnJoinClick reads.
                ActiveTourneyList.ItemsSource = ModCommon.RunningTourneyList;
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error AutoPopupTournament-BindRunningTourneyList " + Ex.Message.ToString());
            }
        }

        private async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item != null)
                {
                    // Properties are resolved at runtime, so an item lacking IsTourneyChecked or
                    // TournamentCheckBoxImage throws, and the exception is logged by the catch
                    // below.
                    dynamic m = e.Item;

                    // Flips the tick and swaps the checkbox image name to match, e.g. a checked
                    // item becomes unchecked with "Tourney_TickOff".
                    if (m.IsTourneyChecked)
                    {
                        m.IsTourneyChecked = false;
                        m.TournamentCheckBoxImage = "Tourney_TickOff";
                    }
                    else
                    {
                        m.IsTourneyChecked = true;
                        m.TournamentCheckBoxImage = "Tourney_TickOn";
                    }
                }
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error AutoPopupTournament-Handle_ItemTapped " + Ex.Message.ToString());
            }
        }

        private void OnBtnClosePopup(object sender, System.EventArgs args)
        {
           
           ClosePopup();
        }

        private void OnBtnCancelClick(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            ClosePopup();
        }

        private async void OnBtnJoinClick(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                //Get the selected tournaments from the room list
                List<string> selectedtourney = ModCommon.RunningTourneyList.Where(m => m.IsTourneyChecked == true)
                .Select(m => m.TournamentId).ToList();

                // ToList above copies the ids before ClosePopup runs, so the list being cleared
                // when the popup disappears cannot change this loop. With nothing ticked, a toast
                // is shown and the popup stays open.
                if (selectedtourney.Count > 0)
                {
                    //Close popup
                    ClosePopup();

                    ////Adding page into stack
                    MessagingCenter.Send<App>((App)Application.Current, "AddGameLoadingPage");

                    //Iterate the selected tournaments and perform join action
                    for (int i = 0; i < selectedtourney.Count; i++)
                    {
                        // One data request is made per chosen tournament, in the order they appear
                        // in the list.
                        // The player's table of the tournament opens in the game area (the
                        // lobby's "ShowTableFromActiveList" takes the loading page off).
                        Models.TournamentInfo info = await vm.GetRunningTourneyData(selectedtourney[i].ToString());
                        // A null result for one tournament is skipped without a message, and the
                        // remaining selected tournaments are still processed.
                        if (info != null)
                            MessagingCenter.Send<App, object>((App)Application.Current, "ShowTableFromActiveList", info);
                    }

                    //Remove the page from modal stack
                    if (Navigation.ModalStack.Count > 0)
                        await Navigation.PopModalAsync();
                }
                else
                {
                    CustomToast.ShortMessage("Please select tournament to join!");
                }
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error OnBtnJoinClick " + Ex.Message.ToString());
            }

        }
        public void ClosePopup()
        {
            try
            {

                // Checks for this exact instance on the popup stack, so closing twice, or closing
                // a popup that was never pushed, does nothing.
                var HasPopup = (from m in PopupNavigation.Instance.PopupStack
                                where m == this
                                select m).Any();

                if (HasPopup)
                {
                    // Not awaited, so ClosePopup returns before the removal has finished.
                    PopupNavigation.Instance.RemovePageAsync(this);
                }

            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error AutoPopupTournament ClosePopup " + Ex.Message.ToString() + Ex.StackTrace);
            }
        }
        /// <summary>
        /// STARTTOURNAMENT\tTourID\tName\tGameType on the lobby socket: a tournament the player is
        /// registered in has started. It joins the running list, and the popup opens unless it is
        /// open already.
        /// </summary>
        public static void OnTournamentStarted(string[] objparam)
        {
            // Both the shared list and the popup stack are changed on the UI thread, whatever
            // thread delivered the socket message.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // objparam[1] to objparam[3] hold the id, name and game type. A repeated start
                    // message for the same id adds nothing, so the list holds each id at most
                    // once.
                    if (!ModCommon.RunningTourneyList.Any(m => m.TournamentId == objparam[1]))
                    {
                        ModCommon.RunningTourneyList.Add(new Models.RunningTourney { TournamentId = objparam[1], TournamentName = objparam[2], TournamentGameType = objparam[3] });
                    }
                    // Only one popup is shown at a time. A tournament that starts while the popup
                    // is up is only added to the list.
                    if (!PopupNavigation.Instance.PopupStack.Any(m => m is AutoPopupTournament))
                    {
                        AutoPopupTournament popup = new AutoPopupTournament();
                        popup.IsPageOpen = true;
                        await PopupNavigation.Instance.PushAsync(popup);
                    }
                }
                catch (Exception Ex)
                {
                    ModCommon.TraceLog("Error AutoPopupTournament-OnTournamentStarted " + Ex.Message.ToString());
                }
            });
        }

        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                IsPageOpen = false;
                // Empties the shared list on every close, whether through Join, Cancel or the
                // close button.
                ModCommon.RunningTourneyList.Clear();
            }
            catch (System.Exception)
            {
            }
        }
    }
}
