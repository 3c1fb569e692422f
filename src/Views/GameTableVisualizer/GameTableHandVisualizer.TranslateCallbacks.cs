/*
 * Animates overlays on the game table page: PlayOtherPlayerEmoji reads a command array, picks one
 * of ten emoji mover views by the sender's seat, and gives it an image from objEmojiSpriteBtn
 * through the view model. The mover is then shown, sprung to the target seat's coordinates, and
 * after a delay hidden and moved back to the sender's seat. The other methods receive a double and
 * write it, or a fixed offset, onto the TranslationX/TranslationY of table cards, player chips and
 * the main pot. End callbacks either play the "Pot" sound or hand off to the pot-to-winner
 * methods. Dispose only sets the disposed flag, and the finalizer routes through it.
 */
using Newtonsoft.Json;
using Plugin.SimpleAudioPlayer;
using TelviVia.Models;
using TelviVia.Services;

using TelviVia.UtilityClasses;
using TelviVia.ViewModels;
using TelviVia.ViewModels.GameTables;
using TelviVia.ViewModels.GameTableVisualizer;
using TelviVia.Views.GameTables;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using TouchEffect.Forms;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;
using static TelviVia.UtilityClasses.AnimationCLS;
using Color = Xamarin.Forms.Color;
using Font = Xamarin.Forms.Font;
using Image = Xamarin.Forms.Image;
using Plugin.Toast;


namespace TelviVia.Views.GameTableVisualizer
{
    public partial class GameTableHandVisualizer : ContentPage, IDisposable
    {

        /// <summary>
        /// Reads three elements of cmdArray: index 4 is the sender seat, which picks the mover and
        /// the position it returns to; index 2 is the seat the emoji flies to; index 3 is the key
        /// into objEmojiSpriteBtn. Indexes 0 and 1 are not read here. The method runs synchronously
        /// and returns a completed task once the animations are started, so an awaiting caller does
        /// not wait for the flight or the reset.
        /// </summary>
        public Task PlayOtherPlayerEmoji(string[] cmdArray)
        {
            // Any exception in the body is swallowed and the method still returns a completed
            // task. A short array, a non-numeric seat, a failing location lookup or a failing
            // sprite lookup leaves the mover unchanged, or only partly set up if the sprite lookup
            // succeeded.
            try
            {

                // Captured now but used only inside the delayed reset, so the mover ends at the
                // sender's seat for the next flight.
                PlayerChipCoOrdinates SenderLocation = GetPlayerLocation(Convert.ToInt32(cmdArray[4]));

                // Target of the flight; both axes of the mover animate toward this seat's X and Y.
                PlayerChipCoOrdinates positionOfHand = GetPlayerLocation(Convert.ToInt32((cmdArray[2])));

                // Switches on the text of element 4, while the seat lookup above used its numeric
                // value. Convert.ToInt32 accepts surrounding whitespace and leading zeros, and
                // Trim removes the whitespace here. For " 3 ", both paths agree on seat 3. For
                // "01", the lookup gets seat 1, but no case matches, so it falls to default.
                switch (cmdArray[4].ToString().Trim())
                {
                    // Seat 1 drives EmojiMover1 and EmojiSrc1. Every case below repeats these
                    // steps with its own numbered mover, source property and animation names.
                    case "1":

                        // The sprite is chosen only by cmdArray[3]; the sender's seat decides
                        // which of the ten movers shows it.
                        objGameTablesViewModel.EmojiMoverSrc1 = objEmojiSpriteBtn[cmdArray[3]];

                        // Runs from 0 to 1 with a 1 ms rate and 1 ms length, so the mover becomes
                        // visible almost at once before it moves. Reusing an animation name on the
                        // same view aborts any earlier run with that name.
                        EmojiMover1.Animate("EMOJIMOVERANIM1", c =>
                        {
                            EmojiMover1.Opacity = c;
                        }, 0, 1, 1u, 1u);

                        // X moves from wherever the mover sits now to the target X over 1000 ms at
                        // 16 ms steps with SpringIn easing. After a completed earlier flight, that
                        // start point is the sender location set by the reset.
                        EmojiMover1.Animate("EMOJIMOVERTRANLATERX1", c =>
                        {
                            EmojiMover1.TranslationX = c;


                        }, EmojiMover1.TranslationX, positionOfHand.X, 16u, 1000u, Easing.SpringIn);


                        // Y animates under its own name alongside X, so both axes run at once and
                        // arrive together after 1000 ms.
                        EmojiMover1.Animate("EMOJIMOVERTRANLATERY1", c =>
                        {
                            EmojiMover1.TranslationY = c;
                        }, EmojiMover1.TranslationY, positionOfHand.Y, 16u, 1000u, Easing.SpringIn);

                        // Waits 1200 ms, which is 200 ms after the 1000 ms flight ends, so the
                        // emoji rests on the target briefly. The continuation runs off the UI
                        // thread, so the view changes are posted to the main thread.
                        Task.Delay(1200).ContinueWith((e) =>
                        {
                            // Each call schedules its own reset. A reset from an earlier call
                            // still fires even if a later call from the same seat has restarted
                            // this mover.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                // FadeTo with 1 ms is not awaited. The translations below are set
                                // in the same pass, so the jump back to the sender seat happens
                                // while the mover is being hidden.
                                EmojiMover1.FadeTo(0, 1);
                                EmojiMover1.TranslationX = SenderLocation.X;
                                EmojiMover1.TranslationY = SenderLocation.Y;
                            });
                        });

                        break;
                    // Seat 2: same sequence on EmojiMover2 with the "2" animation names, so it
                    // does not abort seat 1's flight.
                    case "2":

                        objGameTablesViewModel.EmojiMoverSrc2 = objEmojiSpriteBtn[cmdArray[3]];

                        EmojiMover2.Animate("EMOJIMOVERANIM2", c =>
                        {
                            EmojiMover2.Opacity = c;
                        }, 0, 1, 1u, 1u);

                        EmojiMover2.Animate("EMOJIMOVERTRANLATERX2", c =>
                        {
                            EmojiMover2.TranslationX = c;


                        }, EmojiMover2.TranslationX, positionOfHand.X, 16u, 1000u, Easing.SpringIn);


                        EmojiMover2.Animate("EMOJIMOVERTRANLATERY2", c =>
                        {
                            EmojiMover2.TranslationY = c;
                        }, EmojiMover2.TranslationY, positionOfHand.Y, 16u, 1000u, Easing.SpringIn);

                        Task.Delay(1200).ContinueWith((e) =>
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                EmojiMover2.FadeTo(0, 1);
                                EmojiMover2.TranslationX = SenderLocation.X;
                                EmojiMover2.TranslationY = SenderLocation.Y;
                            });
                        });

                        break;
                    // Seat 3 uses its own mover; only seats sharing a number share a view.
                    case "3":

                        objGameTablesViewModel.EmojiMoverSrc3 = objEmojiSpriteBtn[cmdArray[3]];

                        EmojiMover3.Animate("EMOJIMOVERANIM3", c =>
                        {
                            EmojiMover3.Opacity = c;
                        }, 0, 1, 1u, 1u);

                        EmojiMover3.Animate("EMOJIMOVERTRANLATERX3", c =>
                        {
                            EmojiMover3.TranslationX = c;


                        }, EmojiMover3.TranslationX, positionOfHand.X, 16u, 1000u, Easing.SpringIn);


                        EmojiMover3.Animate("EMOJIMOVERTRANLATERY3", c =>
                        {
                            EmojiMover3.TranslationY = c;
                        }, EmojiMover3.TranslationY, positionOfHand.Y, 16u, 1000u, Easing.SpringIn);

                        Task.Delay(1200).ContinueWith((e) =>
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                EmojiMover3.FadeTo(0, 1);
                                EmojiMover3.TranslationX = SenderLocation.X;
                                EmojiMover3.TranslationY = SenderLocation.Y;
                            });
                        });

                        break;
                    // Seat 4 follows the same show, fly, delayed-reset steps.
                    case "4":

                        objGameTablesViewModel.EmojiMoverSrc4 = objEmojiSpriteBtn[cmdArray[3]];

                        EmojiMover4.Animate("EMOJIMOVERANIM4", c =>
                        {
                            EmojiMover4.Opacity = c;
                        }, 0, 1, 1u, 1u);

                        EmojiMover4.Animate("EMOJIMOVERTRANLATERX4", c =>
                        {
                            EmojiMover4.TranslationX = c;


                        }, EmojiMover4.TranslationX, positionOfHand.X, 16u, 1000u, Easing.SpringIn);


                        EmojiMover4.Animate("EMOJIMOVERTRANLATERY4", c =>
                        {
                            EmojiMover4.TranslationY = c;
                        }, EmojiMover4.TranslationY, positionOfHand.Y, 16u, 1000u, Easing.SpringIn);

                        Task.Delay(1200).ContinueWith((e) =>
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                EmojiMover4.FadeTo(0, 1);
                                EmojiMover4.TranslationX = SenderLocation.X;
                                EmojiMover4.TranslationY = SenderLocation.Y;
                            });
                        });

                        break;
                    // Seat 5, same steps with EmojiMover5.
                    case "5":

                        objGameTablesViewModel.EmojiMoverSrc5 = objEmojiSpriteBtn[cmdArray[3]];

                        EmojiMover5.Animate("EMOJIMOVERANIM5", c =>
                        {
                            EmojiMover5.Opacity = c;
                        }, 0, 1, 1u, 1u);

                        EmojiMover5.Animate("EMOJIMOVERTRANLATERX5", c =>
                        {
                            EmojiMover5.TranslationX = c;


                        }, EmojiMover5.TranslationX, positionOfHand.X, 16u, 1000u, Easing.SpringIn);


                        EmojiMover5.Animate("EMOJIMOVERTRANLATERY5", c =>
                        {
                            EmojiMover5.TranslationY = c;
                        }, EmojiMover5.TranslationY, positionOfHand.Y, 16u, 1000u, Easing.SpringIn);

                        Task.Delay(1200).ContinueWith((e) =>
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                EmojiMover5.FadeTo(0, 1);
                                EmojiMover5.TranslationX = SenderLocation.X;
                                EmojiMover5.TranslationY = SenderLocation.Y;
                            });
                        });

                        break;
                    // Seat 6, same steps with EmojiMover6.
                    case "6":

                        objGameTablesViewModel.EmojiMoverSrc6 = objEmojiSpriteBtn[cmdArray[3]];

                        EmojiMover6.Animate("EMOJIMOVERANIM6", c =>
                        {
                            EmojiMover6.Opacity = c;
                        }, 0, 1, 1u, 1u);

                        EmojiMover6.Animate("EMOJIMOVERTRANLATERX6", c =>
                        {
                            EmojiMover6.TranslationX = c;


                        }, EmojiMover6.TranslationX, positionOfHand.X, 16u, 1000u, Easing.SpringIn);


                        EmojiMover6.Animate("EMOJIMOVERTRANLATERY6", c =>
                        {
                            EmojiMover6.TranslationY = c;
                        }, EmojiMover6.TranslationY, positionOfHand.Y, 16u, 1000u, Easing.SpringIn);

                        Task.Delay(1200).ContinueWith((e) =>
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                EmojiMover6.FadeTo(0, 1);
                                EmojiMover6.TranslationX = SenderLocation.X;
                                EmojiMover6.TranslationY = SenderLocation.Y;
                            });
                        });

                        break;
                    // Seat 7, same steps with EmojiMover7.
                    case "7":

                        objGameTablesViewModel.EmojiMoverSrc7 = objEmojiSpriteBtn[cmdArray[3]];

                        EmojiMover7.Animate("EMOJIMOVERANIM7", c =>
                        {
                            EmojiMover7.Opacity = c;
                        }, 0, 1, 1u, 1u);

                        EmojiMover7.Animate("EMOJIMOVERTRANLATERX7", c =>
                        {
                            EmojiMover7.TranslationX = c;


                        }, EmojiMover7.TranslationX, positionOfHand.X, 16u, 1000u, Easing.SpringIn);


                        EmojiMover7.Animate("EMOJIMOVERTRANLATERY7", c =>
                        {
                            EmojiMover7.TranslationY = c;
                        }, EmojiMover7.TranslationY, positionOfHand.Y, 16u, 1000u, Easing.SpringIn);

                        Task.Delay(1200).ContinueWith((e) =>
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                EmojiMover7.FadeTo(0, 1);
                                EmojiMover7.TranslationX = SenderLocation.X;
                                EmojiMover7.TranslationY = SenderLocation.Y;
                            });
                        });

                        break;
                    // Seat 8, same steps with EmojiMover8.
                    case "8":

                        objGameTablesViewModel.EmojiMoverSrc8 = objEmojiSpriteBtn[cmdArray[3]];

                        EmojiMover8.Animate("EMOJIMOVERANIM8", c =>
                        {
                            EmojiMover8.Opacity = c;
                        }, 0, 1, 1u, 1u);

                        EmojiMover8.Animate("EMOJIMOVERTRANLATERX8", c =>
                        {
                            EmojiMover8.TranslationX = c;


                        }, EmojiMover8.TranslationX, positionOfHand.X, 16u, 1000u, Easing.SpringIn);


                        EmojiMover8.Animate("EMOJIMOVERTRANLATERY8", c =>
                        {
                            EmojiMover8.TranslationY = c;
                        }, EmojiMover8.TranslationY, positionOfHand.Y, 16u, 1000u, Easing.SpringIn);

                        Task.Delay(1200).ContinueWith((e) =>
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                EmojiMover8.FadeTo(0, 1);
                                EmojiMover8.TranslationX = SenderLocation.X;
                                EmojiMover8.TranslationY = SenderLocation.Y;
                            });
                        });

                        break;
                    // Seat 9, same steps with EmojiMover9.
                    case "9":

                        objGameTablesViewModel.EmojiMoverSrc9 = objEmojiSpriteBtn[cmdArray[3]];

                        EmojiMover9.Animate("EMOJIMOVERANIM9", c =>
                        {
                            EmojiMover9.Opacity = c;
                        }, 0, 1, 1u, 1u);

                        EmojiMover9.Animate("EMOJIMOVERTRANLATERX9", c =>
                        {
                            EmojiMover9.TranslationX = c;


                        }, EmojiMover9.TranslationX, positionOfHand.X, 16u, 1000u, Easing.SpringIn);


                        EmojiMover9.Animate("EMOJIMOVERTRANLATERY9", c =>
                        {
                            EmojiMover9.TranslationY = c;
                        }, EmojiMover9.TranslationY, positionOfHand.Y, 16u, 1000u, Easing.SpringIn);

                        Task.Delay(1200).ContinueWith((e) =>
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                EmojiMover9.FadeTo(0, 1);
                                EmojiMover9.TranslationX = SenderLocation.X;
                                EmojiMover9.TranslationY = SenderLocation.Y;
                            });
                        });

                        break;
                    // Seat 10 is the highest seat handled; "10" is matched as a two-character
                    // string.
                    case "10":

                        objGameTablesViewModel.EmojiMoverSrc10 = objEmojiSpriteBtn[cmdArray[3]];

                        EmojiMover10.Animate("EMOJIMOVERANIM10", c =>
                        {
                            EmojiMover10.Opacity = c;
                        }, 0, 1, 1u, 1u);

                        EmojiMover10.Animate("EMOJIMOVERTRANLATERX10", c =>
                        {
                            EmojiMover10.TranslationX = c;


                        }, EmojiMover10.TranslationX, positionOfHand.X, 16u, 1000u, Easing.SpringIn);


                        EmojiMover10.Animate("EMOJIMOVERTRANLATERY10", c =>
                        {
                            EmojiMover10.TranslationY = c;
                        }, EmojiMover10.TranslationY, positionOfHand.Y, 16u, 1000u, Easing.SpringIn);

                        Task.Delay(1200).ContinueWith((e) =>
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                EmojiMover10.FadeTo(0, 1);
                                EmojiMover10.TranslationX = SenderLocation.X;
                                EmojiMover10.TranslationY = SenderLocation.Y;
                            });
                        });

                        break;
                    // Any other sender text, such as "0", "11" or "01", animates nothing. Both
                    // seat lookups above have still run by this point.
                    default:


                        break;
                }


            }
            catch (Exception)
            {


            }

            // Reached both after a normal switch and after a swallowed exception.
            return Task.CompletedTask;
        }


        /// <summary>
        /// The finalizer calls the public Dispose, so Dispose(true) also runs on the finalizer
        /// thread.
        /// </summary>
        ~GameTableHandVisualizer()
        {
            Dispose();
        }
        /// <summary>
        /// Marks the page disposed, then removes it from the finalization queue so the finalizer
        /// does not run later.
        /// </summary>
        public void Dispose()
        {

            // Passes true, the same as the finalizer path; the override below does not branch on
            // the argument.
            Dispose(true);

            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Idempotent: the first call sets disposed and later calls return at once. Nothing else is
        /// released here, so a subclass overriding this has only the flag to rely on.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }
            disposed = true;

        }

        /// <summary>
        /// Ignores the value it receives and sets a fixed lift of 28 units scaled by
        /// App.DisplayScaleY, rounded to a whole number. For example, scale 1.5 gives -42, and
        /// scale 1.3 gives -36.4, which rounds to -36.
        /// </summary>
        private void TableCard1_Translate(double obj)
        {
            TableCard1.TranslationY = Math.Round(App.DisplayScaleY * -28f);
        }
        /// <summary>
        /// Same lift as TableCard1, so all five table cards settle at one height whatever value the
        /// caller passes.
        /// </summary>
        private void TableCard2_Translate(double obj)
        {
            TableCard2.TranslationY = Math.Round(App.DisplayScaleY * -28f);
        }

        /// <summary>
        /// Same fixed lift for the third card.
        /// </summary>
        private void TableCard3_Translate(double obj)
        {
            TableCard3.TranslationY = Math.Round(App.DisplayScaleY * -28f);
        }

        /// <summary>
        /// Same fixed lift for the fourth card.
        /// </summary>
        private void TableCard4_Translate(double obj)
        {
            TableCard4.TranslationY = Math.Round(App.DisplayScaleY * -28f);
        }

        /// <summary>
        /// Same fixed lift for the fifth card.
        /// </summary>
        private void TableCard5_Translate(double obj)
        {
            TableCard5.TranslationY = Math.Round(App.DisplayScaleY * -28f);
        }


        #region MOVING MAIN POT

        /// <summary>
        /// Writes each received value straight to the pot's X offset with no clamping, so the
        /// caller's start and end values define the path.
        /// </summary>
        private void MainPot_TranslateX(double obj)
        {
            MainPot.TranslationX = obj;
        }

        /// <summary>
        /// Y counterpart of the method above; the caller animates the two axes separately.
        /// </summary>
        private void MainPot_TranslateY(double obj)
        {
            MainPot.TranslationY = obj;
        }
        /// <summary>
        /// Both arguments are ignored; it always calls OnCompleteMovePotToWinner with 0 and false,
        /// whatever value or flag ended the run.
        /// </summary>
        private void MainPot_TranslateEnded(double arg1, bool arg2)
        {
            OnCompleteMovePotToWinner(0, false);
        }

        #endregion

        #region MOVING CHIP

        /// <summary>
        /// The chip setters pass the value through unchanged. Each chip has a plain and an _1 pair
        /// with identical bodies, so either pair can be handed to an animation with the same
        /// result.
        /// </summary>
        private void PlayerChip1_TranslateX(double obj)
        {
            PlayerChip1.TranslationX = obj;
        }

        private void PlayerChip1_TranslateY(double obj)
        {
            PlayerChip1.TranslationY = obj;
        }

        /// <summary>
        /// Identical to PlayerChip1_TranslateX; both write the same property of the same chip.
        /// </summary>
        private void PlayerChip1_TranslateX_1(double obj)
        {
            PlayerChip1.TranslationX = obj;
        }

        private void PlayerChip1_TranslateY_1(double obj)
        {
            PlayerChip1.TranslationY = obj;
        }

        /// <summary>
        /// Chip 2 follows the same pattern, writing only its own view.
        /// </summary>
        private void PlayerChip2_TranslateX(double obj)
        {
            PlayerChip2.TranslationX = obj;
        }

        private void PlayerChip2_TranslateY(double obj)
        {
            PlayerChip2.TranslationY = obj;
        }

        private void PlayerChip2_TranslateX_1(double obj)
        {
            PlayerChip2.TranslationX = obj;
        }

        private void PlayerChip2_TranslateY_1(double obj)
        {
            PlayerChip2.TranslationY = obj;
        }

        /// <summary>
        /// Chip 3, same pass-through setters.
        /// </summary>
        private void PlayerChip3_TranslateX(double obj)
        {
            PlayerChip3.TranslationX = obj;
        }

        private void PlayerChip3_TranslateY(double obj)
        {
            PlayerChip3.TranslationY = obj;
        }

        private void PlayerChip3_TranslateX_1(double obj)
        {
            PlayerChip3.TranslationX = obj;
        }

        private void PlayerChip3_TranslateY_1(double obj)
        {
            PlayerChip3.TranslationY = obj;
        }

        /// <summary>
        /// Chip 4, same pass-through setters.
        /// </summary>
        private void PlayerChip4_TranslateX(double obj)
        {
            PlayerChip4.TranslationX = obj;
        }

        private void PlayerChip4_TranslateY(double obj)
        {
            PlayerChip4.TranslationY = obj;
        }

        private void PlayerChip4_TranslateX_1(double obj)
        {
            PlayerChip4.TranslationX = obj;
        }

        private void PlayerChip4_TranslateY_1(double obj)
        {
            PlayerChip4.TranslationY = obj;
        }

        /// <summary>
        /// Chip 5, same pass-through setters.
        /// </summary>
        private void PlayerChip5_TranslateX(double obj)
        {
            PlayerChip5.TranslationX = obj;
        }

        private void PlayerChip5_TranslateY(double obj)
        {
            PlayerChip5.TranslationY = obj;
        }

        private void PlayerChip5_TranslateX_1(double obj)
        {
            PlayerChip5.TranslationX = obj;
        }

        private void PlayerChip5_TranslateY_1(double obj)
        {
            PlayerChip5.TranslationY = obj;
        }

        /// <summary>
        /// Chip 6, same pass-through setters.
        /// </summary>
        private void PlayerChip6_TranslateX(double obj)
        {
            PlayerChip6.TranslationX = obj;
        }

        private void PlayerChip6_TranslateY(double obj)
        {
            PlayerChip6.TranslationY = obj;
        }

        private void PlayerChip6_TranslateX_1(double obj)
        {
            PlayerChip6.TranslationX = obj;
        }

        private void PlayerChip6_TranslateY_1(double obj)
        {
            PlayerChip6.TranslationY = obj;
        }

        /// <summary>
        /// Chip 7, same pass-through setters.
        /// </summary>
        private void PlayerChip7_TranslateX(double obj)
        {
            PlayerChip7.TranslationX = obj;
        }

        private void PlayerChip7_TranslateY(double obj)
        {
            PlayerChip7.TranslationY = obj;
        }

        private void PlayerChip7_TranslateX_1(double obj)
        {
            PlayerChip7.TranslationX = obj;
        }

        private void PlayerChip7_TranslateY_1(double obj)
        {
            PlayerChip7.TranslationY = obj;
        }

        /// <summary>
        /// Chip 8, same pass-through setters.
        /// </summary>
        private void PlayerChip8_TranslateX(double obj)
        {
            PlayerChip8.TranslationX = obj;
        }

        private void PlayerChip8_TranslateY(double obj)
        {
            PlayerChip8.TranslationY = obj;
        }

        private void PlayerChip8_TranslateX_1(double obj)
        {
            PlayerChip8.TranslationX = obj;
        }

        private void PlayerChip8_TranslateY_1(double obj)
        {
            PlayerChip8.TranslationY = obj;
        }

        /// <summary>
        /// Chip 9, same pass-through setters.
        /// </summary>
        private void PlayerChip9_TranslateX(double obj)
        {
            PlayerChip9.TranslationX = obj;
        }

        private void PlayerChip9_TranslateY(double obj)
        {
            PlayerChip9.TranslationY = obj;
        }

        private void PlayerChip9_TranslateX_1(double obj)
        {
            PlayerChip9.TranslationX = obj;
        }

        private void PlayerChip9_TranslateY_1(double obj)
        {
            PlayerChip9.TranslationY = obj;
        }

        /// <summary>
        /// Chip 10, the last chip, with the same four setters.
        /// </summary>
        private void PlayerChip10_TranslateX(double obj)
        {
            PlayerChip10.TranslationX = obj;
        }

        private void PlayerChip10_TranslateY(double obj)
        {
            PlayerChip10.TranslationY = obj;
        }

        private void PlayerChip10_TranslateX_1(double obj)
        {
            PlayerChip10.TranslationX = obj;
        }

        private void PlayerChip10_TranslateY_1(double obj)
        {
            PlayerChip10.TranslationY = obj;
        }

        /// <summary>
        /// Same body as MainPot_TranslateEnded: always hands off with 0 and false.
        /// </summary>
        private void MainPot_TranslateEnded_1(double arg1, bool arg2)
        {
            OnCompleteMovePotToWinner(0, false);
        }

        #endregion


        /// <summary>
        /// Takes a single double, unlike the two-argument end callbacks above, and plays the "Pot"
        /// sound. As async void, it returns to its caller at the first await, and the caller cannot
        /// observe when or whether the sound finishes.
        /// </summary>
        private async void MainPot_TranslateEnded_2(double obj)
        {
            await PlayGameTableSound("Pot");
        }

        /// <summary>
        /// Same "Pot" sound; the value is ignored.
        /// </summary>
        private async void MainPot_TranslateEnded_3(double obj)
        {

            await PlayGameTableSound("Pot");
        }

        /// <summary>
        /// Same "Pot" sound; the value is ignored.
        /// </summary>
        private async void MainPot_TranslateEnded_4(double obj)
        {
            await PlayGameTableSound("Pot");
        }

        /// <summary>
        /// Same "Pot" sound; the value is ignored.
        /// </summary>
        private async void MainPot_TranslateEnded_5(double obj)
        {
            await PlayGameTableSound("Pot");

        }

        /// <summary>
        /// Same "Pot" sound; the value is ignored.
        /// </summary>
        private async void MainPot_TranslateEnded_6(double obj)
        {
            await PlayGameTableSound("Pot");

        }

        /// <summary>
        /// Same "Pot" sound; the value is ignored.
        /// </summary>
        private async void MainPot_TranslateEnded_7(double obj)
        {
            await PlayGameTableSound("Pot");

        }

        /// <summary>
        /// Same "Pot" sound; the value is ignored.
        /// </summary>
        private async void MainPot_TranslateEnded_8(double obj)
        {
            await PlayGameTableSound("Pot");

        }

        /// <summary>
        /// Same "Pot" sound; the value is ignored.
        /// </summary>
        private async void MainPot_TranslateEnded_9(double obj)
        {
            await PlayGameTableSound("Pot");

        }

        /// <summary>
        /// Same "Pot" sound; the value is ignored.
        /// </summary>
        private async void MainPot_TranslateEnded_10(double obj)
        {
            await PlayGameTableSound("Pot");

        }

        /// <summary>
        /// Side-pot counterpart of MainPot_TranslateEnded: ignores both arguments and always calls
        /// OnCompleteMoveSidePotToWinner with 0 and false.
        /// </summary>
        private void MainPot_TranslateEnded_12(double arg1, bool arg2)
        {
            OnCompleteMoveSidePotToWinner(0, false);

        }
    }
}
