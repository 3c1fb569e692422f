/*
 * Animates the end of a betting round and the end of a hand on a ten-seat table page.
 * CollectAllChipsToPot moves every seat's bet chip to one pot view and then writes the pot totals
 * from sidePotArray and ObjMainPot. SetPlayerChipAmountZero and SetDeafultChipLocation then clear
 * the chip amounts and give each chip a default spot counted from the local player's seat.
 * OnSetAllPlayerAction turns a per-seat action string into a fold, muck or all-in animation or a
 * winner name, and SetWinningCards marks board cards that are not among five given cards. The
 * other methods set a seat's credit, its colour note and the dealer button position, all through
 * the shared view model, PlayerPositionArray and the coordinate tables.
 */
using Plugin.SimpleAudioPlayer;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.Views.GameTables;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.GameTableVisualizer
{
    public partial class GameTableHandVisualizer : ContentPage, IDisposable
    {
        #region Animation - Collect Chips from All Players their Player Position to Centered Pot Positions.
        /// <summary>
        /// Returns only after the pot totals are written and IsPlayerChipsVisible is cleared, about
        /// 600 ms after the call. The chip animations are started but not awaited, so an awaiting
        /// caller resumes once the pots are updated, not when each chip reaches its end point.
        /// </summary>
        private async Task CollectAllChipsToPot()
        {
            try
            {
                // The sound step has its own try/catch, so a failure there is swallowed and cannot
                // stop the chip sweep below.
                try
                {
                    // The sound plays only while chips are shown. This method clears the flag at
                    // its end, so a repeated call stays silent unless the flag is raised again
                    // elsewhere.
                    if (objGameTablesViewModel.IsPlayerChipsVisible)
                    {
                        PlayGameTableSound("Pot");
                    }
                }
                catch (Exception) { }
                // All ten chips fly to one shared target, so only one pot view receives the
                // animation even when several pots exist.
                PlayerChipCoOrdinates potTarget = new PlayerChipCoOrdinates();
                // The key count minus one picks the side pot: keys {0, 1, 2} give 3 - 1 = 2 and
                // target SidePot2. An empty dictionary gives -1, one key gives 0, and eleven or
                // more keys give 10 or more; all of these fall to the default and target MainPot.
                // The choice rests on the count, not on the largest key, so keys {0, 3} still give
                // 1 and SidePot1.
                switch (sidePotArray.Keys.Count - 1)
                {
                    case 1: potTarget.X = SidePot1.TranslationX; potTarget.Y = SidePot1.TranslationY; break;
                    case 2: potTarget.X = SidePot2.TranslationX; potTarget.Y = SidePot2.TranslationY; break;
                    case 3: potTarget.X = SidePot3.TranslationX; potTarget.Y = SidePot3.TranslationY; break;
                    case 4: potTarget.X = SidePot4.TranslationX; potTarget.Y = SidePot4.TranslationY; break;
                    case 5: potTarget.X = SidePot5.TranslationX; potTarget.Y = SidePot5.TranslationY; break;
                    case 6: potTarget.X = SidePot6.TranslationX; potTarget.Y = SidePot6.TranslationY; break;
                    case 7: potTarget.X = SidePot7.TranslationX; potTarget.Y = SidePot7.TranslationY; break;
                    case 8: potTarget.X = SidePot8.TranslationX; potTarget.Y = SidePot8.TranslationY; break;
                    case 9: potTarget.X = SidePot9.TranslationX; potTarget.Y = SidePot9.TranslationY; break;
                    // The target is read from the pot view's current translation, so the pot views
                    // must already be placed when this runs.
                    default: potTarget.X = MainPot.TranslationX; potTarget.Y = MainPot.TranslationY; break;
                }

                // Each chip gets two separate Animate calls, one per axis, running 500 ms at a 16
                // ms frame rate with CubicOut easing and starting from the chip's current
                // translation. The handle names differ per chip and per axis. Xamarin.Forms aborts
                // a running animation on the same element that has the same name, so a shared name
                // would cancel the X move when the Y move starts.
                PlayerChip1.Animate("PlayerChip1X", v => PlayerChip1.TranslationX = v, PlayerChip1.TranslationX, potTarget.X, 16, 500, Easing.CubicOut);
                // Only the Y animation has a finished callback, which sets this chip's displayed
                // amount to 0 when its move ends.
                PlayerChip1.Animate("PlayerChip1Y", v => PlayerChip1.TranslationY = v, PlayerChip1.TranslationY, potTarget.Y, 16, 500, Easing.CubicOut, (v, d) => PlayerChip1.PlayerChipValue = 0);

                // Chips 2 to 10 repeat the same pattern. All ten chip views are animated
                // unconditionally, whether or not their seat is taken.
                PlayerChip2.Animate("PlayerChip2X", v => PlayerChip2.TranslationX = v, PlayerChip2.TranslationX, potTarget.X, 16, 500, Easing.CubicOut);
                PlayerChip2.Animate("PlayerChip2Y", v => PlayerChip2.TranslationY = v, PlayerChip2.TranslationY, potTarget.Y, 16, 500, Easing.CubicOut, (v, d) => PlayerChip2.PlayerChipValue = 0);

                PlayerChip3.Animate("PlayerChip3X", v => PlayerChip3.TranslationX = v, PlayerChip3.TranslationX, potTarget.X, 16, 500, Easing.CubicOut);
                PlayerChip3.Animate("PlayerChip3Y", v => PlayerChip3.TranslationY = v, PlayerChip3.TranslationY, potTarget.Y, 16, 500, Easing.CubicOut, (v, d) => PlayerChip3.PlayerChipValue = 0);

                PlayerChip4.Animate("PlayerChip4X", v => PlayerChip4.TranslationX = v, PlayerChip4.TranslationX, potTarget.X, 16, 500, Easing.CubicOut);
                PlayerChip4.Animate("PlayerChip4Y", v => PlayerChip4.TranslationY = v, PlayerChip4.TranslationY, potTarget.Y, 16, 500, Easing.CubicOut, (v, d) => PlayerChip4.PlayerChipValue = 0);

                PlayerChip5.Animate("PlayerChip5X", v => PlayerChip5.TranslationX = v, PlayerChip5.TranslationX, potTarget.X, 16, 500, Easing.CubicOut);
                PlayerChip5.Animate("PlayerChip5Y", v => PlayerChip5.TranslationY = v, PlayerChip5.TranslationY, potTarget.Y, 16, 500, Easing.CubicOut, (v, d) => PlayerChip5.PlayerChipValue = 0);

                PlayerChip6.Animate("PlayerChip6X", v => PlayerChip6.TranslationX = v, PlayerChip6.TranslationX, potTarget.X, 16, 500, Easing.CubicOut);
                PlayerChip6.Animate("PlayerChip6Y", v => PlayerChip6.TranslationY = v, PlayerChip6.TranslationY, potTarget.Y, 16, 500, Easing.CubicOut, (v, d) => PlayerChip6.PlayerChipValue = 0);

                PlayerChip7.Animate("PlayerChip7X", v => PlayerChip7.TranslationX = v, PlayerChip7.TranslationX, potTarget.X, 16, 500, Easing.CubicOut);
                PlayerChip7.Animate("PlayerChip7Y", v => PlayerChip7.TranslationY = v, PlayerChip7.TranslationY, potTarget.Y, 16, 500, Easing.CubicOut, (v, d) => PlayerChip7.PlayerChipValue = 0);

                PlayerChip8.Animate("PlayerChip8X", v => PlayerChip8.TranslationX = v, PlayerChip8.TranslationX, potTarget.X, 16, 500, Easing.CubicOut);
                PlayerChip8.Animate("PlayerChip8Y", v => PlayerChip8.TranslationY = v, PlayerChip8.TranslationY, potTarget.Y, 16, 500, Easing.CubicOut, (v, d) => PlayerChip8.PlayerChipValue = 0);

                PlayerChip9.Animate("PlayerChip9X", v => PlayerChip9.TranslationX = v, PlayerChip9.TranslationX, potTarget.X, 16, 500, Easing.CubicOut);
                PlayerChip9.Animate("PlayerChip9Y", v => PlayerChip9.TranslationY = v, PlayerChip9.TranslationY, potTarget.Y, 16, 500, Easing.CubicOut, (v, d) => PlayerChip9.PlayerChipValue = 0);

                PlayerChip10.Animate("PlayerChip10X", v => PlayerChip10.TranslationX = v, PlayerChip10.TranslationX, potTarget.X, 16, 500, Easing.CubicOut);
                PlayerChip10.Animate("PlayerChip10Y", v => PlayerChip10.TranslationY = v, PlayerChip10.TranslationY, potTarget.Y, 16, 500, Easing.CubicOut, (v, d) => PlayerChip10.PlayerChipValue = 0);

                // The 600 ms wait outlasts the 500 ms sweep, so the pot totals change only after
                // the chips arrive. The update runs on the main thread and is awaited, so the totals
                // are set before the visibility flag below is cleared.
                await Task.Delay(600);
                // The pot views are written through Device.InvokeOnMainThreadAsync, so the updates
                // run on the UI thread whichever thread resumed after the delay.
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    // When pots are recorded, each pot view is written only if its key exists, so
                    // a pot missing from the dictionary keeps the value it last showed.
                    if (sidePotArray.Keys.Count > 0)
                    {
                        // Key 0 stands for the main pot, but the value shown comes from
                        // ObjMainPot, not from sidePotArray[0].
                        if (sidePotArray.ContainsKey(0)) { MainPot.PlayerChipValue = ObjMainPot; }
                        // Keys 1 to 9 map straight to SidePot1 to SidePot9. A key of 10 or higher
                        // has no view and is not shown.
                        if (sidePotArray.ContainsKey(1)) { SidePot1.PlayerChipValue = sidePotArray[1]; }
                        if (sidePotArray.ContainsKey(2)) { SidePot2.PlayerChipValue = sidePotArray[2]; }
                        if (sidePotArray.ContainsKey(3)) { SidePot3.PlayerChipValue = sidePotArray[3]; }
                        if (sidePotArray.ContainsKey(4)) { SidePot4.PlayerChipValue = sidePotArray[4]; }
                        if (sidePotArray.ContainsKey(5)) { SidePot5.PlayerChipValue = sidePotArray[5]; }
                        if (sidePotArray.ContainsKey(6)) { SidePot6.PlayerChipValue = sidePotArray[6]; }
                        if (sidePotArray.ContainsKey(7)) { SidePot7.PlayerChipValue = sidePotArray[7]; }
                        if (sidePotArray.ContainsKey(8)) { SidePot8.PlayerChipValue = sidePotArray[8]; }
                        if (sidePotArray.ContainsKey(9)) { SidePot9.PlayerChipValue = sidePotArray[9]; }
                    }
                    else
                    {
                        // No recorded pots: only the main pot is written, with ObjMainPot.
                        MainPot.PlayerChipValue = ObjMainPot;
                    }
                });

                // Cleared only after the pot write has finished on the main thread. This also
                // turns off the sound check at the top of this method for later calls.
                objGameTablesViewModel.IsPlayerChipsVisible = false;
            }
            catch (Exception Ex)
            {
                // Any failure in the sweep or the pot update is logged with its stack trace and
                // not rethrown, so an awaiting caller carries on as if the collect had finished.
                ModCommon.TraceLog("Error GameTableHandVisualizer - CollectAllChipsToPot " + Ex.Message + Ex.StackTrace);
            }
        }

        /// <summary>
        /// Invoked on Collect All Chips To Pot - Complete - 500 - After Animation Complete
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        void OnCompleteCollectAllChipsToPot(double v1, bool v2)
        {
            // The (double, bool) signature matches a Xamarin.Forms animation finished callback.
            // Both follow-ups are fire-and-forget, each with its own 1000 ms delay, so this method
            // returns at once and the two run in no fixed order relative to each other.
            try
            {
                // The continuation is not marshalled to the main thread here, and its task is
                // discarded, so an exception inside it would never reach this catch.
                // SetPlayerChipAmountZero logs its own errors.
                _ = Task.Delay(1000).ContinueWith(t => { SetPlayerChipAmountZero(); });

                // Runs after an equal but independent delay, so the default locations may be set
                // before or after the amounts are zeroed.
                _ = Task.Delay(1000).ContinueWith(t => { SetDeafultChipLocation(); });
            }
            catch (Exception Ex)
            {
                // Only failures while scheduling the two delays arrive here.
                ModCommon.TraceLog("Error GameTableHandVisualizer - OnCompleteCollectAllChipsToPot " + Ex.Message + Ex.StackTrace);
            }
        }

        /// <summary>
        /// Make Player Chip Amount Zero
        /// </summary>
        void SetPlayerChipAmountZero()
        {
            try
            {
                // Clears the displayed amount of all ten chips in order 1 to 10. If one assignment
                // throws, the chips after it keep their value and the error is logged.
                PlayerChip1.PlayerChipValue = 0; PlayerChip2.PlayerChipValue = 0; PlayerChip3.PlayerChipValue = 0; PlayerChip4.PlayerChipValue = 0;
                PlayerChip5.PlayerChipValue = 0; PlayerChip6.PlayerChipValue = 0; PlayerChip7.PlayerChipValue = 0; PlayerChip8.PlayerChipValue = 0;
                PlayerChip9.PlayerChipValue = 0; PlayerChip10.PlayerChipValue = 0;
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer SetPlayerChipAmountZero " + Ex.Message + Ex.StackTrace);
            }
        }

        /// <summary>
        /// Set Player Chip to Default Location
        /// </summary>
        void SetDeafultChipLocation()
        {
            try
            {
                // index walks PlayerPositionArray from its first entry and supplies the coordinate
                // key. seatPosition walks the same list from the local player's entry and supplies
                // the chip to update. Together they rotate the seats, so the local player's chip
                // always takes the coordinate keyed by the list's first entry.
                int index = 0;
                // A negative MySeatNo (no local seat) starts the walk at position 0, so each chip
                // takes its own seat's coordinate. A MySeatNo that is not in the list makes
                // IndexOf return -1, and the first indexing below throws into the catch, so no
                // defaults change.
                int seatPosition = objGameTablesViewModel.MySeatNo < 0 ? 0 : PlayerPositionArray.IndexOf(objGameTablesViewModel.MySeatNo);
                int SetPosition = PlayerPositionArray.IndexOf(objGameTablesViewModel.MySeatNo);
                // One pass per listed seat. Each chip whose number appears in PlayerPositionArray
                // gets a default position. A chip whose number is absent keeps its old defaults.
                for (int i = 0; i < PlayerPositionArray.Count; i++)
                {
                    // Example with PlayerPositionArray = [1, 2, 3, 4] and MySeatNo = 3:
                    // seatPosition starts at 2. Pass 0 gives chip 3 coordinate key 1, pass 1 gives
                    // chip 4 key 2, pass 2 wraps to chip 1 with key 3, and pass 3 gives chip 2 key
                    // 4.
                    SetPosition = PlayerPositionArray[index];

                    // The seat number at seatPosition picks which chip view is updated. A value
                    // outside 1 to 10 matches no case, and that pass changes nothing.
                    switch (PlayerPositionArray[seatPosition])
                    {
                        // Only DefaultX and DefaultY change here. The chip's current translation
                        // stays where CollectAllChipsToPot moved it.
                        case 1: PlayerChip1.DefaultX = PlayerChipCoordinate[SetPosition].X; PlayerChip1.DefaultY = PlayerChipCoordinate[SetPosition].Y; break;
                        case 2: PlayerChip2.DefaultX = PlayerChipCoordinate[SetPosition].X; PlayerChip2.DefaultY = PlayerChipCoordinate[SetPosition].Y; break;
                        case 3: PlayerChip3.DefaultX = PlayerChipCoordinate[SetPosition].X; PlayerChip3.DefaultY = PlayerChipCoordinate[SetPosition].Y; break;
                        case 4: PlayerChip4.DefaultX = PlayerChipCoordinate[SetPosition].X; PlayerChip4.DefaultY = PlayerChipCoordinate[SetPosition].Y; break;
                        case 5: PlayerChip5.DefaultX = PlayerChipCoordinate[SetPosition].X; PlayerChip5.DefaultY = PlayerChipCoordinate[SetPosition].Y; break;
                        case 6: PlayerChip6.DefaultX = PlayerChipCoordinate[SetPosition].X; PlayerChip6.DefaultY = PlayerChipCoordinate[SetPosition].Y; break;
                        case 7: PlayerChip7.DefaultX = PlayerChipCoordinate[SetPosition].X; PlayerChip7.DefaultY = PlayerChipCoordinate[SetPosition].Y; break;
                        case 8: PlayerChip8.DefaultX = PlayerChipCoordinate[SetPosition].X; PlayerChip8.DefaultY = PlayerChipCoordinate[SetPosition].Y; break;
                        case 9: PlayerChip9.DefaultX = PlayerChipCoordinate[SetPosition].X; PlayerChip9.DefaultY = PlayerChipCoordinate[SetPosition].Y; break;
                        case 10: PlayerChip10.DefaultX = PlayerChipCoordinate[SetPosition].X; PlayerChip10.DefaultY = PlayerChipCoordinate[SetPosition].Y; break;
                    }

                    index++;
                    // seatPosition wraps to 0 at the end of the list, so the walk continues with
                    // the seats listed before the local player's.
                    seatPosition++;
                    if (seatPosition >= PlayerPositionArray.Count)
                    {
                        seatPosition = 0;
                    }
                }
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer SetDeafultChipLocation " + Ex.Message + Ex.StackTrace);
            }
        }
        #endregion

        #region Set Each Players Action - Fold, Allin, Muck 
        /// <summary>
        /// Invoked when Server announces about players action Fold, Allin, Muck 
        /// </summary>
        /// <param name="obj">Seat Position</param>
        /// <param name="obj2">Player Action -Fold, Allin, Muck </param>
        async void OnSetAllPlayerAction(string obj, string[] obj2)
        {
            try
            {
                // obj is '#'-separated with the seat number first, and nothing after it is read
                // here. A non-numeric first part makes Convert.ToInt32 throw, and the call only
                // logs the error.
                string[] cmdArray = (obj.Split('#'));
                int seatPosition = Convert.ToInt32(cmdArray[0]);
                // Cleared on every call and then set only when this seat's action is a win. It
                // therefore holds at most one name, followed by a comma.
                this.PlayerActionWinners = "";

                // obj2 is read at seatPosition - 1 (zero-based), while SeatArray is read at the
                // seat number itself. A seat outside 1 to 10 matches no case, so only the winner
                // text is cleared.
                switch (seatPosition)
                {
                    case 1:
                        // Each case compares its action entry with the ClientActionType enum
                        // names, and the first match is acted on. An unmatched string does
                        // nothing. The fold, muck and all-in animations are awaited inside this
                        // method, and errors after the await still reach this catch, but as an
                        // async void handler its caller cannot wait for them.
                        if (obj2[seatPosition - 1] == ClientActionType.PlayerFolds.ToString()) { await ImPlayerFoldCard(Player1); }
                        else if (obj2[seatPosition - 1] == ClientActionType.PlayerMuck.ToString()) { await ImPlayerMuckCard(Player1); }
                        else if (obj2[seatPosition - 1] == ClientActionType.PlayerAllin.ToString()) { await ImPlayerAllIn(Player1, GetPlayerChipXCoOrdinate(1), GetPlayerChipYCoOrdinate(1)); }
                        else if (obj2[seatPosition - 1] == ClientActionType.PlayerWins.ToString()) { this.PlayerActionWinners = Convert.ToString(objGameTablesViewModel.SeatArray[seatPosition].Name) + ","; }
                        break;
                    case 2:
                        // Seats 2 to 10 repeat seat 1's checks with their own Player view and
                        // their own chip coordinates for the all-in move.
                        if (obj2[seatPosition - 1] == ClientActionType.PlayerFolds.ToString()) { await ImPlayerFoldCard(Player2); }
                        else if (obj2[seatPosition - 1] == ClientActionType.PlayerMuck.ToString()) { await ImPlayerMuckCard(Player2); }
                        else if (obj2[seatPosition - 1] == ClientActionType.PlayerAllin.ToString()) { await ImPlayerAllIn(Player2, GetPlayerChipXCoOrdinate(2), GetPlayerChipYCoOrdinate(2)); }
                        else if (obj2[seatPosition - 1] == ClientActionType.PlayerWins.ToString()) { this.PlayerActionWinners = Convert.ToString(objGameTablesViewModel.SeatArray[seatPosition].Name) + ","; }
                        break;
                    case 3:
                        if (obj2[seatPosition - 1] == ClientActionType.PlayerFolds.ToString()) { await ImPlayerFoldCard(Player3); }
                        else if (obj2[seatPosition - 1] == ClientActionType.PlayerMuck.ToString()) { await ImPlayerMuckCard(Player3); }
                        else if (obj2[seatPosition - 1] == ClientActionType.PlayerAllin.ToString()) { await ImPlayerAllIn(Player3, GetPlayerChipXCoOrdinate(3), GetPlayerChipYCoOrdinate(3)); }
                        else if (obj2[seatPosition - 1] == ClientActionType.PlayerWins.ToString()) { this.PlayerActionWinners = Convert.ToString(objGameTablesViewModel.SeatArray[seatPosition].Name) + ","; }
                        break;
                    case 4:
                        if (obj2[seatPosition - 1] == ClientActionType.PlayerFolds.ToString()) { await ImPlayerFoldCard(Player4); }
                        else if (obj2[seatPosition - 1] == ClientActionType.PlayerMuck.ToString()) { await ImPlayerMuckCard(Player4); }
                        else if (obj2[seatPosition - 1] == ClientActionType.PlayerAllin.ToString()) { await ImPlayerAllIn(Player4, GetPlayerChipXCoOrdinate(4), GetPlayerChipYCoOrdinate(4)); }
                        else if (obj2[seatPosition - 1] == ClientActionType.PlayerWins.ToString()) { this.PlayerActionWinners = Convert.ToString(objGameTablesViewModel.SeatArray[seatPosition].Name) + ","; }
                        break;
                    case 5:
                        if (obj2[seatPosition - 1] == ClientActionType.PlayerFolds.ToString()) { await ImPlayerFoldCard(Player5); }
                        else if (obj2[seatPosition - 1] == ClientActionType.PlayerMuck.ToString()) { await ImPlayerMuckCard(Player5); }
                        else if (obj2[seatPosition - 1] == ClientActionType.PlayerAllin.ToString()) { await ImPlayerAllIn(Player5, GetPlayerChipXCoOrdinate(5), GetPlayerChipYCoOrdinate(5)); }
                        else if (obj2[seatPosition - 1] == ClientActionType.PlayerWins.ToString()) { this.PlayerActionWinners = Convert.ToString(objGameTablesViewModel.SeatArray[seatPosition].Name) + ","; }
                        break;
                    case 6:
                        if (obj2[seatPosition - 1] == ClientActionType.PlayerFolds.ToString()) { await ImPlayerFoldCard(Player6); }
                        else if (obj2[seatPosition - 1] == ClientActionType.PlayerMuck.ToString()) { await ImPlayerMuckCard(Player6); }
                        else if (obj2[seatPosition - 1] == ClientActionType.PlayerAllin.ToString()) { await ImPlayerAllIn(Player6, GetPlayerChipXCoOrdinate(6), GetPlayerChipYCoOrdinate(6)); }
                        else if (obj2[seatPosition - 1] == ClientActionType.PlayerWins.ToString()) { this.PlayerActionWinners = Convert.ToString(objGameTablesViewModel.SeatArray[seatPosition].Name) + ","; }
                        break;
                    case 7:
                        if (obj2[seatPosition - 1] == ClientActionType.PlayerFolds.ToString()) { await ImPlayerFoldCard(Player7); }
                        else if (obj2[seatPosition - 1] == ClientActionType.PlayerMuck.ToString()) { await ImPlayerMuckCard(Player7); }
                        else if (obj2[seatPosition - 1] == ClientActionType.PlayerAllin.ToString()) { await ImPlayerAllIn(Player7, GetPlayerChipXCoOrdinate(7), GetPlayerChipYCoOrdinate(7)); }
                        else if (obj2[seatPosition - 1] == ClientActionType.PlayerWins.ToString()) { this.PlayerActionWinners = Convert.ToString(objGameTablesViewModel.SeatArray[seatPosition].Name) + ","; }
                        break;
                    case 8:
                        if (obj2[seatPosition - 1] == ClientActionType.PlayerFolds.ToString()) { await ImPlayerFoldCard(Player8); }
                        else if (obj2[seatPosition - 1] == ClientActionType.PlayerMuck.ToString()) { await ImPlayerMuckCard(Player8); }
                        else if (obj2[seatPosition - 1] == ClientActionType.PlayerAllin.ToString()) { await ImPlayerAllIn(Player8, GetPlayerChipXCoOrdinate(8), GetPlayerChipYCoOrdinate(8)); }
                        else if (obj2[seatPosition - 1] == ClientActionType.PlayerWins.ToString()) { this.PlayerActionWinners = Convert.ToString(objGameTablesViewModel.SeatArray[seatPosition].Name) + ","; }
                        break;
                    case 9:
                        if (obj2[seatPosition - 1] == ClientActionType.PlayerFolds.ToString()) { await ImPlayerFoldCard(Player9); }
                        else if (obj2[seatPosition - 1] == ClientActionType.PlayerMuck.ToString()) { await ImPlayerMuckCard(Player9); }
                        else if (obj2[seatPosition - 1] == ClientActionType.PlayerAllin.ToString()) { await ImPlayerAllIn(Player9, GetPlayerChipXCoOrdinate(9), GetPlayerChipYCoOrdinate(9)); }
                        else if (obj2[seatPosition - 1] == ClientActionType.PlayerWins.ToString()) { this.PlayerActionWinners = Convert.ToString(objGameTablesViewModel.SeatArray[seatPosition].Name) + ","; }
                        break;
                    case 10:
                        if (obj2[seatPosition - 1] == ClientActionType.PlayerFolds.ToString()) { await ImPlayerFoldCard(Player10); }
                        else if (obj2[seatPosition - 1] == ClientActionType.PlayerMuck.ToString()) { await ImPlayerMuckCard(Player10); }
                        else if (obj2[seatPosition - 1] == ClientActionType.PlayerAllin.ToString()) { await ImPlayerAllIn(Player10, GetPlayerChipXCoOrdinate(10), GetPlayerChipYCoOrdinate(10)); }
                        else if (obj2[seatPosition - 1] == ClientActionType.PlayerWins.ToString()) { this.PlayerActionWinners = Convert.ToString(objGameTablesViewModel.SeatArray[seatPosition].Name) + ","; }
                        break;
                }
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer OnSetAllPlayerAction " + Ex.Message + Ex.StackTrace);
            }
        }
        /// <summary>
        /// cmdArray[2] holds space-separated deck indices. The first five are converted to card
        /// image sources through ModCommon.GetDeckCard and compared with each board card shown.
        /// </summary>
        public void SetWinningCards(string[] cmdArray)
        {
            try
            {
                // Trim only strips the outer spaces. A double space inside yields an empty token,
                // and Convert.ToInt32 of an empty string throws FormatException. Fewer than five
                // tokens throw on indexing. Both happen before any card is touched, so the board
                // stays as it was and the error is logged.
                string[] tableCards = (cmdArray[2].Trim()).Split(' ');


                string objTableCard1 = ModCommon.GetDeckCard(Convert.ToInt32(tableCards[0]));
                string objTableCard2 = ModCommon.GetDeckCard(Convert.ToInt32(tableCards[1]));
                string objTableCard3 = ModCommon.GetDeckCard(Convert.ToInt32(tableCards[2]));
                string objTableCard4 = ModCommon.GetDeckCard(Convert.ToInt32(tableCards[3]));
                string objTableCard5 = ModCommon.GetDeckCard(Convert.ToInt32(tableCards[4]));
                // A board card whose source equals none of the five is set to HIGHLIGHTIMAGE, and
                // cards among the five keep their face. Example: if the five are the first three
                // board cards plus two hole cards, only TableCard4 and TableCard5 change.
                if (TableCard1.CardSource != objTableCard1 && TableCard1.CardSource != objTableCard2 && TableCard1.CardSource != objTableCard3 && TableCard1.CardSource != objTableCard4 && TableCard1.CardSource != objTableCard5) { TableCard1.SetCardValue(GameCardValues.HIGHLIGHTIMAGE); }
                if (TableCard2.CardSource != objTableCard1 && TableCard2.CardSource != objTableCard2 && TableCard2.CardSource != objTableCard3 && TableCard2.CardSource != objTableCard4 && TableCard2.CardSource != objTableCard5) { TableCard2.SetCardValue(GameCardValues.HIGHLIGHTIMAGE); }
                if (TableCard3.CardSource != objTableCard1 && TableCard3.CardSource != objTableCard2 && TableCard3.CardSource != objTableCard3 && TableCard3.CardSource != objTableCard4 && TableCard3.CardSource != objTableCard5) { TableCard3.SetCardValue(GameCardValues.HIGHLIGHTIMAGE); }
                if (TableCard4.CardSource != objTableCard1 && TableCard4.CardSource != objTableCard2 && TableCard4.CardSource != objTableCard3 && TableCard4.CardSource != objTableCard4 && TableCard4.CardSource != objTableCard5) { TableCard4.SetCardValue(GameCardValues.HIGHLIGHTIMAGE); }
                if (TableCard5.CardSource != objTableCard1 && TableCard5.CardSource != objTableCard2 && TableCard5.CardSource != objTableCard3 && TableCard5.CardSource != objTableCard4 && TableCard5.CardSource != objTableCard5) { TableCard5.SetCardValue(GameCardValues.HIGHLIGHTIMAGE); }
                // When IsRITTable is set, TableRITCard1 to TableRITCard5 get the same test against
                // the same five cards.
                if (IsRITTable)
                {
                    if (TableRITCard1.CardSource != objTableCard1 && TableRITCard1.CardSource != objTableCard2 && TableRITCard1.CardSource != objTableCard3 && TableRITCard1.CardSource != objTableCard4 && TableRITCard1.CardSource != objTableCard5) { TableRITCard1.SetCardValue(GameCardValues.HIGHLIGHTIMAGE); }
                    if (TableRITCard2.CardSource != objTableCard1 && TableRITCard2.CardSource != objTableCard2 && TableRITCard2.CardSource != objTableCard3 && TableRITCard2.CardSource != objTableCard4 && TableRITCard2.CardSource != objTableCard5) { TableRITCard2.SetCardValue(GameCardValues.HIGHLIGHTIMAGE); }
                    if (TableRITCard3.CardSource != objTableCard1 && TableRITCard3.CardSource != objTableCard2 && TableRITCard3.CardSource != objTableCard3 && TableRITCard3.CardSource != objTableCard4 && TableRITCard3.CardSource != objTableCard5) { TableRITCard3.SetCardValue(GameCardValues.HIGHLIGHTIMAGE); }
                    if (TableRITCard4.CardSource != objTableCard1 && TableRITCard4.CardSource != objTableCard2 && TableRITCard4.CardSource != objTableCard3 && TableRITCard4.CardSource != objTableCard4 && TableRITCard4.CardSource != objTableCard5) { TableRITCard4.SetCardValue(GameCardValues.HIGHLIGHTIMAGE); }
                    if (TableRITCard5.CardSource != objTableCard1 && TableRITCard5.CardSource != objTableCard2 && TableRITCard5.CardSource != objTableCard3 && TableRITCard5.CardSource != objTableCard4 && TableRITCard5.CardSource != objTableCard5) { TableRITCard5.SetCardValue(GameCardValues.HIGHLIGHTIMAGE); }
                }
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer - SetWinningCards " + Ex.Message + Ex.StackTrace);
            }
        }



        /// <summary>
        /// Set Player Credit by Seat Position
        /// </summary>
        /// <param name="seatPosition"></param>
        /// <param name="credit"></param>
        void OnSetPlayerCreditAction(int seatPosition, double credit)
        {
            try
            {
                // Seats outside 1 to 10 are ignored. The credit goes only into the seat view's
                // player model, and nothing else is updated here.
                switch (seatPosition)
                {
                    case 1: Player1.OBJPlayerModel.PlayerCredit = credit; break;
                    case 2: Player2.OBJPlayerModel.PlayerCredit = credit; break;
                    case 3: Player3.OBJPlayerModel.PlayerCredit = credit; break;
                    case 4: Player4.OBJPlayerModel.PlayerCredit = credit; break;
                    case 5: Player5.OBJPlayerModel.PlayerCredit = credit; break;
                    case 6: Player6.OBJPlayerModel.PlayerCredit = credit; break;
                    case 7: Player7.OBJPlayerModel.PlayerCredit = credit; break;
                    case 8: Player8.OBJPlayerModel.PlayerCredit = credit; break;
                    case 9: Player9.OBJPlayerModel.PlayerCredit = credit; break;
                    case 10: Player10.OBJPlayerModel.PlayerCredit = credit; break;
                }
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer -  OnSetPlayerCreditAction " + Ex.Message + Ex.StackTrace);
            }
        }
        #endregion

        public void SetColorCode(string[] ObjColorData)
        {
            try
            {
                // ObjColorData holds the seat number, the hex colour text and the player id, in
                // that order. A missing entry or non-numeric text throws, and the error is logged.
                int seatPosition = Convert.ToInt32(ObjColorData[0]);
                string strHex = ObjColorData[1].ToString();
                int PlayerID = Convert.ToInt32(ObjColorData[2]);
                // The colour is applied only if the seat still holds the player with this id, so a
                // note meant for a player who has since left that seat is dropped.
                if (GetPlayerComponent(seatPosition).PlayerId == PlayerID)
                {
                    // An empty string clears the note to Transparent. Any other text is parsed by
                    // Color.FromHex.
                    if (strHex != "")
                    {
                        GetPlayerComponent(seatPosition).PlayerColorNote = Color.FromHex(strHex);
                    }
                    else
                    {
                        GetPlayerComponent(seatPosition).PlayerColorNote = Color.Transparent;
                    }
                }
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer OnShowMuckButtonClickEvent " + Ex.Message + Ex.StackTrace);
            }
        }
        #region PLAYER UI - Move Btn Based on Player SeatNumber
        /// <summary>
        /// Activate Dealer Animation based on Seat position
        /// </summary>
        /// <returns></returns>
        public Task SetDealerChip(int PlayerSeatNo)
        {
            // Returns a completed task at once. The 300 ms move runs on its own, so callers cannot
            // await its end.
            try
            {
                Animation dealerMove = new Animation();
                // PlayerDealerCoordinate is indexed by the seat number passed in. A lookup that
                // fails throws, and the catch below handles it.
                PlayerChipCoOrdinates objDealerCordinate = PlayerDealerCoordinate[PlayerSeatNo];
                // Both child animations span 0 to 1 of the parent, so the X and Y moves run
                // together, each starting from the button's current translation.
                dealerMove.Add(0, 1, new Animation(v => DealerBtn.TranslationX = v, DealerBtn.TranslationX, objDealerCordinate.X));
                dealerMove.Add(0, 1, new Animation(v => DealerBtn.TranslationY = v, DealerBtn.TranslationY, objDealerCordinate.Y));
                // Committed on DealerBtn under one fixed name, so a later call replaces a move
                // that is still running instead of running beside it.
                dealerMove.Commit(DealerBtn, "MoveDealerBtn", 16, 300, Easing.SinOut);

            }
            catch (Exception)
            {
                // On any failure the whole move is retried after 2000 ms, and each new failure
                // schedules another retry. The Task returned by the retry is discarded, so nothing
                // waits for it.
                _ = Task.Delay(2000).ContinueWith(t => { return SetDealerChip(PlayerSeatNo); });

            }
            return Task.CompletedTask;
        }
        /// <summary>
        /// Plays nothing: it ignores SoundName and returns an already completed task.
        /// CollectAllChipsToPot calls it without awaiting the result.
        /// </summary>
        public Task PlayGameTableSound(string SoundName)
        {
            return Task.CompletedTask;
        }

        #endregion
    }
}
