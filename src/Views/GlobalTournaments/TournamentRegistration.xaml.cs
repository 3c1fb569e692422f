/*
 * Shows a popup where a player picks how to pay for a tournament (cash, tourney chips, VIP points
 * or a ticket) and sends the registration request over the app's socket. OnAppearing copies the
 * caller's tournamentInfo into the view model, starts the status and ticket requests, and enables
 * the pay options the player can afford. The chosen option is kept in the visual state: in each
 * Btn1/Btn2 pair, Btn2 at opacity 1 marks the selected option, and SetTab and
 * CheckRegistrationType both rely on this. OnOK turns that choice into a tab-separated
 * REGISTERPLAYER command. Every way of closing the popup raises TournyRegisterCommand first,
 * except the deposit path, which raises it after ClosePopup.
 */
using DLToolkit.Forms.Controls;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels.Tournament;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.GlobalTournaments
{
    public partial class TournamentRegistration : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// View model shared with the XAML bindings; it holds the registration status, ticket list
        /// and the note and ticket text shown to the player.
        /// </summary>
        TournamentViewModel tvm;
        /// <summary>
        /// Must be set by the caller before the popup appears. OnAppearing and SetRegistrationList
        /// read it without a null check, so a null value ends in the catch block and is only
        /// logged.
        /// </summary>
        public TournamentInfo tournamentInfo;
        /// <summary>
        /// Registration mode code sent to the server: "R" cash, "TC" tourney chips, "VP" VIP
        /// points, "TK" ticket.
        /// </summary>
        private string TournamentType;
        /// <summary>
        /// Cleared in OnDisappearing; callers can read it to see whether the popup is still
        /// showing.
        /// </summary>
        public bool IsPageOpen;
        /// <summary>
        /// Set to true only by GetTourTicketList, after the ticket list comes back with at least
        /// one entry.
        /// </summary>
        private bool IsTicketExists;
        /// <summary>
        /// Raised with no arguments on close, cancel, back, deposit and successful registration.
        /// </summary>
        public event RegisterCommandDelegate TournyRegisterCommand;

        public TournamentRegistration()
        {
            tvm = new TournamentViewModel();
            // The binding context is set before InitializeComponent, so the XAML bindings resolve
            // against tvm as soon as they are created.
            BindingContext = tvm;
            InitializeComponent();
        }

        /// <summary>
        /// Override MEthods
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                tvm.GenericTicket = tournamentInfo.GenericTicket;
                tvm.SpecificTicket = tournamentInfo.SpecificTicket;
                // Tournamentid is converted to a number; a value that is not numeric throws, and
                // the rest of the setup is skipped.
                tvm.TourID = Convert.ToInt32(tournamentInfo.Tournamentid);
                tvm.BuyIn = tournamentInfo.BuyIn;
                tvm.TourneyChips = tournamentInfo.TourneyChips;
                tvm.VipPoints = tournamentInfo.VipPoints;
                tvm.IsFreeRoll = tournamentInfo.IsFreeRoll;
                tvm.RegisterTicketNote = "";
                // Not awaited, so tvm.playerRegStatus is filled in later. OnOK reads it when the
                // player taps OK.
                GetTourRegStatus(tvm.TourID);
                // Runs at once, using IsTicketExists as it is at this point. GetTourTicketList
                // below may change the ticket text and note again after its await finishes.
                SetRegistrationList();
                // Only tournaments flagged "Y" ask the server for the player's tickets; any other
                // value shows the no-ticket text at once.
                if (tournamentInfo.AcceptTicket == "Y")
                    GetTourTicketList();
                else
                    tvm.TicketName = "No Ticket Found"; 
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnAppearing " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// GET TOURNEY REGISTRATION STATUS
        /// </summary>
        public async void GetTourRegStatus(long TourID)
        {
            // The method is async void, so the try/catch here is the only thing that sees failures
            // from the view-model call.
            try
            {
                await tvm.GetTournamentRegStatus(TourID);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration GetTourRegStatus " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// REQUEST FOR USER AVAILABLE TICKET LIST
        /// </summary>
        public async void GetTourTicketList()
        {
            try
            {
                // The fetched list stays on tvm.tourTickets; OnTapSelectTicket checks it before it
                // opens the picker.
                tvm.tourTickets = await tvm.TourTicketList();
                if (tvm.tourTickets != null)
                {
                    // Only the ticket numbers are shown in the picker, in the order they came
                    // back.
                    List<string> tourList = tvm.tourTickets.Select(x => x.TicketNo).ToList();
                    if (tourList.Count > 0)
                    {
                        TicketPicker.ItemsSource = tourList;
                        // The first ticket is preselected. The TICKETS tab is then made active, so
                        // OK registers with this ticket unless the player picks another.
                        tvm.TicketName = tourList[0];
                        if (tvm.TicketName != null)
                        {
                            IsTicketExists = true;
                            SetTab("TICKETS");
                        }
                    }
                }
                // Covers a null list, an empty list and a first entry with a null number. In each
                // case the no-ticket text and note are shown.
                if (!IsTicketExists)
                {
                    tvm.TicketName = "No Ticket Found";
                    tvm.RegisterTicketNote = "You don't have any ticket for this tournament.";
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration GetTourTicketList " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Set Tournament Registration Details based on tournamentInfo Value
        /// </summary>
        private void SetRegistrationList()
        {
            try
            {
                // A BuyIn of "FREEROLL" leaves TourFeeTotal unset. Any other value must be
                // "fee-fee" with two integer parts: "10-1" gives 10 + 1 = 11. Other formats throw
                // and skip the rest of the setup.
                if (tournamentInfo.BuyIn == "FREEROLL")
                    tournamentInfo.BuyIn = "FREEROLL";
                else
                    tvm.TourFeeTotal = Convert.ToInt32(tournamentInfo.BuyIn.Split('-')[0]) + Convert.ToInt32(tournamentInfo.BuyIn.Split('-')[1]);

                // Freeroll tournaments mark each allowed and affordable option as selected (Btn2
                // at 1) and clear the cash marker. If several are marked, CheckRegistrationType
                // picks the first in the order R, TC, VP, TK.
                if (tvm.IsFreeRoll == "Y")
                {
                    // Tourney chips are offered only if the tournament allows them and the
                    // player's chips are at least the required amount. For example, 50 held
                    // against 50 required enables the option.
                    if (tournamentInfo.IsAllowRegWithTournyChip && App.objMainUserViewModel.PlayerTourneyChips >= tournamentInfo.TourneyChips)
                    {
                        TourneyChipsBtn1.IsEnabled = true;
                        TourneyChipsBtn2.IsEnabled = true;
                        TourneyChipsBtn1.Opacity = 0;
                        TourneyChipsBtn2.Opacity = 1;
                        LblTournyChips.IsEnabled = true;
                        LblTournyChips.TextColor = Color.White;
                    }
                    if (tournamentInfo.IsAllowRegWithVIPPoints && App.objMainUserViewModel.VIPChips >= tournamentInfo.VipPoints)
                    {
                        VIPPointsBtn1.IsEnabled = true;
                        VIPPointsBtn2.IsEnabled = true;
                        VIPPointsBtn1.Opacity = 0;
                        VIPPointsBtn2.Opacity = 1;
                        LblVIPPoints.IsEnabled = true;
                        LblVIPPoints.TextColor = Color.White;
                    }
                    // The ticket option is shown whenever the tournament accepts tickets, even
                    // with no tickets held, so the player gets the no-ticket note instead of a
                    // hidden option.
                    if (tournamentInfo.AcceptTicket == "Y")
                    {
                        UseTicketsBtn1.IsEnabled = true;
                        UseTicketsBtn2.IsEnabled = true;
                        UseTicketsBtn1.Opacity = 0;
                        UseTicketsBtn2.Opacity = 1;
                        LblUseTickets.IsEnabled = true;
                        LblUseTickets.TextColor = Color.White;
                        PicketBtn.IsVisible = true;
                        LblTicketName.IsVisible = true;
                        IconSort.IsVisible = true;
                        if (!IsTicketExists)
                        {
                            tvm.TicketName = "No Ticket Found";
                            tvm.RegisterTicketNote = "You don't have any ticket for this tournament.";
                        }
                        else
                        {
                            tvm.TicketName = "Select Ticket";
                        }
                    }
                    PayCashBtn1.Opacity = 1;
                    PayCashBtn2.Opacity = 0;
                }
                else
                {
                    // Paid tournaments enable the chip and VIP options without selecting them;
                    // only the cash option below is selected.
                    if (tournamentInfo.IsAllowRegWithTournyChip && App.objMainUserViewModel.PlayerTourneyChips >= tournamentInfo.TourneyChips)
                    {
                        TourneyChipsBtn1.IsEnabled = true;
                        TourneyChipsBtn2.IsEnabled = true;
                        LblTournyChips.IsEnabled = true;
                        LblTournyChips.TextColor = Color.White;
                    }
                    if (tournamentInfo.IsAllowRegWithVIPPoints && App.objMainUserViewModel.VIPChips >= tournamentInfo.VipPoints)
                    {
                        VIPPointsBtn1.IsEnabled = true;
                        VIPPointsBtn2.IsEnabled = true;
                        LblVIPPoints.IsEnabled = true;
                        LblVIPPoints.TextColor = Color.White;
                    }
                    // Cash is compared with the summed fee. With BuyIn "10-1" and 11 chips, cash
                    // is enabled and selected; with 10 chips only the balance note is shown.
                    if (App.objMainUserViewModel.PlayerChip >= tvm.TourFeeTotal)
                    {
                        PayCashBtn1.IsEnabled = true;
                        PayCashBtn2.IsEnabled = true;
                        LblPayCash.IsEnabled = true;
                        PayCashBtn1.Opacity = 0;
                        PayCashBtn2.Opacity = 1;
                        LblPayCash.TextColor = Color.White;
                        tvm.RegisterTicketNote = "Do you wish to pay " + tournamentInfo.BuyIn + " for this event?";
                    }
                    else
                    {
                        tvm.RegisterTicketNote = "Not enough balance to register.";
                    }
                    // Same ticket handling as in the freeroll branch, but UseTickets is enabled
                    // without being selected.
                    if(tournamentInfo.AcceptTicket == "Y")
                    {
                        UseTicketsBtn1.IsEnabled = true;
                        UseTicketsBtn2.IsEnabled = true;
                        LblUseTickets.IsEnabled = true;
                        LblUseTickets.TextColor = Color.White;
                        PicketBtn.IsVisible = true;
                        LblTicketName.IsVisible = true;
                        IconSort.IsVisible = true;
                        if (!IsTicketExists)
                        {
                            tvm.TicketName = "No Ticket Found";
                            tvm.RegisterTicketNote = "You don't have any ticket for this tournament.";
                        }
                        else
                        {
                            tvm.TicketName = "Select Ticket";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration SetRegistrationList " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// REGISTRATION OPTION TAP EVENTS
        /// </summary>
        public void OnPayCash(object sender, EventArgs args)
        {
            // Each tap handler only switches the selected option. The opacity and mode changes are
            // all done in SetTab.
            try { SetTab("CASH"); }
            catch (Exception ex) { ModCommon.TraceLog("Error TournamentRegistration OnPayCash " + ex.Message.ToString()); }
        }
        public void OnPayTourneyChips(object sender, EventArgs args)
        {
            try { SetTab("TOURNEYCHIPS"); }
            catch (Exception ex) { ModCommon.TraceLog("Error TournamentRegistration OnPayTourneyChips " + ex.Message.ToString()); }
        }
        public void OnPayVIPPoints(object sender, EventArgs args)
        {
            try { SetTab("VIPPOINTS"); }
            catch (Exception ex) { ModCommon.TraceLog("Error TournamentRegistration OnPayVIPPoints " + ex.Message.ToString()); }
        }
        public void OnUseTickets(object sender, EventArgs args)
        {
            try { SetTab("TICKETS"); }
            catch (Exception ex) { ModCommon.TraceLog("Error TournamentRegistration OnUseTickets " + ex.Message.ToString()); }
        }
        public void OnTapSelectTicket(object sender, EventArgs args)
        {
            try
            {
                // The picker opens only after the ticket request has returned a list. Before that,
                // or if it failed, the tap does nothing.
                if (tvm.tourTickets != null)
                {
                    TicketPicker.Focus();
                    TicketPicker.IsVisible = true;
                }
            }
            catch (Exception ex) { ModCommon.TraceLog("Error TournamentRegistration OnTapSelectTicket " + ex.Message.ToString()); }
        }
        /// <summary>
        /// Each case sets exactly one Btn2 to opacity 1 and the other three to 0, so
        /// CheckRegistrationType can read the choice back. It also sets the matching mode code and
        /// note. An unknown tab string changes nothing.
        /// </summary>
        private void SetTab(String RegisterOn)
        {
            try
            {
                switch (RegisterOn)
                {
                    case "CASH":
                        PayCashBtn1.Opacity = 0;
                        PayCashBtn2.Opacity = 1;

                        TourneyChipsBtn1.Opacity = 1;
                        TourneyChipsBtn2.Opacity = 0;

                        VIPPointsBtn1.Opacity = 1;
                        VIPPointsBtn2.Opacity = 0;

                        UseTicketsBtn1.Opacity = 1;
                        UseTicketsBtn2.Opacity = 0;

                        TournamentType = "R";

                        // Shows BuyIn as given, for example "10-1", not the summed TourFeeTotal.
                        tvm.RegisterTicketNote = "Do you wish to pay " + tournamentInfo.BuyIn + " for this event?";
                        break;
                    case "TOURNEYCHIPS":

                        PayCashBtn1.Opacity = 1;
                        PayCashBtn2.Opacity = 0;

                        TourneyChipsBtn1.Opacity = 0;
                        TourneyChipsBtn2.Opacity = 1;

                        VIPPointsBtn1.Opacity = 1;
                        VIPPointsBtn2.Opacity = 0;

                        UseTicketsBtn1.Opacity = 1;
                        UseTicketsBtn2.Opacity = 0;

                        TournamentType = "TC";
                        tvm.RegisterTicketNote = "Do you wish to pay by Tournament chips " + tournamentInfo.TourneyChips.ToString() + " for this event?";
                        break;
                    case "VIPPOINTS":
                        PayCashBtn1.Opacity = 1;
                        PayCashBtn2.Opacity = 0;

                        TourneyChipsBtn1.Opacity = 1;
                        TourneyChipsBtn2.Opacity = 0;

                        VIPPointsBtn1.Opacity = 0;
                        VIPPointsBtn2.Opacity = 1;

                        UseTicketsBtn1.Opacity = 1;
                        UseTicketsBtn2.Opacity = 0;

                        TournamentType = "VP";
                        tvm.RegisterTicketNote = "Do you wish to pay by VIP Points " + tournamentInfo.VipPoints.ToString() + " for this event?";
                        break;
                    case "TICKETS":
                        PayCashBtn1.Opacity = 1;
                        PayCashBtn2.Opacity = 0;

                        TourneyChipsBtn1.Opacity = 1;
                        TourneyChipsBtn2.Opacity = 0;

                        VIPPointsBtn1.Opacity = 1;
                        VIPPointsBtn2.Opacity = 0;

                        UseTicketsBtn1.Opacity = 0;
                        UseTicketsBtn2.Opacity = 1;

                        TournamentType = "TK";
                        // The congratulation note appears only when a ticket was found. Otherwise
                        // the earlier no-ticket note stays.
                        if (IsTicketExists)
                        {
                            tvm.RegisterTicketNote = "Congratulations!!! You already have a ticket for this tournament.";
                        }
                        break;
                }
            }
            catch (Exception ex) { ModCommon.TraceLog("Error TournamentRegistration SetTab " + ex.Message.ToString()); }
        }

        /// <summary>
        /// Close Popup && Set Model
        /// </summary>
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            // The listener is told before the popup is removed.
            if (TournyRegisterCommand != null)
                TournyRegisterCommand();
            ClosePopup();
        }

        /// <summary>
        /// Reads the mode back from the Btn2 opacities in the fixed order R, TC, VP, TK. If none is
        /// at 1, TournamentType keeps its earlier value, which may still be null.
        /// </summary>
        public void CheckRegistrationType()
        {
            if (PayCashBtn2.Opacity == 1)
                TournamentType = "R";
            else if ( TourneyChipsBtn2.Opacity == 1)
                TournamentType = "TC";
            else if ( VIPPointsBtn2.Opacity == 1)
                TournamentType = "VP";
            else if ( UseTicketsBtn2.Opacity == 1)
                TournamentType = "TK";
        }

        private void OnOK(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // The mode is taken from the visual state, so it matches whichever option is
                // highlighted when OK is tapped.
                CheckRegistrationType();
                // The status comes from GetTourRegStatus. Any value other than "Y" is reported as
                // already registered.
                if (tvm.playerRegStatus.REGALWD == "Y")
                {
                    string registerCommand = string.Empty;
                    // This check runs first, so a tournament with a zero minimum and WithOutTicket
                    // "true" always registers with FREEROLLTICKET and mode "O", whatever tab is
                    // selected.
                    if (Convert.ToDouble(tvm.playerRegStatus.MinLimit) == 0 && tvm.WithOutTicket == "true")
                    {
                        // Field order is: command, tournament id, email, ticket field, "R", IP
                        // address, mode, device, then a newline ending the message.
                        registerCommand = String.Format("REGISTERPLAYER" + "\t" + "{0}" + "\t" + "{1}" + "\t" + "FREEROLLTICKET" + "\t" + "R" + "\t" + "{2}" + "\t" + "O" + "\t" + "{3}" + "\n",
                            tvm.TourID, App.objMainUserViewModel.UserEmail, ModCommon.MyIPAddress, ModCommon.CurrentDevice);
                    }
                    else if (Convert.ToDouble(tvm.playerRegStatus.MinLimit) >= 0 && TournamentType == "R" && App.objMainUserViewModel.PlayerChip >= Convert.ToDouble(tvm.playerRegStatus.MinLimit))
                    {
                        // The cash branch compares chips with MinLimit, not TourFeeTotal. With
                        // MinLimit "11" and 10 chips, no command is built and the toast falls
                        // through to "Not Enough Balance to register".
                        registerCommand = String.Format("REGISTERPLAYER" + "\t" + "{0}" + "\t" + "{1}" + "\t" + "" + "\t" + "R" + "\t" + 
                            "{2}" + "\t" + "RM" + "\t" + "{3}" + "\n", tvm.TourID, App.objMainUserViewModel.UserEmail, ModCommon.MyIPAddress, ModCommon.CurrentDevice);
                    }
                    else if (TournamentType == "TC" && App.objMainUserViewModel.PlayerTourneyChips >= Convert.ToDouble(tvm.playerRegStatus.MinLimit))
                    {
                        registerCommand = String.Format("REGISTERPLAYER" + "\t" + "{0}" + "\t" + "{1}" + "\t" + "" + "\t" + "R" + "\t" +
                            "{2}" + "\t" + "TC" + "\t" + "{3}" + "\n", tvm.TourID, App.objMainUserViewModel.UserEmail, ModCommon.MyIPAddress, ModCommon.CurrentDevice);
                    }
                    else if (TournamentType == "VP" && App.objMainUserViewModel.VIPChips >= Convert.ToDouble(tvm.playerRegStatus.MinLimit))
                    {
                        registerCommand = String.Format("REGISTERPLAYER" + "\t" + "{0}" + "\t" + "{1}" + "\t" + "" + "\t" + "R" + "\t" +
                            "{2}" + "\t" + "VP" + "\t" + "{3}" + "\n", tvm.TourID, App.objMainUserViewModel.UserEmail, ModCommon.MyIPAddress, ModCommon.CurrentDevice);
                    }
                    else if (TournamentType == "TK" && tvm.TicketName != "Select Ticket" && tvm.TicketName != "No Ticket Found" && !String.IsNullOrEmpty(tvm.TicketName))
                    {
                        // Only the text before the first '|' is sent, trimmed. For example, "T1 |
                        // extra" sends "T1"; a name without '|' is sent whole.
                        var ticket = tvm.TicketName.Split('|')[0].ToString().Trim();
                        registerCommand = String.Format("REGISTERPLAYER" + "\t" + "{0}" + "\t" + "{1}" + "\t" + "{2}" + "\t" + "R" + "\t" +
                            "{3}" + "\t" + "TK" + "\t" + "{4}" + "\n", tvm.TourID, App.objMainUserViewModel.UserEmail, ticket, ModCommon.MyIPAddress, ModCommon.CurrentDevice);
                    }
                    // An empty registerCommand means no branch matched. Nothing is sent, and a
                    // toast below explains why.
                    if (!String.IsNullOrWhiteSpace(registerCommand))
                    {
                        // If no send command is available, nothing is sent, no toast is shown and
                        // the popup stays open.
                        if (App.objMainUserViewModel.objAsyncSocketClient.SendCommand != null)
                        {
                            App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(registerCommand);
                            // A credit refresh is requested right after the registration, so
                            // balances can update.
                            App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(String.Format("CREDITINFO" + "\n"));
                            if (TournyRegisterCommand != null)
                                TournyRegisterCommand();
                            ClosePopup();
                        }
                    }
                    else
                    {
                        // The ticket message is for the ticket mode only.
                        if ((String.IsNullOrEmpty(tvm.TicketName) ||
                            tvm.TicketName == "Select Ticket" || tvm.TicketName == "No Ticket Found") && TournamentType == "TK")
                            CustomToast.ShortMessage("You don't have any ticket for this tournament");
                        else if (TournamentType == "TC" && App.objMainUserViewModel.PlayerTourneyChips < Convert.ToDouble(tvm.playerRegStatus.MinLimit))
                            CustomToast.ShortMessage("Not enough tourney chips to register");
                        else if (TournamentType == "VP" && App.objMainUserViewModel.VIPChips < Convert.ToDouble(tvm.playerRegStatus.MinLimit))
                            CustomToast.ShortMessage("Not enough VIP points to register");
                        else CustomToast.ShortMessage("Not Enough Balance to register");
                    }
                }
                else
                {
                    // Shown whenever REGALWD is not "Y".
                    CustomToast.ShortMessage("You are already Registered for this tournament");
                }
            }
            catch (Exception ex) { ModCommon.TraceLog("Error TournamentRegistration OnOK " + ex.Message.ToString()); }
        }

        /// <summary>
        /// Close POPUP
        /// </summary>
        private void OnBtnCancel(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Cancel behaves like the close button, but its exceptions are caught and logged.
                if (TournyRegisterCommand != null)
                    TournyRegisterCommand();
                ClosePopup();
            }
            catch (Exception ex) { ModCommon.TraceLog("Error TournamentRegistration OnCancel " + ex.Message.ToString()); }
        }

        private void OnBtnDepositClick(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // The cashier page is pushed on the main thread. ClosePopup below runs without
                // waiting for it, so the popup and the cashier push happen independently.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // A second cashier is not pushed if one is already the top modal page.
                        if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(Cashier.CashierHomePage))
                        {
                            App.objMainUserViewModel.isBackBtnVisible = true;
                            Navigation.PushModalAsync(new Cashier.CashierHomePage("DEPOSIT"));
                        }
                    }
                    catch (Exception) { }
                });
                ClosePopup();
                if (TournyRegisterCommand != null)
                    TournyRegisterCommand();
            }
            catch (Exception ex) { ModCommon.TraceLog("Error TournamentRegistration OnDeposit " + ex.Message.ToString()); }
        }

        private void TicketPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The index is -1 when the selection is cleared. Such changes are ignored, so the
                // ticket name is kept.
                if (TicketPicker.SelectedIndex >= 0)
                {
                    // The picked ticket number replaces the shown name, which OnOK later splits on
                    // '|'.
                    tvm.TicketName = TicketPicker.Items[TicketPicker.SelectedIndex];
                    TicketPicker.IsVisible = false;
                }
            }
            catch (Exception ex) { ModCommon.TraceLog("Error TournamentRegistration TicketPicker_SelectedIndexChanged " + ex.Message.ToString()); }
        }

        public async void ClosePopup()
        {
            // The pop is skipped when no popup is on the stack. The animated PopAsync removes the
            // topmost popup, which is assumed to be this one.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            if (TournyRegisterCommand != null)
                TournyRegisterCommand();
            // Returning false lets the base back-button handling run after the listener has been
            // told.
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }

    }
}
