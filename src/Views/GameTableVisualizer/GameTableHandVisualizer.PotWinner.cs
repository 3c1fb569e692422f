/*
 * Shows the shared board cards on the game table and slides pot chips to the seats that won them.
 * DrawCommunityCards fills each table card slot that is still blank and records the card in
 * CurrentHandDeatials. It also sets OpenCardGroup1 at the third card and OpenCardGroup2 at the
 * fourth, and clears both at the fifth. MovePotToWinner builds one composite Xamarin.Forms
 * animation: it either moves MainPot to one seat or routes split-pot chip stacks through the pot
 * position to their seats. Both methods catch every exception, send it to ModCommon.TraceLog and
 * do not rethrow.
 */
using System;
using System.Threading.Tasks;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelviVia.Views.GameTables;

namespace TelviVia.Views.GameTableVisualizer
{
    public partial class GameTableHandVisualizer : ContentPage, IDisposable
    {
        /// <summary>
        /// A card argument of -1 leaves its slot untouched. A slot is filled only if four things
        /// hold: its CardSource is still BLANKIMAGE, isRoundCommand is false, the argument is not
        /// -1, and the named animation on the matching TableCard0N control is not running. So
        /// repeating cards that are already shown changes nothing. For example, a call with (a, b,
        /// c, -1, -1) on a blank board fills slots 1 to 3 and leaves OpenCardGroup1 true. A later
        /// call with (a, b, c, d, -1) then touches only slot 4.
        /// </summary>
        private async Task DrawCommunityCards(int card1, int card2, int card3, int card4, int card5)
        {
            try
            {
                // All four guards must hold. If isRoundCommand is true, no slot is filled in this
                // call, whatever values are passed.
                if(TableCard1.CardSource == GameTableCard.BLANKIMAGE && !isRoundCommand && card1!= -1 && !TableCard01.AnimationIsRunning("TABLECARD1"))
                {
                    // The slot is first set to CLEARIMAGE and then to the card number as text, so
                    // 37 is passed as "37".
                    TableCard1.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableCard1.SetCardValue(card1.ToString());
                    
                    // Only the first board card clears IsPreFlopTable on the view model. The other
                    // slots leave it alone.
                    objGameTablesViewModel.IsPreFlopTable = false;
                    // The Animation's callback only sets IsVisible to true. With rate 1 and length
                    // 1 ms under the name TBLCRDOPACITY1, the card appears almost at once and does
                    // not fade in.
                    TableCard1.Animate("TBLCRDOPACITY1", new Animation(vo => TableCard1.IsVisible = true, 0, 1), 1, 1);
                    
                        // The hand record is optional. When it is null, the card is still shown
                        // but not stored.
                        if (CurrentHandDeatials != null)
                    {
                        // GetDeckCard turns the numeric card into the value stored as the first
                        // open card of the hand.
                        CurrentHandDeatials.OpenCard1 = ModCommon.GetDeckCard(card1);
                    }
                }

                if (TableCard2.CardSource == GameTableCard.BLANKIMAGE && !isRoundCommand && card2 != -1 && !TableCard02.AnimationIsRunning("TABLECARD2") )
                {
                    TableCard2.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableCard2.SetCardValue(card2.ToString());
                    TableCard2.Animate("TBLCRDOPACITY2", new Animation(vo => TableCard2.IsVisible = true, 0, 1), 1, 1);
                    if (CurrentHandDeatials != null)
                    {
                        CurrentHandDeatials.OpenCard2 = ModCommon.GetDeckCard(card2);
                    }
                }

                if (TableCard3.CardSource == GameTableCard.BLANKIMAGE && !isRoundCommand && card3 != -1 && !TableCard03.AnimationIsRunning("TABLECARD3"))
                {
                    TableCard3.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableCard3.SetCardValue(card3.ToString());
                    TableCard3.Animate("TBLCRDOPACITY3", new Animation(vo => TableCard3.IsVisible = true, 0, 1), 1, 1);
                    // OpenCardGroup1 becomes true once the third slot is filled.
                    OpenCardGroup1 = true;
                    if (CurrentHandDeatials != null)
                    {
                        CurrentHandDeatials.OpenCard3 = ModCommon.GetDeckCard(card3);
                    }
                }

                if (TableCard4.CardSource == GameTableCard.BLANKIMAGE && !isRoundCommand && card4 != -1 && !TableCard04.AnimationIsRunning("TABLECARD4"))
                {
                    TableCard4.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableCard4.SetCardValue(card4.ToString());
                    TableCard4.Animate("TBLCRDOPACITY4", new Animation(vo => TableCard4.IsVisible = true, 0, 1), 1, 1);
                    // OpenCardGroup2 becomes true once the fourth slot is filled. OpenCardGroup1
                    // is not changed here.
                    OpenCardGroup2 = true;
                    if (CurrentHandDeatials != null)
                    {
                        CurrentHandDeatials.OpenCard4 = ModCommon.GetDeckCard(card4);
                    }
                }

                if (TableCard5.CardSource == GameTableCard.BLANKIMAGE && !isRoundCommand && card5 != -1 && !TableCard05.AnimationIsRunning("TABLECARD5"))
                {
                    TableCard5.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableCard5.SetCardValue(card5.ToString());
                    TableCard5.Animate("TBLCRDOPACITY5", new Animation(vo => TableCard5.IsVisible = true, 0, 1), 1, 1);
                    // The fifth card clears both flags. This block runs last, so a single call
                    // that fills slots 3, 4 and 5 together ends with both flags false.
                    OpenCardGroup1 = false; OpenCardGroup2 = false;
                    if (CurrentHandDeatials != null)
                    {
                        CurrentHandDeatials.OpenCard5 = ModCommon.GetDeckCard(card5);
                    }
                }


            }
            catch(Exception ex)
            {
                // An exception is logged with its message and stack trace and then swallowed. Any
                // slots after the failing one are skipped for this call.
                ModCommon.TraceLog("Error GameTableHandVisualizer DrawCommunityCards1 " + ex.Message + "" + ex.StackTrace);
            }

        }

        /// <summary>
        /// Animates the pot payout. When SplitPotCount is 0 or 1, MainPot itself moves to
        /// seatNumber. For any other count, seatNumber is ignored and splitPotList drives the
        /// moves. Its keys pick the seat location and the PlayerChipN control, and its values are
        /// the chip amounts shown. seatNumber is unboxed to int only in the single-winner branch. A
        /// value that is not a boxed int throws there and ends in the trace log.
        /// </summary>
        public async void MovePotToWinner(object seatNumber)
        {
           
            try
            {
                // Every move is added as a child of this one Animation, so all moves share one
                // timeline and one finished callback.
                Animation animationMoveChipsToPotWinners = new Animation();

                if (SplitPotCount == 1 || SplitPotCount == 0)
                {
                    // Before the move, the view model's pot value and the MainPot control both
                    // show the full ObjMainPot amount.
                    objGameTablesViewModel.PotValue = (float)ObjMainPot;
                    MainPot.PlayerChipValue = (float)ObjMainPot;
                    // GetChipLocation gives the translation target for the winning seat's chip
                    // spot.
                    var objplayerChipLocation = GetChipLocation((int)seatNumber);
                    // Start values are read when each child Animation is built. MainPot therefore
                    // travels from where it sits now to the seat across the whole 0 to 1 timeline.
                    animationMoveChipsToPotWinners.Add(0, 1, new Xamarin.Forms.Animation(v => MainPot.TranslationX = v, MainPot.TranslationX, objplayerChipLocation.X));
                    animationMoveChipsToPotWinners.Add(0, 1, new Xamarin.Forms.Animation(v => MainPot.TranslationY = v, MainPot.TranslationY, objplayerChipLocation.Y));
                    PlayGameTableSound("Pot");
                    // Commit runs at a 16 ms frame rate over 300 ms. The finished callback always
                    // calls OnCompleteMovePotToWinner(0, false), and the cancelled flag c is not
                    // passed on.
                    animationMoveChipsToPotWinners.Commit(MainPot, "MovePotToWinner", 16, 300, Easing.CubicOut, (v, c) => OnCompleteMovePotToWinner(0, false));
                }
                else
                {
                    // Each entry adds its moves to the same composite animation. A key outside 1
                    // to 10 matches no case and adds no moves, but the sound and pot reset after
                    // the switch still run for it.
                    foreach (var item in splitPotList)
                    {
                        switch (item.Key)
                        {
                            case 1:
                                var objplayerChipLocation1 = GetChipLocation(item.Key);
                                // Phase one, from 0 to 0.15 of the timeline, pulls the seat's chip
                                // stack from its current position to the pot position. With the
                                // 1500 ms length used below, that is the first 225 ms.
                                animationMoveChipsToPotWinners.Add(0, 0.15, new Xamarin.Forms.Animation(v => PlayerChip1.TranslationX = v, PlayerChip1.TranslationX, MainPot.TranslationX, Easing.CubicOut, () => { }));
                                animationMoveChipsToPotWinners.Add(0, 0.15, new Xamarin.Forms.Animation(v => PlayerChip1.TranslationY = v, PlayerChip1.TranslationY, MainPot.TranslationY, Easing.CubicOut, () => { }));
                                // The stack's displayed value is set to this seat's share right
                                // away, before any movement is drawn.
                                PlayerChip1.PlayerChipValue = item.Value;
                                // Phase two, from 0.2 to 1, carries the stack from the pot
                                // position to the seat. At 1500 ms this runs from 300 ms to 1500
                                // ms, so the stack rests on the pot for about 75 ms between the
                                // phases.
                                animationMoveChipsToPotWinners.Add(0.2, 1, new Xamarin.Forms.Animation(v => PlayerChip1.TranslationX = v, MainPot.TranslationX, objplayerChipLocation1.X, Easing.CubicOut, () => { }));
                                animationMoveChipsToPotWinners.Add(0.2, 1, new Xamarin.Forms.Animation(v => PlayerChip1.TranslationY = v, MainPot.TranslationY, objplayerChipLocation1.Y, Easing.CubicOut, () => { }));
                               
                                break;
                            case 2:
                                var objplayerChipLocation2 = GetChipLocation(item.Key);
                                animationMoveChipsToPotWinners.Add(0, 0.15, new Xamarin.Forms.Animation(v => PlayerChip2.TranslationX = v, PlayerChip2.TranslationX, MainPot.TranslationX, Easing.CubicOut, () => { }));
                                animationMoveChipsToPotWinners.Add(0, 0.15, new Xamarin.Forms.Animation(v => PlayerChip2.TranslationY = v, PlayerChip2.TranslationY, MainPot.TranslationY, Easing.CubicOut, () => { }));
                                PlayerChip2.PlayerChipValue = item.Value;
                                animationMoveChipsToPotWinners.Add(0.2, 1, new Xamarin.Forms.Animation(v => PlayerChip2.TranslationX = v, MainPot.TranslationX, objplayerChipLocation2.X, Easing.CubicOut, () => { }));
                                animationMoveChipsToPotWinners.Add(0.2, 1, new Xamarin.Forms.Animation(v => PlayerChip2.TranslationY = v, MainPot.TranslationY, objplayerChipLocation2.Y, Easing.CubicOut, () => { }));
                                
                                break;
                            case 3:
                                var objplayerChipLocation3 = GetChipLocation(item.Key);
                                animationMoveChipsToPotWinners.Add(0, 0.15, new Xamarin.Forms.Animation(v => PlayerChip3.TranslationX = v, PlayerChip3.TranslationX, MainPot.TranslationX, Easing.CubicOut, () => { }));
                                animationMoveChipsToPotWinners.Add(0, 0.15, new Xamarin.Forms.Animation(v => PlayerChip3.TranslationY = v, PlayerChip3.TranslationY, MainPot.TranslationY, Easing.CubicOut, () => { }));
                                PlayerChip3.PlayerChipValue = item.Value;
                                animationMoveChipsToPotWinners.Add(0.2, 1, new Xamarin.Forms.Animation(v => PlayerChip3.TranslationX = v, MainPot.TranslationX, objplayerChipLocation3.X, Easing.CubicOut, () => { }));
                                animationMoveChipsToPotWinners.Add(0.2, 1, new Xamarin.Forms.Animation(v => PlayerChip3.TranslationY = v, MainPot.TranslationY, objplayerChipLocation3.Y, Easing.CubicOut, () => { }));
                                
                                break;
                            case 4:
                                var objplayerChipLocation4 = GetChipLocation(item.Key);
                                animationMoveChipsToPotWinners.Add(0, 0.15, new Xamarin.Forms.Animation(v => PlayerChip4.TranslationX = v, PlayerChip4.TranslationX, MainPot.TranslationX, Easing.CubicOut, () => { }));
                                animationMoveChipsToPotWinners.Add(0, 0.15, new Xamarin.Forms.Animation(v => PlayerChip4.TranslationY = v, PlayerChip4.TranslationY, MainPot.TranslationY, Easing.CubicOut, () => { }));
                                PlayerChip4.PlayerChipValue = item.Value;
                                animationMoveChipsToPotWinners.Add(0.2, 1, new Xamarin.Forms.Animation(v => PlayerChip4.TranslationX = v, MainPot.TranslationX, objplayerChipLocation4.X, Easing.CubicOut, () => { }));
                                animationMoveChipsToPotWinners.Add(0.2, 1, new Xamarin.Forms.Animation(v => PlayerChip4.TranslationY = v, MainPot.TranslationY, objplayerChipLocation4.Y, Easing.CubicOut, () => { }));
                                break;
                            case 5:
                                var objplayerChipLocation5 = GetChipLocation(item.Key);
                                animationMoveChipsToPotWinners.Add(0, 0.15, new Xamarin.Forms.Animation(v => PlayerChip5.TranslationX = v, PlayerChip5.TranslationX, MainPot.TranslationX, Easing.CubicOut, () => { }));
                                animationMoveChipsToPotWinners.Add(0, 0.15, new Xamarin.Forms.Animation(v => PlayerChip5.TranslationY = v, PlayerChip5.TranslationY, MainPot.TranslationY, Easing.CubicOut, () => { }));
                                PlayerChip5.PlayerChipValue = item.Value;
                                animationMoveChipsToPotWinners.Add(0.2, 1, new Xamarin.Forms.Animation(v => PlayerChip5.TranslationX = v, MainPot.TranslationX, objplayerChipLocation5.X, Easing.CubicOut, () => { }));
                                animationMoveChipsToPotWinners.Add(0.2, 1, new Xamarin.Forms.Animation(v => PlayerChip5.TranslationY = v, MainPot.TranslationY, objplayerChipLocation5.Y, Easing.CubicOut, () => { }));
                                break;
                            case 6:
                                var objplayerChipLocation6 = GetChipLocation(item.Key);
                                animationMoveChipsToPotWinners.Add(0, 0.15, new Xamarin.Forms.Animation(v => PlayerChip6.TranslationX = v, PlayerChip6.TranslationX, MainPot.TranslationX, Easing.CubicOut, () => { }));
                                animationMoveChipsToPotWinners.Add(0, 0.15, new Xamarin.Forms.Animation(v => PlayerChip6.TranslationY = v, PlayerChip6.TranslationY, MainPot.TranslationY, Easing.CubicOut, () => { }));
                                PlayerChip6.PlayerChipValue = item.Value;
                                animationMoveChipsToPotWinners.Add(0.2, 1, new Xamarin.Forms.Animation(v => PlayerChip6.TranslationX = v, MainPot.TranslationX, objplayerChipLocation6.X, Easing.CubicOut, () => { }));
                                animationMoveChipsToPotWinners.Add(0.2, 1, new Xamarin.Forms.Animation(v => PlayerChip6.TranslationY = v, MainPot.TranslationY, objplayerChipLocation6.Y, Easing.CubicOut, () => { }));
                                break;
                            case 7:
                                var objplayerChipLocation7 = GetChipLocation(item.Key);
                                animationMoveChipsToPotWinners.Add(0, 0.15, new Xamarin.Forms.Animation(v => PlayerChip7.TranslationX = v, PlayerChip7.TranslationX, MainPot.TranslationX, Easing.CubicOut, () => { }));
                                animationMoveChipsToPotWinners.Add(0, 0.15, new Xamarin.Forms.Animation(v => PlayerChip7.TranslationY = v, PlayerChip7.TranslationY, MainPot.TranslationY, Easing.CubicOut, () => { }));
                                PlayerChip7.PlayerChipValue = item.Value;
                                animationMoveChipsToPotWinners.Add(0.2, 1, new Xamarin.Forms.Animation(v => PlayerChip7.TranslationX = v, MainPot.TranslationX, objplayerChipLocation7.X, Easing.CubicOut, () => { }));
                                animationMoveChipsToPotWinners.Add(0.2, 1, new Xamarin.Forms.Animation(v => PlayerChip7.TranslationY = v, MainPot.TranslationY, objplayerChipLocation7.Y, Easing.CubicOut, () => { }));
                                break;
                            case 8:
                                var objplayerChipLocation8 = GetChipLocation(item.Key);
                                animationMoveChipsToPotWinners.Add(0, 0.15, new Xamarin.Forms.Animation(v => PlayerChip8.TranslationX = v, PlayerChip8.TranslationX, MainPot.TranslationX, Easing.CubicOut, () => { }));
                                animationMoveChipsToPotWinners.Add(0, 0.15, new Xamarin.Forms.Animation(v => PlayerChip8.TranslationY = v, PlayerChip8.TranslationY, MainPot.TranslationY, Easing.CubicOut, () => { }));
                                PlayerChip8.PlayerChipValue = item.Value;
                                animationMoveChipsToPotWinners.Add(0, 1, new Xamarin.Forms.Animation(v => PlayerChip8.TranslationX = v, MainPot.TranslationX, objplayerChipLocation8.X, Easing.CubicOut, () => { }));
                                animationMoveChipsToPotWinners.Add(0, 1, new Xamarin.Forms.Animation(v => PlayerChip8.TranslationY = v, MainPot.TranslationY, objplayerChipLocation8.Y, Easing.CubicOut, () => { }));
                                break;
                            case 9:
                                var objplayerChipLocation9 = GetChipLocation(item.Key);
                                animationMoveChipsToPotWinners.Add(0, 0.15, new Xamarin.Forms.Animation(v => PlayerChip9.TranslationX = v, PlayerChip9.TranslationX, MainPot.TranslationX, Easing.CubicOut, () => { }));
                                animationMoveChipsToPotWinners.Add(0, 0.15, new Xamarin.Forms.Animation(v => PlayerChip9.TranslationY = v, PlayerChip9.TranslationY, MainPot.TranslationY, Easing.CubicOut, () => { }));
                                PlayerChip9.PlayerChipValue = item.Value;
                                animationMoveChipsToPotWinners.Add(0, 1, new Xamarin.Forms.Animation(v => PlayerChip9.TranslationX = v, MainPot.TranslationX, objplayerChipLocation9.X, Easing.CubicOut, () => { }));
                                animationMoveChipsToPotWinners.Add(0, 1, new Xamarin.Forms.Animation(v => PlayerChip9.TranslationY = v, MainPot.TranslationY, objplayerChipLocation9.Y, Easing.CubicOut, () => { }));
                               
                                break;
                            case 10:
                                var objplayerChipLocation10 = GetChipLocation(item.Key);
                                animationMoveChipsToPotWinners.Add(0, 0.15, new Xamarin.Forms.Animation(v => PlayerChip10.TranslationX = v, PlayerChip10.TranslationX, MainPot.TranslationX, Easing.CubicOut, () => { }));
                                animationMoveChipsToPotWinners.Add(0, 0.15, new Xamarin.Forms.Animation(v => PlayerChip10.TranslationY = v, PlayerChip10.TranslationY, MainPot.TranslationY, Easing.CubicOut, () => { }));
                                PlayerChip10.PlayerChipValue = item.Value;
                                animationMoveChipsToPotWinners.Add(0, 1, new Xamarin.Forms.Animation(v => PlayerChip10.TranslationX = v, MainPot.TranslationX, objplayerChipLocation10.X, Easing.CubicOut, () => { }));
                                animationMoveChipsToPotWinners.Add(0, 1, new Xamarin.Forms.Animation(v => PlayerChip10.TranslationY = v, MainPot.TranslationY, objplayerChipLocation10.Y, Easing.CubicOut, () => { }));
                                
                                break;
                        }
                        // These three steps run once per entry. With three winners, the Pot sound
                        // is requested three times and both pot values are set to 0 three times.
                        PlayGameTableSound("Pot");
                        // The pot display is zeroed while building the animation, so the total is
                        // already gone from the pot while the split stacks fly out.
                        objGameTablesViewModel.PotValue = 0;
                        MainPot.PlayerChipValue = 0;
                    }
                    // The split payout is committed once, after the loop, on MainPot and under the
                    // same name as the single-winner path. It lasts 1500 ms at 16 ms frames. If
                    // splitPotList is empty, no moves were added but Commit still runs.
                    animationMoveChipsToPotWinners.Commit(MainPot, "MovePotToWinner", 16, 1500, Easing.CubicOut, (v, c) => OnCompleteMovePotToWinner(0, false));
                }
            }
            catch(Exception ex)
            {
                // Any failure, such as an invalid cast of seatNumber, is logged and swallowed
                // here. Because the method is async void, the caller has no task to observe.
                ModCommon.TraceLog("Error GameTableHandVisualizer MovePotToWinner " + ex.Message+ ex.StackTrace);
            }
        }
    }
}
