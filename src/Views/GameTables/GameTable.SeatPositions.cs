/*
 * Places the seat controls around the table so that the local player's seat comes first in the
 * rotation. It queues one parallel animation that moves each player, chip and emoji control to its
 * target slot, and records chip defaults, dealer-chip coordinates and the dealer seat along the
 * way. When that animation finishes, the completion handler fixes the z-order and places the
 * dealer chip. It also schedules a polling pass that waits for the seat controls to have moved and
 * then asks every player control to update its positions. The same partial class also sends chat
 * lines to the socket client and maps a seat number to its player model.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using TelviVia.UtilityClasses;
using TelviVia.Models;
using DLToolkit.Forms.Controls;
using Button = Xamarin.Forms.Button;
using Grid = Xamarin.Forms.Grid;
using View = Xamarin.Forms.View;
using VisualElement = Xamarin.Forms.VisualElement;

namespace TelviVia.Views.GameTables
{
	public partial class GameTable : ContentPage, IDisposable
	{
		/// <summary>
		/// Rotates the seat layout by walking PlayerPositionArray with two indexes. LoopPosition
		/// picks the target slot and starts at 0. ExistPosition picks which seat goes there and
		/// starts at the local player's seat, wrapping to 0 at the end. For example, if the array
		/// held 1 through 10 and MySeatNo were 3, ExistPosition would start at 2. Seat 3 would then
		/// go to slot 1, seat 4 to slot 2, and so on, ending with seat 2 in slot 10.
		/// </summary>
		private void OnSetPlayerSeatControlAction()
		{
			try
			{
				// Holds the seat constant whose chip default X is exactly 0. It stays 0 when no
				// seat matches, and the completion handler then raises no seat.
				double FirstPlayer = 0;

				int LoopPosition = 0;
				// Cleared first so that each seat key can be added again below. The dictionary is
				// rebuilt from scratch on every layout pass.
				PlayerDealerCoordinate.Clear();
				// Parent animation that all per-control moves are added to over the range 0 to 1,
				// so they all run over the same span.
				Animation animation = new Animation();

				// A watcher (MySeatNo below 0) starts the rotation at index 0, so seats keep their
				// array order.
				int ExistPosition = objGameTablesViewModel.MySeatNo < 0 ? 0 : PlayerPositionArray.IndexOf(objGameTablesViewModel.MySeatNo);
				int MovePosition = PlayerPositionArray.IndexOf(-1);

				for (int APos = 0; APos < PlayerPositionArray.Count; APos++)
				{
					try
					{
						// Target slot for this iteration, read from the array value at
						// LoopPosition rather than from the loop counter itself.
						MovePosition = PlayerPositionArray[LoopPosition];
						
						// The seat constant at ExistPosition picks which player's controls are
						// moved. An array value that matches no case moves nothing, but both
						// indexes still advance.
						switch (PlayerPositionArray[ExistPosition])
						{
							case (int)MyPosition.P1:
								// Copied into a local declared inside the loop so that each
								// closure keeps this iteration's slot. The lambdas run later,
								// during the committed animation, after MovePosition has changed.
								int Pos1 = MovePosition;

								// Each tick of the parent animation invokes these callbacks. Each
								// call starts a 250 ms TranslateTo toward the same seat, chip or
								// emoji target.
								animation.Add(0, 1, new Animation((v) => Player1.TranslateTo(PlayerSeatCoordinate[Pos1].X, PlayerSeatCoordinate[Pos1].Y, 250), 0, 1));
								animation.Add(0, 1, new Animation((v) => PlayerChip1.TranslateTo(PlayerChipCoordinate[Pos1].X, PlayerChipCoordinate[Pos1].Y, 250), 0, 1));
								animation.Add(0, 1, new Animation((v) => EmojiMover1.TranslateTo(PlayerSeatCoordinate[Pos1].X, PlayerSeatCoordinate[Pos1].Y, 250), 0, 1));

								// Dealer-chip coordinates are keyed by seat number but taken from
								// the slot the seat is moving to.
								PlayerDealerCoordinate.Add((int)MyPosition.P1, TempPlayerDealerCoordinate[Pos1]);

								// The chip's new default position is stored now, before the
								// animation has run, so that later chip logic sees the
								// destination.
								PlayerChip1.DefaultX = PlayerChipCoordinate[Pos1].X; //X
								PlayerChip1.DefaultY = PlayerChipCoordinate[Pos1].Y; //Y
								// Keeps the previous DealerSeatNo unless this seat is the dealer.
								// If several seats report IsDealer, the last one visited wins.
								DealerSeatNo = Player1.OBJPlayerModel.IsDealer ? (int)MyPosition.P1 : DealerSeatNo;

								// Z-order depends on the chip's target X. Seats with a negative X
								// go below, seats with a positive X go above, and the seat at
								// exactly 0 is raised only after the animation completes.
								if (PlayerChip1.DefaultX < 0) //X
								{
									PlayerControlSet.LowerChild(Player1);
								}
								else if (PlayerChip1.DefaultX == 0) //X
								{
									FirstPlayer = (int)MyPosition.P1;
								}
								else
								{
									PlayerControlSet.RaiseChild(Player1);
								}
								break;
							case (int)MyPosition.P2:
								int Pos2 = MovePosition;

								animation.Add(0, 1, new Animation((v) => Player2.TranslateTo(PlayerSeatCoordinate[Pos2].X, PlayerSeatCoordinate[Pos2].Y, 250), 0, 1));
								animation.Add(0, 1, new Animation((v) => PlayerChip2.TranslateTo(PlayerChipCoordinate[Pos2].X, PlayerChipCoordinate[Pos2].Y, 250), 0, 1));
								animation.Add(0, 1, new Animation((v) => EmojiMover2.TranslateTo(PlayerSeatCoordinate[Pos2].X, PlayerSeatCoordinate[Pos2].Y, 250), 0, 1));

								PlayerDealerCoordinate.Add((int)MyPosition.P2, TempPlayerDealerCoordinate[Pos2]);

								PlayerChip2.DefaultX = PlayerChipCoordinate[Pos2].X; //X
								PlayerChip2.DefaultY = PlayerChipCoordinate[Pos2].Y; //Y
								DealerSeatNo = Player2.OBJPlayerModel.IsDealer ? (int)MyPosition.P2 : DealerSeatNo;

								if (PlayerChip2.DefaultX < 0) //X
								{
									PlayerControlSet.LowerChild(Player2);
								}
								else if (PlayerChip2.DefaultX == 0) //X
								{
									FirstPlayer = (int)MyPosition.P2;
								}
								else
								{
									PlayerControlSet.RaiseChild(Player2);
								}
								break;
							case (int)MyPosition.P3:
								int Pos3 = MovePosition;

								animation.Add(0, 1, new Animation((v) => Player3.TranslateTo(PlayerSeatCoordinate[Pos3].X, PlayerSeatCoordinate[Pos3].Y, 250), 0, 1));
								animation.Add(0, 1, new Animation((v) => PlayerChip3.TranslateTo(PlayerChipCoordinate[Pos3].X, PlayerChipCoordinate[Pos3].Y, 250), 0, 1));
								animation.Add(0, 1, new Animation((v) => EmojiMover3.TranslateTo(PlayerSeatCoordinate[Pos3].X, PlayerSeatCoordinate[Pos3].Y, 250), 0, 1));

								PlayerDealerCoordinate.Add((int)MyPosition.P3, TempPlayerDealerCoordinate[Pos3]);

								PlayerChip3.DefaultX = PlayerChipCoordinate[Pos3].X; //X
								PlayerChip3.DefaultY = PlayerChipCoordinate[Pos3].Y; //Y
								DealerSeatNo = Player3.OBJPlayerModel.IsDealer ? (int)MyPosition.P3 : DealerSeatNo;

								if (PlayerChip3.DefaultX < 0) //X
								{
									PlayerControlSet.LowerChild(Player3);
								}
								else if (PlayerChip3.DefaultX == 0) //X
								{
									FirstPlayer = (int)MyPosition.P3;
								}
								else
								{
									PlayerControlSet.RaiseChild(Player3);
								}
								break;
							case (int)MyPosition.P4:
								int Pos4 = MovePosition;

								animation.Add(0, 1, new Animation((v) => Player4.TranslateTo(PlayerSeatCoordinate[Pos4].X, PlayerSeatCoordinate[Pos4].Y, 250), 0, 1));
								animation.Add(0, 1, new Animation((v) => PlayerChip4.TranslateTo(PlayerChipCoordinate[Pos4].X, PlayerChipCoordinate[Pos4].Y, 250), 0, 1));
								animation.Add(0, 1, new Animation((v) => EmojiMover4.TranslateTo(PlayerSeatCoordinate[Pos4].X, PlayerSeatCoordinate[Pos4].Y, 250), 0, 1));

								PlayerDealerCoordinate.Add((int)MyPosition.P4, TempPlayerDealerCoordinate[Pos4]);

								PlayerChip4.DefaultX = PlayerChipCoordinate[Pos4].X; //X
								PlayerChip4.DefaultY = PlayerChipCoordinate[Pos4].Y; //Y
								DealerSeatNo = Player4.OBJPlayerModel.IsDealer ? (int)MyPosition.P4 : DealerSeatNo;

								if (PlayerChip4.DefaultX < 0) //X
								{
									PlayerControlSet.LowerChild(Player4);
								}
								else if (PlayerChip4.DefaultX == 0) //X
								{
									FirstPlayer = (int)MyPosition.P4;
								}
								else
								{
									PlayerControlSet.RaiseChild(Player4);
								}
								break;
							case (int)MyPosition.P5:
								int Pos5 = MovePosition;

								animation.Add(0, 1, new Animation((v) => Player5.TranslateTo(PlayerSeatCoordinate[Pos5].X, PlayerSeatCoordinate[Pos5].Y, 250), 0, 1));
								animation.Add(0, 1, new Animation((v) => PlayerChip5.TranslateTo(PlayerChipCoordinate[Pos5].X, PlayerChipCoordinate[Pos5].Y, 250), 0, 1));
								animation.Add(0, 1, new Animation((v) => EmojiMover5.TranslateTo(PlayerSeatCoordinate[Pos5].X, PlayerSeatCoordinate[Pos5].Y, 250), 0, 1));

								PlayerDealerCoordinate.Add((int)MyPosition.P5, TempPlayerDealerCoordinate[Pos5]);

								PlayerChip5.DefaultX = PlayerChipCoordinate[Pos5].X; //X
								PlayerChip5.DefaultY = PlayerChipCoordinate[Pos5].Y; //Y
								DealerSeatNo = Player5.OBJPlayerModel.IsDealer ? (int)MyPosition.P5 : DealerSeatNo;

								if (PlayerChip5.DefaultX < 0) //X
								{
									PlayerControlSet.LowerChild(Player5);
								}
								else if (PlayerChip5.DefaultX == 0) //X
								{
									FirstPlayer = (int)MyPosition.P5;
								}
								else
								{
									PlayerControlSet.RaiseChild(Player5);
								}
								break;
							case (int)MyPosition.P6:
								int Pos6 = MovePosition;

								animation.Add(0, 1, new Animation((v) => Player6.TranslateTo(PlayerSeatCoordinate[Pos6].X, PlayerSeatCoordinate[Pos6].Y, 250), 0, 1));
								animation.Add(0, 1, new Animation((v) => PlayerChip6.TranslateTo(PlayerChipCoordinate[Pos6].X, PlayerChipCoordinate[Pos6].Y, 250), 0, 1));
								animation.Add(0, 1, new Animation((v) => EmojiMover6.TranslateTo(PlayerSeatCoordinate[Pos6].X, PlayerSeatCoordinate[Pos6].Y, 250), 0, 1));

								PlayerDealerCoordinate.Add((int)MyPosition.P6, TempPlayerDealerCoordinate[Pos6]);

								PlayerChip6.DefaultX = PlayerChipCoordinate[Pos6].X; //X
								PlayerChip6.DefaultY = PlayerChipCoordinate[Pos6].Y; //Y
								DealerSeatNo = Player6.OBJPlayerModel.IsDealer ? (int)MyPosition.P6 : DealerSeatNo;

								if (PlayerChip6.DefaultX < 0)  //X
								{
									PlayerControlSet.LowerChild(Player6);
								}
								else if (PlayerChip6.DefaultX == 0) //X
								{
									FirstPlayer = (int)MyPosition.P6;
								}
								else
								{
									PlayerControlSet.RaiseChild(Player6);
								}
								break;
							case (int)MyPosition.P7:
								int Pos7 = MovePosition;

								animation.Add(0, 1, new Animation((v) => Player7.TranslateTo(PlayerSeatCoordinate[Pos7].X, PlayerSeatCoordinate[Pos7].Y, 250), 0, 1));
								animation.Add(0, 1, new Animation((v) => PlayerChip7.TranslateTo(PlayerChipCoordinate[Pos7].X, PlayerChipCoordinate[Pos7].Y, 250), 0, 1));
								animation.Add(0, 1, new Animation((v) => EmojiMover7.TranslateTo(PlayerSeatCoordinate[Pos7].X, PlayerSeatCoordinate[Pos7].Y, 250), 0, 1));

								PlayerDealerCoordinate.Add((int)MyPosition.P7, TempPlayerDealerCoordinate[Pos7]);

								PlayerChip7.DefaultX = PlayerChipCoordinate[Pos7].X; //X
								PlayerChip7.DefaultY = PlayerChipCoordinate[Pos7].Y; //Y
								DealerSeatNo = Player7.OBJPlayerModel.IsDealer ? (int)MyPosition.P7 : DealerSeatNo;

								if (PlayerChip7.DefaultX < 0) //X
								{
									PlayerControlSet.LowerChild(Player7);
								}
								else if (PlayerChip7.DefaultX == 0) //X
								{
									FirstPlayer = (int)MyPosition.P7;
								}
								else
								{
									PlayerControlSet.RaiseChild(Player7);
								}
								break;
							case (int)MyPosition.P8:
								int Pos8 = MovePosition;

								animation.Add(0, 1, new Animation((v) => Player8.TranslateTo(PlayerSeatCoordinate[Pos8].X, PlayerSeatCoordinate[Pos8].Y, 250), 0, 1));
								animation.Add(0, 1, new Animation((v) => PlayerChip8.TranslateTo(PlayerChipCoordinate[Pos8].X, PlayerChipCoordinate[Pos8].Y, 250), 0, 1));
								animation.Add(0, 1, new Animation((v) => EmojiMover8.TranslateTo(PlayerSeatCoordinate[Pos8].X, PlayerSeatCoordinate[Pos8].Y, 250), 0, 1));

								PlayerDealerCoordinate.Add((int)MyPosition.P8, TempPlayerDealerCoordinate[Pos8]);

								PlayerChip8.DefaultX = PlayerChipCoordinate[Pos8].X; //X
								PlayerChip8.DefaultY = PlayerChipCoordinate[Pos8].Y; //Y
								DealerSeatNo = Player8.OBJPlayerModel.IsDealer ? (int)MyPosition.P8 : DealerSeatNo;

								if (PlayerChip8.DefaultX < 0) //X
								{
									PlayerControlSet.LowerChild(Player8);
								}
								else if (PlayerChip8.DefaultX == 0) //X
								{
									FirstPlayer = (int)MyPosition.P8;
								}
								else
								{
									PlayerControlSet.RaiseChild(Player8);
								}
								break;
							case (int)MyPosition.P9:
								int Pos9 = MovePosition;

								animation.Add(0, 1, new Animation((v) => Player9.TranslateTo(PlayerSeatCoordinate[Pos9].X, PlayerSeatCoordinate[Pos9].Y, 250), 0, 1));
								animation.Add(0, 1, new Animation((v) => PlayerChip9.TranslateTo(PlayerChipCoordinate[Pos9].X, PlayerChipCoordinate[Pos9].Y, 250), 0, 1));
								animation.Add(0, 1, new Animation((v) => EmojiMover9.TranslateTo(PlayerSeatCoordinate[Pos9].X, PlayerSeatCoordinate[Pos9].Y, 250), 0, 1));

								PlayerDealerCoordinate.Add((int)MyPosition.P9, TempPlayerDealerCoordinate[Pos9]);

								PlayerChip9.DefaultX = PlayerChipCoordinate[Pos9].X; //X
								PlayerChip9.DefaultY = PlayerChipCoordinate[Pos9].Y; //Y
								DealerSeatNo = Player9.OBJPlayerModel.IsDealer ? (int)MyPosition.P9 : DealerSeatNo;

								if (PlayerChip9.DefaultX < 0) //X
								{
									PlayerControlSet.LowerChild(Player9);
								}
								else if (PlayerChip9.DefaultX == 0) //X
								{
									FirstPlayer = (int)MyPosition.P9;
								}
								else
								{
									PlayerControlSet.RaiseChild(Player9);
								}
								break;
							case (int)MyPosition.P10:
								int Pos10 = MovePosition;

								animation.Add(0, 1, new Animation((v) => Player10.TranslateTo(PlayerSeatCoordinate[Pos10].X, PlayerSeatCoordinate[Pos10].Y, 250), 0, 1));
								animation.Add(0, 1, new Animation((v) => PlayerChip10.TranslateTo(PlayerChipCoordinate[Pos10].X, PlayerChipCoordinate[Pos10].Y, 250), 0, 1));
								animation.Add(0, 1, new Animation((v) => EmojiMover10.TranslateTo(PlayerSeatCoordinate[Pos10].X, PlayerSeatCoordinate[Pos10].Y, 250), 0, 1));

								PlayerDealerCoordinate.Add((int)MyPosition.P10, TempPlayerDealerCoordinate[Pos10]);

								PlayerChip10.DefaultX = PlayerChipCoordinate[Pos10].X; //X
								PlayerChip10.DefaultY = PlayerChipCoordinate[Pos10].Y; //Y
								DealerSeatNo = Player10.OBJPlayerModel.IsDealer ? (int)MyPosition.P10 : DealerSeatNo;

								if (PlayerChip10.DefaultX < 0) //X
								{
									PlayerControlSet.LowerChild(Player10);
								}
								else if (PlayerChip10.DefaultX == 0) //X
								{
									FirstPlayer = (int)MyPosition.P10;
								}
								else
								{
									PlayerControlSet.RaiseChild(Player10);
								}
								break;

						}
						// Both indexes advance together. Only ExistPosition wraps, because
						// LoopPosition runs once per array entry and never passes the end.
						LoopPosition++;
						ExistPosition++;
						if (ExistPosition >= PlayerPositionArray.Count)
						{
							ExistPosition = 0;
						}


					}
					catch (Exception ex)
					{
						// A failure in one seat is logged and the loop goes on to the next entry.
						// In that case the index increments above are skipped for that pass.
						ModCommon.TraceLog("Error OnSetPlayerSeatControlAction1 " + ex.Message.ToString() + ex.StackTrace);
					}
				}
				

				// Runs the parent animation at a 16 ms rate for 800 ms with linear easing and no
				// repeat. The finished callback passes on the seat whose chip sits at X 0.
				animation.Commit(this, "SEATCONTROLANIMATION", 16, 800, Easing.Linear, (v, c) => OnCompleteSeatControlAnimation(FirstPlayer, false), () => false);
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error GameTable - OnSetPlayerSeatControlAction " + ex.Message.ToString() + ex.StackTrace);
			}
		}
		/// <summary>
		/// Runs once the seat animation ends. It sends the multi-table tab bar to the back and
		/// raises the seat recorded at chip X 0 to the top. That seat therefore ends above the
		/// seats raised during the layout loop. A value matching no seat constant, such as the
		/// default 0, raises nothing.
		/// </summary>
		private void OnCompleteSeatControlAnimation(double v1, bool v2)
		{
			try
			{
				PlayerControlSet.LowerChild(MultiTableTabBarView);
				switch (v1)
				{
					case (int)MyPosition.P1:
						PlayerControlSet.RaiseChild(Player1);
						break;
					case (int)MyPosition.P2:
						PlayerControlSet.RaiseChild(Player2);
						break;
					case (int)MyPosition.P3:
						PlayerControlSet.RaiseChild(Player3);
						break;
					case (int)MyPosition.P4:
						PlayerControlSet.RaiseChild(Player4);
						break;
					case (int)MyPosition.P5:
						PlayerControlSet.RaiseChild(Player5);
						break;
					case (int)MyPosition.P6:
						PlayerControlSet.RaiseChild(Player6);
						break;
					case (int)MyPosition.P7:
						PlayerControlSet.RaiseChild(Player7);
						break;
					case (int)MyPosition.P8:
						PlayerControlSet.RaiseChild(Player8);
						break;
					case (int)MyPosition.P9:
						PlayerControlSet.RaiseChild(Player9);
						break;
					case (int)MyPosition.P10:
						PlayerControlSet.RaiseChild(Player10);
						break;
				}

				// Waits 1200 ms as a continuation that is not awaited before starting the polling
				// pass. The dealer chip below is therefore placed before the position pass begins.
				Task.Delay(1200).ContinueWith(v =>
				{
					SetPositionsInPlayerControl();
				});

				// DealerSeatNo of 0 or less means no dealer was found, and no dealer chip is
				// drawn.
				if (DealerSeatNo > 0)
					SetDealerChip(DealerSeatNo);
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error OnCompleteSeatControlAnimation " + ex.Message.ToString() + ex.StackTrace);
			}
		}
		/// <summary>
		/// Polls every 500 ms until Player1 exists and has a non-zero TranslationY, which is taken
		/// as the sign that the seat move has applied. It then runs the SETPOSITIONS action on all
		/// players. The returned task is always already complete, so callers cannot await the
		/// retries. If Player1 stays at Y 0, polling goes on with no limit.
		/// </summary>
		public Task SetPositionsInPlayerControl()
		{
			try
			{
				if (Player1 != null)
				{
					if (Player1.TranslationY != 0)
						OnSetAllPlayerAction("SETPOSITIONS");
					else
					{
						Task.Delay(500).ContinueWith(v =>
						{
							SetPositionsInPlayerControl();
						});
					}
				}
				else
				{
					Task.Delay(500).ContinueWith(v =>
					{
						SetPositionsInPlayerControl();
					});
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error SetPositionsInPlayerControl " + ex.Message.ToString() + ex.StackTrace);
			}
			return Task.CompletedTask;
		}
		/// <summary>
		/// cmdArray[0] is a command word and cmdArray[1] is the chat text. The text is read only
		/// when a message is actually sent.
		/// </summary>
		public void SendChatToServer(string[] cmdArray)
		{
			try
			{
				bool bAllowToSend = true;

				// CLOSECHAT never sends anything and shows no message. It can still trigger the
				// seat checks below, which may show a toast.
				if (cmdArray[0] == "CLOSECHAT")
				{
					bAllowToSend = false;
				}
				else if (ModCommon.IsChatBan)
				{
					CustomToast.ShortMessage("Your chat has been blocked.");
					bAllowToSend = false;
				}
				// A seated player (MySeatNo above 0) is checked against the table chat block. A
				// watcher is checked against the observer chat flag. These run after the ban
				// check, so a banned player can see two toasts.
				if (objGameTablesViewModel.MySeatNo > 0)
				{
					if (ModCommon.BlockTableChat == "Y")
					{
						CustomToast.ShortMessage("Your chat has been blocked.");
						bAllowToSend = false;
					}
				}
				else
				{
					if (ModCommon.AllowWatcherChat == "N")
					{
						CustomToast.ShortMessage("Observer is not allowed to chat.");
						bAllowToSend = false;
					}
				}

				// The message is sent only if no check refused it and the socket client has a
				// SendCommand set. Otherwise the call silently does nothing.
				if (bAllowToSend && objGameTablesViewModel.objAsyncSocketClient.SendCommand != null)
				{
					// Tab-separated line of the form CHAT, text, then sender seat, ended by a
					// newline. The text is inserted as is, so a tab or newline inside it would
					// change the line's fields.
					objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(
						$"CHAT\t" +
						$"{cmdArray[1]}\t" +
						$"{objGameTablesViewModel.MySeatNo}\n");
				}
			}
			catch (Exception ex)
			{
				// Errors such as a cmdArray shorter than two entries when sending are logged and
				// not rethrown.
				ModCommon.TraceLog("Error SendChatToServer " + ex.Message.ToString());
			}
		}
		/// <summary>
		/// Maps a seat constant to the PlayerModel held by that seat's control. An unknown seat
		/// number returns null. An exception, for example from a missing control, is logged and
		/// also returns null, so callers must check for null.
		/// </summary>
		private PlayerModel GetPlayerComponent(int SeatPosition)
		{
			PlayerModel objPlayerModel = null;
			try
			{
				switch (SeatPosition)
				{
					case (int)MyPosition.P1:
						objPlayerModel = Player1.OBJPlayerModel;
						break;
					case (int)MyPosition.P2:
						objPlayerModel = Player2.OBJPlayerModel;
						break;
					case (int)MyPosition.P3:
						objPlayerModel = Player3.OBJPlayerModel;
						break;
					case (int)MyPosition.P4:
						objPlayerModel = Player4.OBJPlayerModel;
						break;
					case (int)MyPosition.P5:
						objPlayerModel = Player5.OBJPlayerModel;
						break;
					case (int)MyPosition.P6:
						objPlayerModel = Player6.OBJPlayerModel;
						break;
					case (int)MyPosition.P7:
						objPlayerModel = Player7.OBJPlayerModel;
						break;
					case (int)MyPosition.P8:
						objPlayerModel = Player8.OBJPlayerModel;
						break;
					case (int)MyPosition.P9:
						objPlayerModel = Player9.OBJPlayerModel;
						break;
					case (int)MyPosition.P10:
						objPlayerModel = Player10.OBJPlayerModel;
						break;
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error GameTableLayer -  GetPlayerComponent " + ex.Message.ToString() + ex.StackTrace);
			}
			return objPlayerModel;
		}
	}
}
