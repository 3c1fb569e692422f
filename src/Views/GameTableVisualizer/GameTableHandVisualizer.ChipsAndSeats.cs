/*
 * Builds the replay page's chip, pot and dealer-button overlays and handles seat-level replay
 * actions. Each overlay is added to MainGridLayout hidden, centred and spanning every row and
 * column, so TranslateTo can move it from the grid's centre to a seat's place. Fold, muck, all-in
 * and forwarded commands become NotifyPlayerControl calls on objBaseGameTable, which each
 * CSTVisualizerPlayerControl filters by seat number. Reserve and card actions instead reach the
 * seat controls directly through GetSeatControl on the main thread. PlayerChips, PlayerSidePots
 * and DealerButton must run after the grid's rows and columns exist, or each overlay spans only
 * the first cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.Views.GameTables;
using TelviVia.Views.GameTables.SubViews;
using Xamarin.Forms;

namespace TelviVia.Views.GameTableVisualizer
{
    public partial class GameTableHandVisualizer : ContentPage
    {
        #region Chips, pots and dealer button
        /// <summary>
        /// The names of the winners of the hand, from the seat actions.
        /// </summary>
        string PlayerActionWinners;

        CSTImageChip NewChip()
        {
            var objChip = new CSTImageChip { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, IsVisible = false };
            // Math.Max keeps the span at least 1, since a grid with no definitions yet would give
            // a span of 0.
            Grid.SetRowSpan(objChip, Math.Max(1, MainGridLayout.RowDefinitions.Count));
            Grid.SetColumnSpan(objChip, Math.Max(1, MainGridLayout.ColumnDefinitions.Count));
            MainGridLayout.Children.Add(objChip);
            return objChip;
        }

        /// <summary>
        /// The seats' bet stacks and the main pot.
        /// </summary>
        public void PlayerChips()
        {
            // Seat n's bet stack is PlayerChipn, which GetPlayerChip maps back from a seat number.
            MainPot = NewChip();
            PlayerChip1 = NewChip(); PlayerChip2 = NewChip(); PlayerChip3 = NewChip(); PlayerChip4 = NewChip(); PlayerChip5 = NewChip();
            PlayerChip6 = NewChip(); PlayerChip7 = NewChip(); PlayerChip8 = NewChip(); PlayerChip9 = NewChip(); PlayerChip10 = NewChip();
        }

        /// <summary>
        /// The nine side pots.
        /// </summary>
        public void PlayerSidePots()
        {
            SidePot1 = NewChip(); SidePot2 = NewChip(); SidePot3 = NewChip(); SidePot4 = NewChip(); SidePot5 = NewChip();
            SidePot6 = NewChip(); SidePot7 = NewChip(); SidePot8 = NewChip(); SidePot9 = NewChip();
        }

        public void DealerButton()
        {
            // Hidden at first, and centred over the whole grid like the chips so it can be
            // translated from the same origin.
            DealerBtn = new Image { Source = "dealer.png", HeightRequest = 20, WidthRequest = 20, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, IsVisible = false };
            Grid.SetRowSpan(DealerBtn, Math.Max(1, MainGridLayout.RowDefinitions.Count));
            Grid.SetColumnSpan(DealerBtn, Math.Max(1, MainGridLayout.ColumnDefinitions.Count));
            MainGridLayout.Children.Add(DealerBtn);
        }

        /// <summary>
        /// Side pot n's share reaching its winner: the pot's stack shows the amount left.
        /// </summary>
        void PlaySidePotMovment(double SidePotValue)
        {
            try
            {
                // Only writes the amount to the console log.
                ModCommon.ConsoleWriteLine("GameTableHandVisualizer side pot moved " + SidePotValue);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer PlaySidePotMovment " + ex.Message);
            }
        }

        double GetPlayerChipXCoOrdinate(int SeatNo)
        {
            // A null map or a seat missing from PlayerChipCoordinate gives 0, which leaves a chip
            // at its untranslated centre.
            return PlayerChipCoordinate != null && PlayerChipCoordinate.ContainsKey(SeatNo) ? PlayerChipCoordinate[SeatNo].X : 0;
        }

        double GetPlayerChipYCoOrdinate(int SeatNo)
        {
            return PlayerChipCoordinate != null && PlayerChipCoordinate.ContainsKey(SeatNo) ? PlayerChipCoordinate[SeatNo].Y : 0;
        }
        #endregion

        #region Seats
        /// <summary>
        /// The seats of the table's size take their places (PlayerPositionArray holds the seats in
        /// slot order); a replay has no free seats to offer, so the others stay hidden.
        /// </summary>
        private void OnOpenPlayerSeatControlAction()
        {
            try
            {
                // Example: "6" gives seats 1 to 6; a value that is not a number throws and is
                // logged, leaving PlayerPositionArray as it was.
                int Maxplayers = Convert.ToInt32(objTable.Maxplayers);
                PlayerPositionArray = Enumerable.Range(1, Maxplayers).ToList();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer - OnOpenPlayerSeatControlAction " + ex.Message);
            }
        }

        private void OnReserveAction(string[] Seats, string Email)
        {
            // Only the seat numbers take part in marking.
            OnMarkReserveAction(Seats);
        }

        private void OnMarkReserveAction(string[] Seats)
        {
            try
            {
                // Blank entries are skipped, but a seat that is not a number throws and stops the
                // marking of the seats after it.
                foreach (string seat in Seats.Where(s => !string.IsNullOrWhiteSpace(s)))
                {
                    OnSetReserveUnReserveAction(Convert.ToInt32(seat), true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer - OnMarkReserveAction " + ex.Message);
            }
        }

        private void OnSetReserveUnReserveAction(int SeatNo, bool IsReserve)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Looking up the seat and changing its state both happen on the main thread.
                    var objSeat = GetSeatControl(SeatNo);
                    // A SEATED player is never turned into RESERVED, and unreserving hides only
                    // seats that are RESERVED, so a seated player stays visible.
                    if (IsReserve && objSeat.PlayerControlState != PlayerState.SEATED)
                        objSeat.PlayerControlState = PlayerState.RESERVED;
                    else if (!IsReserve && objSeat.PlayerControlState == PlayerState.RESERVED)
                        objSeat.PlayerControlState = PlayerState.HIDE;
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer - OnSetReserveUnReserveAction " + ex.Message);
            }
        }

        /// <summary>
        /// PLAYERCARDS: [2..] "seat&amp;card&amp;card..."; the cards go to their seats.
        /// </summary>
        private void OnSetPlayerCardsAnimationAction(string[] objCommand)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Example: a field "3&12&40" puts card 12 at position 1 and card 40 at
                    // position 2 of seat 3.
                    foreach (string seatCards in objCommand.Skip(2))
                    {
                        string[] parts = seatCards.Split('&');
                        var objSeat = GetSeatControl(Convert.ToInt32(parts[0]));
                        for (int i = 1; i < parts.Length; i++)
                        {
                            // The cards are awaited one by one in field order, so the positions
                            // fill left to right.
                            await objSeat.ShowPlayerCard(i, Convert.ToInt32(parts[i]));
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer - OnSetPlayerCardsAnimationAction " + ex.Message);
            }
        }

        /// <summary>
        /// The cards of all seats (PLAYERCARDS) go to the seat controls.
        /// </summary>
        private Task ObjGameTablesViewModel_UpdateGameTable(CmdEventArgs e)
        {
            // The command is passed on unchanged, and only the seat control with that seat number,
            // or every seat for CLEARDETAILS to seat 0, acts on it.
            objBaseGameTable?.NotifyPlayerControl(e.playerSeatNo, e.command, e.objCommandDetails);
            return Task.CompletedTask;
        }

        /// <summary>
        /// A seat that folds: its cards dim.
        /// </summary>
        private Task ImPlayerFoldCard(CSTVisualizerPlayerControl objPlayer)
        {
            // A single empty field is enough, because HIDECARDSFOLD reads no details.
            objBaseGameTable?.NotifyPlayerControl(objPlayer.PlayerSeatPosition, "HIDECARDSFOLD", new[] { "" });
            return Task.CompletedTask;
        }

        private Task ImPlayerMuckCard(CSTVisualizerPlayerControl objPlayer)
        {
            // A muck is shown the same way as a fold, by dimming the cards.
            objBaseGameTable?.NotifyPlayerControl(objPlayer.PlayerSeatPosition, "HIDECARDSFOLD", new[] { "" });
            return Task.CompletedTask;
        }

        /// <summary>
        /// A seat all in: its stack goes to its bet place.
        /// </summary>
        private async Task ImPlayerAllIn(CSTVisualizerPlayerControl objPlayer, double X, double Y)
        {
            try
            {
                // "All-In" is not a winner word, so the seat's action label shows it as is.
                objBaseGameTable?.NotifyPlayerControl(objPlayer.PlayerSeatPosition, "CALLOUT", new[] { "All-In" });
                var objChip = GetPlayerChip(objPlayer.PlayerSeatPosition);
                if (objChip != null)
                    await objChip.TranslateTo(X, Y, 250);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer - ImPlayerAllIn " + ex.Message);
            }
        }

        CSTImageChip GetPlayerChip(int SeatNo)
        {
            switch (SeatNo)
            {
                case 1: return PlayerChip1;
                case 2: return PlayerChip2;
                case 3: return PlayerChip3;
                case 4: return PlayerChip4;
                case 5: return PlayerChip5;
                case 6: return PlayerChip6;
                case 7: return PlayerChip7;
                case 8: return PlayerChip8;
                case 9: return PlayerChip9;
                case 10: return PlayerChip10;
                // Seats outside 1 to 10 give null, which ImPlayerAllIn checks before moving a
                // chip.
                default: return null;
            }
        }
        #endregion
    }
}
