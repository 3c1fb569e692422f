/*
 * Builds a Xamarin.Forms Animation for one seat of the table. The animation flies the dealt-card
 * view from its current translation to the seat view's translation while turning it half a circle.
 * Near the end it hides the card, moves it back to the origin and asks the seat view to show the
 * card. The method only composes the Animation: a caller commits it with its own name and length,
 * and that length scales every child window. The seat number picks the pair of views, the start
 * point is read at build time, and errors during building are logged and turned into a null
 * result.
 */
using System;
using System.Runtime.ExceptionServices;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.GameTableVisualizer
{
    public partial class GameTableHandVisualizer : ContentPage
    {
        /// <summary>
        /// Builds the deal animation for seat num but does not start it. The caller sets the
        /// duration when committing it, and every window below is a fraction of that duration.
        /// cardPos and CardNo are passed unchanged to ShowPlayerCard, and cardPos also makes the
        /// reset handles unique. Returns null if building fails.
        /// </summary>
        public Animation GetAnimationObjectNew(int delayCount, int num, int cardPos, int CardNo)
        {
            // The try covers only the building. The child lambdas run later on the animation
            // ticker, after this method has returned, so errors inside them never reach the catch
            // below.
            try
            {
                // The parent has no callback of its own. It only holds children whose beginAt and
                // finishAt fractions, between 0 and 1, are mapped onto the length given at commit
                // time. Example: committed with 500 ms, a child added from 0.01 to 1 runs from 5
                // ms to 500 ms.
                Animation panelAnimation = new Animation();
                // Captured by the WithConcurrent lambda of whichever branch runs, so each call
                // gets its own flag. That child calls its lambda on every tick from 0.9 of the
                // length onward, and without the flag the resets and ShowPlayerCard would repeat
                // on each of those ticks.
                bool dealCardShown = false;
                // num only selects which pair of named views is animated. The branch bodies differ
                // just in those views and in the seat digits inside the handle strings.
                switch (num)
                {
                    case 1:
                        // Runs in the first 1% of the parent. The value is ignored and opacity is
                        // forced to 1, so the card is visible before it starts to move.
                        panelAnimation.Add(0, 0.01, new Animation((Action<double>)(vo => { DealCards1.Opacity = 1; }), 0, 1));
                        // A half turn spread evenly over the rest of the parent, so the card spins
                        // at a constant rate while the slide eases out.
                        panelAnimation.Add(0.01, 1, new Animation((Action<double>)(v1 => { DealCards1.Rotation = v1; }), 0, -180, Easing.Linear));
                        // The start values are read now, when the Animation is built, not when it
                        // is committed. The reset at the end puts translation back to 0, so the
                        // next animation built for this seat starts from the dealer spot again.
                        // Example: committed with a length of 1000 ms, the card moves from 10 ms
                        // to 1000 ms and slows as it nears the seat.
                        panelAnimation.Add(0.01, 1, new Animation((Action<double>)(v1 => { DealCards1.TranslationX = v1; }), DealCards1.TranslationX, Player1.TranslationX, Easing.SinOut));
                        // Uses the same window and easing as the X child, so both axes advance by
                        // the same eased fraction on every tick. The card therefore travels in a
                        // straight line and reaches the seat's X and Y at the same instant.
                        panelAnimation.Add(0.01, 1, new Animation((Action<double>)(v1 => { DealCards1.TranslationY = v1; }), DealCards1.TranslationY, Player1.TranslationY, Easing.SinOut));
                        // The callback covers the last tenth of the parent's duration (0.9 to
                        // 1.0), so the reset and ShowPlayerCard start while the slide is still
                        // finishing. The lambda is async, so an exception thrown after its await
                        // is not caught by this method's try/catch.
                        panelAnimation.WithConcurrent(async (obj) =>
                        {
                            // The value passed in, here obj, runs from 0 to 1 across the window
                            // and is ignored, so only this check decides when the closing step
                            // runs. Example: with 1000 ms, the first tick after 900 ms passes it,
                            // and every later tick up to 1000 ms returns here.
                            if (dealCardShown) return;
                            // Set synchronously, before the await below, so a tick that arrives
                            // while ShowPlayerCard is still running is already turned away.
                            dealCardShown = true;
                            // Each of these Animate calls lasts 1 ms and ignores its value. It
                            // snaps opacity to 0 and translation to 0, hiding the card back at the
                            // dealer spot. Xamarin.Forms aborts a running animation that has the
                            // same handle on the same element, so adding cardPos to the handle
                            // keeps the resets for different card positions from cancelling each
                            // other.
                            DealCards1.Animate("DEALOPACITY1" + cardPos, new Animation((Action<double>)(vo => { DealCards1.Opacity = 0; }), 0, 1), 1, 1, null, null);
                            // X and Y get separate handles on the same view. With one shared
                            // handle, starting the Y reset would abort the X reset that was just
                            // started.
                            DealCards1.Animate("DEAL1X" + cardPos, new Animation((Action<double>)(v1 => { DealCards1.TranslationX = 0; }), 0, 1), 1, 1, null, null);
                            DealCards1.Animate("DEAL1Y" + cardPos, new Animation((Action<double>)(v1 => { DealCards1.TranslationY = 0; }), 0, 1), 1, 1, null, null);
                            // Started right after the resets, so the flying card is hidden at
                            // about the time the card shows in the seat's hand.
                            await Player1.ShowPlayerCard(cardPos, CardNo);

                        }, 0, 1, null, 0.9, 1.0);
                        // The returned object has not been started yet. The flight, the resets and
                        // ShowPlayerCard happen only once the caller commits it, but the start and
                        // target translations are already fixed inside it.
                        return panelAnimation;
                    // Cases 2 to 10 repeat case 1 with the DealCards and Player views of their own
                    // seat. A change to one branch has to be made in all eleven branches to keep
                    // the seats alike.
                    case 2:
                        // Seat 2 uses DealCards2 and Player2, and its handles carry the digit 2
                        // before cardPos. Otherwise the steps and windows match case 1.
                        panelAnimation.Add(0, 0.01, new Animation((Action<double>)(vo => { DealCards2.Opacity = 1; }), 0, 1));
                        panelAnimation.Add(0.01, 1, new Animation((Action<double>)(v1 => { DealCards2.Rotation = v1; }), 0, -180, Easing.Linear));
                        panelAnimation.Add(0.01, 1, new Animation((Action<double>)(v1 => { DealCards2.TranslationX = v1; }), DealCards2.TranslationX, Player2.TranslationX, Easing.SinOut));
                        panelAnimation.Add(0.01, 1, new Animation((Action<double>)(v1 => { DealCards2.TranslationY = v1; }), DealCards2.TranslationY, Player2.TranslationY, Easing.SinOut));
                        // Only one branch runs per call, so this lambda checks the same local flag
                        // as case 1 without ever sharing it with another seat.
                        panelAnimation.WithConcurrent(async (obj) =>
                        {
                            if (dealCardShown) return;
                            dealCardShown = true;
                            DealCards2.Animate("DEALOPACITY2" + cardPos, new Animation((Action<double>)(vo => { DealCards2.Opacity = 0; }), 0, 1), 1, 1, null, null);
                            DealCards2.Animate("DEAL2X" + cardPos, new Animation((Action<double>)(v1 => { DealCards2.TranslationX = 0; }), 0, 1), 1, 1, null, null);
                            DealCards2.Animate("DEAL2Y" + cardPos, new Animation((Action<double>)(v1 => { DealCards2.TranslationY = 0; }), 0, 1), 1, 1, null, null);
                            // The lambda returns to the ticker at this await, so the parent
                            // animation does not wait for the seat. The parent may finish before
                            // the card has appeared in the hand.
                            await Player2.ShowPlayerCard(cardPos, CardNo);

                        }, 0, 1, null, 0.9, 1.0);
                        return panelAnimation;
                    case 3:
                        panelAnimation.Add(0, 0.01, new Animation((Action<double>)(vo => { DealCards3.Opacity = 1; }), 0, 1));
                        panelAnimation.Add(0.01, 1, new Animation((Action<double>)(v1 => { DealCards3.Rotation = v1; }), 0, -180, Easing.Linear));
                        // Like every seat, the start point is whatever translation DealCards3 has
                        // when this call runs. If a card is still in flight from an earlier deal
                        // to this seat, the next flight starts from that mid-way point.
                        panelAnimation.Add(0.01, 1, new Animation((Action<double>)(v1 => { DealCards3.TranslationX = v1; }), DealCards3.TranslationX, Player3.TranslationX, Easing.SinOut));
                        panelAnimation.Add(0.01, 1, new Animation((Action<double>)(v1 => { DealCards3.TranslationY = v1; }), DealCards3.TranslationY, Player3.TranslationY, Easing.SinOut));
                        panelAnimation.WithConcurrent(async (obj) =>
                        {
                            if (dealCardShown) return;
                            dealCardShown = true;
                            DealCards3.Animate("DEALOPACITY3" + cardPos, new Animation((Action<double>)(vo => { DealCards3.Opacity = 0; }), 0, 1), 1, 1, null, null);
                            DealCards3.Animate("DEAL3X" + cardPos, new Animation((Action<double>)(v1 => { DealCards3.TranslationX = 0; }), 0, 1), 1, 1, null, null);
                            DealCards3.Animate("DEAL3Y" + cardPos, new Animation((Action<double>)(v1 => { DealCards3.TranslationY = 0; }), 0, 1), 1, 1, null, null);
                            await Player3.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.9, 1.0);
                        return panelAnimation;
                    case 4:
                        panelAnimation.Add(0, 0.01, new Animation((Action<double>)(vo => { DealCards4.Opacity = 1; }), 0, 1));
                        // Rotation always starts from 0, whatever the view's current rotation is.
                        // After a previous deal the view keeps -180, because the resets do not
                        // touch rotation, until this child's first tick after 0.01 sets it back
                        // near 0.
                        panelAnimation.Add(0.01, 1, new Animation((Action<double>)(v1 => { DealCards4.Rotation = v1; }), 0, -180, Easing.Linear));
                        panelAnimation.Add(0.01, 1, new Animation((Action<double>)(v1 => { DealCards4.TranslationX = v1; }), DealCards4.TranslationX, Player4.TranslationX, Easing.SinOut));
                        panelAnimation.Add(0.01, 1, new Animation((Action<double>)(v1 => { DealCards4.TranslationY = v1; }), DealCards4.TranslationY, Player4.TranslationY, Easing.SinOut));
                        panelAnimation.WithConcurrent(async (obj) =>
                        {
                            if (dealCardShown) return;
                            dealCardShown = true;
                            DealCards4.Animate("DEALOPACITY4" + cardPos, new Animation((Action<double>)(vo => { DealCards4.Opacity = 0; }), 0, 1), 1, 1, null, null);
                            DealCards4.Animate("DEAL4X" + cardPos, new Animation((Action<double>)(v1 => { DealCards4.TranslationX = 0; }), 0, 1), 1, 1, null, null);
                            DealCards4.Animate("DEAL4Y" + cardPos, new Animation((Action<double>)(v1 => { DealCards4.TranslationY = 0; }), 0, 1), 1, 1, null, null);
                            await Player4.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.9, 1.0);
                        return panelAnimation;
                    case 5:
                        panelAnimation.Add(0, 0.01, new Animation((Action<double>)(vo => { DealCards5.Opacity = 1; }), 0, 1));
                        panelAnimation.Add(0.01, 1, new Animation((Action<double>)(v1 => { DealCards5.Rotation = v1; }), 0, -180, Easing.Linear));
                        panelAnimation.Add(0.01, 1, new Animation((Action<double>)(v1 => { DealCards5.TranslationX = v1; }), DealCards5.TranslationX, Player5.TranslationX, Easing.SinOut));
                        panelAnimation.Add(0.01, 1, new Animation((Action<double>)(v1 => { DealCards5.TranslationY = v1; }), DealCards5.TranslationY, Player5.TranslationY, Easing.SinOut));
                        panelAnimation.WithConcurrent(async (obj) =>
                        {
                            if (dealCardShown) return;
                            dealCardShown = true;
                            // Running animations are tracked per element and handle. Since every
                            // seat animates its own DealCards view, the seat digit only keeps the
                            // strings distinct, while cardPos separates resets on the same view.
                            DealCards5.Animate("DEALOPACITY5" + cardPos, new Animation((Action<double>)(vo => { DealCards5.Opacity = 0; }), 0, 1), 1, 1, null, null);
                            DealCards5.Animate("DEAL5X" + cardPos, new Animation((Action<double>)(v1 => { DealCards5.TranslationX = 0; }), 0, 1), 1, 1, null, null);
                            DealCards5.Animate("DEAL5Y" + cardPos, new Animation((Action<double>)(v1 => { DealCards5.TranslationY = 0; }), 0, 1), 1, 1, null, null);
                            await Player5.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.9, 1.0);
                        return panelAnimation;
                    case 6:
                        panelAnimation.Add(0, 0.01, new Animation((Action<double>)(vo => { DealCards6.Opacity = 1; }), 0, 1));
                        panelAnimation.Add(0.01, 1, new Animation((Action<double>)(v1 => { DealCards6.Rotation = v1; }), 0, -180, Easing.Linear));
                        // Player6.TranslationX and TranslationY are read once, here. If the seat
                        // view moves after building but before the flight ends, the card still
                        // lands on the old spot.
                        panelAnimation.Add(0.01, 1, new Animation((Action<double>)(v1 => { DealCards6.TranslationX = v1; }), DealCards6.TranslationX, Player6.TranslationX, Easing.SinOut));
                        panelAnimation.Add(0.01, 1, new Animation((Action<double>)(v1 => { DealCards6.TranslationY = v1; }), DealCards6.TranslationY, Player6.TranslationY, Easing.SinOut));
                        panelAnimation.WithConcurrent(async (obj) =>
                        {
                            if (dealCardShown) return;
                            dealCardShown = true;
                            DealCards6.Animate("DEALOPACITY6" + cardPos, new Animation((Action<double>)(vo => { DealCards6.Opacity = 0; }), 0, 1), 1, 1, null, null);
                            DealCards6.Animate("DEAL6X" + cardPos, new Animation((Action<double>)(v1 => { DealCards6.TranslationX = 0; }), 0, 1), 1, 1, null, null);
                            DealCards6.Animate("DEAL6Y" + cardPos, new Animation((Action<double>)(v1 => { DealCards6.TranslationY = 0; }), 0, 1), 1, 1, null, null);
                            await Player6.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.9, 1.0);
                        return panelAnimation;
                    case 7:
                        panelAnimation.Add(0, 0.01, new Animation((Action<double>)(vo => { DealCards7.Opacity = 1; }), 0, 1));
                        panelAnimation.Add(0.01, 1, new Animation((Action<double>)(v1 => { DealCards7.Rotation = v1; }), 0, -180, Easing.Linear));
                        panelAnimation.Add(0.01, 1, new Animation((Action<double>)(v1 => { DealCards7.TranslationX = v1; }), DealCards7.TranslationX, Player7.TranslationX, Easing.SinOut));
                        panelAnimation.Add(0.01, 1, new Animation((Action<double>)(v1 => { DealCards7.TranslationY = v1; }), DealCards7.TranslationY, Player7.TranslationY, Easing.SinOut));
                        panelAnimation.WithConcurrent(async (obj) =>
                        {
                            if (dealCardShown) return;
                            dealCardShown = true;
                            DealCards7.Animate("DEALOPACITY7" + cardPos, new Animation((Action<double>)(vo => { DealCards7.Opacity = 0; }), 0, 1), 1, 1, null, null);
                            DealCards7.Animate("DEAL7X" + cardPos, new Animation((Action<double>)(v1 => { DealCards7.TranslationX = 0; }), 0, 1), 1, 1, null, null);
                            DealCards7.Animate("DEAL7Y" + cardPos, new Animation((Action<double>)(v1 => { DealCards7.TranslationY = 0; }), 0, 1), 1, 1, null, null);
                            await Player7.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.9, 1.0);
                        return panelAnimation;
                    case 8:
                        panelAnimation.Add(0, 0.01, new Animation((Action<double>)(vo => { DealCards8.Opacity = 1; }), 0, 1));
                        panelAnimation.Add(0.01, 1, new Animation((Action<double>)(v1 => { DealCards8.Rotation = v1; }), 0, -180, Easing.Linear));
                        // SinOut eases with a sine curve, so the card covers about 71% of the
                        // distance at the midpoint of its window. Example: moving X from 0 to 200,
                        // it sits near 141 halfway through.
                        panelAnimation.Add(0.01, 1, new Animation((Action<double>)(v1 => { DealCards8.TranslationX = v1; }), DealCards8.TranslationX, Player8.TranslationX, Easing.SinOut));
                        panelAnimation.Add(0.01, 1, new Animation((Action<double>)(v1 => { DealCards8.TranslationY = v1; }), DealCards8.TranslationY, Player8.TranslationY, Easing.SinOut));
                        panelAnimation.WithConcurrent(async (obj) =>
                        {
                            if (dealCardShown) return;
                            dealCardShown = true;
                            DealCards8.Animate("DEALOPACITY8" + cardPos, new Animation((Action<double>)(vo => { DealCards8.Opacity = 0; }), 0, 1), 1, 1, null, null);
                            DealCards8.Animate("DEAL8X" + cardPos, new Animation((Action<double>)(v1 => { DealCards8.TranslationX = 0; }), 0, 1), 1, 1, null, null);
                            DealCards8.Animate("DEAL8Y" + cardPos, new Animation((Action<double>)(v1 => { DealCards8.TranslationY = 0; }), 0, 1), 1, 1, null, null);
                            // Called with the same cardPos and CardNo that went into the handles
                            // above, so the seat shows the card that was dealt to that position.
                            await Player8.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.9, 1.0);
                        return panelAnimation;
                    case 9:
                        panelAnimation.Add(0, 0.01, new Animation((Action<double>)(vo => { DealCards9.Opacity = 1; }), 0, 1));
                        panelAnimation.Add(0.01, 1, new Animation((Action<double>)(v1 => { DealCards9.Rotation = v1; }), 0, -180, Easing.Linear));
                        panelAnimation.Add(0.01, 1, new Animation((Action<double>)(v1 => { DealCards9.TranslationX = v1; }), DealCards9.TranslationX, Player9.TranslationX, Easing.SinOut));
                        panelAnimation.Add(0.01, 1, new Animation((Action<double>)(v1 => { DealCards9.TranslationY = v1; }), DealCards9.TranslationY, Player9.TranslationY, Easing.SinOut));
                        panelAnimation.WithConcurrent(async (obj) =>
                        {
                            if (dealCardShown) return;
                            dealCardShown = true;
                            DealCards9.Animate("DEALOPACITY9" + cardPos, new Animation((Action<double>)(vo => { DealCards9.Opacity = 0; }), 0, 1), 1, 1, null, null);
                            DealCards9.Animate("DEAL9X" + cardPos, new Animation((Action<double>)(v1 => { DealCards9.TranslationX = 0; }), 0, 1), 1, 1, null, null);
                            DealCards9.Animate("DEAL9Y" + cardPos, new Animation((Action<double>)(v1 => { DealCards9.TranslationY = 0; }), 0, 1), 1, 1, null, null);
                            await Player9.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.9, 1.0);
                        return panelAnimation;
                    case 10:
                        panelAnimation.Add(0, 0.01, new Animation((Action<double>)(vo => { DealCards10.Opacity = 1; }), 0, 1));
                        panelAnimation.Add(0.01, 1, new Animation((Action<double>)(v1 => { DealCards10.Rotation = v1; }), 0, -180, Easing.Linear));
                        panelAnimation.Add(0.01, 1, new Animation((Action<double>)(v1 => { DealCards10.TranslationX = v1; }), DealCards10.TranslationX, Player10.TranslationX, Easing.SinOut));
                        panelAnimation.Add(0.01, 1, new Animation((Action<double>)(v1 => { DealCards10.TranslationY = v1; }), DealCards10.TranslationY, Player10.TranslationY, Easing.SinOut));
                        panelAnimation.WithConcurrent(async (obj) =>
                        {
                            if (dealCardShown) return;
                            dealCardShown = true;
                            // For seat 10 the handle is the text followed by cardPos. Example:
                            // cardPos 3 gives DEALOPACITY103, DEAL10X3 and DEAL10Y3.
                            DealCards10.Animate("DEALOPACITY10" + cardPos, new Animation((Action<double>)(vo => { DealCards10.Opacity = 0; }), 0, 1), 1, 1, null, null);
                            DealCards10.Animate("DEAL10X" + cardPos, new Animation((Action<double>)(v1 => { DealCards10.TranslationX = 0; }), 0, 1), 1, 1, null, null);
                            DealCards10.Animate("DEAL10Y" + cardPos, new Animation((Action<double>)(v1 => { DealCards10.TranslationY = 0; }), 0, 1), 1, 1, null, null);
                            await Player10.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.9, 1.0);
                        return panelAnimation;
                    // Any num outside 1 to 10, including 0 and negatives, deals to seat 1. The
                    // reset handles here use "11" instead of "1", so for the same cardPos they
                    // differ from the case 1 handles on the same views.
                    default:
                        // Animates the same views as case 1. A default deal and a case 1 deal that
                        // are both built before either one runs capture identical start and target
                        // values.
                        panelAnimation.Add(0, 0.01, new Animation((Action<double>)(vo => { DealCards1.Opacity = 1; }), 0, 1));
                        panelAnimation.Add(0.01, 1, new Animation((Action<double>)(v1 => { DealCards1.Rotation = v1; }), 0, -180, Easing.Linear));
                        panelAnimation.Add(0.01, 1, new Animation((Action<double>)(v1 => { DealCards1.TranslationX = v1; }), DealCards1.TranslationX, Player1.TranslationX, Easing.SinOut));
                        panelAnimation.Add(0.01, 1, new Animation((Action<double>)(v1 => { DealCards1.TranslationY = v1; }), DealCards1.TranslationY, Player1.TranslationY, Easing.SinOut));
                        panelAnimation.WithConcurrent(async (obj) =>
                        {
                            if (dealCardShown) return;
                            dealCardShown = true;
                            // Because these handles differ from case 1's, a default-branch reset
                            // does not abort a case 1 reset that is running on DealCards1 for the
                            // same cardPos.
                            DealCards1.Animate("DEALOPACITY11" + cardPos, new Animation((Action<double>)(vo => { DealCards1.Opacity = 0; }), 0, 1), 1, 1, null, null);
                            DealCards1.Animate("DEAL11X" + cardPos, new Animation((Action<double>)(v1 => { DealCards1.TranslationX = 0; }), 0, 1), 1, 1, null, null);
                            DealCards1.Animate("DEAL11Y" + cardPos, new Animation((Action<double>)(v1 => { DealCards1.TranslationY = 0; }), 0, 1), 1, 1, null, null);
                            // As in case 1, the seat 1 view shows the card, so an out-of-range num
                            // ends with the card in seat 1's hand.
                            await Player1.ShowPlayerCard(cardPos, CardNo);

                        }, 0, 1, null, 0.9, 1.0);
                        return panelAnimation;
                }
            }
            catch (Exception ex)
            {
                // Only errors raised while the animation is built are logged here. The caller gets
                // null and must check for it before committing.
                ModCommon.TraceLog("Error GameTableHandVisualizer - GetAnimationObject " + ex.Message.ToString() + "" + ex.StackTrace);
                // Null is also returned when a named view field is null, because the build reads
                // that view's TranslationX before returning and the read throws.
                return null;
            }
        }
    }
}
