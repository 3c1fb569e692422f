/*
 * Drives a lobby filter panel whose state lives in two places that must agree: static flags on
 * LobbyFilters, and a pair of images per option, where a true flag goes with the plain image at
 * opacity 0 and its "1" twin at 1. Each toggle decides its direction from the plain image's
 * opacity, not from the flag, then writes the flag and both opacities. Reset writes every pair
 * back to a default, calls LobbyFilters.ApplyFilters after all flags are set, and then raises
 * ItemClicked_Reset. Each handler catches and logs its own exceptions.
 */
using System;
using System.Diagnostics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelviVia.Models;
using TelviVia.UtilityClasses;

namespace TelviVia.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MainLobbyFilters : ContentView
    {
        /// <summary>
        /// Raised after Reset has put every filter back and applied them; the lobby closes the
        /// panel and reloads.
        /// </summary>
        public event EventHandler ItemClicked_Reset;

        /// <summary>
        /// Restores defaults. Every speed, limit, player-count, stakes and game-type option ends on
        /// (flag true, "1" image visible). The private, hide-full, hide-empty, bad-beats and
        /// anonymous options end off. All steps sit in one try, so an exception partway through
        /// leaves the earlier pairs reset and the later ones untouched. In that case ApplyFilters
        /// is not called and the event is not raised.
        /// </summary>
        void OnFilterClearClick(Object sender, EventArgs args)
        {
            try
            {
                // Each block sets a flag and its image pair together. The toggles read only the
                // plain image, so if a flag were changed here without its images, the next tap on
                // that option would flip from the image's state and not the flag's.
                LobbyFilters.b_SpeedNormal = true;
                RB_NormalImage.Opacity = 0;
                RB_NormalImage1.Opacity = 1;

                LobbyFilters.b_SpeedTurbo = true;
                RB_TurboImage.Opacity = 0;
                RB_TurboImage1.Opacity = 1;

                LobbyFilters.b_SpeedSuperTurbo = true;
                RB_SuperTbroImage.Opacity = 0;
                RB_SuperTbroImage1.Opacity = 1;

                // The limit options are reset the same way as speed. Each is its own flag, so
                // after a reset all three limit kinds are on together rather than one being
                // chosen.
                LobbyFilters.b_NoLimit = true;
                RB_NoLimitImage.Opacity = 0;
                RB_NoLimitImage1.Opacity = 1;

                LobbyFilters.b_PotLimit = true;
                RB_PotLimitImage.Opacity = 0;
                RB_PotLimitImage1.Opacity = 1;

                LobbyFilters.b_BetLimit = true;
                RB_BetLimitImage.Opacity = 0;
                RB_BetLimitImage1.Opacity = 1;

                // Player counts are five separate flags and not a single choice. Reset turns all
                // of them on, and each can later be toggled without affecting the others.
                LobbyFilters.b_NinePlayers = true;
                RB_NineImage.Opacity = 0;
                RB_NineImage1.Opacity = 1;

                LobbyFilters.b_EightPlayers = true;
                RB_EightPlayersImage.Opacity = 0;
                RB_EightPlayersImage1.Opacity = 1;

                LobbyFilters.b_SixPlayers = true;
                RB_SixPlayersImage.Opacity = 0;
                RB_SixPlayersImage1.Opacity = 1;

                LobbyFilters.b_FourPlayers = true;
                RB_FourPlayersImage.Opacity = 0;
                RB_FourPlayersImage1.Opacity = 1;

                LobbyFilters.b_TwoPlayers = true;
                RB_TwoPlayersImage.Opacity = 0;
                RB_TwoPlayersImage1.Opacity = 1;

                // The stakes levels follow the same rule: all four come back on. A later tap on
                // one of them only flips that level.
                LobbyFilters.b_MicroStakes = true;
                RB_MicroImage.Opacity = 0;
                RB_MicroImage1.Opacity = 1;

                LobbyFilters.b_LowStakes = true;
                RB_LowImage.Opacity = 0;
                RB_LowImage1.Opacity = 1;

                LobbyFilters.b_MediumStakes = true;
                RB_MediumImage.Opacity = 0;
                RB_MediumImage1.Opacity = 1;

                LobbyFilters.b_HighStakes = true;
                RB_HighImage.Opacity = 0;
                RB_HighImage1.Opacity = 1;

                // From here to b_AnonymousTbl the default is off, so the opacities mirror the
                // blocks above: plain image at 1, "1" image at 0. The first tap on one of these
                // after a reset therefore turns it on.
                LobbyFilters.b_PrivateTbl = false;
                RB_PrivatetblImage.Opacity = 1;
                RB_PrivatetblImage1.Opacity = 0;

                LobbyFilters.b_HideFullTbl = false;
                RB_HideTblImage.Opacity = 1;
                RB_HideTblImage1.Opacity = 0;

                LobbyFilters.b_HideEmptyTbl = false;
                RB_HideEmpttblImage.Opacity = 1;
                RB_HideEmpttblImage1.Opacity = 0;

                LobbyFilters.b_BadBeatsTbl = false;
                RB_BadTablImage.Opacity = 1;
                RB_BadTablImage1.Opacity = 0;

                LobbyFilters.b_AnonymousTbl = false;
                RB_AnotblImage.Opacity = 1;
                RB_AnotblImage1.Opacity = 0;

                // The game-type options come back on. Each Omaha variant and its RIT counterpart
                // has its own flag and image pair, so they are reset and toggled independently.
                LobbyFilters.b_TexasTbl = true;
                RB_TGameImage.Opacity = 0;
                RB_TGameImage1.Opacity = 1;

                LobbyFilters.b_TexasRITTbl = true;
                RB_TexasRITImage.Opacity = 0;
                RB_TexasRITImage1.Opacity = 1;

                LobbyFilters.b_OmahaTbl = true;
                RB_OmahaImage.Opacity = 0;
                RB_OmahaImage1.Opacity = 1;

                LobbyFilters.b_OmahaRITTbl = true;
                RB_OmahaRITImage.Opacity = 0;
                RB_OmahaRITImage1.Opacity = 1;

                LobbyFilters.b_OmahaHiloTbl = true;

                LobbyFilters.b_Omaha5CardTbl = true;
                RB_Omaha5Card.Opacity = 0;
                RB_Omaha5Card1.Opacity = 1;

                LobbyFilters.b_Omaha5CardRITTbl = true;
                RB_Omaha5CardRIT.Opacity = 0;
                RB_Omaha5CardRIT1.Opacity = 1;

                LobbyFilters.b_Omaha6CardTbl = true;
                RB_Omaha6Card.Opacity = 0;
                RB_Omaha6Card1.Opacity = 1;

                LobbyFilters.b_Omaha6CardTblRITTbl = true;
                RB_Omaha6CardRIT.Opacity = 0;
                RB_Omaha6Card1RIT.Opacity = 1;

                LobbyFilters.b_Omaha7CardTbl = true;
                RB_Omaha7Card.Opacity = 0;
                RB_Omaha7Card1.Opacity = 1;

                LobbyFilters.b_Omaha7CardTblRITTbl = true;
                RB_Omaha7CardRIT.Opacity = 0;
                RB_Omaha7Card1RIT.Opacity = 1;
                // This runs only after every flag above holds its default, so the filter pass sees
                // the complete reset state rather than a mix of old and new values. The toggle
                // handlers below never call it; only this reset path does.
                LobbyFilters.ApplyFilters();
                // The lobby's handler runs after filtering has been applied, and it sees the flags
                // in their reset state. If nothing has subscribed, the event is null and this call
                // throws. The catch below then logs that, but the reset flags and ApplyFilters
                // have already taken effect.
                ItemClicked_Reset(sender, args);

            }
            catch (Exception ex)
            {
                // The exception is swallowed after logging its message and stack trace, so the
                // caller carries on with whatever part of the reset completed.
                ModCommon.TraceLog("Error onFilterClearClick " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Toggles the turbo option. A plain image at opacity 1 means the option is off, so the
        /// first branch turns it on. Example: right after Reset, RB_TurboImage is 0, so a tap takes
        /// the else branch. That sets b_SpeedTurbo false and shows the plain image at 1. A second
        /// tap sees 1 and turns it back on. Only the flag and images change; no filter pass runs
        /// here.
        /// </summary>
        void OnSpeedTurboClick(Object sender, EventArgs args)
        {
            try
            {
                // Exact comparison of a double works because this code assigns only 0 or 1 to
                // these opacities. Any other value would fall to the else branch and switch the
                // option off.
                if (RB_TurboImage.Opacity == 1)
                {
                    LobbyFilters.b_SpeedTurbo = true;
                    RB_TurboImage.Opacity = 0;
                    RB_TurboImage1.Opacity = 1;
                }
                else
                {
                    LobbyFilters.b_SpeedTurbo = false;
                    RB_TurboImage.Opacity = 1;
                    RB_TurboImage1.Opacity = 0;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnSpeedTurboClick " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// This follows the same two-branch toggle as turbo, with the super turbo flag and image
        /// pair. The branch taken depends only on RB_SuperTbroImage's current opacity.
        /// </summary>
        void OnSpeedSpTurboClick(Object sender, EventArgs args)
        {
            try
            {
                if (RB_SuperTbroImage.Opacity == 1)
                {
                    LobbyFilters.b_SpeedSuperTurbo = true;
                    RB_SuperTbroImage.Opacity = 0;
                    RB_SuperTbroImage1.Opacity = 1;
                }
                else
                {
                    LobbyFilters.b_SpeedSuperTurbo = false;
                    RB_SuperTbroImage.Opacity = 1;
                    RB_SuperTbroImage1.Opacity = 0;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnSpeedSpTurboClick " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// The no-limit toggle has the same shape, and every handler below repeats it, differing
        /// only in the flag and image pair. A change to how state is shown must be made in each of
        /// them and in the reset blocks above.
        /// </summary>
        void OnNoLimitClick(Object sender, EventArgs args)
        {
            try
            {
                if (RB_NoLimitImage.Opacity == 1)
                {
                    LobbyFilters.b_NoLimit = true;
                    RB_NoLimitImage.Opacity = 0;
                    RB_NoLimitImage1.Opacity = 1;
                }
                else
                {
                    LobbyFilters.b_NoLimit = false;
                    RB_NoLimitImage.Opacity = 1;
                    RB_NoLimitImage1.Opacity = 0;
                }
            }
            catch (Exception ex)
            {
                // From this handler on, the log line carries only the exception message, without
                // the stack trace.
                ModCommon.TraceLog("Error MainLobbyFilter-OnNoLimitClick" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Pot limit flips independently of no limit and bet limit. Any combination of the three,
        /// including all off, can result from these taps.
        /// </summary>
        void OnPotLimitClick(Object sender, EventArgs args)
        {
            try
            {
                if (RB_PotLimitImage.Opacity == 1)
                {
                    LobbyFilters.b_PotLimit = true;
                    RB_PotLimitImage.Opacity = 0;
                    RB_PotLimitImage1.Opacity = 1;
                }
                else
                {
                    LobbyFilters.b_PotLimit = false;
                    RB_PotLimitImage.Opacity = 1;
                    RB_PotLimitImage1.Opacity = 0;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainLobbyFilter-OnPotLimitClick" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// This toggles the bet-limit flag. Since b_BetLimit is true after Reset, the first tap
        /// after a reset turns it off.
        /// </summary>
        void OnBetLimitClick(Object sender, EventArgs args)
        {
            try
            {
                if (RB_BetLimitImage.Opacity == 1)
                {
                    LobbyFilters.b_BetLimit = true;
                    RB_BetLimitImage.Opacity = 0;
                    RB_BetLimitImage1.Opacity = 1;
                }
                else
                {
                    LobbyFilters.b_BetLimit = false;
                    RB_BetLimitImage.Opacity = 1;
                    RB_BetLimitImage1.Opacity = 0;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainLobbyFilter-OnBetLimitClick" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Nine-player tables: the flag and images flip together. Nothing here keeps at least one
        /// player count on, so all five can be switched off.
        /// </summary>
        void OnPlayersNineClick(Object sender, EventArgs args)
        {
            try
            {
                if (RB_NineImage.Opacity == 1)
                {
                    LobbyFilters.b_NinePlayers = true;
                    RB_NineImage.Opacity = 0;
                    RB_NineImage1.Opacity = 1;
                }
                else
                {
                    LobbyFilters.b_NinePlayers = false;
                    RB_NineImage.Opacity = 1;
                    RB_NineImage1.Opacity = 0;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainLobbyFilter-OnPlayersNineClick" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Eight-player tables use the same toggle pattern. RB_EightPlayersImage at 1 means off
        /// before the tap and on after it.
        /// </summary>
        void OnPlayersEightClick(Object sender, EventArgs args)
        {
            try
            {
                if (RB_EightPlayersImage.Opacity == 1)
                {
                    LobbyFilters.b_EightPlayers = true;
                    RB_EightPlayersImage.Opacity = 0;
                    RB_EightPlayersImage1.Opacity = 1;
                }
                else
                {
                    LobbyFilters.b_EightPlayers = false;
                    RB_EightPlayersImage.Opacity = 1;
                    RB_EightPlayersImage1.Opacity = 0;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainLobbyFilter-OnPlayersEightClick" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Six-player toggle. It writes only b_SixPlayers, so the other counts keep their values.
        /// </summary>
        void OnSixPlayersClick(Object sender, EventArgs args)
        {
            try
            {
                if (RB_SixPlayersImage.Opacity == 1)
                {
                    LobbyFilters.b_SixPlayers = true;
                    RB_SixPlayersImage.Opacity = 0;
                    RB_SixPlayersImage1.Opacity = 1;
                }
                else
                {
                    LobbyFilters.b_SixPlayers = false;
                    RB_SixPlayersImage.Opacity = 1;
                    RB_SixPlayersImage1.Opacity = 0;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainLobbyFilter-OnSixPlayersClick" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Four-player toggle. It reads RB_FourPlayersImage and writes b_FourPlayers with the
        /// matching pair of opacities.
        /// </summary>
        void OnFoursPlayersClick(Object sender, EventArgs args)
        {
            try
            {
                if (RB_FourPlayersImage.Opacity == 1)
                {
                    LobbyFilters.b_FourPlayers = true;
                    RB_FourPlayersImage.Opacity = 0;
                    RB_FourPlayersImage1.Opacity = 1;
                }
                else
                {
                    LobbyFilters.b_FourPlayers = false;
                    RB_FourPlayersImage.Opacity = 1;
                    RB_FourPlayersImage1.Opacity = 0;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainLobbyFilter-OnFoursPlayersClick" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Two-player toggle, the last of the player counts. Reset left it on.
        /// </summary>
        void OnTwoPlayersClick(Object sender, EventArgs args)
        {
            try
            {
                if (RB_TwoPlayersImage.Opacity == 1)
                {
                    LobbyFilters.b_TwoPlayers = true;
                    RB_TwoPlayersImage.Opacity = 0;
                    RB_TwoPlayersImage1.Opacity = 1;
                }
                else
                {
                    LobbyFilters.b_TwoPlayers = false;
                    RB_TwoPlayersImage.Opacity = 1;
                    RB_TwoPlayersImage1.Opacity = 0;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainLobbyFilter-OnTwoPlayersClick" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Micro stakes toggle. The stakes levels, like the player counts, are independent flags
        /// and not a single selection.
        /// </summary>
        void OnMicroStakesClick(Object sender, EventArgs args)
        {
            try
            {
                if (RB_MicroImage.Opacity == 1)
                {
                    LobbyFilters.b_MicroStakes = true;
                    RB_MicroImage.Opacity = 0;
                    RB_MicroImage1.Opacity = 1;
                }
                else
                {
                    LobbyFilters.b_MicroStakes = false;
                    RB_MicroImage.Opacity = 1;
                    RB_MicroImage1.Opacity = 0;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainLobbyFilter-OnMicroStakesClick" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Low stakes toggle. It flips from the state shown by RB_LowImage.
        /// </summary>
        void OnLowStakesClick(Object sender, EventArgs args)
        {
            try
            {
                if (RB_LowImage.Opacity == 1)
                {
                    LobbyFilters.b_LowStakes = true;
                    RB_LowImage.Opacity = 0;
                    RB_LowImage1.Opacity = 1;
                }
                else
                {
                    LobbyFilters.b_LowStakes = false;
                    RB_LowImage.Opacity = 1;
                    RB_LowImage1.Opacity = 0;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainLobbyFilter-OnLowStakesClick" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Medium stakes toggle, using the same pattern and the same exact-opacity test.
        /// </summary>
        void OnMediumStakesClick(Object sender, EventArgs args)
        {
            try
            {
                if (RB_MediumImage.Opacity == 1)
                {
                    LobbyFilters.b_MediumStakes = true;
                    RB_MediumImage.Opacity = 0;
                    RB_MediumImage1.Opacity = 1;
                }
                else
                {
                    LobbyFilters.b_MediumStakes = false;
                    RB_MediumImage.Opacity = 1;
                    RB_MediumImage1.Opacity = 0;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainLobbyFilter-OnMediumStakesClick" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// High stakes toggle. After Reset it starts on, so the first tap turns it off.
        /// </summary>
        void OnHighStakesClick(Object sender, EventArgs args)
        {
            try
            {
                if (RB_HighImage.Opacity == 1)
                {
                    LobbyFilters.b_HighStakes = true;
                    RB_HighImage.Opacity = 0;
                    RB_HighImage1.Opacity = 1;
                }
                else
                {
                    LobbyFilters.b_HighStakes = false;
                    RB_HighImage.Opacity = 1;
                    RB_HighImage1.Opacity = 0;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainLobbyFilter-OnHighStakesClick" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Private tables start off after Reset, so the first tap finds RB_PrivatetblImage at 1 and
        /// sets b_PrivateTbl true.
        /// </summary>
        void OnPrivateTblClick(Object sender, EventArgs args)
        {
            try
            {
                if (RB_PrivatetblImage.Opacity == 1)
                {
                    LobbyFilters.b_PrivateTbl = true;
                    RB_PrivatetblImage.Opacity = 0;
                    RB_PrivatetblImage1.Opacity = 1;
                }
                else
                {
                    LobbyFilters.b_PrivateTbl = false;
                    RB_PrivatetblImage.Opacity = 1;
                    RB_PrivatetblImage1.Opacity = 0;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainLobbyFilter-OnPrivateTblClick" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Hide-full toggle. When it is true, the flag asks the filter to hide something rather
        /// than include it, so turning it on narrows the list once filters are applied.
        /// </summary>
        void OnHidefullTblClick(Object sender, EventArgs args)
        {
            try
            {
                if (RB_HideTblImage.Opacity == 1)
                {
                    LobbyFilters.b_HideFullTbl = true;
                    RB_HideTblImage.Opacity = 0;
                    RB_HideTblImage1.Opacity = 1;
                }
                else
                {
                    LobbyFilters.b_HideFullTbl = false;
                    RB_HideTblImage.Opacity = 1;
                    RB_HideTblImage1.Opacity = 0;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainLobbyFilter-OnHidefullTblClick" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Hide-empty toggle. It works like hide-full and is independent of it, so both can be on
        /// at once.
        /// </summary>
        void OnHideEmpTblClick(Object sender, EventArgs args)
        {
            try
            {
                if (RB_HideEmpttblImage.Opacity == 1)
                {
                    LobbyFilters.b_HideEmptyTbl = true;
                    RB_HideEmpttblImage.Opacity = 0;
                    RB_HideEmpttblImage1.Opacity = 1;
                }
                else
                {
                    LobbyFilters.b_HideEmptyTbl = false;
                    RB_HideEmpttblImage.Opacity = 1;
                    RB_HideEmpttblImage1.Opacity = 0;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainLobbyFilter-OnHideEmpTblClick" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Bad-beats toggle. It starts off after Reset, and the first tap sets b_BadBeatsTbl true.
        /// </summary>
        void OnBadBeatsTblClick(Object sender, EventArgs args)
        {
            try
            {
                if (RB_BadTablImage.Opacity == 1)
                {
                    LobbyFilters.b_BadBeatsTbl = true;
                    RB_BadTablImage.Opacity = 0;
                    RB_BadTablImage1.Opacity = 1;
                }
                else
                {
                    LobbyFilters.b_BadBeatsTbl = false;
                    RB_BadTablImage.Opacity = 1;
                    RB_BadTablImage1.Opacity = 0;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainLobbyFilter-OnBadBeatsTblClick" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Anonymous-table toggle, the last of the options that default to off.
        /// </summary>
        void OnAnonyamsTblClick(Object sender, EventArgs args)
        {
            try
            {
                if (RB_AnotblImage.Opacity == 1)
                {
                    LobbyFilters.b_AnonymousTbl = true;
                    RB_AnotblImage.Opacity = 0;
                    RB_AnotblImage1.Opacity = 1;
                }
                else
                {
                    LobbyFilters.b_AnonymousTbl = false;
                    RB_AnotblImage.Opacity = 1;
                    RB_AnotblImage1.Opacity = 0;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainLobbyFilter-OnAnonyamsTblClick" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Header for the game section. UpGame at 1 marks the section open and DownGame at 1 marks
        /// it closed. If neither is at 1, no branch runs and the tap does nothing.
        /// </summary>
        void OnGameClick(Object sender, EventArgs args)
        {
            try
            {
                if (UpGame.Opacity == 1)
                {
                    // The closing branch hides only the game menu and tornament13. The other
                    // sections keep whatever open or closed state they already had.
                    DownGame.Opacity = 1;
                    UpGame.Opacity = 0;
                    GameMenu.IsVisible = false;
                    tornament13.IsVisible = false;
                }
                else if (DownGame.Opacity == 1)
                {
                    // Opening the game section also closes the Limit, Players, Stakes, Others and
                    // GameType sections. Each gets its Down image at 1, its Up image at 0 and its
                    // menu hidden, so after this branch the game section is the only open one
                    // among them.
                    DownGame.Opacity = 0;
                    UpGame.Opacity = 1;
                    GameMenu.IsVisible = true;


                    DownLimit.Opacity = 1;
                    UpLimit.Opacity = 0;
                    LimitMenu.IsVisible = false;

                    DownPlayers.Opacity = 1;
                    UpPlayers.Opacity = 0;
                    PlayersMenu.IsVisible = false;

                    DownStakes.Opacity = 1;
                    UpStakes.Opacity = 0;
                    StakesMenu.IsVisible = false;

                    DownOthers.Opacity = 1;
                    UpOthers.Opacity = 0;
                    OthersMenu.IsVisible = false;

                    DownGameType.Opacity = 1;
                    UpGameType.Opacity = 0;
                    GameTypeMenu.IsVisible = false;
                    // tornament13 is hidden whether the game section opens or closes, so it never
                    // remains visible after this handler.
                    tornament13.IsVisible = false;
                }

            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so the section headers can be left in a
                // partly changed state.
                ModCommon.TraceLog("Error MainLobbyFilter-OnGameClick" + ex.Message.ToString());
            }
        }
    }
}
