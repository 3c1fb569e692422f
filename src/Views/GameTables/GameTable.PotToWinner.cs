/*
 * Moves the pot chips on the game table to the winning seat or seats at the end of a hand, then
 * hands off to OnCompleteMovePotToWinner. When there is at most one pot share, the MainPot view
 * itself slides to the chip location of the given seat. Otherwise each entry of splitPotList
 * drives the PlayerChip view of its seat, which first gathers at the pot's position and then
 * travels out to that seat carrying its share. Both paths build one parent Animation from child
 * animations on TranslationX and TranslationY, play the "Pot" sound and commit it on MainPot under
 * one handle name, so the completion step runs once the committed animation finishes.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.CurrentActivity;
using Plugin.Settings;
using TelviVia.CustomControls;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels;
using TelviVia.Views;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.GameTables
{
	public partial class GameTable : ContentPage, IDisposable
	{
		/// <summary>
		/// seatNumber must be a boxed int. It is unboxed only on the single-pot path; the split
		/// path takes its seats from the keys of splitPotList and ignores it. Nothing is awaited,
		/// so the whole body runs synchronously up to the Commit call.
		/// </summary>
		private async void MovePotToWinner(object seatNumber)
		{
			try
			{
				// Parent timeline: each child added below takes a begin and finish fraction of the
				// committed length, so the same fractions mean 300 ms on the single-pot path and
				// 1500 ms on the split path.
				Animation containerAnimation = new Animation();
				// A count of zero is treated like a single pot, so the whole pot goes to
				// seatNumber and splitPotList is not read.
				if (this.SplitPotCount == 1 || this.SplitPotCount == 0)
				{
					// The displayed pot value and the MainPot chip label are both set to the full
					// pot before it moves, so the amount shown travelling is the whole ObjMainPot.
					this.objGameTablesViewModel.PotValue = (float)this.ObjMainPot;
					this.MainPot.PlayerChipValue = (float)this.ObjMainPot;
					// The unbox cast throws if seatNumber holds anything but an int, such as a
					// long or a string. The catch below logs it, no animation is committed, and
					// OnCompleteMovePotToWinner is not called.
					PlayerChipCoOrdinates result = this.GetChipLocation((int)seatNumber);
					// Start values are read now, when the child is built, so the slide runs from
					// wherever MainPot sits at this moment to the seat's chip coordinates. These
					// children pass no easing of their own and rely on the CubicOut given to
					// Commit.
					containerAnimation.Add(0.0, 1.0, new Animation(delegate(double v)
					{
						this.MainPot.TranslationX = v;
					}, this.MainPot.TranslationX, result.X, null, null));
					containerAnimation.Add(0.0, 1.0, new Animation(delegate(double v)
					{
						this.MainPot.TranslationY = v;
					}, this.MainPot.TranslationY, result.Y, null, null));
					// The sound is triggered before Commit, so it plays as the movement starts
					// rather than on arrival.
					this.PlayGameTableSound("Pot");
					// Uses a 16 ms frame rate and a 300 ms length. The finished callback ignores
					// the value and cancel flag it receives and calls OnCompleteMovePotToWinner
					// with 0.0 and false.
					containerAnimation.Commit(this.MainPot, "MovePotToWinner", 16U, 300U, Easing.CubicOut, delegate(double v, bool c)
					{
						this.OnCompleteMovePotToWinner(0.0, false);
					}, null);
				}
				else
				{
					// Each entry maps a seat number to that seat's share of the pot. Keys 1 to 10
					// each select their own PlayerChip view; any other key adds no animation for
					// that entry, though the sound and pot reset below still run.
					foreach (KeyValuePair<int, float> potSeat in this.splitPotList)
					{
						switch (potSeat.Key)
						{
						// Each seat gets two legs. Over fractions 0.0 to 0.15 the seat's chip
						// moves from its current spot onto the pot's position, and from 0.2 to 1.0
						// it moves from the pot to the seat. With the 1500 ms commit that is 0 to
						// 225 ms inbound, a rest at the pot until 300 ms, then 1200 ms outbound.
						case 1:
						{
							// The target is looked up by the dictionary key, not by seatNumber, so
							// each winner gets its own destination.
							PlayerChipCoOrdinates result = this.GetChipLocation(potSeat.Key);
							// Both legs take MainPot's translation as read while the animation is
							// built, so moving MainPot afterwards does not change where the chips
							// gather.
							containerAnimation.Add(0.0, 0.15, new Animation(delegate(double v)
							{
								this.PlayerChip1.TranslationX = v;
							}, this.PlayerChip1.TranslationX, this.MainPot.TranslationX, Easing.CubicOut, null));
							containerAnimation.Add(0.0, 0.15, new Animation(delegate(double v)
							{
								this.PlayerChip1.TranslationY = v;
							}, this.PlayerChip1.TranslationY, this.MainPot.TranslationY, Easing.CubicOut, null));
							// The share is assigned before any frame plays, so the chip already
							// shows its portion while it travels to the pot.
							this.PlayerChip1.PlayerChipValue = potSeat.Value;
							// Starts from MainPot's position rather than the chip's live position,
							// which is where the first leg left it.
							containerAnimation.Add(0.2, 1.0, new Animation(delegate(double v)
							{
								this.PlayerChip1.TranslationX = v;
							}, this.MainPot.TranslationX, result.X, Easing.CubicOut, null));
							containerAnimation.Add(0.2, 1.0, new Animation(delegate(double v)
							{
								this.PlayerChip1.TranslationY = v;
							}, this.MainPot.TranslationY, result.Y, Easing.CubicOut, null));
							break;
						}
						// Seats 2 through 7 repeat the seat 1 pattern with their own PlayerChip
						// view and the same key-based lookup.
						case 2:
						{
							PlayerChipCoOrdinates result = this.GetChipLocation(potSeat.Key);
							containerAnimation.Add(0.0, 0.15, new Animation(delegate(double v)
							{
								this.PlayerChip2.TranslationX = v;
							}, this.PlayerChip2.TranslationX, this.MainPot.TranslationX, Easing.CubicOut, null));
							containerAnimation.Add(0.0, 0.15, new Animation(delegate(double v)
							{
								this.PlayerChip2.TranslationY = v;
							}, this.PlayerChip2.TranslationY, this.MainPot.TranslationY, Easing.CubicOut, null));
							this.PlayerChip2.PlayerChipValue = potSeat.Value;
							containerAnimation.Add(0.2, 1.0, new Animation(delegate(double v)
							{
								this.PlayerChip2.TranslationX = v;
							}, this.MainPot.TranslationX, result.X, Easing.CubicOut, null));
							containerAnimation.Add(0.2, 1.0, new Animation(delegate(double v)
							{
								this.PlayerChip2.TranslationY = v;
							}, this.MainPot.TranslationY, result.Y, Easing.CubicOut, null));
							break;
						}
						case 3:
						{
							PlayerChipCoOrdinates result = this.GetChipLocation(potSeat.Key);
							containerAnimation.Add(0.0, 0.15, new Animation(delegate(double v)
							{
								this.PlayerChip3.TranslationX = v;
							}, this.PlayerChip3.TranslationX, this.MainPot.TranslationX, Easing.CubicOut, null));
							containerAnimation.Add(0.0, 0.15, new Animation(delegate(double v)
							{
								this.PlayerChip3.TranslationY = v;
							}, this.PlayerChip3.TranslationY, this.MainPot.TranslationY, Easing.CubicOut, null));
							this.PlayerChip3.PlayerChipValue = potSeat.Value;
							containerAnimation.Add(0.2, 1.0, new Animation(delegate(double v)
							{
								this.PlayerChip3.TranslationX = v;
							}, this.MainPot.TranslationX, result.X, Easing.CubicOut, null));
							containerAnimation.Add(0.2, 1.0, new Animation(delegate(double v)
							{
								this.PlayerChip3.TranslationY = v;
							}, this.MainPot.TranslationY, result.Y, Easing.CubicOut, null));
							break;
						}
						case 4:
						{
							PlayerChipCoOrdinates result = this.GetChipLocation(potSeat.Key);
							containerAnimation.Add(0.0, 0.15, new Animation(delegate(double v)
							{
								this.PlayerChip4.TranslationX = v;
							}, this.PlayerChip4.TranslationX, this.MainPot.TranslationX, Easing.CubicOut, null));
							containerAnimation.Add(0.0, 0.15, new Animation(delegate(double v)
							{
								this.PlayerChip4.TranslationY = v;
							}, this.PlayerChip4.TranslationY, this.MainPot.TranslationY, Easing.CubicOut, null));
							this.PlayerChip4.PlayerChipValue = potSeat.Value;
							containerAnimation.Add(0.2, 1.0, new Animation(delegate(double v)
							{
								this.PlayerChip4.TranslationX = v;
							}, this.MainPot.TranslationX, result.X, Easing.CubicOut, null));
							containerAnimation.Add(0.2, 1.0, new Animation(delegate(double v)
							{
								this.PlayerChip4.TranslationY = v;
							}, this.MainPot.TranslationY, result.Y, Easing.CubicOut, null));
							break;
						}
						case 5:
						{
							PlayerChipCoOrdinates result = this.GetChipLocation(potSeat.Key);
							containerAnimation.Add(0.0, 0.15, new Animation(delegate(double v)
							{
								this.PlayerChip5.TranslationX = v;
							}, this.PlayerChip5.TranslationX, this.MainPot.TranslationX, Easing.CubicOut, null));
							containerAnimation.Add(0.0, 0.15, new Animation(delegate(double v)
							{
								this.PlayerChip5.TranslationY = v;
							}, this.PlayerChip5.TranslationY, this.MainPot.TranslationY, Easing.CubicOut, null));
							this.PlayerChip5.PlayerChipValue = potSeat.Value;
							containerAnimation.Add(0.2, 1.0, new Animation(delegate(double v)
							{
								this.PlayerChip5.TranslationX = v;
							}, this.MainPot.TranslationX, result.X, Easing.CubicOut, null));
							containerAnimation.Add(0.2, 1.0, new Animation(delegate(double v)
							{
								this.PlayerChip5.TranslationY = v;
							}, this.MainPot.TranslationY, result.Y, Easing.CubicOut, null));
							break;
						}
						case 6:
						{
							PlayerChipCoOrdinates result = this.GetChipLocation(potSeat.Key);
							containerAnimation.Add(0.0, 0.15, new Animation(delegate(double v)
							{
								this.PlayerChip6.TranslationX = v;
							}, this.PlayerChip6.TranslationX, this.MainPot.TranslationX, Easing.CubicOut, null));
							containerAnimation.Add(0.0, 0.15, new Animation(delegate(double v)
							{
								this.PlayerChip6.TranslationY = v;
							}, this.PlayerChip6.TranslationY, this.MainPot.TranslationY, Easing.CubicOut, null));
							this.PlayerChip6.PlayerChipValue = potSeat.Value;
							containerAnimation.Add(0.2, 1.0, new Animation(delegate(double v)
							{
								this.PlayerChip6.TranslationX = v;
							}, this.MainPot.TranslationX, result.X, Easing.CubicOut, null));
							containerAnimation.Add(0.2, 1.0, new Animation(delegate(double v)
							{
								this.PlayerChip6.TranslationY = v;
							}, this.MainPot.TranslationY, result.Y, Easing.CubicOut, null));
							break;
						}
						case 7:
						{
							PlayerChipCoOrdinates result = this.GetChipLocation(potSeat.Key);
							containerAnimation.Add(0.0, 0.15, new Animation(delegate(double v)
							{
								this.PlayerChip7.TranslationX = v;
							}, this.PlayerChip7.TranslationX, this.MainPot.TranslationX, Easing.CubicOut, null));
							containerAnimation.Add(0.0, 0.15, new Animation(delegate(double v)
							{
								this.PlayerChip7.TranslationY = v;
							}, this.PlayerChip7.TranslationY, this.MainPot.TranslationY, Easing.CubicOut, null));
							this.PlayerChip7.PlayerChipValue = potSeat.Value;
							containerAnimation.Add(0.2, 1.0, new Animation(delegate(double v)
							{
								this.PlayerChip7.TranslationX = v;
							}, this.MainPot.TranslationX, result.X, Easing.CubicOut, null));
							containerAnimation.Add(0.2, 1.0, new Animation(delegate(double v)
							{
								this.PlayerChip7.TranslationY = v;
							}, this.MainPot.TranslationY, result.Y, Easing.CubicOut, null));
							break;
						}
						// Seat 8 uses PlayerChip8 with the same inbound leg, share assignment and
						// key-based target as the other seats.
						case 8:
						{
							PlayerChipCoOrdinates result = this.GetChipLocation(potSeat.Key);
							containerAnimation.Add(0.0, 0.15, new Animation(delegate(double v)
							{
								this.PlayerChip8.TranslationX = v;
							}, this.PlayerChip8.TranslationX, this.MainPot.TranslationX, Easing.CubicOut, null));
							containerAnimation.Add(0.0, 0.15, new Animation(delegate(double v)
							{
								this.PlayerChip8.TranslationY = v;
							}, this.PlayerChip8.TranslationY, this.MainPot.TranslationY, Easing.CubicOut, null));
							this.PlayerChip8.PlayerChipValue = potSeat.Value;
							containerAnimation.Add(0.0, 1.0, new Animation(delegate(double v)
							{
								this.PlayerChip8.TranslationX = v;
							}, this.MainPot.TranslationX, result.X, Easing.CubicOut, null));
							containerAnimation.Add(0.0, 1.0, new Animation(delegate(double v)
							{
								this.PlayerChip8.TranslationY = v;
							}, this.MainPot.TranslationY, result.Y, Easing.CubicOut, null));
							break;
						}
						case 9:
						{
							PlayerChipCoOrdinates result = this.GetChipLocation(potSeat.Key);
							containerAnimation.Add(0.0, 0.15, new Animation(delegate(double v)
							{
								this.PlayerChip9.TranslationX = v;
							}, this.PlayerChip9.TranslationX, this.MainPot.TranslationX, Easing.CubicOut, null));
							containerAnimation.Add(0.0, 0.15, new Animation(delegate(double v)
							{
								this.PlayerChip9.TranslationY = v;
							}, this.PlayerChip9.TranslationY, this.MainPot.TranslationY, Easing.CubicOut, null));
							this.PlayerChip9.PlayerChipValue = potSeat.Value;
							containerAnimation.Add(0.0, 1.0, new Animation(delegate(double v)
							{
								this.PlayerChip9.TranslationX = v;
							}, this.MainPot.TranslationX, result.X, Easing.CubicOut, null));
							containerAnimation.Add(0.0, 1.0, new Animation(delegate(double v)
							{
								this.PlayerChip9.TranslationY = v;
							}, this.MainPot.TranslationY, result.Y, Easing.CubicOut, null));
							break;
						}
						case 10:
						{
							PlayerChipCoOrdinates result = this.GetChipLocation(potSeat.Key);
							containerAnimation.Add(0.0, 0.15, new Animation(delegate(double v)
							{
								this.PlayerChip10.TranslationX = v;
							}, this.PlayerChip10.TranslationX, this.MainPot.TranslationX, Easing.CubicOut, null));
							containerAnimation.Add(0.0, 0.15, new Animation(delegate(double v)
							{
								this.PlayerChip10.TranslationY = v;
							}, this.PlayerChip10.TranslationY, this.MainPot.TranslationY, Easing.CubicOut, null));
							this.PlayerChip10.PlayerChipValue = potSeat.Value;
							containerAnimation.Add(0.0, 1.0, new Animation(delegate(double v)
							{
								this.PlayerChip10.TranslationX = v;
							}, this.MainPot.TranslationX, result.X, Easing.CubicOut, null));
							containerAnimation.Add(0.0, 1.0, new Animation(delegate(double v)
							{
								this.PlayerChip10.TranslationY = v;
							}, this.MainPot.TranslationY, result.Y, Easing.CubicOut, null));
							break;
						}
						}
						// Runs once per split entry, so with three winners the sound is triggered
						// three times in quick succession, all before the committed animation
						// starts.
						this.PlayGameTableSound("Pot");
						// These are zeroed inside the loop, so after the first entry the pot
						// already reads zero. The amounts moving to the seats live on the
						// PlayerChip views, and MainPot shows nothing during the split.
						this.objGameTablesViewModel.PotValue = 0.0;
						this.MainPot.PlayerChipValue = 0.0;
					}
					// Committed once, after every seat has been added, at 16 ms per frame over
					// 1500 ms. All seats therefore move in step, and the completion callback fires
					// a single time for the whole split.
					containerAnimation.Commit(this.MainPot, "MovePotToWinner", 16U, 1500U, Easing.CubicOut, delegate(double v, bool c)
					{
						this.OnCompleteMovePotToWinner(0.0, false);
					}, null);
				}
			}
			catch (Exception ex)
			{
				// The exception is logged and not rethrown, so a failure skips the Commit and
				// therefore OnCompleteMovePotToWinner. Values assigned earlier in the method, such
				// as PotValue or a chip's share, are not rolled back.
				ModCommon.TraceLog("Error MovePotToWinner " + ex.Message.ToString() + ex.StackTrace);
			}
		}
	}
}
