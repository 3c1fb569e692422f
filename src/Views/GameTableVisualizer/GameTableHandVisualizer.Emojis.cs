/*
 * Clears the floating emoji images on the game table and moves the side-pot chip stacks, using
 * Xamarin.Forms view animations on this page's named elements. SendEmoji handles ten emoji movers
 * in a fixed order, each on the main thread. For each mover it hides the mover, blanks its bound
 * image source in the shared view model, passes the command to the table object, then starts the
 * mover's move to the sender's seat. MovePositionForSidePot starts nine separate side-pot moves,
 * one target per pot, and does not wait for any of them.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelviVia.Models;
using System.Threading.Tasks;
using System.Timers;
using TelviVia.ViewModels;
using SkiaSharp.Views.Forms;
using SkiaSharp;

namespace TelviVia.Views.GameTableVisualizer
{
    public partial class GameTableHandVisualizer : ContentPage
    {

        /// <summary>
        /// Expects cmdArray to hold a numeric player value at index 2, and SenderLocation gives the
        /// X and Y each mover is moved to. The ten blocks differ only in which mover and which view
        /// model source they touch, so keeping them consistent means editing all ten.
        /// </summary>
        public async Task SendEmoji(TelviVia.Models.PlayerChipCoOrdinates SenderLocation, string[] cmdArray)
        {
            // Each block is awaited before the next is queued, so the movers are handled strictly
            // from 1 to 10. The returned task ends only after the tenth block has run on the main
            // thread, which is where view and bound properties can be changed from any calling
            // thread.
            await Device.InvokeOnMainThreadAsync(()=> {
                try
                {
                    // With rate 1 and length 1 this is a one-millisecond animation whose callback
                    // only sets IsVisible to false, so the hide happens on an animation tick
                    // rather than inline. Its name differs from the move animation started below
                    // on the same view, so neither replaces the other.
                    EmojiMover1.Animate("EMOJIMOVERANIM11", new Animation(u => EmojiMover1.IsVisible = false), 1, 1);
                    // Replaces the picture bound to mover 1 with the blank image held on
                    // GameTableCard.
                    objGameTablesViewModel.EmojiMoverSrc1 = GameTableCard.BLANKIMAGE;
                    // cmdArray[2] is parsed again in each of the ten blocks, so
                    // NotifyPlayerControl gets the same EMOJI command ten times per SendEmoji
                    // call. For example, a three-item array ending in "3" passes 3, and a null
                    // entry converts to 0. A missing index or non-numeric text throws inside the
                    // block, which skips the move below for this mover only. A null
                    // objBaseGameTable just skips the notification.
                    objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                    // The callback runs on each tick of this one-millisecond animation, and each
                    // run starts a 250 ms TranslateTo toward SenderLocation. TranslateTo sets
                    // TranslationX and TranslationY, so the coordinates are offsets from the
                    // mover's laid-out position.
                    EmojiMover1.Animate("EMOJIMOVERTRANLATERE1", new Animation(v => EmojiMover1.TranslateTo(SenderLocation.X,SenderLocation.Y, 250)), 1, 1);
                }
                catch(Exception ex)
                {
                    // Any exception here is dropped so that the remaining movers are still reset.
                    ;
                }
            });

            // Same steps as mover 1, applied to mover 2 and EmojiMoverSrc2.
            await Device.InvokeOnMainThreadAsync(() => {
                try
                {
                    EmojiMover2.Animate("EMOJIMOVERANIM22", new Animation(u => EmojiMover2.IsVisible = false), 1, 1);
                    objGameTablesViewModel.EmojiMoverSrc2 = GameTableCard.BLANKIMAGE;
                    objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                    EmojiMover2.Animate("EMOJIMOVERTRANLATERE", new Animation(v => EmojiMover2.TranslateTo(SenderLocation.X, SenderLocation.Y, 250)), 1, 1);
                }
                catch (Exception ex)
                {
                    ;
                }
            });

            await Device.InvokeOnMainThreadAsync(() => {
                try
                {
                    EmojiMover3.Animate("EMOJIMOVERANIM33", new Animation(u => EmojiMover3.IsVisible = false), 1, 1);
                    objGameTablesViewModel.EmojiMoverSrc3 = GameTableCard.BLANKIMAGE;
                    objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                    EmojiMover3.Animate("EMOJIMOVERTRANLATERE3", new Animation(v => EmojiMover3.TranslateTo(SenderLocation.X, SenderLocation.Y, 250)), 1, 1);
                }
                catch (Exception ex)
                {
                    ;
                }
            });

            await Device.InvokeOnMainThreadAsync(() => {
                try
                {
                    EmojiMover4.Animate("EMOJIMOVERANIM44", new Animation(u => EmojiMover4.IsVisible = false), 1, 1);
                    objGameTablesViewModel.EmojiMoverSrc4 = GameTableCard.BLANKIMAGE;
                    objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                    EmojiMover4.Animate("EMOJIMOVERTRANLATERE4", new Animation(v => EmojiMover4.TranslateTo(SenderLocation.X, SenderLocation.Y, 250)), 1, 1);
                }
                catch (Exception ex)
                {
                    ;
                }
            });

            await Device.InvokeOnMainThreadAsync(() => {
                try
                {
                    EmojiMover5.Animate("EMOJIMOVERANIM55", new Animation(u => EmojiMover5.IsVisible = false), 1, 1);
                    objGameTablesViewModel.EmojiMoverSrc5 = GameTableCard.BLANKIMAGE;
                    objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                    EmojiMover5.Animate("EMOJIMOVERTRANLATERE5", new Animation(v => EmojiMover5.TranslateTo(SenderLocation.X, SenderLocation.Y, 250)), 1, 1);
                }
                catch (Exception ex)
                {
                    ;
                }
            });

            await Device.InvokeOnMainThreadAsync(() => {
                try
                {
                    EmojiMover6.Animate("EMOJIMOVERANIM66", new Animation(u => EmojiMover6.IsVisible = false), 1, 1);
                    objGameTablesViewModel.EmojiMoverSrc6 = GameTableCard.BLANKIMAGE;
                    objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                    EmojiMover6.Animate("EMOJIMOVERTRANLATERE6", new Animation(v => EmojiMover6.TranslateTo(SenderLocation.X, SenderLocation.Y, 250)), 1, 1);
                }
                catch (Exception ex)
                {
                    ;
                }
            });

            await Device.InvokeOnMainThreadAsync(() => {
                try
                {
                    EmojiMover7.Animate("EMOJIMOVERANIM77", new Animation(u => EmojiMover7.IsVisible = false), 1, 1);
                    objGameTablesViewModel.EmojiMoverSrc7 = GameTableCard.BLANKIMAGE;
                    objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                    EmojiMover7.Animate("EMOJIMOVERTRANLATERE7", new Animation(v => EmojiMover7.TranslateTo(SenderLocation.X, SenderLocation.Y, 250)), 1, 1);
                }
                catch (Exception ex)
                {
                    ;
                }
            });

            await Device.InvokeOnMainThreadAsync(() => {
                try
                {
                    EmojiMover8.Animate("EMOJIMOVERANIM88", new Animation(u => EmojiMover8.IsVisible = false), 1, 1);
                    objGameTablesViewModel.EmojiMoverSrc8 = GameTableCard.BLANKIMAGE;
                    objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                    EmojiMover8.Animate("EMOJIMOVERTRANLATERE8", new Animation(v => EmojiMover8.TranslateTo(SenderLocation.X, SenderLocation.Y, 250)), 1, 1);
                }
                catch (Exception ex)
                {
                    ;
                }
            });

            await Device.InvokeOnMainThreadAsync(() => {
                try
                {
                    EmojiMover9.Animate("EMOJIMOVERANIM99", new Animation(u => EmojiMover9.IsVisible = false), 1, 1);
                    objGameTablesViewModel.EmojiMoverSrc9 = GameTableCard.BLANKIMAGE;
                    objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                    EmojiMover9.Animate("EMOJIMOVERTRANLATERE9", new Animation(v => EmojiMover9.TranslateTo(SenderLocation.X, SenderLocation.Y, 250)), 1, 1);
                }
                catch (Exception ex)
                {
                    ;
                }
            });

            await Device.InvokeOnMainThreadAsync(() => {
                try
                {
                    EmojiMover10.Animate("EMOJIMOVERANIM1110", new Animation(u => EmojiMover10.IsVisible = false), 1, 1);
                    objGameTablesViewModel.EmojiMoverSrc10 = GameTableCard.BLANKIMAGE;
                    objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                    EmojiMover10.Animate("EMOJIMOVERTRANLATERE110", new Animation(v => EmojiMover10.TranslateTo(SenderLocation.X, SenderLocation.Y, 250)), 1, 1);
                }
                catch (Exception ex)
                {
                    ;
                }
            });

        }

        /// <summary>
        /// Each location is paired with the side pot of the same number, so the argument order
        /// decides which pot goes where. Nothing inside is awaited, so the returned task is already
        /// complete while the pots are still moving.
        /// </summary>
        public async Task MovePositionForSidePot(PlayerChipCoOrdinates PlayerChipLocation1, PlayerChipCoOrdinates PlayerChipLocation2, PlayerChipCoOrdinates PlayerChipLocation3, PlayerChipCoOrdinates PlayerChipLocation4, PlayerChipCoOrdinates PlayerChipLocation5, PlayerChipCoOrdinates PlayerChipLocation6, PlayerChipCoOrdinates PlayerChipLocation7, PlayerChipCoOrdinates PlayerChipLocation8, PlayerChipCoOrdinates PlayerChipLocation9)
        {
            // For the 1000 ms the animation runs, the callback fires on every tick, and each run
            // starts a new 250 ms TranslateTo to the same target. Calling the method again while a
            // pot is moving starts a new animation under the same name in place of the old one.
            // The finished callback does nothing.
            SidePot1.Animate("MOVESIDEPOT1", new Animation(u => SidePot1.TranslateTo(PlayerChipLocation1.X, PlayerChipLocation1.Y, 250)), 1, 1000, finished: (t, b) =>
            {
            });

            SidePot2.Animate("MOVESIDEPOT2", new Animation(u => SidePot2.TranslateTo(PlayerChipLocation2.X, PlayerChipLocation2.Y, 250)), 1, 1000, finished: (t, b) =>
            {
            });

            SidePot3.Animate("MOVESIDEPOT3", new Animation(u => SidePot3.TranslateTo(PlayerChipLocation3.X, PlayerChipLocation3.Y, 250)), 1, 1000, finished: (t, b) =>
            {
            });

            SidePot4.Animate("MOVESIDEPOT4", new Animation(u => SidePot4.TranslateTo(PlayerChipLocation4.X, PlayerChipLocation4.Y, 250)), 1, 1000, finished: (t, b) =>
            {
            });

            SidePot5.Animate("MOVESIDEPOT5", new Animation(u => SidePot5.TranslateTo(PlayerChipLocation5.X, PlayerChipLocation5.Y, 250)), 1, 1000, finished: (t, b) =>
            {
            });

            SidePot6.Animate("MOVESIDEPOT6", new Animation(u => SidePot6.TranslateTo(PlayerChipLocation6.X, PlayerChipLocation6.Y, 250)), 1, 1000, finished: (t, b) =>
            {
            });

            SidePot7.Animate("MOVESIDEPOT7", new Animation(u => SidePot7.TranslateTo(PlayerChipLocation7.X, PlayerChipLocation7.Y, 250)), 1, 1000, finished: (t, b) =>
            {
            });

            SidePot8.Animate("MOVESIDEPOT8", new Animation(u => SidePot8.TranslateTo(PlayerChipLocation8.X, PlayerChipLocation8.Y, 250)), 1, 1000, finished: (t, b) =>
            {
            });

            // Pot 9 is the last one started, and no step here waits for any of the nine moves to
            // finish.
            SidePot9.Animate("MOVESIDEPOT9", new Animation(u => SidePot9.TranslateTo(PlayerChipLocation9.X, PlayerChipLocation9.Y, 250)), 1, 1000, finished: (t, b) =>
            {
            });
        }
    }
}
