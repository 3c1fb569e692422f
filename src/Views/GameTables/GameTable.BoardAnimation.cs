/*
 * Reveals the shared table cards in three stages: round 1 shows three cards, round 2 a fourth and
 * round 3 a fifth. OpenCardAnimation hides the pre-play controls and awaits CollectAllChipsToPot
 * before touching any card. When the game tab is active it builds one Xamarin.Forms Animation from
 * CommunityCardAnimTask pieces, each flying a staging view (TableCard01–05) onto its target card
 * (TableCard1–5). When the tab is inactive it sets the card values with no animation or sound. The
 * OpenCardGroup1 and OpenCardGroup2 flags make rounds 2 and 3 act only after the earlier rounds,
 * and round 3 clears both flags for the next hand.
 */
using System;
using System.Threading.Tasks;
using TelviVia.Models;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Newtonsoft.Json;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels.GameTables;
using System.Transactions;
using System.Diagnostics;
using Plugin.Settings;
using Xamarin.Essentials;
using Lottie.Forms;
using Rg.Plugins.Popup.Services;

namespace TelviVia.Views.GameTables
{
	public partial class GameTable : ContentPage
	{
		/// <summary>
		/// Expects round to be 1, 2 or 3; any other value only collects chips. For rounds 2 and 3
		/// only card1 is used, and card2 and card3 are ignored.
		/// </summary>
		async Task OpenCardAnimation(int round, int card1, int card2, int card3)
		{
			try
			{
				objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", new string[] { "HIDEPREPLAY" });
				// Chips are gathered into the pot before any card is revealed, so the card work
				// waits for that task to finish.
				await CollectAllChipsToPot();
				// The active branch animates and plays sounds. The else branch repeats the same
				// state changes but writes cards with SetCardValue instead of SetTableCardValue.
				if (objGameTablesViewModel.IsGameTabActive)
				{
					Animation mainAnimation;
					mainAnimation = new Animation();
					switch (round)
					{
						case 1:

							// Round 2 checks this flag, so a turn that arrives before the flop is
							// skipped without any effect.
							OpenCardGroup1 = true;
							isRoundCommand = true;
							objGameTablesViewModel.IsPreFlopTable = false;
							// Each card is cleared first, and a new value is written only if its
							// CardSource then equals GameTableCard.BLANKIMAGE.
							TableCard1.SetCardValue(GameCardValues.CLEARIMAGE);
							TableCard2.SetCardValue(GameCardValues.CLEARIMAGE);
							TableCard3.SetCardValue(GameCardValues.CLEARIMAGE);

							if (TableCard1.CardSource == GameTableCard.BLANKIMAGE)
							{
								TableCard1.SetTableCardValue(card1.ToString());
							}
							if (TableCard2.CardSource == GameTableCard.BLANKIMAGE)
							{
								TableCard2.SetTableCardValue(card2.ToString());
							}
							if (TableCard3.CardSource == GameTableCard.BLANKIMAGE)
							{
								TableCard3.SetTableCardValue(card3.ToString());
							}
							// Spreads the three card moves across one timeline with overlap. For
							// i=1 the window is 0–0.45, for i=2 it is 0.15–0.75, and for i=3 it is
							// 0.45–1.05, clamped to 1. Over 650 ms the cards therefore start at
							// about 0, 97 and 292 ms.
							double start01 = 0;
							double end01 = 0;
							for (int i = 1; i <= 3; i++)
							{
								start01 = end01;
								end01 += .3;
								var trueStart01 = start01 > 0 ? start01 - 0.15 : 0;
								var trueEnd01 = end01 + 0.15;
								trueEnd01 = trueEnd01 > 1 ? 1 : trueEnd01;

								mainAnimation.Add(trueStart01, trueEnd01, CommunityCardAnimTask(i));
							}
							try
							{
								PlayGameTableSound("DealCCard");
							}
							catch (Exception ex)
							{
								ModCommon.TraceLog("Error GameTable  PlayGameTableSound(DealCCard) " + ex.Message.ToString() + ex.StackTrace);
							}
							// The combined animation is owned by TableCard1 under the name
							// "DEALANIM" and ticks every 16 ms for 650 ms. Rounds 2 and 3 commit
							// under the same name on their own cards.
							mainAnimation.Commit(TableCard1, "DEALANIM", 16, 650, Easing.Linear, null);
							Count += 1;

							// The revealed cards are also stored on the current hand record,
							// converted by ModCommon.GetDeckCard.
							if (CurrentHandDeatials != null)
							{
								CurrentHandDeatials.OpenCard1 = ModCommon.GetDeckCard(card1);
								CurrentHandDeatials.OpenCard2 = ModCommon.GetDeckCard(card2);
								CurrentHandDeatials.OpenCard3 = ModCommon.GetDeckCard(card3);
							}

							break;
						case 2:
							// Only acts after the flop has set OpenCardGroup1; otherwise the call
							// does nothing beyond collecting chips.
							if (OpenCardGroup1)
							{
								OpenCardGroup2 = true;
								isRoundCommand = true;
								TableCard4.SetCardValue(GameCardValues.CLEARIMAGE);
								if (TableCard4.CardSource == GameTableCard.BLANKIMAGE)
								{
									TableCard4.SetTableCardValue(card1.ToString());
								}
								// A single card fills the whole timeline, so it plays over 300 ms
								// instead of the flop's 650.
								mainAnimation.Add(0, 1, CommunityCardAnimTask(4));
								try
								{
									PlayGameTableSound("DealCCard");
								}
								catch (Exception ex)
								{
									ModCommon.TraceLog("Error GameTable Case2:- PlayGameTableSound(DealCCard) " + ex.Message.ToString() + ex.StackTrace);
								}
								mainAnimation.Commit(TableCard4, "DEALANIM", 16, 300, Easing.Linear, null);
								Count += 1;

								if (CurrentHandDeatials != null)
								{
									CurrentHandDeatials.OpenCard4 = ModCommon.GetDeckCard(card1);
								}
							}
							break;
						case 3:
							// The river needs both earlier flags, so rounds must arrive in the
							// order 1, 2, 3 within a hand.
							if (OpenCardGroup1 && OpenCardGroup2)
							{
								isRoundCommand = true;
								TableCard5.SetCardValue(GameCardValues.CLEARIMAGE);
								if (TableCard5.CardSource == GameTableCard.BLANKIMAGE)
								{
									TableCard5.SetTableCardValue(card1.ToString());
								}
								mainAnimation.Add(0, 1, CommunityCardAnimTask(5));

								try
								{
									PlayGameTableSound("DealCCard");
								}
								catch (Exception ex)
								{
									ModCommon.TraceLog("Error GameTable case 3: PlayGameTableSound(DealCCard) " + ex.Message.ToString() + ex.StackTrace);
								}
								mainAnimation.Commit(TableCard5, "DEALANIM", 16, 300, Easing.Linear, null);
								Count += 1;
								// The increment is overwritten here, so Count is 1 after the river
								// whatever its earlier value.
								Count = 1;
								// Clearing both flags forces the next hand to start again from
								// round 1.
								OpenCardGroup1 = false;
								OpenCardGroup2 = false;
								if (CurrentHandDeatials != null)
								{
									CurrentHandDeatials.OpenCard5 = ModCommon.GetDeckCard(card1);
								}
							}
							break;
					}
				}
				else
				{
					// The tab is not showing, so cards are set directly and no animation or deal
					// sound runs.
					switch (round)
					{
						case 1:

							OpenCardGroup1 = true;
							isRoundCommand = true;
							objGameTablesViewModel.IsPreFlopTable = false;
							TableCard1.SetCardValue(GameCardValues.CLEARIMAGE);
							TableCard2.SetCardValue(GameCardValues.CLEARIMAGE);
							TableCard3.SetCardValue(GameCardValues.CLEARIMAGE);

							if (TableCard1.CardSource == GameTableCard.BLANKIMAGE)
							{
								TableCard1.SetCardValue(card1.ToString());
							}
							if (TableCard2.CardSource == GameTableCard.BLANKIMAGE)
							{
								TableCard2.SetCardValue(card2.ToString());
							}
							if (TableCard3.CardSource == GameTableCard.BLANKIMAGE)
							{
								TableCard3.SetCardValue(card3.ToString());
							}
							Count += 1;

							if (CurrentHandDeatials != null)
							{
								CurrentHandDeatials.OpenCard1 = ModCommon.GetDeckCard(card1);
								CurrentHandDeatials.OpenCard2 = ModCommon.GetDeckCard(card2);
								CurrentHandDeatials.OpenCard3 = ModCommon.GetDeckCard(card3);
							}
							break;
						case 2:
							if (OpenCardGroup1)
							{

								OpenCardGroup2 = true;
								isRoundCommand = true;
								TableCard4.SetCardValue(GameCardValues.CLEARIMAGE);
								if (TableCard4.CardSource == GameTableCard.BLANKIMAGE)
								{
									TableCard4.SetCardValue(card1.ToString());
								}

								Count += 1;
								if (CurrentHandDeatials != null)
								{
									CurrentHandDeatials.OpenCard4 = ModCommon.GetDeckCard(card1);
								}
							}
							break;
						case 3:
							if (OpenCardGroup1 && OpenCardGroup2)
							{
								isRoundCommand = true;
								TableCard5.SetCardValue(GameCardValues.CLEARIMAGE);
								if (TableCard5.CardSource == GameTableCard.BLANKIMAGE)
								{
									TableCard5.SetCardValue(card1.ToString());
								}

								Count += 1;
								// Count ends at 1, the same as in the animated river.
								Count = 1;
								OpenCardGroup1 = false;
								OpenCardGroup2 = false;
								if (CurrentHandDeatials != null)
								{
									CurrentHandDeatials.OpenCard5 = ModCommon.GetDeckCard(card1);
								}
							}
							break;
					}
				}

			}
			catch (Exception ex)
			{
				// Exceptions are logged and swallowed, so the awaiting caller never sees a failure
				// from this method.
				ModCommon.TraceLog("Error OpenCardAnimation " + ex.Message.ToString() + ex.StackTrace);
			}
		}

		/// <summary>
		/// Builds the motion for one community card: show the staging view, scale it from 0.7 to 1,
		/// and move it to the target card's translation. A callback near the end then resets the
		/// staging view and shows the target. Returns null for an id outside 1–5.
		/// </summary>
		public Animation CommunityCardAnimTask(int id)
		{
			var tempAnim = new Animation();

			switch (id)
			{
				case 1:
					// This runs in the first 1% of the card's window; the callback ignores the
					// tweened value and simply makes the staging card visible.
					tempAnim.Add(0, .01, new Animation((vo) => TableCard01.Opacity = 1, 0, 1));
					// Scale Up
					tempAnim.Add(.01, 1, new Animation((v1) => TableCard01.Scale = v1, 0.7, 1, Easing.Linear));
					//TranslateX
					tempAnim.Add(.01, 1, new Animation((v1) => TableCard01.TranslationX = v1, TableCard01.TranslationX, TableCard1.TranslationX, Easing.Linear));
					//TranslateY
					tempAnim.Add(.01, 1, new Animation((v1) => TableCard01.TranslationY = v1, TableCard01.TranslationY, TableCard1.TranslationY, Easing.Linear));

					// The reset callback is attached to the last 1% (0.99–1) of this card's
					// timeline. Each Animate call with length 1 and rate 1 applies its value as a
					// near-instant one-shot: it hides the staging card, restores its X to 0 and
					// its Y to defualtCardYLocation, and shows the real card.
					tempAnim.WithConcurrent((obj) =>
					{
						// Change everything back to default
						TableCard01.Animate("TableCard01HD", new Animation((vo) => TableCard01.Opacity = 0, 0, 1), 1, 1);
						TableCard01.Animate("TableCard01XHD", new Animation((vo) => TableCard01.TranslationX = 0, 0, 1), 1, 1);
						TableCard01.Animate("TableCard01YHD", new Animation((vo) => TableCard01.TranslationY = defualtCardYLocation, 0, 1), 1, 1);
						TableCard1.Animate("TableCard1", new Animation((v1) => TableCard1.IsVisible = true, 0, 1), 1, 1);

						try
						{
							// Cards 1 and 2 play the deal sound as they land; failures are ignored
							// so that a sound problem cannot stop the reset.
							PlayGameTableSound("DealCCard");
						}
						catch (Exception)
						{
						}
					}, 0, 1, null, 0.99, 1);

					return tempAnim;
				case 2:
					tempAnim.Add(0, .01, new Animation((vo) => TableCard02.Opacity = 1, 0, 1));
					// Scale Up
					tempAnim.Add(.01, 1, new Animation((v1) => TableCard02.Scale = v1, 0.7, 1, Easing.Linear));
					//TranslateX
					tempAnim.Add(.01, 1, new Animation((v1) => TableCard02.TranslationX = v1, TableCard02.TranslationX, TableCard2.TranslationX, Easing.Linear));
					//TranslateY
					tempAnim.Add(.01, 1, new Animation((v1) => TableCard02.TranslationY = v1, TableCard02.TranslationY, TableCard2.TranslationY, Easing.Linear));

					tempAnim.WithConcurrent((obj) =>
					{
						// Change everything back to default
						TableCard02.Animate("TableCard02HD", new Animation((vo) => TableCard02.Opacity = 0, 0, 1), 1, 1);
						TableCard02.Animate("TableCard02XHD", new Animation((vo) => TableCard02.TranslationX = 0, 0, 1), 1, 1);
						TableCard02.Animate("TableCard02YHD", new Animation((vo) => TableCard02.TranslationY = defualtCardYLocation, 0, 1), 1, 1);
						TableCard2.Animate("TableCard2", new Animation((v1) => TableCard2.IsVisible = true, 0, 1), 1, 1);
						try
						{
							PlayGameTableSound("DealCCard");
						}
						catch (Exception)
						{
						}
					}, 0, 1, null, 0.99, 1);
					return tempAnim;
				case 3:
					// The movement start and end points are read when this Animation is built, so
					// later changes to either card's translation do not affect a running deal.
					tempAnim.Add(0, .01, new Animation((vo) => TableCard03.Opacity = 1, 0, 1));
					// Scale Up
					tempAnim.Add(.01, 1, new Animation((v1) => TableCard03.Scale = v1, 0.7, 1, Easing.Linear));
					//TranslateX
					tempAnim.Add(.01, 1, new Animation((v1) => TableCard03.TranslationX = v1, TableCard03.TranslationX, TableCard3.TranslationX, Easing.Linear));
					//TranslateY
					tempAnim.Add(.01, 1, new Animation((v1) => TableCard03.TranslationY = v1, TableCard03.TranslationY, TableCard3.TranslationY, Easing.Linear));

					tempAnim.WithConcurrent((obj) =>
					{
						// Change everything back to default
						TableCard03.Animate("TableCard03HD", new Animation((vo) => TableCard03.Opacity = 0, 0, 1), 1, 1);
						TableCard03.Animate("TableCard03XHD", new Animation((vo) => TableCard03.TranslationX = 0, 0, 1), 1, 1);
						TableCard03.Animate("TableCard03YHD", new Animation((vo) => TableCard03.TranslationY = defualtCardYLocation, 0, 1), 1, 1);
						TableCard3.Animate("TableCard3", new Animation((v1) => TableCard3.IsVisible = true, 0, 1), 1, 1);

						// Card 3 ends the flop, so landing it clears isRoundCommand instead of
						// playing a sound.
						isRoundCommand = false;
					}, 0, 1, null, 0.99, 1);
					return tempAnim;
				case 4:
					tempAnim.Add(0, .01, new Animation((vo) => TableCard04.Opacity = 1, 0, 1));
					// Scale Up
					tempAnim.Add(.01, 1, new Animation((v1) => TableCard04.Scale = v1, 0.7, 1, Easing.Linear));
					//TranslateX
					tempAnim.Add(.01, 1, new Animation((v1) => TableCard04.TranslationX = v1, TableCard04.TranslationX, TableCard4.TranslationX, Easing.Linear));
					//TranslateY
					tempAnim.Add(.01, 1, new Animation((v1) => TableCard04.TranslationY = v1, TableCard04.TranslationY, TableCard4.TranslationY, Easing.Linear));

					tempAnim.WithConcurrent((obj) =>
					{
						// Change everything back to default
						TableCard04.Animate("TableCard04HD", new Animation((vo) => TableCard04.Opacity = 0, 0, 1), 1, 1);
						TableCard04.Animate("TableCard04XHD", new Animation((vo) => TableCard04.TranslationX = 0, 0, 1), 1, 1);
						TableCard04.Animate("TableCard04YHD", new Animation((vo) => TableCard04.TranslationY = defualtCardYLocation, 0, 1), 1, 1);
						TableCard4.Animate("TableCard4", new Animation((v1) => TableCard4.IsVisible = true, 0, 1), 1, 1);

						// Card 4 is the only card in round 2, so its landing clears
						// isRoundCommand.
						isRoundCommand = false;
					}, 0, 1, null, 0.99, 1);
					return tempAnim;
				case 5:
					tempAnim.Add(0, .01, new Animation((vo) => TableCard05.Opacity = 1, 0, 1));
					// Scale Up
					tempAnim.Add(.01, 1, new Animation((v1) => TableCard05.Scale = v1, 0.7, 1, Easing.Linear));
					//TranslateX
					tempAnim.Add(.01, 1, new Animation((v1) => TableCard05.TranslationX = v1, TableCard05.TranslationX, TableCard5.TranslationX, Easing.Linear));
					//TranslateY
					tempAnim.Add(.01, 1, new Animation((v1) => TableCard05.TranslationY = v1, TableCard05.TranslationY, TableCard5.TranslationY, Easing.Linear));

					tempAnim.WithConcurrent((obj) =>
					{
						// Change everything back to default
						TableCard05.Animate("TableCard05HD", new Animation((vo) => TableCard05.Opacity = 0, 0, 1), 1, 1);
						TableCard05.Animate("TableCard05XHD", new Animation((vo) => TableCard05.TranslationX = 0, 0, 1), 1, 1);
						TableCard05.Animate("TableCard05YHD", new Animation((vo) => TableCard05.TranslationY = defualtCardYLocation, 0, 1), 1, 1);
						TableCard5.Animate("TableCard5", new Animation((v1) => TableCard5.IsVisible = true, 0, 1), 1, 1);

						// Card 5 is the only card in round 3, so its landing clears
						// isRoundCommand.
						isRoundCommand = false;
					}, 0, 1, null, 0.99, 1);
					return tempAnim;
				default:
					// OpenCardAnimation only passes ids 1 to 5, so this null is returned only to
					// other callers.
					return null;
			}

		}
	}
}
