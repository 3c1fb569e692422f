/*
 * Builds the Xamarin.Forms animation that deals one card from a seat's deal-card view to that
 * seat's player view, for seats numbered 1 to 10. The caller passes the seat in PlayerId and gets
 * back an Animation that it must run itself. The slide does not start here. While building it, the
 * method records the seat number on the player view, and for the user's own seat it also records
 * it on the player model. Near the end of the run, a one-shot callback hides the deal card, snaps
 * it back to its origin and calls ShowPlayerCard with cardPos and CardNo to show the card at the
 * player. Null comes back for an unknown seat or for an error during construction.
 */
using TelviVia.UtilityClasses;
using System;
using Xamarin.Forms;
#pragma warning disable CS4014

namespace TelviVia.Views.GameTables
{
    public partial class GameTable : ContentPage, IDisposable
    {
        /// <summary>
        /// Returns a parent Animation whose children are placed on its 0..1 progress scale; its
        /// length and start time come from whoever commits it. cardPos names which of the seat's
        /// card slots is filled and CardNo which card is shown; both are only passed on to
        /// ShowPlayerCard or joined into handle names. The ten cases differ only in the seat index,
        /// so a change to one case must be copied to the other nine.
        /// </summary>
        public Animation GetAnimationObjectNew(int delayCount, int PlayerId, int cardPos, int CardNo)
        {
            try
            {
                // PlayerId picks both the DealCardsN view that moves and the PlayerN view it
                // travels to; values outside 1..10 fall through to default.
                switch (PlayerId)
                {
                    case 1:
                        // The player model's MySeatNo is written only when the dealt seat is the
                        // user's own seat; other seats get just their position.
                        if (objGameTablesViewModel.MySeatNo == 1)
                        {
                            // The chained assignment sets PlayerSeatPosition to 1 first and then
                            // copies that same value into OBJPlayerModel.MySeatNo.
                            Player1.OBJPlayerModel.MySeatNo = Player1.PlayerSeatPosition = 1;
                        }
                        else
                        {
                            // The seat position is written on every deal, so it holds 1 for this
                            // view even if nothing set it before.
                            Player1.PlayerSeatPosition = 1;
                        }
                        // A new parent is made on each call, so each dealt card has its own
                        // children and its own flag below.
                        Animation animation1 = new Animation();

                        // The callback ignores v and writes 1 on each step, so the card turns
                        // visible within the first hundredth of the run; with a 500 ms commit, for
                        // example, that is the first 5 ms.
                        animation1.Add(0, 0.01, new Animation(v => DealCards1.Opacity = 1, 0, 1)); // Opacity
                        // Rotation runs linearly from 0 to -180 degrees over progress 0.01..1; at
                        // progress 0.505, halfway through that window, the card stands at -90
                        // degrees.
                        animation1.Add(0.01, 1, new Animation(v => DealCards1.Rotation = v, 0, -180, Easing.Linear)); // Rotation
                        // Start and end values are read now, when the animation is built, not when
                        // it is committed. The card slides from wherever DealCards1 sits at this
                        // call to Player1's translation at this call, and if either view moves
                        // before the run the path is not updated.
                        animation1.Add(0.01, 1, new Animation(v => DealCards1.TranslationX = v, DealCards1.TranslationX, Player1.TranslationX, Easing.SinOut)); // TranslationX
                        // The Y values are read at build time in the same way as X. SinOut makes
                        // both axes move fast at first and slow down near the player.
                        animation1.Add(0.01, 1, new Animation(v => DealCards1.TranslationY = v, DealCards1.TranslationY, Player1.TranslationY, Easing.SinOut)); // TranslationY
                        // This child covers progress 0.90 to 1, so the reset and the card reveal
                        // overlap the last tenth of the slide. The callback is invoked for each
                        // step in that window, so a flag lets only the first step run the resets
                        // and ShowPlayerCard.
                        bool dealt1 = false;
                        // The arguments after the lambda are start 0, end 1, no easing, and the
                        // 0.90..1 window on the parent's progress. The lambda is async but is
                        // taken as a plain per-step callback. The animation therefore does not
                        // wait for ShowPlayerCard to finish, and an exception raised after its
                        // await never reaches the catch below.
                        animation1.WithConcurrent(async (obj) =>
                        {
                            // dealt1 lives in this call's closure. If the same returned Animation
                            // were committed a second time, the flag would already be true and the
                            // reset and show would be skipped.
                            if (dealt1) return;
                            dealt1 = true;
                            // Each reset is its own named animation of length 1 ms whose callback
                            // writes a constant, so it acts as an immediate set once started. The
                            // handle joins the seat number and cardPos; seat 1 with cardPos 3
                            // gives DEALOPACITY13.
                            DealCards1.Animate("DEALOPACITY1" + cardPos.ToString(), new Animation(v => DealCards1.Opacity = 0, 0, 1), 1, 1);
                            // Setting translation to 0 puts the deal card back at its layout
                            // position. The next deal from this seat then reads its start point
                            // from the origin when it is built.
                            DealCards1.Animate("DEAL1X" + cardPos.ToString(), new Animation(v => DealCards1.TranslationX = 0, 0, 1), 1, 1);
                            DealCards1.Animate("DEAL1Y" + cardPos.ToString(), new Animation(v => DealCards1.TranslationY = 0, 0, 1), 1, 1);
                            // This call comes after the three resets are started, so the deal card
                            // is on its way to hidden and home while Player1 shows CardNo in slot
                            // cardPos.
                            await Player1.ShowPlayerCard(cardPos, CardNo);

                        }, 0, 1, null, 0.90, 1);
                        // The animation is returned without being committed, so nothing on screen
                        // changes until the caller runs it.
                        return animation1;

                    // Seats 2 to 10 repeat seat 1's steps with their own DealCardsN and PlayerN
                    // views and their own handle prefixes.
                    case 2:
                        if (objGameTablesViewModel.MySeatNo == 2)
                        { Player2.OBJPlayerModel.MySeatNo = Player2.PlayerSeatPosition = 2; }
                        else
                        { Player2.PlayerSeatPosition = 2; }
                        // The parent for seat 2 carries the same four children as seat 1, with the
                        // same 0.01 split between the opacity snap and the slide.
                        Animation animation2 = new Animation();
                        animation2.Add(0, 0.01, new Animation(v => DealCards2.Opacity = 1, 0, 1)); // Opacity
                        animation2.Add(0.01, 1, new Animation(v => DealCards2.Rotation = v, 0, -180, Easing.Linear)); // Rotation
                        animation2.Add(0.01, 1, new Animation(v => DealCards2.TranslationX = v, DealCards2.TranslationX, Player2.TranslationX, Easing.SinOut)); // TranslationX
                        animation2.Add(0.01, 1, new Animation(v => DealCards2.TranslationY = v, DealCards2.TranslationY, Player2.TranslationY, Easing.SinOut)); // TranslationY
                        // This flag lets the reset and show run once for this built animation, in
                        // the same way as seat 1.
                        bool dealt2 = false;
                        animation2.WithConcurrent(async (obj) =>
                        {
                            if (dealt2) return;
                            dealt2 = true;
                            DealCards2.Animate("DEALOPACITY2" + cardPos.ToString(), new Animation(v => DealCards2.Opacity = 0, 0, 1), 1, 1);
                            DealCards2.Animate("DEAL2X" + cardPos.ToString(), new Animation(v => DealCards2.TranslationX = 0, 0, 1), 1, 1);
                            DealCards2.Animate("DEAL2Y" + cardPos.ToString(), new Animation(v => DealCards2.TranslationY = 0, 0, 1), 1, 1);
                            // Player2 gets the card only from inside the 0.90..1 window, after the
                            // deal card has covered most of its path.
                            await Player2.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.90, 1);
                        return animation2;

                    // Seat 3 uses the same sequence; only the view pair and the handle names
                    // change.
                    case 3:
                        if (objGameTablesViewModel.MySeatNo == 3)
                        { Player3.OBJPlayerModel.MySeatNo = Player3.PlayerSeatPosition = 3; }
                        else
                        { Player3.PlayerSeatPosition = 3; }
                        Animation animation3 = new Animation();
                        animation3.Add(0, 0.01, new Animation(v => DealCards3.Opacity = 1, 0, 1)); // Opacity
                        animation3.Add(0.01, 1, new Animation(v => DealCards3.Rotation = v, 0, -180, Easing.Linear)); // Rotation
                        animation3.Add(0.01, 1, new Animation(v => DealCards3.TranslationX = v, DealCards3.TranslationX, Player3.TranslationX, Easing.SinOut)); // TranslationX
                        animation3.Add(0.01, 1, new Animation(v => DealCards3.TranslationY = v, DealCards3.TranslationY, Player3.TranslationY, Easing.SinOut)); // TranslationY
                        // The flag is local to this call, so two cards dealt to seat 3 by separate
                        // calls do not share it.
                        bool dealt3 = false;
                        animation3.WithConcurrent(async (obj) =>
                        {
                            if (dealt3) return;
                            dealt3 = true;
                            DealCards3.Animate("DEALOPACITY3" + cardPos.ToString(), new Animation(v => DealCards3.Opacity = 0, 0, 1), 1, 1);
                            DealCards3.Animate("DEAL3X" + cardPos.ToString(), new Animation(v => DealCards3.TranslationX = 0, 0, 1), 1, 1);
                            DealCards3.Animate("DEAL3Y" + cardPos.ToString(), new Animation(v => DealCards3.TranslationY = 0, 0, 1), 1, 1);
                            await Player3.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.90, 1);
                        return animation3;

                    // Seat 4 follows the same order: position first, then the visible slide, then
                    // the one-shot reset and show.
                    case 4:
                        if (objGameTablesViewModel.MySeatNo == 4)
                        { Player4.OBJPlayerModel.MySeatNo = Player4.PlayerSeatPosition = 4; }
                        else
                        { Player4.PlayerSeatPosition = 4; }
                        Animation animation4 = new Animation();
                        animation4.Add(0, 0.01, new Animation(v => DealCards4.Opacity = 1, 0, 1)); // Opacity
                        animation4.Add(0.01, 1, new Animation(v => DealCards4.Rotation = v, 0, -180, Easing.Linear)); // Rotation
                        // The start and end points are captured at build time, as for seat 1, so
                        // they come from DealCards4 and Player4 as they stand now.
                        animation4.Add(0.01, 1, new Animation(v => DealCards4.TranslationX = v, DealCards4.TranslationX, Player4.TranslationX, Easing.SinOut)); // TranslationX
                        animation4.Add(0.01, 1, new Animation(v => DealCards4.TranslationY = v, DealCards4.TranslationY, Player4.TranslationY, Easing.SinOut)); // TranslationY
                        bool dealt4 = false;
                        animation4.WithConcurrent(async (obj) =>
                        {
                            if (dealt4) return;
                            dealt4 = true;
                            DealCards4.Animate("DEALOPACITY4" + cardPos.ToString(), new Animation(v => DealCards4.Opacity = 0, 0, 1), 1, 1);
                            DealCards4.Animate("DEAL4X" + cardPos.ToString(), new Animation(v => DealCards4.TranslationX = 0, 0, 1), 1, 1);
                            DealCards4.Animate("DEAL4Y" + cardPos.ToString(), new Animation(v => DealCards4.TranslationY = 0, 0, 1), 1, 1);
                            await Player4.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.90, 1);
                        return animation4;

                    // For seat 5, only MySeatNo equal to 5 updates the player model as well.
                    case 5:
                        if (objGameTablesViewModel.MySeatNo == 5)
                        { Player5.OBJPlayerModel.MySeatNo = Player5.PlayerSeatPosition = 5; }
                        else
                        { Player5.PlayerSeatPosition = 5; }
                        Animation animation5 = new Animation();
                        animation5.Add(0, 0.01, new Animation(v => DealCards5.Opacity = 1, 0, 1)); // Opacity
                        animation5.Add(0.01, 1, new Animation(v => DealCards5.Rotation = v, 0, -180, Easing.Linear)); // Rotation
                        animation5.Add(0.01, 1, new Animation(v => DealCards5.TranslationX = v, DealCards5.TranslationX, Player5.TranslationX, Easing.SinOut)); // TranslationX
                        animation5.Add(0.01, 1, new Animation(v => DealCards5.TranslationY = v, DealCards5.TranslationY, Player5.TranslationY, Easing.SinOut)); // TranslationY
                        bool dealt5 = false;
                        animation5.WithConcurrent(async (obj) =>
                        {
                            if (dealt5) return;
                            dealt5 = true;
                            // The handle names for seat 5 are DEALOPACITY5, DEAL5X and DEAL5Y with
                            // cardPos added, so different card slots get different handles.
                            DealCards5.Animate("DEALOPACITY5" + cardPos.ToString(), new Animation(v => DealCards5.Opacity = 0, 0, 1), 1, 1);
                            DealCards5.Animate("DEAL5X" + cardPos.ToString(), new Animation(v => DealCards5.TranslationX = 0, 0, 1), 1, 1);
                            DealCards5.Animate("DEAL5Y" + cardPos.ToString(), new Animation(v => DealCards5.TranslationY = 0, 0, 1), 1, 1);
                            await Player5.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.90, 1);
                        return animation5;

                    // Seat 6 uses the same sequence with DealCards6 and Player6.
                    case 6:
                        if (objGameTablesViewModel.MySeatNo == 6)
                        { Player6.OBJPlayerModel.MySeatNo = Player6.PlayerSeatPosition = 6; }
                        else
                        { Player6.PlayerSeatPosition = 6; }
                        Animation animation6 = new Animation();
                        animation6.Add(0, 0.01, new Animation(v => DealCards6.Opacity = 1, 0, 1)); // Opacity
                        animation6.Add(0.01, 1, new Animation(v => DealCards6.Rotation = v, 0, -180, Easing.Linear)); // Rotation
                        animation6.Add(0.01, 1, new Animation(v => DealCards6.TranslationX = v, DealCards6.TranslationX, Player6.TranslationX, Easing.SinOut)); // TranslationX
                        animation6.Add(0.01, 1, new Animation(v => DealCards6.TranslationY = v, DealCards6.TranslationY, Player6.TranslationY, Easing.SinOut)); // TranslationY
                        bool dealt6 = false;
                        animation6.WithConcurrent(async (obj) =>
                        {
                            if (dealt6) return;
                            dealt6 = true;
                            DealCards6.Animate("DEALOPACITY6" + cardPos.ToString(), new Animation(v => DealCards6.Opacity = 0, 0, 1), 1, 1);
                            DealCards6.Animate("DEAL6X" + cardPos.ToString(), new Animation(v => DealCards6.TranslationX = 0, 0, 1), 1, 1);
                            DealCards6.Animate("DEAL6Y" + cardPos.ToString(), new Animation(v => DealCards6.TranslationY = 0, 0, 1), 1, 1);
                            await Player6.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.90, 1);
                        return animation6;

                    // Seat 7 uses the same sequence with DealCards7 and Player7.
                    case 7:
                        if (objGameTablesViewModel.MySeatNo == 7)
                        { Player7.OBJPlayerModel.MySeatNo = Player7.PlayerSeatPosition = 7; }
                        else
                        { Player7.PlayerSeatPosition = 7; }
                        Animation animation7 = new Animation();
                        animation7.Add(0, 0.01, new Animation(v => DealCards7.Opacity = 1, 0, 1)); // Opacity
                        animation7.Add(0.01, 1, new Animation(v => DealCards7.Rotation = v, 0, -180, Easing.Linear)); // Rotation
                        animation7.Add(0.01, 1, new Animation(v => DealCards7.TranslationX = v, DealCards7.TranslationX, Player7.TranslationX, Easing.SinOut)); // TranslationX
                        animation7.Add(0.01, 1, new Animation(v => DealCards7.TranslationY = v, DealCards7.TranslationY, Player7.TranslationY, Easing.SinOut)); // TranslationY
                        bool dealt7 = false;
                        animation7.WithConcurrent(async (obj) =>
                        {
                            if (dealt7) return;
                            dealt7 = true;
                            DealCards7.Animate("DEALOPACITY7" + cardPos.ToString(), new Animation(v => DealCards7.Opacity = 0, 0, 1), 1, 1);
                            DealCards7.Animate("DEAL7X" + cardPos.ToString(), new Animation(v => DealCards7.TranslationX = 0, 0, 1), 1, 1);
                            DealCards7.Animate("DEAL7Y" + cardPos.ToString(), new Animation(v => DealCards7.TranslationY = 0, 0, 1), 1, 1);
                            await Player7.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.90, 1);
                        return animation7;

                    // Seat 8 uses the same sequence with DealCards8 and Player8.
                    case 8:
                        if (objGameTablesViewModel.MySeatNo == 8)
                        { Player8.OBJPlayerModel.MySeatNo = Player8.PlayerSeatPosition = 8; }
                        else
                        { Player8.PlayerSeatPosition = 8; }
                        Animation animation8 = new Animation();
                        animation8.Add(0, 0.01, new Animation(v => DealCards8.Opacity = 1, 0, 1)); // Opacity
                        animation8.Add(0.01, 1, new Animation(v => DealCards8.Rotation = v, 0, -180, Easing.Linear)); // Rotation
                        animation8.Add(0.01, 1, new Animation(v => DealCards8.TranslationX = v, DealCards8.TranslationX, Player8.TranslationX, Easing.SinOut)); // TranslationX
                        animation8.Add(0.01, 1, new Animation(v => DealCards8.TranslationY = v, DealCards8.TranslationY, Player8.TranslationY, Easing.SinOut)); // TranslationY
                        bool dealt8 = false;
                        animation8.WithConcurrent(async (obj) =>
                        {
                            if (dealt8) return;
                            dealt8 = true;
                            DealCards8.Animate("DEALOPACITY8" + cardPos.ToString(), new Animation(v => DealCards8.Opacity = 0, 0, 1), 1, 1);
                            DealCards8.Animate("DEAL8X" + cardPos.ToString(), new Animation(v => DealCards8.TranslationX = 0, 0, 1), 1, 1);
                            DealCards8.Animate("DEAL8Y" + cardPos.ToString(), new Animation(v => DealCards8.TranslationY = 0, 0, 1), 1, 1);
                            await Player8.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.90, 1);
                        return animation8;

                    // Seat 9 uses the same sequence with DealCards9 and Player9.
                    case 9:
                        if (objGameTablesViewModel.MySeatNo == 9)
                        { Player9.OBJPlayerModel.MySeatNo = Player9.PlayerSeatPosition = 9; }
                        else
                        { Player9.PlayerSeatPosition = 9; }
                        Animation animation9 = new Animation();
                        animation9.Add(0, 0.01, new Animation(v => DealCards9.Opacity = 1, 0, 1)); // Opacity
                        animation9.Add(0.01, 1, new Animation(v => DealCards9.Rotation = v, 0, -180, Easing.Linear)); // Rotation
                        animation9.Add(0.01, 1, new Animation(v => DealCards9.TranslationX = v, DealCards9.TranslationX, Player9.TranslationX, Easing.SinOut)); // TranslationX
                        animation9.Add(0.01, 1, new Animation(v => DealCards9.TranslationY = v, DealCards9.TranslationY, Player9.TranslationY, Easing.SinOut)); // TranslationY
                        bool dealt9 = false;
                        animation9.WithConcurrent(async (obj) =>
                        {
                            if (dealt9) return;
                            dealt9 = true;
                            DealCards9.Animate("DEALOPACITY9" + cardPos.ToString(), new Animation(v => DealCards9.Opacity = 0, 0, 1), 1, 1);
                            DealCards9.Animate("DEAL9X" + cardPos.ToString(), new Animation(v => DealCards9.TranslationX = 0, 0, 1), 1, 1);
                            DealCards9.Animate("DEAL9Y" + cardPos.ToString(), new Animation(v => DealCards9.TranslationY = 0, 0, 1), 1, 1);
                            await Player9.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.90, 1);
                        return animation9;

                    // For seat 10 the digits in the handles get longer; cardPos 2 gives
                    // DEALOPACITY102, DEAL10X2 and DEAL10Y2.
                    case 10:
                        if (objGameTablesViewModel.MySeatNo == 10)
                        { Player10.OBJPlayerModel.MySeatNo = Player10.PlayerSeatPosition = 10; }
                        else
                        { Player10.PlayerSeatPosition = 10; }
                        Animation animation10 = new Animation();
                        animation10.Add(0, 0.01, new Animation(v => DealCards10.Opacity = 1, 0, 1)); // Opacity
                        animation10.Add(0.01, 1, new Animation(v => DealCards10.Rotation = v, 0, -180, Easing.Linear)); // Rotation
                        animation10.Add(0.01, 1, new Animation(v => DealCards10.TranslationX = v, DealCards10.TranslationX, Player10.TranslationX, Easing.SinOut)); // TranslationX
                        animation10.Add(0.01, 1, new Animation(v => DealCards10.TranslationY = v, DealCards10.TranslationY, Player10.TranslationY, Easing.SinOut)); // TranslationY
                        bool dealt10 = false;
                        animation10.WithConcurrent(async (obj) =>
                        {
                            if (dealt10) return;
                            dealt10 = true;
                            DealCards10.Animate("DEALOPACITY10" + cardPos.ToString(), new Animation(v => DealCards10.Opacity = 0, 0, 1), 1, 1);
                            DealCards10.Animate("DEAL10X" + cardPos.ToString(), new Animation(v => DealCards10.TranslationX = 0, 0, 1), 1, 1);
                            DealCards10.Animate("DEAL10Y" + cardPos.ToString(), new Animation(v => DealCards10.TranslationY = 0, 0, 1), 1, 1);
                            // As on the other seats, the reveal here is not awaited by the
                            // animation that calls it, so the slide can finish before Player10 has
                            // drawn the card.
                            await Player10.ShowPlayerCard(cardPos, CardNo);
                        }, 0, 1, null, 0.90, 1);
                        return animation10;

                    // Any other PlayerId, including 0 and negative values, builds nothing and
                    // returns null, and no seat position is written.
                    default:
                        return null;
                }
            }
            catch (Exception ex)
            {
                // The message and stack trace are logged through ModCommon.TraceLog. This only
                // catches errors raised while building, such as a null view model or player view,
                // and not errors thrown later from the step callbacks.
                ModCommon.TraceLog("Error GameTable - GetAnimationObjectNew " + ex.Message.ToString() + ex.StackTrace);
                // Callers get the same null as for an unknown seat, so they must check the result
                // before committing it and cannot tell the two cases apart.
                return null;
            }
        }
    }
}
