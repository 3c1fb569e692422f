/*
 * Builds the card-flight animations for the extra boards dealt when a hand is run more than once,
 * and handles the end of pot-to-winner chip moves by resetting pot and side-pot chips after a
 * short delay. RITAnimTask only returns an Animation for a board slot, so the caller must commit
 * it. The two completion handlers have the finished-callback shape (double, bool) used by
 * Xamarin.Forms animations. The two lookup helpers turn a seat number from 1 to 10 into
 * coordinates, either the chip's home position or the player view's current offset.
 */
using Plugin.Toast;
using TelviVia.Models;
using TelviVia.Services;
using TelviVia.UtilityClasses;
using TelviVia.Views.GameTables;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace TelviVia.Views.GameTableVisualizer
{
    public partial class GameTableHandVisualizer : ContentPage, IDisposable
    {
        /// <summary>
        /// Returns an animation that flips the face-down table card for slot id (1 to 5) and slides
        /// it onto the matching TableRITCard slot, then swaps it back. The start and end positions
        /// are read from both views when this method runs, not when the animation is committed, so
        /// call it after the RIT slots are laid out. Any other id returns null, which callers must
        /// check before committing.
        /// </summary>
        public Animation RITAnimTask(int id) //RIT Running It For 2nd, 3rd,4th and 5th Card - Add to Animate Commands and COmmit using AnimationExtensions.Commit
        {
            // Each case fills this parent with children placed on its 0 to 1 timeline: a reveal in
            // the first 1%, motion over the remaining 99%, and a swap-back callback in the last
            // 1%.
            var board_animation = new Animation();
            switch (id)
            {
                case 1:
                   
                    // Over the first 1% of the timeline the card's opacity is set to 1, so the
                    // card is visible before it starts to turn.
                    board_animation.Add(0, 0.01, new Animation(vo =>
                    {
                        TableCard01.Opacity = 1;
                    },0,1));
                     // The rotation runs linearly from 0 to 180 degrees over the 0.01 to 1 window,
                     // while X and Y ease with SinInOut over the same window.
                     board_animation.Add(0.01, 1, new Animation(v1 => TableCard01.Rotation = v1, 0, 180, Easing.Linear));
                     // Worked example: TableCard01 starts at TranslationX 40 and TableRITCard1
                     // sits at 120. At parent progress 0.505, the child window is half done,
                     // SinInOut gives 0.5, and X is 80.
                     board_animation.Add(0.01, 1, new Animation(v1 => TableCard01.TranslationX = v1, TableCard01.TranslationX, TableRITCard1.TranslationX, Easing.SinInOut));
                     board_animation.Add(0.01, 1, new Animation(v1 => TableCard01.TranslationY = v1, TableCard01.TranslationY, TableRITCard1.TranslationY, Easing.SinInOut));
                    // This callback runs in the last 1% of the parent's progress (0.99 to 1) and
                    // may fire on more than one tick there. The named Animate calls replace any
                    // running animation of the same name on that view, so repeated ticks only set
                    // the same values again.
                    board_animation.WithConcurrent(obj =>
                    {
                        // Each of these 1 ms animations hides the moved card and puts it back at X
                        // 0 and Y defualtCardYLocation, so the table card is reset for the next
                        // deal while the RIT slot shows the result.
                        TableCard01.Animate("TableCard01HD", new Animation((vo) => TableCard01.Opacity = 0, 0, 1), 1, 1); // for RIT issue

                        TableCard01.Animate("TableCard01XHD", new Animation((vo) => TableCard01.TranslationX = 0, 0, 1), 1, 1); // for RIT issue

                        TableCard01.Animate("TableCard01YHD", new Animation((vo) => TableCard01.TranslationY = defualtCardYLocation, 0, 1), 1, 1); // for RIT issue

                        // The RIT slot card is made visible at the same moment the table card
                        // disappears, so the card seems to land and stay.
                        TableRITCard1.Animate("TableRITCard1", new Animation((v1) => TableRITCard1.IsVisible = true, 0, 1), 1, 1);
                        // The deal sound plays only for slots 1 and 2. A failure to play it is
                        // ignored so the swap still completes.
                        try { PlayGameTableSound("DealCCard"); } catch (System.Exception ex) { }
                    }, 0, 1, null, 0.99, 1);
                  
                    return board_animation;
                // Cases 2 to 5 repeat case 1 and differ only in which TableCardNN and
                // TableRITCardN pair they use.
                case 2:
                    board_animation.Add(0, 0.01, new Animation(vo =>
                    {
                        TableCard02.Opacity = 1;
                    }, 0, 1));
                    board_animation.Add(0.01, 1, new Animation(v1 => TableCard02.Rotation = v1, 0, 180, Easing.Linear));
                    board_animation.Add(0.01, 1, new Animation(v1 => TableCard02.TranslationX = v1, TableCard02.TranslationX, TableRITCard2.TranslationX, Easing.SinInOut));
                    board_animation.Add(0.01, 1, new Animation(v1 => TableCard02.TranslationY = v1, TableCard02.TranslationY, TableRITCard2.TranslationY, Easing.SinInOut));
                    board_animation.WithConcurrent(obj =>
                    {
                        TableCard02.Animate("TableCard02HD", new Animation((vo) => TableCard02.Opacity = 0, 0, 1), 1, 1); // for RIT issue

                        TableCard02.Animate("TableCard02XHD", new Animation((vo) => TableCard02.TranslationX = 0, 0, 1), 1, 1); // for RIT issue

                        TableCard02.Animate("TableCard02YHD", new Animation((vo) => TableCard02.TranslationY = defualtCardYLocation, 0, 1), 1, 1); // for RIT issue

                        TableRITCard2.Animate("TableRITCard2", new Animation((v1) => TableRITCard2.IsVisible = true, 0, 1), 1, 1);
                        try { PlayGameTableSound("DealCCard"); } catch (System.Exception ex) { }
                    }, 0, 1, null, 0.99, 1);
                   
                    return board_animation;
                // Unlike slots 1 and 2, slot 3 plays no deal sound.
                case 3:
                    board_animation.Add(0, 0.01, new Animation(vo =>
                    {
                        TableCard03.Opacity = 1;
                    }, 0, 1));
                    board_animation.Add(0.01, 1, new Animation(v1 => TableCard03.Rotation = v1, 0, 180, Easing.Linear));
                    board_animation.Add(0.01, 1, new Animation(v1 => TableCard03.TranslationX = v1, TableCard03.TranslationX, TableRITCard3.TranslationX, Easing.SinInOut));
                    board_animation.Add(0.01, 1, new Animation(v1 => TableCard03.TranslationY = v1, TableCard03.TranslationY, TableRITCard3.TranslationY, Easing.SinInOut));

                    board_animation.WithConcurrent(obj =>
                    {
                        TableCard03.Animate("TableCard03HD", new Animation((vo) => TableCard03.Opacity = 0, 0, 1), 1, 1); // for RIT issue

                        TableCard03.Animate("TableCard03XHD", new Animation((vo) => TableCard03.TranslationX = 0, 0, 1), 1, 1); // for RIT issue

                        TableCard03.Animate("TableCard03YHD", new Animation((vo) => TableCard03.TranslationY = defualtCardYLocation, 0, 1), 1, 1); // for RIT issue

                        TableRITCard3.Animate("TableRITCard3", new Animation((v1) => TableRITCard3.IsVisible = true, 0, 1), 1, 1);
                    }, 0, 1, null, 0.99, 1);
                    return board_animation;
                case 4:
                    board_animation.Add(0, 0.01, new Animation(vo =>
                    {
                        TableCard04.Opacity = 1;
                    }, 0, 1));
                    board_animation.Add(0.01, 1, new Animation(v1 => TableCard04.Rotation = v1, 0, 180, Easing.Linear));
                    board_animation.Add(0.01, 1, new Animation(v1 => TableCard04.TranslationX = v1, TableCard04.TranslationX, TableRITCard4.TranslationX, Easing.SinInOut));
                    board_animation.Add(0.01, 1, new Animation(v1 => TableCard04.TranslationY = v1, TableCard04.TranslationY, TableRITCard4.TranslationY, Easing.SinInOut));
                    board_animation.WithConcurrent(obj =>
                    {
                        TableCard04.Animate("TableCard04HD", new Animation((vo) => TableCard04.Opacity = 0, 0, 1), 1, 1); // for RIT issue

                        TableCard04.Animate("TableCard04XHD", new Animation((vo) => TableCard04.TranslationX = 0, 0, 1), 1, 1); // for RIT issue

                        TableCard04.Animate("TableCard04YHD", new Animation((vo) => TableCard04.TranslationY = defualtCardYLocation, 0, 1), 1, 1); // for RIT issue

                        TableRITCard4.Animate("TableRITCard4", new Animation((v1) => TableRITCard4.IsVisible = true, 0, 1), 1, 1);
                    }, 0, 1, null, 0.99, 1);
                    return board_animation;
                case 5:
                    board_animation.Add(0, 0.01, new Animation(vo =>
                    {
                        TableCard05.Opacity = 1;
                    }, 0, 1));
                    board_animation.Add(0.01, 1, new Animation(v1 => TableCard05.Rotation = v1, 0, 180, Easing.Linear));
                    board_animation.Add(0.01, 1, new Animation(v1 => TableCard05.TranslationX = v1, TableCard05.TranslationX, TableRITCard5.TranslationX, Easing.SinInOut));
                    board_animation.Add(0.01, 1, new Animation(v1 => TableCard05.TranslationY = v1, TableCard05.TranslationY, TableRITCard5.TranslationY, Easing.SinInOut));
                    board_animation.WithConcurrent(obj =>
                    {
                        TableCard05.Animate("TableCard05HD", new Animation((vo) => TableCard05.Opacity = 0, 0, 1), 1, 1); // for RIT issue

                        TableCard05.Animate("TableCard05XHD", new Animation((vo) => TableCard05.TranslationX = 0, 0, 1), 1, 1); // for RIT issue

                        TableCard05.Animate("TableCard05YHD", new Animation((vo) => TableCard05.TranslationY = defualtCardYLocation, 0, 1), 1, 1); // for RIT issue

                        TableRITCard5.Animate("TableRITCard5", new Animation((v1) => TableRITCard5.IsVisible = true, 0, 1), 1, 1);
                    }, 0, 1, null, 0.99, 1);
                    return board_animation;
                // An id outside 1 to 5 builds nothing and returns null.
                default:
                    return null;
            }
        }
        #region RIT Animation & Pot Win Animation
        /// <summary>
        /// Runs when the main-pot move finishes. The side-pot move starts at once, and the main pot
        /// is reset one second later. The try block only covers scheduling, so an exception raised
        /// inside the delayed continuation is not caught or logged here.
        /// </summary>
        private void OnCompleteMovePotToWinner(double v1, bool v2)
        {
            try
            {
                // The reset runs in the Task continuation, not inside a
                // Device.BeginInvokeOnMainThread wrapper as in OnCompleteMoveSidePotToWinner
                // below.
                Task.Delay(1000).ContinueWith(t =>
                {
                    SetMainPotDefaultPosition();
                });
                MoveSidePotToWinner();
            }
            catch (Exception ex)
            {
                TelviVia.UtilityClasses.ModCommon.TraceLog("Error GameTableHandVisualizer OnCompleteMovePotToWinner " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// SidePotNo arrives as the double value the finished animation passes in. It is handed on
        /// unchanged to the reset.
        /// </summary>
        private void OnCompleteMoveSidePotToWinner(double SidePotNo, bool v2)
        {
            try
            {
                Task.Delay(1000).ContinueWith(t =>
                {
                    // After one second, the reset is marshalled to the UI thread because it writes
                    // to view properties.
                    Device.BeginInvokeOnMainThread(() => SetDeafultSidePotChipLocation(SidePotNo));
                });
            }
            catch (Exception ex)
            {
                TelviVia.UtilityClasses.ModCommon.TraceLog("Error GameTableHandVisualizer MoveSidePotToWinner " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Sets PlayerChipValue to 0 on all nine side-pot controls. SidePotNo does not narrow which
        /// ones are cleared. Any exception is swallowed, so a failure partway through leaves the
        /// remaining pots as they were.
        /// </summary>
        private void SetDeafultSidePotChipLocation(double SidePotNo)
        {
            try
            {
                SidePot1.PlayerChipValue = 0;
                SidePot2.PlayerChipValue = 0;
                SidePot3.PlayerChipValue = 0;
                SidePot4.PlayerChipValue = 0;
                SidePot5.PlayerChipValue = 0;
                SidePot6.PlayerChipValue = 0;
                SidePot7.PlayerChipValue = 0;
                SidePot8.PlayerChipValue = 0;
                SidePot9.PlayerChipValue = 0;
            }
            catch { }
        }

        /// <summary>
        /// Maps a seat number to that seat's chip home position, read from the chip control's
        /// DefaultX and DefaultY. Seats outside 1 to 10 fall through the switch and return the
        /// object as constructed.
        /// </summary>
        private PlayerChipCoOrdinates GetChipLocation(int SeatNumer)
        {
            // The object is created before the try block, so callers get a non-null result even
            // when a lookup throws and is logged.
            PlayerChipCoOrdinates obj = new PlayerChipCoOrdinates();
            try
            {
                switch (SeatNumer)
                {
                    // Seat n reads PlayerChipn, for example seat 3 reads PlayerChip3.DefaultX and
                    // DefaultY. There is no arithmetic mapping, so adding seats means adding
                    // cases.
                    case 1:
                        obj.X = PlayerChip1.DefaultX;
                        obj.Y = PlayerChip1.DefaultY;
                        break;
                    case 2:
                        obj.X = PlayerChip2.DefaultX;
                        obj.Y = PlayerChip2.DefaultY;
                        break;
                    case 3:
                        obj.X = PlayerChip3.DefaultX;
                        obj.Y = PlayerChip3.DefaultY;
                        break;
                    case 4:
                        obj.X = PlayerChip4.DefaultX;
                        obj.Y = PlayerChip4.DefaultY;
                        break;
                    case 5:
                        obj.X = PlayerChip5.DefaultX;
                        obj.Y = PlayerChip5.DefaultY;
                        break;
                    case 6:
                        obj.X = PlayerChip6.DefaultX;
                        obj.Y = PlayerChip6.DefaultY;
                        break;
                    case 7:
                        obj.X = PlayerChip7.DefaultX;
                        obj.Y = PlayerChip7.DefaultY;
                        break;
                    case 8:
                        obj.X = PlayerChip8.DefaultX;
                        obj.Y = PlayerChip8.DefaultY;
                        break;
                    case 9:
                        obj.X = PlayerChip9.DefaultX;
                        obj.Y = PlayerChip9.DefaultY;
                        break;
                    case 10:
                        obj.X = PlayerChip10.DefaultX;
                        obj.Y = PlayerChip10.DefaultY;
                        break;
                }
            }
            catch (Exception ex)
            {
                TelviVia.UtilityClasses.ModCommon.TraceLog("Error GameTableHandVisualizer -  GetChipLocation " + ex.Message + ex.StackTrace);
            }
            return obj;
        }

        /// <summary>
        /// Same seat mapping as GetChipLocation, but it reads the player view's current
        /// TranslationX and TranslationY rather than a stored default. The result therefore
        /// reflects any offset applied to that view at the time of the call.
        /// </summary>
        private PlayerChipCoOrdinates GetPlayerLocation(int SeatNumer)
        {
            // A seat number outside 1 to 10, or a failed read, returns this object with the values
            // it was constructed with.
            PlayerChipCoOrdinates obj = new PlayerChipCoOrdinates();
            try
            {
                switch (SeatNumer)
                {
                    case 1:
                        obj.X = Player1.TranslationX;
                        obj.Y = Player1.TranslationY;
                        break;
                    case 2:
                        obj.X = Player2.TranslationX;
                        obj.Y = Player2.TranslationY;
                        break;
                    case 3:
                        obj.X = Player3.TranslationX;
                        obj.Y = Player3.TranslationY;
                        break;
                    case 4:
                        obj.X = Player4.TranslationX;
                        obj.Y = Player4.TranslationY;
                        break;
                    case 5:
                        obj.X = Player5.TranslationX;
                        obj.Y = Player5.TranslationY;
                        break;
                    case 6:
                        obj.X = Player6.TranslationX;
                        obj.Y = Player6.TranslationY;
                        break;
                    case 7:
                        obj.X = Player7.TranslationX;
                        obj.Y = Player7.TranslationY;
                        break;
                    case 8:
                        obj.X = Player8.TranslationX;
                        obj.Y = Player8.TranslationY;
                        break;
                    case 9:
                        obj.X = Player9.TranslationX;
                        obj.Y = Player9.TranslationY;
                        break;
                    case 10:
                        obj.X = Player10.TranslationX;
                        obj.Y = Player10.TranslationY;
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, and whatever coordinates were already set are
                // returned.
                TelviVia.UtilityClasses.ModCommon.TraceLog("Error GameTableHandVisualizer -  GetChipLocation " + ex.Message + ex.StackTrace);
            }
            return obj;
        }
        #endregion
    }
}
