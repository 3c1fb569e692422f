/*
 * Builds and chains the table animations that slide community cards onto the TableRITCard slots
 * and move pot and side-pot chips, plus seat-to-coordinate lookups used when placing chips.
 * RITCommunityCardAnimTask only composes an Animation, and the caller must run it; the end of that
 * Animation snaps the dealt card back and reveals the matching TableRITCard.
 * OnCompleteMovePotToWinner is a completion callback: it schedules the main pot reset one second
 * later and at once starts MoveSidePotToWinner. MoveSidePotToWinner animates qualifying seat chips
 * against SidePot1 and then, through SetDeafultSidePotChipLocation on the main thread, zeroes
 * every side pot. GetChipLocation and GetPlayerLocation turn a seat number into X/Y values and
 * return an unfilled PlayerChipCoOrdinates when no seat matches.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using TelviVia.UtilityClasses;
using TelviVia.Services;
using TelviVia.Models;
using System.Diagnostics;

namespace TelviVia.Views.GameTables
{
    public partial class GameTable : ContentPage, IDisposable
    {
        /// <summary>
        /// Ids 1 to 5 pick the pair TableCard0N and TableRITCardN, and any other id returns null,
        /// so callers must check before committing. Nothing moves until the returned Animation is
        /// committed. Opacity jumps to 1 in the first 1% of the run. Scale grows from 0.7 to 1 and
        /// the position slides over the remaining 99%. For example, a 500 ms commit shows the card
        /// within 5 ms and slides it for 495 ms. The translation start and end values are read when
        /// this method is called, not when the animation starts.
        /// </summary>
        public Animation RITCommunityCardAnimTask(int id)
        {
            var parentAnimation = new Animation();
            switch (id)
            {
                case 1:
                    parentAnimation.Add(0.00, 0.01, new Animation((vo) => TableCard01.Opacity = 1, 0, 1));
                    parentAnimation.Add(0.01, 1, new Animation((v1) => TableCard01.Scale = v1, 0.7, 1));
                    parentAnimation.Add(0.01, 1, new Animation((v1) => TableCard01.TranslationX = v1, TableCard01.TranslationX, TableRITCard1.TranslationX));
                    parentAnimation.Add(0.01, 1, new Animation((v1) => TableCard01.TranslationY = v1, TableCard01.TranslationY, TableRITCard1.TranslationY));
                    // This callback occupies the last 1% of the parent, so it fires only after the
                    // slide has reached the TableRITCard position. Each inner Animate call has
                    // length 1, so it applies its value almost immediately: the moving card is
                    // hidden and put back at X 0 and defualtCardYLocation, ready for the next
                    // deal, and the target TableRITCard is made visible in its place.
                    parentAnimation.WithConcurrent(callback: obj =>
                    {
                        TableCard01.Animate("TableCard01HD", new Animation((vo) => TableCard01.Opacity = 0, 0, 1), 1, 1);
                        TableCard01.Animate("TableCard01XHD", new Animation((vo) => TableCard01.TranslationX = 0, 0, 1), 1, 1);
                        TableCard01.Animate("TableCard01YHD", new Animation((vo) => TableCard01.TranslationY = defualtCardYLocation, 0, 1), 1, 1);
                        TableRITCard1.Animate("TableRITCard1", new Animation((v1) => TableRITCard1.IsVisible = true), 1, 1);
                        // A failing sound must not stop the reveal, so any exception from
                        // PlayGameTableSound is swallowed here.
                        try
                        {
                            PlayGameTableSound("DealCCard");
                        }
                        catch (Exception)
                        {

                        }
                    }, start: 0, end: 1, beginAt: 0.99, finishAt: 1);
                    return parentAnimation;
                case 2:
                    parentAnimation.Add(0.00, 0.01, new Animation((vo) => TableCard02.Opacity = 1, 0, 1));
                    parentAnimation.Add(0.01, 1, new Animation((v1) => TableCard02.Scale = v1, 0.7, 1));
                    parentAnimation.Add(0.01, 1, new Animation((v1) => TableCard02.TranslationX = v1, TableCard02.TranslationX, TableRITCard2.TranslationX));
                    parentAnimation.Add(0.01, 1, new Animation((v1) => TableCard02.TranslationY = v1, TableCard02.TranslationY, TableRITCard2.TranslationY));
                    parentAnimation.WithConcurrent(callback: obj =>
                    {
                        TableCard02.Animate("TableCard02HD", new Animation((vo) => TableCard02.Opacity = 0, 0, 1), 1, 1);
                        TableCard02.Animate("TableCard02XHD", new Animation((vo) => TableCard02.TranslationX = 0, 0, 1), 1, 1);
                        TableCard02.Animate("TableCard02YHD", new Animation((vo) => TableCard02.TranslationY = defualtCardYLocation, 0, 1), 1, 1);
                        TableRITCard2.Animate("TableRITCard2", new Animation((v1) => TableRITCard2.IsVisible = true), 1, 1);
                        try
                        {
                            PlayGameTableSound("DealCCard");
                        }
                        catch (Exception)
                        {

                        }
                    }, start: 0, end: 1, beginAt: 0.99, finishAt: 1);
                    return parentAnimation;
                // Cases 3, 4 and 5 follow the same steps as cases 1 and 2 but play no deal sound
                // in their callback.
                case 3:
                    parentAnimation.Add(0.00, 0.01, new Animation((vo) => TableCard03.Opacity = 1, 0, 1));
                    parentAnimation.Add(0.01, 1, new Animation((v1) => TableCard03.Scale = v1, 0.7, 1));
                    parentAnimation.Add(0.01, 1, new Animation((v1) => TableCard03.TranslationX = v1, TableCard03.TranslationX, TableRITCard3.TranslationX));
                    parentAnimation.Add(0.01, 1, new Animation((v1) => TableCard03.TranslationY = v1, TableCard03.TranslationY, TableRITCard3.TranslationY));
                    parentAnimation.WithConcurrent(callback: obj =>
                    {
                        TableCard03.Animate("TableCard03HD", new Animation((vo) => TableCard03.Opacity = 0, 0, 1), 1, 1);
                        TableCard03.Animate("TableCard03XHD", new Animation((vo) => TableCard03.TranslationX = 0, 0, 1), 1, 1);
                        TableCard03.Animate("TableCard03YHD", new Animation((vo) => TableCard03.TranslationY = defualtCardYLocation, 0, 1), 1, 1);
                        TableRITCard3.Animate("TableRITCard3", new Animation((v1) => TableRITCard3.IsVisible = true), 1, 1);
                    }, start: 0, end: 1, beginAt: 0.99, finishAt: 1);
                    return parentAnimation;
                case 4:
                    parentAnimation.Add(0.00, 0.01, new Animation((vo) => TableCard04.Opacity = 1, 0, 1));
                    parentAnimation.Add(0.01, 1, new Animation((v1) => TableCard04.Scale = v1, 0.7, 1));
                    // Only case 4 eases its slide with SinInOut. The other cases move the card at
                    // a linear rate.
                    parentAnimation.Add(0.01, 1, new Animation((v1) => TableCard04.TranslationX = v1, TableCard04.TranslationX, TableRITCard4.TranslationX, Easing.SinInOut));
                    parentAnimation.Add(0.01, 1, new Animation((v1) => TableCard04.TranslationY = v1, TableCard04.TranslationY, TableRITCard4.TranslationY, Easing.SinInOut));
                    parentAnimation.WithConcurrent(callback: obj =>
                    {
                        TableCard04.Animate("TableCard04HD", new Animation((vo) => TableCard04.Opacity = 0, 0, 1), 1, 1);
                        TableCard04.Animate("TableCard04XHD", new Animation((vo) => TableCard04.TranslationX = 0, 0, 1), 1, 1);
                        TableCard04.Animate("TableCard04YHD", new Animation((vo) => TableCard04.TranslationY = defualtCardYLocation, 0, 1), 1, 1);
                        TableRITCard4.Animate("TableRITCard4", new Animation((v1) => TableRITCard4.IsVisible = true), 1, 1);
                    }, start: 0, end: 1, beginAt: 0.99, finishAt: 1);
                    return parentAnimation;
                case 5:
                    parentAnimation.Add(0.00, 0.01, new Animation((vo) => TableCard05.Opacity = 1, 0, 1));
                    parentAnimation.Add(0.01, 1, new Animation((v1) => TableCard05.Scale = v1, 0.7, 1));
                    parentAnimation.Add(0.01, 1, new Animation((v1) => TableCard05.TranslationX = v1, TableCard05.TranslationX, TableRITCard5.TranslationX));
                    parentAnimation.Add(0.01, 1, new Animation((v1) => TableCard05.TranslationY = v1, TableCard05.TranslationY, TableRITCard5.TranslationY));
                    parentAnimation.WithConcurrent(callback: obj =>
                    {
                        TableCard05.Animate("TableCard05HD", new Animation((vo) => TableCard05.Opacity = 0, 0, 1), 1, 1);
                        TableCard05.Animate("TableCard05XHD", new Animation((vo) => TableCard05.TranslationX = 0, 0, 1), 1, 1);
                        TableCard05.Animate("TableCard05YHD", new Animation((vo) => TableCard05.TranslationY = defualtCardYLocation, 0, 1), 1, 1);
                        TableRITCard5.Animate("TableRITCard5", new Animation((v1) => TableRITCard5.IsVisible = true), 1, 1);
                    }, start: 0, end: 1, beginAt: 0.99, finishAt: 1);
                    return parentAnimation;
                default:
                    return null;
            }

        }

        //Animation Complete
        void OnCompleteMovePotToWinner(double v1, bool v2)
        {
            // The parameters match an Animation finished callback and are not used.
            try {
                // The main pot reset is delayed by one second and not awaited, so the side-pot
                // sequence below starts straight away. It runs alongside the reset and not after
                // it.
                Task.Delay(1000).ContinueWith(t =>
                {
                    SetMainPotDefaultPosition();
                });
                //Continue To Run Side Pot
                MoveSidePotToWinner();
            }
            catch (Exception e)
            {
                // MoveSidePotToWinner is not awaited, so this catch only sees exceptions raised
                // before that method's first await.
                ModCommon.TraceLog("Error OnCompleteMovePotToWinner " + e.Message.ToString() + e.StackTrace);
            }
        }


        #region Side Pots


        /// <summary>
        /// Only seats 1 and 2 are checked, and only against SidePot1. A seat qualifies when its
        /// chip value is positive and smaller than SidePot1's current value, and that value is
        /// subtracted from SidePot1 before the chip animates. Each check sees the pot already
        /// reduced by the earlier seat. Example: SidePot1 300 and PlayerChip1 100 leaves SidePot1
        /// at 200; PlayerChip2 at 250 is then not below 200 and is skipped.
        /// </summary>
        async Task MoveSidePotToWinner()
        {
            {
                //check if any player have  who have less Chipvalue from SidePot1.PlayerChipValue
                if (PlayerChip1.PlayerChipValue > 0 && PlayerChip1.PlayerChipValue < SidePot1.PlayerChipValue)
                {
                    //if true deduct playerChips from total chipvalue and animate it

                    PlayerChip1.IsVisible = true;
                    PlayerChip1.PlayerChipValue = PlayerChip1.PlayerChipValue;
                    SidePot1.PlayerChipValue -= PlayerChip1.PlayerChipValue;

                    // The chip is hidden only after its move to the pot has finished, so it stays
                    // visible for the whole trip.
                    await PlayerChip1.AnimateChipToPot();
                    PlayerChip1.IsVisible = false;
                    // This runs for seat 1 only. It hands seat 1's chip value to SidePot1's own
                    // chip animation, with ChipType.none.
                    SidePot1.ChipMoveToPotAnimation(PlayerChip1.PlayerChipValue, ChipType.none);


                }
                //Deduct the Seat 2 
                if (PlayerChip2.PlayerChipValue > 0 && PlayerChip2.PlayerChipValue < SidePot1.PlayerChipValue)
                {
                    //if true deduct playerChips from total chipvalue and animate it
                    PlayerChip2.IsVisible = true;
                    PlayerChip2.PlayerChipValue = PlayerChip2.PlayerChipValue;
                    SidePot1.PlayerChipValue -= PlayerChip2.PlayerChipValue;

                    // Seat 2's chip is animated and hidden like seat 1's, but SidePot1 is not told
                    // to animate its value.
                    await PlayerChip2.AnimateChipToPot();
                    PlayerChip2.IsVisible = false;

                }
                // The pause lets the last chip animation settle. The reset is then scheduled a
                // further second later.
                await Task.Delay(300);
 
                Task.Delay(1000).ContinueWith(t =>
                {
                    
                    // The Task.Delay continuation may run off the UI thread, so the view reset is
                    // marshalled onto the main thread.
                    Device.BeginInvokeOnMainThread(() => SetDeafultSidePotChipLocation(1));
                });
            
            }
        }

        //Animation Complete
        void OnCompleteMoveSidePotToWinner(double SidePotNo, bool v2)
        {
            // This has the same callback shape as the main pot handler. The double is forwarded as
            // the side pot number, and the reset is delayed one second and run on the main thread.
            try
            {
                Task.Delay(1000).ContinueWith(t =>
                {
                    Device.BeginInvokeOnMainThread(() => SetDeafultSidePotChipLocation(SidePotNo));
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MoveSidePotToWinner " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// SidePotNo is not read. Every call sets all nine side pots, SidePot1 to SidePot9, to 0.
        /// If one setter throws, the pots after it keep their values, because the exception is
        /// swallowed.
        /// </summary>
        private void SetDeafultSidePotChipLocation(double SidePotNo)
        {
            #region SetDefault_Position after Button Animation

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
            catch (Exception)
            {
              
            }
            #endregion
        }
        #endregion

        #region getLocation
        /// <summary>
        /// The seat number is compared with the int values of the MyPosition members P1 to P10. The
        /// result holds the matching PlayerChip's DefaultX and DefaultY, its resting point rather
        /// than its current place. An unmatched seat, or a failure that is logged, returns the
        /// object as newly constructed.
        /// </summary>
        private PlayerChipCoOrdinates GetChipLocation(int SeatNumer)
        {
            PlayerChipCoOrdinates chipDetails = new PlayerChipCoOrdinates();
            try
            {
                switch (SeatNumer)
                {
                    case (int)MyPosition.P1: chipDetails.X = PlayerChip1.DefaultX; chipDetails.Y = PlayerChip1.DefaultY; break;
                    case (int)MyPosition.P2: chipDetails.X = PlayerChip2.DefaultX; chipDetails.Y = PlayerChip2.DefaultY; break;
                    case (int)MyPosition.P3: chipDetails.X = PlayerChip3.DefaultX; chipDetails.Y = PlayerChip3.DefaultY; break;
                    case (int)MyPosition.P4: chipDetails.X = PlayerChip4.DefaultX; chipDetails.Y = PlayerChip4.DefaultY; break;
                    case (int)MyPosition.P5: chipDetails.X = PlayerChip5.DefaultX; chipDetails.Y = PlayerChip5.DefaultY; break;
                    case (int)MyPosition.P6: chipDetails.X = PlayerChip6.DefaultX; chipDetails.Y = PlayerChip6.DefaultY; break;
                    case (int)MyPosition.P7: chipDetails.X = PlayerChip7.DefaultX; chipDetails.Y = PlayerChip7.DefaultY; break;
                    case (int)MyPosition.P8: chipDetails.X = PlayerChip8.DefaultX; chipDetails.Y = PlayerChip8.DefaultY; break;
                    case (int)MyPosition.P9: chipDetails.X = PlayerChip9.DefaultX; chipDetails.Y = PlayerChip9.DefaultY; break;
                    case (int)MyPosition.P10: chipDetails.X = PlayerChip10.DefaultX; chipDetails.Y = PlayerChip10.DefaultY; break;
                    default: break;
                }
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error GameTableLayer -  GetChipLocation " + Ex.Message.ToString() + Ex.StackTrace);
            }

            return chipDetails;
        }

        /// <summary>
        /// This reads the player view's current TranslationX and TranslationY, so a seat that is
        /// moving gives its position at the moment of the call. Unmatched seats give an unfilled
        /// result, as in GetChipLocation.
        /// </summary>
        private PlayerChipCoOrdinates GetPlayerLocation(int SeatNumer)
        {
            PlayerChipCoOrdinates chipDetails = new PlayerChipCoOrdinates();
            try
            {
                switch (SeatNumer)
                {
                    case (int)MyPosition.P1: chipDetails.X = Player1.TranslationX; chipDetails.Y = Player1.TranslationY; break;
                    case (int)MyPosition.P2: chipDetails.X = Player2.TranslationX; chipDetails.Y = Player2.TranslationY; break;
                    case (int)MyPosition.P3: chipDetails.X = Player3.TranslationX; chipDetails.Y = Player3.TranslationY; break;
                    case (int)MyPosition.P4: chipDetails.X = Player4.TranslationX; chipDetails.Y = Player4.TranslationY; break;
                    case (int)MyPosition.P5: chipDetails.X = Player5.TranslationX; chipDetails.Y = Player5.TranslationY; break;
                    case (int)MyPosition.P6: chipDetails.X = Player6.TranslationX; chipDetails.Y = Player6.TranslationY; break;
                    case (int)MyPosition.P7: chipDetails.X = Player7.TranslationX; chipDetails.Y = Player7.TranslationY; break;
                    case (int)MyPosition.P8: chipDetails.X = Player8.TranslationX; chipDetails.Y = Player8.TranslationY; break;
                    case (int)MyPosition.P9: chipDetails.X = Player9.TranslationX; chipDetails.Y = Player9.TranslationY; break;
                    case (int)MyPosition.P10: chipDetails.X = Player10.TranslationX; chipDetails.Y = Player10.TranslationY; break;
                    default: break;
                }
            }
            catch (Exception Ex)
            {
                // The log text names GetChipLocation even though the failure comes from
                // GetPlayerLocation.
                ModCommon.TraceLog("Error GameTableLayer -  GetChipLocation " + Ex.Message.ToString() + Ex.StackTrace);
            }

            return chipDetails;
        }
        #endregion

    }
}
