/*
 * Moves the table's seat controls so the local player's seat takes the coordinates keyed by the
 * first entry of PlayerPositionArray, with the other seats following in array order.
 * OnSetPlayerSeatControlAction walks that array once and queues translations of each seat's player
 * control, chip and emoji mover into one committed animation. On the same pass it rebuilds
 * PlayerDealerCoordinate, updates DealerSeatNo and sets each control's z-order. When the animation
 * finishes, OnCompleteSeatControlAnimation raises the held-back seat and places the dealer chip.
 * It also schedules SetPositionsInPlayerControl, which polls until Player1 has moved and then
 * sends the SETPOSITIONS action. GetPlayerComponent and GetSeatControl map a seat number to that
 * seat's control or model.
 */
using Newtonsoft.Json;
using TelviVia.Models;
using TelviVia.Services;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Extensions;
using RoundedBoxView.Forms.Plugin.Abstractions;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.SimpleAudioPlayer;

namespace TelviVia.Views.GameTableVisualizer
{
    public partial class GameTableHandVisualizer : ContentPage, IDisposable
    {

        /// <summary>
        /// Rotates seats onto screen slots. One pass runs per entry of PlayerPositionArray: the
        /// seat read at the rotating index start is sent to the coordinates keyed by the entry at
        /// the fixed index count. Example: with entries [a, b, c, d] and MySeatNo equal to c, start
        /// is 2. Seat c goes to a's slot, d to b's, then start wraps to 0 so a goes to c's slot and
        /// b to d's. Nothing moves until the single Commit after the loop.
        /// </summary>
        private void OnSetPlayerSeatControlAction()
        {
            try
            {            

                // Holds the seat number whose chip DefaultX is exactly 0, so it can be raised only
                // after the move. It stays 0 when no chip sits at X 0, and
                // OnCompleteSeatControlAnimation then raises nothing. It is a double because that
                // method takes a double.
                double firstPlayer = 0;
                // Parent animation. Every seat adds its child animations here so all the moves run
                // under the one Commit below.
                Animation animationseat = new Animation();
                // Index of the destination slot. It climbs from 0 in step with the loop, while
                // start wraps around the array.
                int count = 0;

                // Rebuilt from scratch on every call so each seat number is added exactly once for
                // the new layout.
                PlayerDealerCoordinate.Clear();
                // A negative MySeatNo leaves start at 0, so seats keep the array's own order.
                // Otherwise the local seat's index in the array becomes the first seat placed.
                int start =  objGameTablesViewModel.MySeatNo < 0 ? 0 : PlayerPositionArray.IndexOf(objGameTablesViewModel.MySeatNo);
                int ControlPosition = PlayerPositionArray.IndexOf(-1);
                for(int i = 0; i < PlayerPositionArray.Count; i++)
                {
                    try
                    {
                        // The destination key is the value stored at slot count, not the index
                        // itself. It is used to look up PlayerSeatCoordinate, PlayerChipCoordinate
                        // and TempPlayerDealerCoordinate.
                        ControlPosition = PlayerPositionArray[count];
                        // Picks which seat's controls to move. Seat numbers that match none of the
                        // ten cases move nothing, but count and start still advance.
                        switch (PlayerPositionArray[start])
                        {
                            case (int)MyPosition.P1:
                            // The lambdas below run on animation ticks after the loop has ended.
                            // ControlPosition is a single variable shared by every pass, so
                            // capturing it would give every seat the last pass's value. This
                            // per-case local pins the value for this pass.
                            int Pos1 = ControlPosition;
                                // The three children span the whole 0 to 1 range of the parent, so
                                // their callbacks run together on each tick. Each callback calls
                                // TranslateTo with a 250 ms duration toward the seat's target, and
                                // the emoji mover uses the player control's own coordinates.
                                animationseat.Add(0, 1, new Animation((v) => Player1.TranslateTo(PlayerSeatCoordinate[Pos1].X, PlayerSeatCoordinate[Pos1].Y, 250)));
                                animationseat.Add(0, 1, new Animation((v) => PlayerChip1.TranslateTo(PlayerChipCoordinate[Pos1].X, PlayerChipCoordinate[Pos1].Y, 250)));
                                animationseat.Add(0, 1, new Animation((v) => EmojiMover1.TranslateTo(PlayerSeatCoordinate[Pos1].X, PlayerSeatCoordinate[Pos1].Y, 250)));
                                // Keyed by seat number, not by slot, so later dealer-chip
                                // placement can look up a seat's dealer position directly.
                                PlayerDealerCoordinate.Add(1, TempPlayerDealerCoordinate[Pos1]);

                                // Stores the chip's resting position, whose X sign decides the
                                // z-order below.
                                PlayerChip1.DefaultX = PlayerChipCoordinate[Pos1].X;
                                PlayerChip1.DefaultY = PlayerChipCoordinate[Pos1].Y;
                                // DealerSeatNo changes only when this seat's model is the dealer,
                                // so a value from an earlier call survives if no seat is dealer.
                                // If several seats are marked dealer, the last one in loop order
                                // wins.
                                DealerSeatNo = Player1.OBJPlayerModel.IsDealer ? 1 : DealerSeatNo;
                                // Chips to the left (negative X) are sent behind the other
                                // children of playercontrolset. Chips to the right are brought to
                                // the front. A chip at exactly 0 is held back and raised once the
                                // animation completes.
                                if (PlayerChip1.DefaultX < 0)
                                {
                                    playercontrolset.LowerChild(Player1);
                                }
                                else if (PlayerChip1.DefaultX == 0)
                                {
                                    // Deferred raise. A later pass with another chip at X 0
                                    // overwrites this, so only the last such seat is raised.
                                    firstPlayer = 1;
                                }
                                else
                                {
                                    playercontrolset.RaiseChild(Player1);
                                }
                                break;
                            // Each case from P2 to P10 repeats the P1 steps for its own controls.
                            // It uses its own pinned local and writes its own seat number into
                            // PlayerDealerCoordinate, DealerSeatNo and firstPlayer.
                            case (int)MyPosition.P2:
                            int Pos2 = ControlPosition;
                                animationseat.Add(0, 1, new Animation((v) => Player2.TranslateTo(PlayerSeatCoordinate[Pos2].X, PlayerSeatCoordinate[Pos2].Y, 250)));
                                animationseat.Add(0, 1, new Animation((v) => PlayerChip2.TranslateTo(PlayerChipCoordinate[Pos2].X, PlayerChipCoordinate[Pos2].Y, 250)));
                                animationseat.Add(0, 1, new Animation((v) => EmojiMover2.TranslateTo(PlayerSeatCoordinate[Pos2].X, PlayerSeatCoordinate[Pos2].Y, 250)));
                                PlayerDealerCoordinate.Add(2, TempPlayerDealerCoordinate[Pos2]);

                                PlayerChip2.DefaultX = PlayerChipCoordinate[Pos2].X;
                                PlayerChip2.DefaultY = PlayerChipCoordinate[Pos2].Y;
                                DealerSeatNo = Player2.OBJPlayerModel.IsDealer ? 2 : DealerSeatNo;
                                if (PlayerChip2.DefaultX < 0)
                                {
                                    playercontrolset.LowerChild(Player2);
                                }
                                else if (PlayerChip2.DefaultX == 0)
                                {
                                    firstPlayer = 2;
                                }
                                else
                                {
                                    playercontrolset.RaiseChild(Player2);
                                }
                                break;
                            case (int)MyPosition.P3:
                            int Pos3 = ControlPosition;
                                animationseat.Add(0, 1, new Animation((v) => Player3.TranslateTo(PlayerSeatCoordinate[Pos3].X, PlayerSeatCoordinate[Pos3].Y, 250)));
                                animationseat.Add(0, 1, new Animation((v) => PlayerChip3.TranslateTo(PlayerChipCoordinate[Pos3].X, PlayerChipCoordinate[Pos3].Y, 250)));
                                animationseat.Add(0, 1, new Animation((v) => EmojiMover3.TranslateTo(PlayerSeatCoordinate[Pos3].X, PlayerSeatCoordinate[Pos3].Y, 250)));
                                PlayerDealerCoordinate.Add(3, TempPlayerDealerCoordinate[Pos3]);

                                PlayerChip3.DefaultX = PlayerChipCoordinate[Pos3].X;
                                PlayerChip3.DefaultY = PlayerChipCoordinate[Pos3].Y;
                                DealerSeatNo = Player3.OBJPlayerModel.IsDealer ? 3 : DealerSeatNo;
                                if (PlayerChip3.DefaultX < 0)
                                {
                                    playercontrolset.LowerChild(Player3);
                                }
                                else if (PlayerChip3.DefaultX == 0)
                                {
                                    firstPlayer = 3;
                                }
                                else
                                { 
                                    playercontrolset.RaiseChild(Player3);
                                }
                                break;
                            case (int)MyPosition.P4:
                            int Pos4 = ControlPosition;
                                animationseat.Add(0, 1, new Animation((v) => Player4.TranslateTo(PlayerSeatCoordinate[Pos4].X, PlayerSeatCoordinate[Pos4].Y, 250)));
                                animationseat.Add(0, 1, new Animation((v) => PlayerChip4.TranslateTo(PlayerChipCoordinate[Pos4].X, PlayerChipCoordinate[Pos4].Y, 250)));
                                animationseat.Add(0, 1, new Animation((v) => EmojiMover4.TranslateTo(PlayerSeatCoordinate[Pos4].X, PlayerSeatCoordinate[Pos4].Y, 250)));
                                PlayerDealerCoordinate.Add(4, TempPlayerDealerCoordinate[Pos4]);

                                PlayerChip4.DefaultX = PlayerChipCoordinate[Pos4].X;
                                PlayerChip4.DefaultY = PlayerChipCoordinate[Pos4].Y;
                                DealerSeatNo = Player4.OBJPlayerModel.IsDealer ? 4 : DealerSeatNo;
                                if (PlayerChip4.DefaultX < 0)
                                {
                                    playercontrolset.LowerChild(Player4);
                                }
                                else if (PlayerChip4.DefaultX == 0)
                                {
                                    firstPlayer = 4;
                                }
                                else
                                {
                                    playercontrolset.RaiseChild(Player4);
                                }
                                break;
                            case (int)MyPosition.P5:
                            int Pos5 = ControlPosition;
                                animationseat.Add(0, 1, new Animation((v) => Player5.TranslateTo(PlayerSeatCoordinate[Pos5].X, PlayerSeatCoordinate[Pos5].Y, 250)));
                                animationseat.Add(0, 1, new Animation((v) => PlayerChip5.TranslateTo(PlayerChipCoordinate[Pos5].X, PlayerChipCoordinate[Pos5].Y, 250)));
                                animationseat.Add(0, 1, new Animation((v) => EmojiMover5.TranslateTo(PlayerSeatCoordinate[Pos5].X, PlayerSeatCoordinate[Pos5].Y, 250)));
                                PlayerDealerCoordinate.Add(5, TempPlayerDealerCoordinate[Pos5]);

                                PlayerChip5.DefaultX = PlayerChipCoordinate[Pos5].X;
                                PlayerChip5.DefaultY = PlayerChipCoordinate[Pos5].Y;
                                DealerSeatNo = Player5.OBJPlayerModel.IsDealer ? 5 : DealerSeatNo;
                                if (PlayerChip5.DefaultX < 0)
                                {
                                    playercontrolset.LowerChild(Player5);
                                }
                                else if (PlayerChip5.DefaultX == 0)
                                {
                                    firstPlayer = 5;
                                }
                                else
                                {
                                    playercontrolset.RaiseChild(Player5);
                                }
                                break;
                            case (int)MyPosition.P6:
                            int Pos6 = ControlPosition;
                                animationseat.Add(0, 1, new Animation((v) => Player6.TranslateTo(PlayerSeatCoordinate[Pos6].X, PlayerSeatCoordinate[Pos6].Y, 250)));
                                animationseat.Add(0, 1, new Animation((v) => PlayerChip6.TranslateTo(PlayerChipCoordinate[Pos6].X, PlayerChipCoordinate[Pos6].Y, 250)));
                                animationseat.Add(0, 1, new Animation((v) => EmojiMover6.TranslateTo(PlayerSeatCoordinate[Pos6].X, PlayerSeatCoordinate[Pos6].Y, 250)));
                                PlayerDealerCoordinate.Add(6, TempPlayerDealerCoordinate[Pos6]);

                                PlayerChip6.DefaultX = PlayerChipCoordinate[Pos6].X;
                                PlayerChip6.DefaultY = PlayerChipCoordinate[Pos6].Y;
                                DealerSeatNo = Player6.OBJPlayerModel.IsDealer ? 6 : DealerSeatNo;
                                if (PlayerChip6.DefaultX < 0)
                                {
                                    playercontrolset.LowerChild(Player6);
                                }
                                else if (PlayerChip6.DefaultX == 0)
                                {
                                    firstPlayer = 6;
                                }
                                else
                                {
                                    playercontrolset.RaiseChild(Player6);
                                }
                                break;
                            case (int)MyPosition.P7:
                            int Pos7 = ControlPosition;
                                animationseat.Add(0, 1, new Animation((v) => Player7.TranslateTo(PlayerSeatCoordinate[Pos7].X, PlayerSeatCoordinate[Pos7].Y, 250)));
                                animationseat.Add(0, 1, new Animation((v) => PlayerChip7.TranslateTo(PlayerChipCoordinate[Pos7].X, PlayerChipCoordinate[Pos7].Y, 250)));
                                animationseat.Add(0, 1, new Animation((v) => EmojiMover7.TranslateTo(PlayerSeatCoordinate[Pos7].X, PlayerSeatCoordinate[Pos7].Y, 250)));
                                PlayerDealerCoordinate.Add(7, TempPlayerDealerCoordinate[Pos7]);

                                PlayerChip7.DefaultX = PlayerChipCoordinate[Pos7].X;
                                PlayerChip7.DefaultY = PlayerChipCoordinate[Pos7].Y;
                                DealerSeatNo = Player7.OBJPlayerModel.IsDealer ? 7 : DealerSeatNo;
                                if (PlayerChip7.DefaultX < 0)
                                {
                                    playercontrolset.LowerChild(Player7);
                                }
                                else if (PlayerChip7.DefaultX == 0)
                                {
                                    firstPlayer = 7;
                                }
                                else
                                {
                                    playercontrolset.RaiseChild(Player7);
                                }
                                break;
                            case (int)MyPosition.P8:
                            int Pos8 = ControlPosition;
                                animationseat.Add(0, 1, new Animation((v) => Player8.TranslateTo(PlayerSeatCoordinate[Pos8].X, PlayerSeatCoordinate[Pos8].Y, 250)));
                                animationseat.Add(0, 1, new Animation((v) => PlayerChip8.TranslateTo(PlayerChipCoordinate[Pos8].X, PlayerChipCoordinate[Pos8].Y, 250)));
                                animationseat.Add(0, 1, new Animation((v) => EmojiMover8.TranslateTo(PlayerSeatCoordinate[Pos8].X, PlayerSeatCoordinate[Pos8].Y, 250)));
                                PlayerDealerCoordinate.Add(8, TempPlayerDealerCoordinate[Pos8]);

                                PlayerChip8.DefaultX = PlayerChipCoordinate[Pos8].X;
                                PlayerChip8.DefaultY = PlayerChipCoordinate[Pos8].Y;
                                DealerSeatNo = Player8.OBJPlayerModel.IsDealer ? 8 : DealerSeatNo;
                                if (PlayerChip8.DefaultX < 0)
                                {
                                    playercontrolset.LowerChild(Player8);
                                }
                                else if (PlayerChip8.DefaultX == 0)
                                {
                                    firstPlayer = 8;
                                }
                                else
                                {
                                    playercontrolset.RaiseChild(Player8);
                                }
                                break;
                            case (int)MyPosition.P9:
                            int Pos9 = ControlPosition;
                                animationseat.Add(0, 1, new Animation((v) => Player9.TranslateTo(PlayerSeatCoordinate[Pos9].X, PlayerSeatCoordinate[Pos9].Y, 250)));
                                animationseat.Add(0, 1, new Animation((v) => PlayerChip9.TranslateTo(PlayerChipCoordinate[Pos9].X, PlayerChipCoordinate[Pos9].Y, 250)));
                                animationseat.Add(0, 1, new Animation((v) => EmojiMover9.TranslateTo(PlayerSeatCoordinate[Pos9].X, PlayerSeatCoordinate[Pos9].Y, 250)));
                                PlayerDealerCoordinate.Add(9, TempPlayerDealerCoordinate[Pos9]);

                                PlayerChip9.DefaultX = PlayerChipCoordinate[Pos9].X;
                                PlayerChip9.DefaultY = PlayerChipCoordinate[Pos9].Y;
                                DealerSeatNo = Player9.OBJPlayerModel.IsDealer ? 9 : DealerSeatNo;
                                if (PlayerChip9.DefaultX < 0)
                                {
                                    playercontrolset.LowerChild(Player9);
                                }
                                else if (PlayerChip9.DefaultX == 0)
                                {
                                    firstPlayer = 9;
                                }
                                else
                                {
                                    playercontrolset.RaiseChild(Player9);
                                }
                                break;
                            case (int)MyPosition.P10:
                            int Pos10 = ControlPosition;
                                animationseat.Add(0, 1, new Animation((v) => Player10.TranslateTo(PlayerSeatCoordinate[Pos10].X, PlayerSeatCoordinate[Pos10].Y, 250)));
                                animationseat.Add(0, 1, new Animation((v) => PlayerChip10.TranslateTo(PlayerChipCoordinate[Pos10].X, PlayerChipCoordinate[Pos10].Y, 250)));
                                animationseat.Add(0, 1, new Animation((v) => EmojiMover10.TranslateTo(PlayerSeatCoordinate[Pos10].X, PlayerSeatCoordinate[Pos10].Y, 250)));
                                PlayerDealerCoordinate.Add(10, TempPlayerDealerCoordinate[Pos10]);

                                PlayerChip10.DefaultX = PlayerChipCoordinate[Pos10].X;
                                PlayerChip10.DefaultY = PlayerChipCoordinate[Pos10].Y;
                                DealerSeatNo = Player10.OBJPlayerModel.IsDealer ? 10 : DealerSeatNo;
                                if (PlayerChip10.DefaultX < 0)
                                {
                                    playercontrolset.LowerChild(Player10);
                                }
                                else if (PlayerChip10.DefaultX == 0)
                                {
                                    firstPlayer = 10;
                                }
                                else
                                {
                                    playercontrolset.RaiseChild(Player10);
                                }
                                break;
                        }

                        // Wrapping start back to 0 lets seats before the local seat in the array
                        // be placed after the seats that follow it.
                        count++;
                        start++;
                        if (start >= PlayerPositionArray.Count) start = 0;
                    }
                    catch (Exception ex)
                    {
                        // When a pass throws, count and start still advance, so the next pass
                        // moves on to the next entry.
                        ModCommon.TraceLog("Error GameTableHandVisualizer OnSetPlayerSeatControlAction1 " + ex.Message.ToString() + ex.StackTrace);
                        count++;
                        start++;
                        if (start >= PlayerPositionArray.Count) start = 0;
                    }
                }
                // Runs the combined seat move over 800 ms at a 16 ms tick with linear easing under
                // the name SEATCONTROLANIMATION. The finish callback reads firstPlayer after the
                // loop has set it.
                animationseat.Commit(this, "SEATCONTROLANIMATION", 16, 800, Easing.Linear, (v, c) => OnCompleteSeatControlAnimation(firstPlayer,false));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer - OnSetPlayerSeatControlAction " + ex.Message.ToString()+ex.StackTrace);
            }
        }

        /// <summary>
        /// Called from the seat animation's finish callback with the seat held back for a chip X of
        /// 0 (or 0 for none). It raises that seat, places the dealer chip right away, and defers
        /// the position refresh by 1300 ms. The bool parameter is not read.
        /// </summary>
        private void OnCompleteSeatControlAnimation(double v1,bool v2)
        {
            try
            {
                // Compares the double against the integer seat constants. A value of 0 or any
                // unmatched value falls through with no z-order change.
                switch (v1)
                {
                    case (int)MyPosition.P1:
                        playercontrolset.RaiseChild(Player1);
                        break;
                    case (int)MyPosition.P2:
                        playercontrolset.RaiseChild(Player2);
                        break;
                    case (int)MyPosition.P3:
                        playercontrolset.RaiseChild(Player3);  
                        break;
                    case (int)MyPosition.P4:
                        playercontrolset.RaiseChild(Player4);                       
                        break;
                    case (int)MyPosition.P5:
                        playercontrolset.RaiseChild(Player5);
                        break;
                    case (int)MyPosition.P6:
                        playercontrolset.RaiseChild(Player6);
                        break;
                    case (int)MyPosition.P7:
                        playercontrolset.RaiseChild(Player7);
                        break;
                    case (int)MyPosition.P8:
                        playercontrolset.RaiseChild(Player8);
                        break;
                    case (int)MyPosition.P9:
                        playercontrolset.RaiseChild(Player9);
                        break;
                    case (int)MyPosition.P10:
                        playercontrolset.RaiseChild(Player10);
                        break;
                }         
                // The delayed call is fire-and-forget, and its returned task is not awaited. The
                // method therefore carries on at once, so SetDealerChip below runs before
                // SETPOSITIONS is sent.
                Task.Delay(1300).ContinueWith(v =>
                {
                    SetPositionsInPlayerControl();
                });
                // A DealerSeatNo of 0 or less means no dealer seat is known, and the dealer chip
                // is left as it is.
                if (DealerSeatNo > 0) SetDealerChip(DealerSeatNo);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer OnCompleteSeatControlAnimation " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Sends SETPOSITIONS to all players only once Player1 exists and has a non-zero
        /// TranslationY, which the seat animation's TranslateTo produces. Until then it
        /// re-schedules itself every 500 ms with no retry limit. The returned task is already
        /// complete and does not track the polling.
        /// </summary>
        public Task SetPositionsInPlayerControl()
		{
			try
			{
                if (Player1 != null)
                {
                    // A non-zero vertical offset on Player1 is taken as the sign that the seat
                    // move has been applied.
                    if (Player1.TranslationY != 0)
                    {
                        SetAllPlayerAction("SETPOSITIONS");
                    }
                    else
                    {
                        // Player1 has not moved yet, so it checks again after 500 ms.
                        Task.Delay(500).ContinueWith(v =>
                        {
                            SetPositionsInPlayerControl();
                        });
                    }

                }
                else
                {
                    // Player1 does not exist yet, so it checks again after 500 ms.
                    Task.Delay(500).ContinueWith(v =>
                    {
                        SetPositionsInPlayerControl();
                    });
                }
            }
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error GameTableHandVisualizer SetPositionsInPlayerControl " + ex.Message.ToString() + ex.StackTrace);
			}
			// Returned at once whether the action was sent or a retry was scheduled.
			return Task.CompletedTask;
		}

		/// <summary>
		/// Maps a seat number to that seat control's OBJPlayerModel. It returns null for a seat
		/// number matching no case. A missing control throws inside the try, and that is logged
		/// with null returned.
		/// </summary>
		private PlayerModel GetPlayerComponent(int SeatPosition)
        {
            PlayerModel PlayerComponent = null;
            try
            {
                switch (SeatPosition)
                {
                    case (int)MyPosition.P1:
                        PlayerComponent = Player1.OBJPlayerModel;
                        break;
                    case (int)MyPosition.P2:
                        PlayerComponent = Player2.OBJPlayerModel;
                        break;
                    case (int)MyPosition.P3:
                        PlayerComponent = Player3.OBJPlayerModel;
                        break;
                    case (int)MyPosition.P4:
                        PlayerComponent = Player4.OBJPlayerModel;
                        break;
                    case (int)MyPosition.P5:
                        PlayerComponent = Player5.OBJPlayerModel;
                        break;
                    case (int)MyPosition.P6:
                        PlayerComponent = Player6.OBJPlayerModel;
                        break;
                    case (int)MyPosition.P7:
                        PlayerComponent = Player7.OBJPlayerModel;
                        break;
                    case (int)MyPosition.P8:
                        PlayerComponent = Player8.OBJPlayerModel;
                        break;
                    case (int)MyPosition.P9:
                        PlayerComponent = Player9.OBJPlayerModel;
                        break;
                    case (int)MyPosition.P10:
                        PlayerComponent = Player10.OBJPlayerModel;
                        break;
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer -  GetPlayerComponent " + ex.Message.ToString() + ex.StackTrace);
            }

            // Still null when no case matched or the lookup threw, so callers must handle null.
            return PlayerComponent;

        }

        /// <summary>
        /// Maps a seat number to the seat's player control itself rather than its model, for
        /// callers that need to move or reorder the view.
        /// </summary>
        private CSTVisualizerPlayerControl GetSeatControl(int SeatPosition)
        {
            CSTVisualizerPlayerControl PlayerComponent = null;
            try
            {
                switch (SeatPosition)
                {
                    case (int)MyPosition.P1:
                        PlayerComponent = Player1;
                        break;
                    case (int)MyPosition.P2:
                        PlayerComponent = Player2;
                        break;
                    case (int)MyPosition.P3:
                        PlayerComponent = Player3;
                        break;
                    case (int)MyPosition.P4:
                        PlayerComponent = Player4;
                        break;
                    case (int)MyPosition.P5:
                        PlayerComponent = Player5;
                        break;
                    case (int)MyPosition.P6:
                        PlayerComponent = Player6;
                        break;
                    case (int)MyPosition.P7:
                        PlayerComponent = Player7;
                        break;
                    case (int)MyPosition.P8:
                        PlayerComponent = Player8;
                        break;
                    case (int)MyPosition.P9:
                        PlayerComponent = Player9;
                        break;
                    case (int)MyPosition.P10:
                        PlayerComponent = Player10;
                        break;
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer -  GetPlayerComponent " + ex.Message.ToString() + ex.StackTrace);
            }

            // Null when the seat number matches none of the ten cases.
            return PlayerComponent;

        }
	}
}
