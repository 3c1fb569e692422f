/*
 * Runs a tournament filter panel. Each checkbox-style handler swaps a pair of overlaid images and
 * writes the matching boolean on TournamentFilters or LobbyFilters. The section handlers open and
 * close a set of collapsible menus, accordion style. No checked state is kept in this class: it is
 * read back from the opacity of the first image of each pair, so a flag and its two opacities must
 * always change together. The toggles only record flags, while the clear handler resets every flag
 * it touches, then calls TournamentFilters.ApplyFilters and raises ItemClicked_Reset. Each handler
 * catches its own exceptions and logs them through ModCommon.TraceLog instead of rethrowing.
 */
using TelviVia.Models;
using TelviVia.UtilityClasses;
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.Menu
{
	public partial class TourneyFilters : ContentView
	{
      /// <summary>
      /// Raised when the filters are cleared, so the lobby closes the panel and reloads its list.
      /// </summary>
      public event EventHandler ItemClicked_Reset;

      public TourneyFilters()
      {
         // InitializeComponent creates the named images, arrows and menus that every handler below
         // reads and writes, so it has to run before any click can be handled.
         InitializeComponent();
      }
   
      /// <summary>
      /// Toggles TournamentFilters.b_HideFullTourn through the RB_BadTablImage pair. Opacity 1 on
      /// the first image means unchecked, so a click sets the flag true, hides that image and shows
      /// RB_BadTablImage1. Any other opacity counts as checked and reverses all three values.
      /// </summary>
      void OnBadBeatsTblClick(Object sender, EventArgs args)
      {
         try
         {
            // The test is an exact match with 1. An opacity such as 0.5, set anywhere else, takes
            // the else branch and sets the flag false.
            if (RB_BadTablImage.Opacity == 1)
            {
               TournamentFilters.b_HideFullTourn = true;
               RB_BadTablImage.Opacity = 0;
               RB_BadTablImage1.Opacity = 1;
            }
            else
            {
               TournamentFilters.b_HideFullTourn = false;
               RB_BadTablImage.Opacity = 1;
               RB_BadTablImage1.Opacity = 0;
            }
         }
         catch (Exception ex)
         {
            // Only the exception message is logged and nothing is rethrown, so a failed click
            // leaves whatever values were already assigned before the failure.
            ModCommon.TraceLog("Error OnBadBeatsTblClick " + ex.Message.ToString());
         }
      }

      /// <summary>
      /// Same convention for b_TexasSng. From the cleared state (RB_TexasSNGImage at 0, flag true),
      /// a click takes the else branch, sets the flag false and shows the unchecked image again. A
      /// second click sets it back to true.
      /// </summary>
      void OnTSNGClick(Object sender, EventArgs args)
      {
         try
         {
            if (RB_TexasSNGImage.Opacity == 1)
            {
               TournamentFilters.b_TexasSng = true;
               RB_TexasSNGImage.Opacity = 0;
               RB_TexasSNGImage1.Opacity = 1;
            }
            else
            {
               TournamentFilters.b_TexasSng = false;
               RB_TexasSNGImage.Opacity = 1;
               RB_TexasSNGImage1.Opacity = 0;
            }
         }
         catch (Exception ex)
         {
            ModCommon.TraceLog("Error OnTSNGClick " + ex.Message.ToString());
         }
      }

      /// <summary>
      /// Toggles b_OmahaSng with the RB_OmahaSNGImage pair. The clear handler later sets this flag
      /// true and shows RB_OmahaSNGImage1, so both places must use the same image names.
      /// </summary>
      void OnOmahaSNGClick(Object sender, EventArgs args)
      {
         try
         {
            if (RB_OmahaSNGImage.Opacity == 1)
            {
               TournamentFilters.b_OmahaSng = true;
               RB_OmahaSNGImage.Opacity = 0;
               RB_OmahaSNGImage1.Opacity = 1;
            }
            else
            {
               TournamentFilters.b_OmahaSng = false;
               RB_OmahaSNGImage.Opacity = 1;
               RB_OmahaSNGImage1.Opacity = 0;
            }
         }
         catch (Exception ex)
         {
            ModCommon.TraceLog("Error OnTSNGClick " + ex.Message.ToString());
         }
      }

      /// <summary>
      /// Toggles b_TexasMtt. Like every toggle here, it writes only the flag; the tournament list
      /// is not filtered again until TournamentFilters.ApplyFilters runs, and in this class only
      /// the clear handler calls it.
      /// </summary>
      void OnTexasMTTClick(Object sender, EventArgs args)
      {
         try
         {
            if (RB_TexasMTTImage.Opacity == 1)
            {
               TournamentFilters.b_TexasMtt = true;
               RB_TexasMTTImage.Opacity = 0;
               RB_TexasMTTImage1.Opacity = 1;
            }
            else
            {
               TournamentFilters.b_TexasMtt = false;
               RB_TexasMTTImage.Opacity = 1;
               RB_TexasMTTImage1.Opacity = 0;
            }
         }
         catch (Exception ex)
         {
            ModCommon.TraceLog("Error OnTexasMTTClick " + ex.Message.ToString());
         }
      }

      /// <summary>
      /// Toggles b_OmahaMtt through the RB_OmahaMTTImage pair, using the rule that opacity 1 on the
      /// first image means unchecked.
      /// </summary>
      void OnOmahaMTTClick(Object sender, EventArgs args)
      {
         try
         {
            if (RB_OmahaMTTImage.Opacity == 1)
            {
               TournamentFilters.b_OmahaMtt = true;
               RB_OmahaMTTImage.Opacity = 0;
               RB_OmahaMTTImage1.Opacity = 1;
            }
            else
            {
               TournamentFilters.b_OmahaMtt = false;
               RB_OmahaMTTImage.Opacity = 1;
               RB_OmahaMTTImage1.Opacity = 0;
            }
         }
         catch (Exception ex)
         {
            ModCommon.TraceLog("Error OnTexasMTTClick " + ex.Message.ToString());
         }
      }

      /// <summary>
      /// Resets the panel to its defaults. Every speed, limit type, prize type, status and
      /// game-type flag becomes true, with its checked image shown. Private table, late
      /// registration, both hide-full flags and hide-empty become false, with their unchecked image
      /// shown.
      /// </summary>
      void onFilterClearClick(Object sender, EventArgs args)
      {
         try
         {
            // Each flag write is followed by the two opacities of its pair. The toggle handlers
            // later decide their branch from those opacities, so setting a flag without its images
            // would make the next click go the wrong way.
            LobbyFilters.b_SpeedNormal = true;
            RB_NormalImage.Opacity = 0;
            RB_NormalImage1.Opacity = 1;

            LobbyFilters.b_SpeedTurbo = true;
            RB_TurboImage.Opacity = 0;
            RB_TurboImage1.Opacity = 1;

            LobbyFilters.b_SpeedSuperTurbo = true;
            RB_SuperTbroImage.Opacity = 0;
            RB_SuperTbroImage1.Opacity = 1;


            LobbyFilters.b_NoLimit = true;
            RB_NoLimitImage.Opacity = 0;
            RB_NoLimitImage1.Opacity = 1;

            LobbyFilters.b_PotLimit = true;
            RB_PotLimitImage.Opacity = 0;
            RB_PotLimitImage1.Opacity = 1;

            LobbyFilters.b_BetLimit = true;
            RB_BetLimitImage.Opacity = 0;
            RB_BetLimitImage1.Opacity = 1;


            // Prize-type and status flags are on TournamentFilters, while the speed and limit
            // flags above are on LobbyFilters. The clear handler resets both groups in one pass.
            TournamentFilters.b_FreeRoll = true;
            RB_FreeRollImage.Opacity = 0;
            RB_FreeRollImage1.Opacity = 1;

            TournamentFilters.b_GuranantedTour = true;
            RB_GuranantedTourImage.Opacity = 0;
            RB_GuranantedTourImage1.Opacity = 1;

            TournamentFilters.b_NonGauranted = true;
            RB_NonGurImage.Opacity = 0;
            RB_NonGurImage1.Opacity = 1;

            TournamentFilters.b_AnnouncedStatus = true;
            RB_AnnouncedImage.Opacity = 0;
            RB_AnnouncedImage1.Opacity = 1;

            TournamentFilters.b_RegisteringStatus = true;
            RB_RegStatmage.Opacity = 0;
            RB_RegStatmage1.Opacity = 1;

            TournamentFilters.b_RunningStatus = true;
            RB_RunImage.Opacity = 0;
            RB_RunImage1.Opacity = 1;

            TournamentFilters.b_CancelledStatus = true;
            RB_CancelledImage.Opacity = 0;
            RB_CancelledImage1.Opacity = 1;

            TournamentFilters.b_FinishStatus = true;
            RB_FinishImage.Opacity = 0;
            RB_FinishImage1.Opacity = 1;

           
            // These opt-in options default to off. Putting the first image at opacity 1 marks them
            // unchecked, so the next toggle click turns them on.
            LobbyFilters.b_PrivateTbl = false;
            RB_PrivatetblImage.Opacity = 1;
            RB_PrivatetblImage1.Opacity = 0;
            TournamentFilters.b_LateRegistration = false; 
            RB_HideTblImage.Opacity = 1;
            RB_HideTblImage1.Opacity = 0;
            // Both hide-full flags are cleared here, but only the RB_BadTablImage pair shows them.
            // LobbyFilters.b_HideFullTbl is written nowhere else in this class.
            LobbyFilters.b_HideFullTbl = false;
            TournamentFilters.b_HideFullTourn = false;
            RB_BadTablImage.Opacity = 1;
            RB_BadTablImage1.Opacity = 0;

            LobbyFilters.b_HideEmptyTbl = false;
            RB_HideEmpttblImage.Opacity = 1;
            RB_HideEmpttblImage1.Opacity = 0;

            // The four game-type flags are reset last, each to true with its second image shown,
            // matching what a click on an unchecked toggle would produce.
            TournamentFilters.b_TexasMtt = true;
            RB_TexasMTTImage.Opacity = 0;
            RB_TexasMTTImage1.Opacity = 1;

            TournamentFilters.b_OmahaMtt = true;
            RB_OmahaMTTImage.Opacity = 0;
            RB_OmahaMTTImage1.Opacity = 1;

            TournamentFilters.b_TexasSng = true;
            RB_TexasSNGImage.Opacity = 0;
            RB_TexasSNGImage1.Opacity = 1;

            TournamentFilters.b_OmahaSng = true;
            RB_OmahaSNGImage.Opacity = 0;
            RB_OmahaSNGImage1.Opacity = 1;

            // ApplyFilters is called only after every flag above is written, so it works on the
            // full default set. The event is raised after it, so a listener runs once the filters
            // have been applied.
            TournamentFilters.ApplyFilters();
            // The clear click's own sender and args are passed straight through to the
            // subscribers.
            ItemClicked_Reset(sender, args);
         }
         catch (Exception ex)
         {
            ModCommon.TraceLog("Error TournyFilters-onFilterClearClick" + ex.Message.ToString());
         }
      }

      /// <summary>
      /// Header for the game section. Opacity 1 on UpGame means the section is expanded, so a click
      /// collapses GameMenu. Otherwise, if DownGame is at opacity 1, the click expands GameMenu and
      /// collapses the Limit, Money, Players, Stakes and Others sections. If neither arrow is at
      /// opacity 1, nothing changes.
      /// </summary>
      void OnGameClick(object sender, EventArgs args)
      {
         try
         {
            if (UpGame.Opacity == 1)
            {
               DownGame.Opacity = 1;
               UpGame.Opacity = 0;
               GameMenu.IsVisible = false;
               // tornament13 is hidden on every path here; only expanding the Others section shows
               // it.
               tornament13.IsVisible = false;
            }
            else if (DownGame.Opacity == 1)
            {
               DownGame.Opacity = 0;
               UpGame.Opacity = 1;
               GameMenu.IsVisible = true;

               // Each section the click closes gets its Down arrow at 1, its Up arrow at 0 and its
               // menu hidden. This is the same state the header handlers test, so a later click on
               // that header expands it again.
               DownLimit.Opacity = 1;
               UpLimit.Opacity = 0;
               LimitMenu.IsVisible = false;

               DownMoney.Opacity = 1;
               UpMoney.Opacity = 0;
               MoneyMenu.IsVisible = false;

               DownPlayers.Opacity = 1;
               UpPlayers.Opacity = 0;
               PlayersMenu.IsVisible = false;

               DownStakes.Opacity = 1;
               UpStakes.Opacity = 0;
               StakesMenu.IsVisible = false;

               DownOthers.Opacity = 1;
               UpOthers.Opacity = 0;
               OthersMenu.IsVisible = false;
               tornament13.IsVisible = false;
            }
         }
         catch (Exception ex)
         {
            ModCommon.TraceLog("Error TournyFilters-OnGameClick" + ex.Message.ToString());
         }
      }

      /// <summary>
      /// Same pattern for LimitMenu with the UpLimit/DownLimit arrows. Expanding it collapses the
      /// Money, Game, Players, Stakes and Others sections.
      /// </summary>
      void OnLimitClick(object sender, EventArgs args)
      {
         try
         {
            if (UpLimit.Opacity == 1)
            {
               DownLimit.Opacity = 1;
               UpLimit.Opacity = 0;
               LimitMenu.IsVisible = false;
               tornament13.IsVisible = false;
            }
            else if (DownLimit.Opacity == 1)
            {
               DownLimit.Opacity = 0;
               UpLimit.Opacity = 1;
               LimitMenu.IsVisible = true;

               DownMoney.Opacity = 1;
               UpMoney.Opacity = 0;
               MoneyMenu.IsVisible = false;

               GameMenu.IsVisible = false;
               DownGame.Opacity = 1;
               UpGame.Opacity = 0;

               DownPlayers.Opacity = 1;
               UpPlayers.Opacity = 0;
               PlayersMenu.IsVisible = false;

               DownStakes.Opacity = 1;
               UpStakes.Opacity = 0;
               StakesMenu.IsVisible = false;

               DownOthers.Opacity = 1;
               UpOthers.Opacity = 0;
               OthersMenu.IsVisible = false;
               tornament13.IsVisible = false;
            }
         }
         catch (Exception ex)
         {
            ModCommon.TraceLog("Error TournyFilters-OnLimitClick" + ex.Message.ToString());
         }
      }

      /// <summary>
      /// Drives MoneyMenu through the UpMoney/DownMoney arrows. Expanding it collapses the Game,
      /// Players, Stakes, Others and Limit sections.
      /// </summary>
      void OnGameTypeClick(object sender, EventArgs args)
      {
         try
         {
            if (UpMoney.Opacity == 1)
            {
               DownMoney.Opacity = 1;
               UpMoney.Opacity = 0;
               MoneyMenu.IsVisible = false;
               tornament13.IsVisible = false;
            }
            else if (DownMoney.Opacity == 1)
            {
               DownMoney.Opacity = 0;
               UpMoney.Opacity = 1;
               MoneyMenu.IsVisible = true;

               GameMenu.IsVisible = false;
               DownGame.Opacity = 1;
               UpGame.Opacity = 0;

               DownPlayers.Opacity = 1;
               UpPlayers.Opacity = 0;
               PlayersMenu.IsVisible = false;

               DownStakes.Opacity = 1;
               UpStakes.Opacity = 0;
               StakesMenu.IsVisible = false;

               DownOthers.Opacity = 1;
               UpOthers.Opacity = 0;
               OthersMenu.IsVisible = false;

               DownLimit.Opacity = 1;
               UpLimit.Opacity = 0;
               LimitMenu.IsVisible = false;
               tornament13.IsVisible = false;
            }
         }
         catch (Exception ex)
         {
            ModCommon.TraceLog("Error TournyFilters-OnGameTypeClick" + ex.Message.ToString());
         }
      }

      /// <summary>
      /// Same pattern for PlayersMenu. Collapsing it hides only that menu and tornament13.
      /// </summary>
      void OnPlayersClick(object sender, EventArgs args)
      {
         try
         {
            if (UpPlayers.Opacity == 1)
            {
               DownPlayers.Opacity = 1;
               UpPlayers.Opacity = 0;
               PlayersMenu.IsVisible = false;
               tornament13.IsVisible = false;
            }
            else if (DownPlayers.Opacity == 1)
            {
               // Here the other sections are collapsed before PlayersMenu is shown. Each line sets
               // a different element, so the order makes no visible difference.
               GameMenu.IsVisible = false;
               DownGame.Opacity = 1;
               UpGame.Opacity = 0;

               DownStakes.Opacity = 1;
               UpStakes.Opacity = 0;
               StakesMenu.IsVisible = false;

               DownOthers.Opacity = 1;
               UpOthers.Opacity = 0;
               OthersMenu.IsVisible = false;

               DownLimit.Opacity = 1;
               UpLimit.Opacity = 0;
               LimitMenu.IsVisible = false;

               DownMoney.Opacity = 1;
               UpMoney.Opacity = 0;
               MoneyMenu.IsVisible = false;


               DownPlayers.Opacity = 0;
               UpPlayers.Opacity = 1;
               PlayersMenu.IsVisible = true;
               tornament13.IsVisible = false;
            }
         }
         catch (Exception ex)
         {
            ModCommon.TraceLog("Error TournyFilters-OnPlayersClick" + ex.Message.ToString());
         }
      }

      /// <summary>
      /// Same pattern for StakesMenu. Expanding it collapses the Game, Players, Others and Money
      /// sections.
      /// </summary>
      void OnStakesClick(object sender, EventArgs args)
      {
         try
         {
            if (UpStakes.Opacity == 1)
            {
               DownStakes.Opacity = 1;
               UpStakes.Opacity = 0;
               StakesMenu.IsVisible = false;
               tornament13.IsVisible = false;
            }
            else if (DownStakes.Opacity == 1)
            {
               DownStakes.Opacity = 0;
               UpStakes.Opacity = 1;
               StakesMenu.IsVisible = true;

               GameMenu.IsVisible = false;
               DownGame.Opacity = 1;
               UpGame.Opacity = 0;

               DownPlayers.Opacity = 1;
               UpPlayers.Opacity = 0;
               PlayersMenu.IsVisible = false;

               DownOthers.Opacity = 1;
               UpOthers.Opacity = 0;
               OthersMenu.IsVisible = false;

               DownMoney.Opacity = 1;
               UpMoney.Opacity = 0;
               MoneyMenu.IsVisible = false;
               tornament13.IsVisible = false;
            }
         }
         catch (Exception ex)
         {
            ModCommon.TraceLog("Error TournyFilters-OnStakesClick" + ex.Message.ToString());
         }
      }

      /// <summary>
      /// Same pattern for OthersMenu. Expanding it collapses the Game, Players, Stakes, Money and
      /// Limit sections. It is the only path that makes tornament13 visible, and collapsing Others
      /// hides it again.
      /// </summary>
      void OnOtherClick(object sender, EventArgs args)
      {
         try
         {
            if (UpOthers.Opacity == 1)
            {
               DownOthers.Opacity = 1;
               UpOthers.Opacity = 0;
               OthersMenu.IsVisible = false;
               tornament13.IsVisible = false;
            }
            else if (DownOthers.Opacity == 1)
            {
               DownOthers.Opacity = 0;
               UpOthers.Opacity = 1;
               OthersMenu.IsVisible = true;

               GameMenu.IsVisible = false;
               DownGame.Opacity = 1;
               UpGame.Opacity = 0;

               DownPlayers.Opacity = 1;
               UpPlayers.Opacity = 0;
               PlayersMenu.IsVisible = false;

               DownStakes.Opacity = 1;
               UpStakes.Opacity = 0;
               StakesMenu.IsVisible = false;

               DownMoney.Opacity = 1;
               UpMoney.Opacity = 0;
               MoneyMenu.IsVisible = false;

               DownLimit.Opacity = 1;
               UpLimit.Opacity = 0;
               LimitMenu.IsVisible = false;
               // tornament13 is shown together with OthersMenu, so it is visible only while the
               // Others section is open.
               tornament13.IsVisible = true;

            }
         }
         catch (Exception ex)
         {
            ModCommon.TraceLog("Error TournyFilters-OnStakesClick" + ex.Message.ToString());
         }
      }

      /// <summary>
      /// Toggles the No Limit filter, with the same opacity convention as the game toggles.
      /// </summary>
      void OnNoLimitClick(Object sender, EventArgs args)
      {
         try
         {
            // Opacity 1 on RB_NoLimitImage means unchecked, so the click sets
            // LobbyFilters.b_NoLimit true and shows RB_NoLimitImage1. After a clear, the first
            // click turns the flag off.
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
            ModCommon.TraceLog("Error OnNoLimitClick " + ex.Message.ToString());
         }
      }

      /// <summary>
      /// Toggles the Pot Limit filter, with the same opacity convention as the game toggles.
      /// </summary>
      void OnPotLimitClick(Object sender, EventArgs args)
      {
         try
         {
            // Only b_PotLimit and its images change here. Nothing is applied until ApplyFilters
            // runs.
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
            ModCommon.TraceLog("Error OnPotLimitClick " + ex.Message.ToString());
         }
      }

      /// <summary>
      /// Toggles the Fixed Limit filter, with the same opacity convention as the game toggles.
      /// </summary>
      void OnBetLimitClick(Object sender, EventArgs args)
      {
         try
         {
            // b_BetLimit is the flag behind this option. The clear handler sets it true and shows
            // RB_BetLimitImage1, so the first click after a clear turns it off.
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
            ModCommon.TraceLog("Error OnBetLimitClick " + ex.Message.ToString());
         }
      }

      /// <summary>
      /// Toggles the Freeroll filter, with the same opacity convention as the game toggles.
      /// </summary>
      void OnFreeRollClick(Object sender, EventArgs args)
      {
         try
         {
            // b_FreeRoll is on TournamentFilters, unlike the limit flags above, which are on
            // LobbyFilters.
            if (RB_FreeRollImage.Opacity == 1)
            {
               TournamentFilters.b_FreeRoll = true;
               RB_FreeRollImage.Opacity = 0;
               RB_FreeRollImage1.Opacity = 1;
            }
            else
            {
               TournamentFilters.b_FreeRoll = false;
               RB_FreeRollImage.Opacity = 1;
               RB_FreeRollImage1.Opacity = 0;
            }
         }
         catch (Exception ex)
         {
            ModCommon.TraceLog("Error OnFreeRollClick " + ex.Message.ToString());
         }
      }

      /// <summary>
      /// Toggles the Guaranteed filter, with the same opacity convention as the game toggles.
      /// </summary>
      void OnGuaranteedClick(Object sender, EventArgs args)
      {
         try
         {
            // b_GuranantedTour and the RB_GuranantedTourImage pair use the same names here as in
            // the clear handler, so renaming one means renaming both.
            if (RB_GuranantedTourImage.Opacity == 1)
            {
               TournamentFilters.b_GuranantedTour = true;
               RB_GuranantedTourImage.Opacity = 0;
               RB_GuranantedTourImage1.Opacity = 1;
            }
            else
            {
               TournamentFilters.b_GuranantedTour = false;
               RB_GuranantedTourImage.Opacity = 1;
               RB_GuranantedTourImage1.Opacity = 0;
            }
         }
         catch (Exception ex)
         {
            ModCommon.TraceLog("Error OnGuaranteedClick " + ex.Message.ToString());
         }
      }

      /// <summary>
      /// Toggles the Non Guaranteed filter, with the same opacity convention as the game toggles.
      /// </summary>
      void OnNonGuaranteedClick(Object sender, EventArgs args)
      {
         try
         {
            // The guaranteed and non-guaranteed flags are separate; this handler changes only
            // b_NonGauranted and never reads the other flag.
            if (RB_NonGurImage.Opacity == 1)
            {
               TournamentFilters.b_NonGauranted = true;
               RB_NonGurImage.Opacity = 0;
               RB_NonGurImage1.Opacity = 1;
            }
            else
            {
               TournamentFilters.b_NonGauranted = false;
               RB_NonGurImage.Opacity = 1;
               RB_NonGurImage1.Opacity = 0;
            }
         }
         catch (Exception ex)
         {
            ModCommon.TraceLog("Error OnNonGuaranteedClick " + ex.Message.ToString());
         }
      }

      /// <summary>
      /// Toggles the Normal filter, with the same opacity convention as the game toggles.
      /// </summary>
      void OnSpeedNormalClick(Object sender, EventArgs args)
      {
         try
         {
            // b_SpeedNormal is on LobbyFilters. Starting with RB_NormalImage at 0 after a clear, a
            // click sets the flag false and puts that image back to 1.
            if (RB_NormalImage.Opacity == 1)
            {
               LobbyFilters.b_SpeedNormal = true;
               RB_NormalImage.Opacity = 0;
               RB_NormalImage1.Opacity = 1;
            }
            else
            {
               LobbyFilters.b_SpeedNormal = false;
               RB_NormalImage.Opacity = 1;
               RB_NormalImage1.Opacity = 0;
            }
         }
         catch (Exception ex)
         {
            ModCommon.TraceLog("Error OnSpeedNormalClick " + ex.Message.ToString());
         }
      }

      /// <summary>
      /// Toggles the Turbo filter, with the same opacity convention as the game toggles.
      /// </summary>
      void OnSpeedTurboClick(Object sender, EventArgs args)
      {
         try
         {
            // Same convention for b_SpeedTurbo with the RB_TurboImage pair.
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
            ModCommon.TraceLog("Error OnSpeedTurboClick " + ex.Message.ToString());
         }
      }

      /// <summary>
      /// Toggles the Super Turbo filter, with the same opacity convention as the game toggles.
      /// </summary>
      void OnSpeedSpTurboClick(Object sender, EventArgs args)
      {
         try
         {
            // Same convention for b_SpeedSuperTurbo with the RB_SuperTbroImage pair. The three
            // speed flags are independent, so any combination of them can be set.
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
            ModCommon.TraceLog("Error OnSpeedSpTurboClick " + ex.Message.ToString());
         }
      }

      /// <summary>
      /// Toggles the Announced filter, with the same opacity convention as the game toggles.
      /// </summary>
      void OnAnnouncedClick(Object sender, EventArgs args)
      {
         try
         {
            // Toggles b_AnnouncedStatus. The five status flags below are all set true by the clear
            // handler and can each be turned off separately here.
            if (RB_AnnouncedImage.Opacity == 1)
            {
               TournamentFilters.b_AnnouncedStatus = true;
               RB_AnnouncedImage.Opacity = 0;
               RB_AnnouncedImage1.Opacity = 1;
            }
            else
            {
               TournamentFilters.b_AnnouncedStatus = false;
               RB_AnnouncedImage.Opacity = 1;
               RB_AnnouncedImage1.Opacity = 0;
            }
         }
         catch (Exception ex)
         {
            ModCommon.TraceLog("Error OnAnnouncedClick " + ex.Message.ToString());
         }
      }

      /// <summary>
      /// Toggles the Registering filter, with the same opacity convention as the game toggles.
      /// </summary>
      void OnRegisteringClick(Object sender, EventArgs args)
      {
         try
         {
            // The image pair is named RB_RegStatmage/RB_RegStatmage1, and the clear handler uses
            // the same names.
            if (RB_RegStatmage.Opacity == 1)
            {
               TournamentFilters.b_RegisteringStatus = true;
               RB_RegStatmage.Opacity = 0;
               RB_RegStatmage1.Opacity = 1;
            }
            else
            {
               TournamentFilters.b_RegisteringStatus = false;
               RB_RegStatmage.Opacity = 1;
               RB_RegStatmage1.Opacity = 0;
            }
         }
         catch (Exception ex)
         {
            ModCommon.TraceLog("Error OnRegisteringClick " + ex.Message.ToString());
         }
      }

      /// <summary>
      /// Toggles the Running filter, with the same opacity convention as the game toggles.
      /// </summary>
      void OnRunningClick(Object sender, EventArgs args)
      {
         try
         {
            // Same convention for b_RunningStatus with the RB_RunImage pair.
            if (RB_RunImage.Opacity == 1)
            {
               TournamentFilters.b_RunningStatus = true;
               RB_RunImage.Opacity = 0;
               RB_RunImage1.Opacity = 1;
            }
            else
            {
               TournamentFilters.b_RunningStatus = false;
               RB_RunImage.Opacity = 1;
               RB_RunImage1.Opacity = 0;
            }
         }
         catch (Exception ex)
         {
            ModCommon.TraceLog("Error OnRunningClick " + ex.Message.ToString());
         }
      }

      /// <summary>
      /// Toggles the Cancelled filter, with the same opacity convention as the game toggles.
      /// </summary>
      void OnCancelledClick(Object sender, EventArgs args)
      {
         try
         {
            // Same convention for b_CancelledStatus with the RB_CancelledImage pair.
            if (RB_CancelledImage.Opacity == 1)
            {
               TournamentFilters.b_CancelledStatus = true;
               RB_CancelledImage.Opacity = 0;
               RB_CancelledImage1.Opacity = 1;
            }
            else
            {
               TournamentFilters.b_CancelledStatus = false;
               RB_CancelledImage.Opacity = 1;
               RB_CancelledImage1.Opacity = 0;
            }
         }
         catch (Exception ex)
         {
            ModCommon.TraceLog("Error OnCancelledClick " + ex.Message.ToString());
         }
      }

      /// <summary>
      /// Toggles the Finished filter, with the same opacity convention as the game toggles.
      /// </summary>
      void OnFinishedClick(Object sender, EventArgs args)
      {
         try
         {
            // Same convention for b_FinishStatus with the RB_FinishImage pair.
            if (RB_FinishImage.Opacity == 1)
            {
               TournamentFilters.b_FinishStatus = true;
               RB_FinishImage.Opacity = 0;
               RB_FinishImage1.Opacity = 1;
            }
            else
            {
               TournamentFilters.b_FinishStatus = false;
               RB_FinishImage.Opacity = 1;
               RB_FinishImage1.Opacity = 0;
            }
         }
         catch (Exception ex)
         {
            ModCommon.TraceLog("Error OnFinishedClick " + ex.Message.ToString());
         }
      }

      /// <summary>
      /// Toggles the Private filter, with the same opacity convention as the game toggles.
      /// </summary>
      void OnPrivateTblClick(Object sender, EventArgs args)
      {
         try
         {
            // b_PrivateTbl defaults to false after a clear, with RB_PrivatetblImage at 1. The
            // first click afterwards turns it on.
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
            ModCommon.TraceLog("Error OnPrivateTblClick " + ex.Message.ToString());
         }
      }

      /// <summary>
      /// Toggles the Late Registration filter, with the same opacity convention as the game toggles.
      /// </summary>
      void OnLateRegClick(Object sender, EventArgs args)
      {
         try
         {
            // Late registration is stored in TournamentFilters.b_LateRegistration but shown by the
            // RB_HideTblImage pair. The clear handler resets that pair to unchecked along with the
            // flag.
            if (RB_HideTblImage.Opacity == 1)
            {
               TournamentFilters.b_LateRegistration = true;
               RB_HideTblImage.Opacity = 0;
               RB_HideTblImage1.Opacity = 1;
            }
            else
            {
               TournamentFilters.b_LateRegistration = false;
               RB_HideTblImage.Opacity = 1;
               RB_HideTblImage1.Opacity = 0;
            }
         }
         catch (Exception ex)
         {
            ModCommon.TraceLog("Error OnLateRegClick " + ex.Message.ToString());
         }
      }

      /// <summary>
      /// Toggles the Hide Empty filter, with the same opacity convention as the game toggles.
      /// </summary>
      void OnHideEmptyTblClick(Object sender, EventArgs args)
      {
         try
         {
            // b_HideEmptyTbl defaults to false after a clear. Opacity 1 on RB_HideEmpttblImage
            // sends a click into the branch that sets it true.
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
            ModCommon.TraceLog("Error OnHideEmptyTblClick " + ex.Message.ToString());
         }
      }
	}
}
