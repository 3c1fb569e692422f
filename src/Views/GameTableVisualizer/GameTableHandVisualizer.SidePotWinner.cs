/*
 * Drives part of the hand visualizer page's table animation and hand bookkeeping: it moves
 * side-pot chip views to the winners' chip spots, deals the RIT board cards in three rounds, and
 * records the user's hole cards and RIT cards on CurrentHandDeatials. Each animating method builds
 * a Xamarin.Forms Animation whose children get slices of the 0..1 progress range, overlapping
 * where there are several, then commits it on the page under a name, so the method returns as soon
 * as the animation is scheduled. OpenRITCardAnimation keeps state across calls in Count and the
 * OpenRITCardGroup1/2 flags, which round 3 resets, so rounds are expected in the order 1, 2, 3.
 * Every method catches its own exceptions and writes them to ModCommon.TraceLog instead of passing
 * them to the caller.
 */
using Plugin.CurrentActivity;
using Plugin.Permissions.Abstractions;
using Plugin.ShareFile;
using TelviVia.Models;
using TelviVia.Services;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels.GameTableVisualizer;
using TelviVia.Views.GameTables;
using Rg.Plugins.Popup.Extensions;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace TelviVia.Views.GameTableVisualizer
{
    public partial class GameTableHandVisualizer : ContentPage, IDisposable
    {
        /// <summary>
        /// Splits the animation's 0..1 progress into one slab per entry, 1/animCount wide, and
        /// widens each slab by half a slab on both sides so neighbouring pot moves overlap. Example
        /// with four entries, three of them with Key &gt; 0: animCount is 3, the slab is 1/3 and
        /// the overlap 1/6. The first pot runs over 0..0.5, the second over 1/6..5/6, and the third
        /// over 0.5..1 once capped. The whole sequence runs 3 × 700 = 2100 ms.
        /// </summary>
        private async Task MoveSidePotToWinner()
        {
            try
            {
                // One less than the entry count, so a single entry gives 0 and nothing is
                // animated. The count includes entries whose Key is not positive, even though the
                // loop skips those.
                var animCount = moveSidePotArray.Count() - 1;
                if (animCount > 0)
                {
                    // (10 / animCount) × 0.1 equals 1 / animCount, so the slabs fill the range
                    // once.
                    var animationDurationTimeSlab = (10.0 / animCount) * 0.1;
                    var animationDurationTimeImage = animationDurationTimeSlab / 2;
                    double animationDurationTimeStart = 0;
                    double animationDurationTimeEnd = 0;
                    Animation animaScale = new Animation();
                    if (moveSidePotArray.Count > 1)
                    {
                        foreach (var entry in moveSidePotArray)
                        {
                            // Entries with Key 0 or less add no slab. Keys above 9 still take a
                            // slab, because the timing advances before the switch, but they add no
                            // child animation, which leaves a pause in the sequence.
                            if (entry.Key > 0)
                            {
                                animationDurationTimeStart = animationDurationTimeEnd;
                                animationDurationTimeEnd = animationDurationTimeEnd + animationDurationTimeSlab;
                                // The first slab starts at 0 and later ones start half a slab
                                // early. The end is capped at 1 because Animation.Add rejects
                                // bounds outside 0..1.
                                var animStartt = animationDurationTimeStart > 0 ? (animationDurationTimeStart - animationDurationTimeImage) : 0;
                                var animEnd = animationDurationTimeEnd + animationDurationTimeImage > 1 ? 1 : animationDurationTimeEnd + animationDurationTimeImage;
                                // Key selects which of the SidePot1..SidePot9 views moves;
                                // entry.Value is passed to GetChipLocation to find where it goes.
                                switch (entry.Key)
                                {
                                    case 1:
                                        var PlayerChipLocation1 = GetChipLocation(entry.Value);
                                        // The child's callback starts a 250 ms TranslateTo toward
                                        // the location captured just above and ignores its
                                        // progress value. WithConcurrent then adds a
                                        // PlaySidePotMovment callback whose begin and finish are
                                        // both animEnd, the point where this pot's slice ends.
                                        animaScale.Add(animStartt, animEnd, new Animation(v => this.SidePot1.TranslateTo(PlayerChipLocation1.X, PlayerChipLocation1.Y, 250), 0, 1));
                                        animaScale.WithConcurrent((v) => PlaySidePotMovment(v), 0, 1, null, animEnd, animEnd);
                                        break;
                                    case 2:
                                        var PlayerChipLocation2 = GetChipLocation(entry.Value);
                                        animaScale.Add(animStartt, animEnd, new Animation(v => this.SidePot2.TranslateTo(PlayerChipLocation2.X, PlayerChipLocation2.Y, 250), 0, 1));
                                        animaScale.WithConcurrent((v) => PlaySidePotMovment(v), 0, 1, null, animEnd, animEnd);
                                        break;
                                    case 3:
                                        var PlayerChipLocation3 = GetChipLocation(entry.Value);
                                        animaScale.Add(animStartt, animEnd, new Animation(v => this.SidePot3.TranslateTo(PlayerChipLocation3.X, PlayerChipLocation3.Y, 250), 0, 1));
                                        animaScale.WithConcurrent((v) => PlaySidePotMovment(v), 0, 1, null, animEnd, animEnd);
                                        break;
                                    case 4:
                                        var PlayerChipLocation4 = GetChipLocation(entry.Value);
                                        animaScale.Add(animStartt, animEnd, new Animation(v => this.SidePot4.TranslateTo(PlayerChipLocation4.X, PlayerChipLocation4.Y, 250), 0, 1));
                                        animaScale.WithConcurrent((v) => PlaySidePotMovment(v), 0, 1, null, animEnd, animEnd);
                                        break;
                                    case 5:
                                        var PlayerChipLocation5 = GetChipLocation(entry.Value);
                                        animaScale.Add(animStartt, animEnd, new Animation(v => this.SidePot5.TranslateTo(PlayerChipLocation5.X, PlayerChipLocation5.Y, 250), 0, 1));
                                        animaScale.WithConcurrent((v) => PlaySidePotMovment(v), 0, 1, null, animEnd, animEnd);
                                        break;
                                    case 6:
                                        var PlayerChipLocation6 = GetChipLocation(entry.Value);
                                        animaScale.Add(animStartt, animEnd, new Animation(v => this.SidePot6.TranslateTo(PlayerChipLocation6.X, PlayerChipLocation6.Y, 250), 0, 1));
                                        animaScale.WithConcurrent((v) => PlaySidePotMovment(v), 0, 1, null, animEnd, animEnd);
                                        break;
                                    case 7:
                                        var PlayerChipLocation7 = GetChipLocation(entry.Value);
                                        animaScale.Add(animStartt, animEnd, new Animation(v => this.SidePot7.TranslateTo(PlayerChipLocation7.X, PlayerChipLocation7.Y, 250), 0, 1));
                                        animaScale.WithConcurrent((v) => PlaySidePotMovment(v), 0, 1, null, animEnd, animEnd);
                                        break;
                                    case 8:
                                        var PlayerChipLocation8 = GetChipLocation(entry.Value);
                                        animaScale.Add(animStartt, animEnd, new Animation(v => this.SidePot8.TranslateTo(PlayerChipLocation8.X, PlayerChipLocation8.Y, 250), 0, 1));
                                        animaScale.WithConcurrent((v) => PlaySidePotMovment(v), 0, 1, null, animEnd, animEnd);
                                        break;
                                    case 9:
                                        var PlayerChipLocation9 = GetChipLocation(entry.Value);
                                        animaScale.Add(animStartt, animEnd, new Animation(v => this.SidePot9.TranslateTo(PlayerChipLocation9.X, PlayerChipLocation9.Y, 250), 0, 1));
                                        animaScale.WithConcurrent((v) => PlaySidePotMovment(v), 0, 1, null, animEnd, animEnd);
                                        break;
                                }
                            }
                        }
                    }
                    // Runs the whole sequence on the page at a 16 ms frame interval over animCount
                    // × 700 ms with CubicInOut easing, and calls PlaySidePotMovment(0) when it
                    // finishes. Commit returns at once, so the task this method returns completes
                    // before the chips arrive.
                    animaScale.Commit(this, "MoveSidePotToWinner", 16, Convert.ToUInt32(animCount * 700), Easing.CubicInOut, (v, c) => PlaySidePotMovment(0));
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so the caller's task still completes normally.
                ModCommon.TraceLog("Error GameTableHandVisualizer MoveSidePotToWinner " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /// <summary>
        /// Reveals one round of RIT board cards. Round 1 fills TableRITCard1..3 from card1..card3.
        /// Rounds 2 and 3 fill TableRITCard4 and TableRITCard5 from card1 alone and leave card2 and
        /// card3 unused.
        /// </summary>
        private async Task OpenRITCardAnimation(int round, int card1, int card2, int card3)
        {
            try
            {
                // Runs for every round value, including values that match no case, in which case
                // chip collection is all that happens.
                CollectAllChipsToPot();
                Animation animScatter = new Animation();
                switch (round)
                {
                    case 1:
                        // Set in round 1 and cleared, together with OpenRITCardGroup2, when round
                        // 3 ends.
                        OpenRITCardGroup1 = true;
                        // Each RIT slot is first set to CLEARIMAGE. The card number is written
                        // only if the slot's CardSource then reads BLANKIMAGE, so whether it is
                        // written depends on how SetCardValue treats CLEARIMAGE.
                        TableRITCard1.SetCardValue(GameCardValues.CLEARIMAGE);
                        TableRITCard2.SetCardValue(GameCardValues.CLEARIMAGE);
                        TableRITCard3.SetCardValue(GameCardValues.CLEARIMAGE);
                        if (TableRITCard1.CardSource == GameTableCard.BLANKIMAGE)
                        {
                            TableRITCard1.SetTableCardValue(card1.ToString());
                        }
                        if (TableRITCard2.CardSource == GameTableCard.BLANKIMAGE)
                        {
                            TableRITCard2.SetTableCardValue(card2.ToString());
                        }
                        if (TableRITCard3.CardSource == GameTableCard.BLANKIMAGE)
                        {
                            TableRITCard3.SetTableCardValue(card3.ToString());
                        }

                        // Each callback assigns the same fixed offset on every tick over 300 ms:
                        // -28 scaled by App.DisplayScaleY and rounded. With a scale of 1, the main
                        // board cards end 28 units up.
                        TableCard1.Animate("TableCard1Y", new Animation(v => this.TableCard1.TranslationY = Math.Round(App.DisplayScaleY * -28f), 0, 1), 16, 300, Easing.CubicInOut);
                        TableCard2.Animate("TableCard2Y", new Animation(v => this.TableCard2.TranslationY = Math.Round(App.DisplayScaleY * -28f), 0, 1), 16, 300, Easing.CubicInOut);
                        TableCard3.Animate("TableCard3Y", new Animation(v => this.TableCard3.TranslationY = Math.Round(App.DisplayScaleY * -28f), 0, 1), 16, 300, Easing.CubicInOut);
                        double animationDurationTimeStart = 0;
                        double animationDurationTimeEnd = 0;
                        // Three slices of 0.30, each widened by 0.15 on both sides. Card 1 runs
                        // over 0..0.45, card 2 over 0.15..0.75, and card 3 over 0.45..1 after the
                        // cap from 1.05. Over the 700 ms commit, card 3 starts at about 315 ms.
                        for (int o = 1; o <= 3; o++)
                        {
                            animationDurationTimeStart = animationDurationTimeEnd;
                            animationDurationTimeEnd = animationDurationTimeEnd + 0.30;
                            var animStartt = animationDurationTimeStart > 0 ? (animationDurationTimeStart - 0.15) : 0;
                            var animEnd = animationDurationTimeEnd + 0.15 > 1 ? 1 : animationDurationTimeEnd + 0.15;
                            animScatter.Add(animStartt, animEnd, RITAnimTask(o));
                        }
                        // A sound failure is swallowed so it cannot skip the commit and the hand
                        // bookkeeping that follow.
                        try
                        {
                            this.PlayGameTableSound("DealCCard");
                        }
                        catch (Exception ex)
                        {
                        }
                        // Each round commits under its own name (DEALRITANIM, DEALRITANIM4,
                        // DEALRITANIM5). Xamarin.Forms aborts a running animation when another is
                        // committed on the same owner under the same name, so the distinct names
                        // let rounds overlap.
                        animScatter.Commit(this, "DEALRITANIM", 16, 700, Easing.Linear);
                        // Count goes up once per round and is set back to 1 at the end of round 3.
                        Count++;
                        // The null check lets the animation run even when no hand record exists.
                        // The stored names come from ModCommon.GetDeckCard applied to the same
                        // card numbers shown on the table.
                        if (CurrentHandDeatials != null)
                        {
                            CurrentHandDeatials.OpenRITCard1 = ModCommon.GetDeckCard(card1);
                            CurrentHandDeatials.OpenRITCard2 = ModCommon.GetDeckCard(card2);
                            CurrentHandDeatials.OpenRITCard3 = ModCommon.GetDeckCard(card3);
                        }
                        break;
                    case 2:
                        OpenRITCardGroup2 = true;
                        TableRITCard4.SetCardValue(GameCardValues.CLEARIMAGE);
                        if (TableRITCard4.CardSource == GameTableCard.BLANKIMAGE)
                        {
                            TableRITCard4.SetTableCardValue(card1.ToString());
                        }
                        TableCard4.Animate("TableCard4Y", new Animation(v => this.TableCard4.TranslationY = Math.Round(App.DisplayScaleY * -28f), 0, 1), 16, 300, Easing.CubicInOut);
                        // A single child spans the whole 0..1 range, so the card moves over the
                        // full 300 ms commit.
                        animScatter.Add(0, 1, RITAnimTask(4));
                        try
                        {
                            this.PlayGameTableSound("DealCCard");
                        }
                        catch (Exception ex)
                        {
                        }
                        animScatter.Commit(this, "DEALRITANIM4", 16, 300, Easing.Linear);
                        Count++;
                        if (CurrentHandDeatials != null)
                        {
                            CurrentHandDeatials.OpenRITCard4 = ModCommon.GetDeckCard(card1);
                        }
                        break;
                    case 3:
                        TableRITCard5.SetCardValue(GameCardValues.CLEARIMAGE);
                        if (TableRITCard5.CardSource == GameTableCard.BLANKIMAGE)
                        {
                            TableRITCard5.SetTableCardValue(card1.ToString());
                        }
                        TableCard5.Animate("TableCard5Y", new Animation(v => this.TableCard5.TranslationY = Math.Round(App.DisplayScaleY * -28f), 0, 1), 16, 300, Easing.CubicInOut);
                        animScatter.Add(0, 1, RITAnimTask(5));
                        try
                        {
                            this.PlayGameTableSound("DealCCard");
                        }
                        catch (Exception ex)
                        {
                        }
                        animScatter.Commit(this, "DEALRITANIM5", 16, 300, Easing.Linear);
                        // The increment is followed at once by a reset, so after round 3 Count is
                        // 1 whatever it held before, ready for the next round 1.
                        Count++;
                        Count = 1;
                        // Clearing both group flags marks the RIT sequence as finished; round 3
                        // sets no flag of its own.
                        OpenRITCardGroup1 = false;
                        OpenRITCardGroup2 = false;
                        if (CurrentHandDeatials != null)
                        {
                            CurrentHandDeatials.OpenRITCard5 = ModCommon.GetDeckCard(card1);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer OpenRITCardAnimation " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /// <summary>
        /// Runs no animation; it copies the user's hole cards from cardArry into
        /// CurrentHandDeatials. Index 0 is not read. Index 1 feeds MyCard1 and index 2 feeds
        /// MyCard4. On any Omaha table, indices 3 and 4 fill MyCard2 and MyCard3, and indices 5 to
        /// 7 fill MyCard5 to MyCard7 for the 5-, 6- and 7-card variants.
        /// </summary>
        public async Task RunCardAniation(string[] cardArry)
        {
            try
            {
                // A value of -1 or -2 at index 1 skips the whole record. Convert.ToInt32 throws
                // FormatException on non-numeric text, and an array that is too short throws
                // IndexOutOfRangeException. Both end in the catch, and any fields already assigned
                // keep their values.
                if ((Convert.ToInt32(cardArry[1]) != -1) && (Convert.ToInt32(cardArry[1]) != -2))
                {
                    // Requires CurrentHandDeatials to be set; a null record throws here, and the
                    // catch only logs it.
                    CurrentHandDeatials.HandNumber = HandNum;
                    CurrentHandDeatials.PlayerName = App.objMainUserViewModel.UserEmail;
                    CurrentHandDeatials.MyCard1 = ModCommon.GetDeckCard(Convert.ToInt32(cardArry[1]));
                    CurrentHandDeatials.MyCard4 = ModCommon.GetDeckCard(Convert.ToInt32(cardArry[2]));
                    if (IsOmahaTable || IsOmahaTourney || IsOmahaTable5 || IsOmahaTable6 || IsOmahaTable7)
                    {
                        CurrentHandDeatials.MyCard2 = ModCommon.GetDeckCard(Convert.ToInt32(cardArry[3]));
                        CurrentHandDeatials.MyCard3 = ModCommon.GetDeckCard(Convert.ToInt32(cardArry[4]));
                        // If IsOmahaTable5 and IsOmahaTable6 were both true, MyCard5 would be
                        // written twice with the same value. IsOmahaTable7 is checked only when
                        // IsOmahaTable6 is false.
                        if (IsOmahaTable5)
                        {
                            CurrentHandDeatials.MyCard5 = ModCommon.GetDeckCard(Convert.ToInt32(cardArry[5]));
                        }
                        if (IsOmahaTable6)
                        {
                            CurrentHandDeatials.MyCard5 = ModCommon.GetDeckCard(Convert.ToInt32(cardArry[5]));
                            CurrentHandDeatials.MyCard6 = ModCommon.GetDeckCard(Convert.ToInt32(cardArry[6]));
                        }
                        else if (IsOmahaTable7)
                        {
                            CurrentHandDeatials.MyCard5 = ModCommon.GetDeckCard(Convert.ToInt32(cardArry[5]));
                            CurrentHandDeatials.MyCard6 = ModCommon.GetDeckCard(Convert.ToInt32(cardArry[6]));
                            CurrentHandDeatials.MyCard7 = ModCommon.GetDeckCard(Convert.ToInt32(cardArry[7]));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer RunCardAniation (inner) " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /// <summary>
        /// Wraps the reserved seat number from objGameTablesViewModel in a one-element string
        /// array, the argument form OnMarkReserveAction takes, and passes it on.
        /// </summary>
        private async Task OnOpenCustomCreditPopup()
        {
            try
            {
                string[] takeReservedSeat = { objGameTablesViewModel.SeatNoForReserve.ToString() };
                OnMarkReserveAction(takeReservedSeat);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer OnOpenCustomCreditPopup1 " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /// <summary>
        /// Sends obj to the base game table as a player-control notification, with 0 as the first
        /// argument and an array holding one empty string. The null-conditional call does nothing
        /// when objBaseGameTable is null. Because the method is async void, callers cannot await it
        /// or observe its exceptions, so the try/catch is the only error handling.
        /// </summary>
        private async void SetAllPlayerAction(string obj)
        {
            try
            {
                objBaseGameTable?.NotifyPlayerControl(0, obj, new string[] { "" });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer -  OnSetAllPlayerAction " + ex.Message.ToString() + ex.StackTrace);
            }
        }
    }
}
