/*
 * Moves the player chips PlayerChip2 to PlayerChip10 by writing animation values straight into
 * their TranslationX and TranslationY, plays the "Pot" sound from per-step callbacks, and passes
 * the end of a pot or side-pot move on to the completion handlers. Each chip has a plain pair and
 * a Winner pair of setters that write the same properties, so either pair can drive that chip. The
 * setters take one double and the finish handlers take a double and a bool, matching Xamarin.Forms
 * Animation step and finished callbacks. A separate routine captures the screen and shares the
 * image, logging any exception instead of letting it escape.
 */
using System;
using Xamarin.Forms;
using TelviVia.Models;
using TelviVia.UtilityClasses;

namespace TelviVia.Views.GameTables
{
    public partial class GameTable : ContentPage, IDisposable
    {
        #region chip animations to winner

        //[1]
        private void OnPlayerChip2TranslateX(double v)
        {
            // TranslationX is an offset from the position layout gave the chip: 0 puts it back in
            // its seat, and 120 draws it 120 units to the right without a new layout pass.
            PlayerChip2.TranslationX = v;
        }
        private void OnPlayerChip2TranslateY(double v)
        {
            PlayerChip2.TranslationY = v;
        }

        /// <summary>
        /// Writes the same property as OnPlayerChip2TranslateX, so an animation driving either pair
        /// moves the chip the same way.
        /// </summary>
        private void OnPlayerChip2WinnerTranslateX(double v)
        {
            PlayerChip2.TranslationX = v;
        }
        private void OnPlayerChip2WinnerTranslateY(double v)
        {
            PlayerChip2.TranslationY = v;
        }

        //[2]
        private void OnPlayerChip3TranslateX(double v)
        {
            PlayerChip3.TranslationX = v;
        }
        private void OnPlayerChip3TranslateY(double v)
        {
            PlayerChip3.TranslationY = v;
        }

        private void OnPlayerChip3WinnerTranslateX(double v)
        {
            PlayerChip3.TranslationX = v;
        }
        private void OnPlayerChip3WinnerTranslateY(double v)
        {
            PlayerChip3.TranslationY = v;
        }

        //[3]
        private void OnPlayerChip4TranslateX(double v)
        {
            PlayerChip4.TranslationX = v;
        }
        private void OnPlayerChip4TranslateY(double v)
        {
            PlayerChip4.TranslationY = v;
        }

        private void OnPlayerChip4WinnerTranslateX(double v)
        {
            PlayerChip4.TranslationX = v;
        }
        private void OnPlayerChip4WinnerTranslateY(double v)
        {
            PlayerChip4.TranslationY = v;
        }

        //[4]
        private void OnPlayerChip5TranslateX(double v)
        {
            PlayerChip5.TranslationX = v;
        }
        private void OnPlayerChip5TranslateY(double v)
        {
            PlayerChip5.TranslationY = v;
        }
        private void OnPlayerChip5WinnerTranslateX(double v)
        {
            PlayerChip5.TranslationX = v;
        }
        private void OnPlayerChip5WinnerTranslateY(double v)
        {
            PlayerChip5.TranslationY = v;
        }

        //[5]
        private void OnPlayerChip6TranslateX(double v)
        {
            PlayerChip6.TranslationX = v;
        }
        private void OnPlayerChip6TranslateY(double v)
        {
            PlayerChip6.TranslationY = v;
        }
        private void OnPlayerChip6WinnerTranslateX(double v)
        {
            PlayerChip6.TranslationX = v;
        }
        private void OnPlayerChip6WinnerTranslateY(double v)
        {
            PlayerChip6.TranslationY = v;
        }

        //[6]
        private void OnPlayerChip7TranslateX(double v)
        {
            PlayerChip7.TranslationX = v;
        }
        private void OnPlayerChip7TranslateY(double v)
        {
            PlayerChip7.TranslationY = v;
        }

        private void OnPlayerChip7WinnerTranslateX(double v)
        {
            PlayerChip7.TranslationX = v;
        }
        private void OnPlayerChip7WinnerTranslateY(double v)
        {
            PlayerChip7.TranslationY = v;
        }

        //[7]
        private void OnPlayerChip8TranslateX(double v)
        {
            PlayerChip8.TranslationX = v;
        }
        private void OnPlayerChip8TranslateY(double v)
        {
            PlayerChip8.TranslationY = v;
        }

        private void OnPlayerChip8WinnerTranslateX(double v)
        {
            PlayerChip8.TranslationX = v;
        }
        private void OnPlayerChip8WinnerTranslateY(double v)
        {
            PlayerChip8.TranslationY = v;
        }

        //[8]
        private void OnPlayerChip9TranslateX(double v)
        {
            PlayerChip9.TranslationX = v;
        }
        private void OnPlayerChip9TranslateY(double v)
        {
            PlayerChip9.TranslationY = v;
        }
        private void OnPlayerChip9WinnerTranslateX(double v)
        {
            PlayerChip9.TranslationX = v;
        }
        private void OnPlayerChip9WinnerTranslateY(double v)
        {
            PlayerChip9.TranslationY = v;
        }

        //[9]
        private void OnPlayerChip10TranslateX(double v)
        {
            PlayerChip10.TranslationX = v;
        }
        private void OnPlayerChip10TranslateY(double v)
        {
            PlayerChip10.TranslationY = v;
        }

        private void OnPlayerChip10WinnerTranslateX(double v)
        {
            PlayerChip10.TranslationX = v;
        }
        private void OnPlayerChip10WinnerTranslateY(double v)
        {
            PlayerChip10.TranslationY = v;
        }
        /// <summary>
        /// Both the final value and the bool flag are ignored, so the pot completion always
        /// receives 0 and false, whatever state the animation ended in.
        /// </summary>
        private void OnMovePotToWinnerFinished(double v, Boolean c)
        {
            this.OnCompleteMovePotToWinner(0, false);
        }

        /// <summary>
        /// The step value is ignored. Because the method is async void, the caller does not wait
        /// for the sound, so the animation keeps running while the sound plays.
        /// </summary>
        private async void PlayPotSound1(double obj)
        {
            await this.PlayGameTableSound("Pot");
        }

        /// <summary>
        /// Identical to PlayPotSound1, as are the handlers through PlayPotSound9.
        /// </summary>
        private async void PlayPotSound2(double obj)
        {
            await this.PlayGameTableSound("Pot");
        }

        private async void PlayPotSound3(double obj)
        {
            await this.PlayGameTableSound("Pot");
        }

        private async void PlayPotSound4(double obj)
        {
            await this.PlayGameTableSound("Pot");
        }

        private async void PlayPotSound5(double obj)
        {
            await this.PlayGameTableSound("Pot");
        }

        private async void PlayPotSound6(double obj)
        {
            await this.PlayGameTableSound("Pot");
        }

        private async void PlayPotSound7(double obj)
        {
            await this.PlayGameTableSound("Pot");
        }

        private async void PlayPotSound8(double obj)
        {
            await this.PlayGameTableSound("Pot");
        }

        private async void PlayPotSound9(double obj)
        {
            await this.PlayGameTableSound("Pot");
        }

        /// <summary>
        /// Like OnMovePotToWinnerFinished, this drops both arguments and passes 0 and false, here
        /// to the side-pot completion.
        /// </summary>
        private void OnMoveSidePotToWinnerFinished(double v, Boolean c)
        {
            this.OnCompleteMoveSidePotToWinner(0, false);
        }

        private async void TourneyWinnerShareScreenShot()
        {
            try
            {
                // The capture runs only when a screenshot service is registered; otherwise the
                // method returns with no sound and no share.
                if (DependencyService.Get<IScreenshotManager>() != null)
                {
                    // Because the capture is awaited, its exceptions reach the catch below.
                    byte[] bytes = await DependencyService.Get<IScreenshotManager>().CaptureAsync();
                    // The sound call is not awaited, so sharing starts without waiting for the
                    // sound to finish.
                    this.PlayGameTableSound("Screenshot");

                    // The captured bytes go to the share service as they are; its task is not
                    // awaited, so this method can return before sharing completes.
                    DependencyService.Get<IShare>().ShareAsync(bytes);
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged, after a fixed prefix, and nothing is rethrown, so a
                // failed capture or share leaves the table running.
                ModCommon.TraceLog("GameTable TourneyWinnerShareScreenShot[INNER]" + ex.Message);
            }


        }

        #endregion
    }
}
