/*
 * Drives a lobby filter panel: tapping a section header expands that section's drop-down menu and
 * collapses the other sections, and tapping a game-variant row toggles a pair of images and writes
 * a matching static flag on LobbyFilters. The open or closed state of each section is held only in
 * the opacity of its Up and Down arrow images, and the checked state of each variant only in the
 * opacity of its image pair, so the handlers read those opacities back as their state. Every click
 * handler wraps its work in a try block and sends any exception message to ModCommon.TraceLog
 * instead of letting it reach the caller. The constructor must finish InitializeComponent before
 * any handler runs, because all the named elements they touch are created there.
 */
using System;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Plugin.Settings;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.Menu
{
    public partial class MainLobbyFilters : ContentView
    {
		/// <summary>
		/// Public flag with the default value false; in this file it is read only by
		/// OnPropertyChanged, where a true value adds a read of filters.IsFocused before each
		/// property-change notification.
		/// </summary>
		public bool myfag;

		/// <summary>
		/// InitializeComponent builds the XAML tree and assigns the named fields such as UpLimit,
		/// LimitMenu and tornament13; until it returns, those fields are null.
		/// </summary>
		public MainLobbyFilters()
        {
            InitializeComponent();
        }
		/// <summary>
		/// Toggles the Limit section, using UpLimit.Opacity == 1 as "open" and DownLimit.Opacity ==
		/// 1 as "closed"; if neither image is exactly at opacity 1, for example at 0.5, neither
		/// branch runs and the tap does nothing.
		/// </summary>
		private void OnLimitClick(object sender, EventArgs args)
        {
            try
            {
                // Closing path: swap the arrows back to Down, hide the menu and also hide
                // tornament13, so that element is hidden whenever any section closes.
                if (UpLimit.Opacity == 1)
                {
					DownLimit.Opacity = 1;
					UpLimit.Opacity = 0;
					LimitMenu.IsVisible = false;
                    tornament13.IsVisible = false;
                }
                else if (DownLimit.Opacity == 1)
                {
					// Opening path: show this section's menu, then reset every other section
					// listed here to Down with its menu hidden, so that only one menu is open
					// after the tap.
					DownLimit.Opacity = 0;
					UpLimit.Opacity = 1;
					LimitMenu.IsVisible = true;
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
					DownGameType.Opacity = 1;
					UpGameType.Opacity = 0;
					GameTypeMenu.IsVisible = false;
                    tornament13.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainLobbyFilter-OnGameClick" + ex.Message.ToString());
            }
        }
		/// <summary>
		/// Same accordion pattern as OnLimitClick, keyed on the GameType arrow images: an open
		/// section closes, and a closed one opens while the other listed sections collapse.
		/// </summary>
		private void OnGameTypeClick(object sender, EventArgs args)
        {
            try
            {
                if (UpGameType.Opacity == 1)
                {
					DownGameType.Opacity = 1;
					UpGameType.Opacity = 0;
					GameTypeMenu.IsVisible = false;
                    tornament13.IsVisible = false;
                }
                else if (DownGameType.Opacity == 1)
                {
					DownGameType.Opacity = 0;
					UpGameType.Opacity = 1;
					GameTypeMenu.IsVisible = true;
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
                ModCommon.TraceLog("Error MainLobbyFilter-OnMoneyClick" + ex.Message.ToString());
            }
        }
		/// <summary>
		/// Checkbox-style toggle for one variant; two images are stacked and exactly one is kept at
		/// opacity 1. Example: with RB_TGameImage at 1, a tap sets b_TexasTbl to true, hides
		/// RB_TGameImage and shows RB_TGameImage1; the next tap finds RB_TGameImage at 0, takes the
		/// else branch and restores false.
		/// </summary>
		private void OnTexasClick(object sender, EventArgs args)
		{
			try
			{
				// The flag and the visible image are changed together, so the static flag on
				// LobbyFilters matches what the user sees.
				if (RB_TGameImage.Opacity == 1)
				{
					LobbyFilters.b_TexasTbl = true;
					RB_TGameImage.Opacity = 0;
					RB_TGameImage1.Opacity = 1;
				}
				else
				{
					// Any opacity other than exactly 1 counts as checked here, so this branch also
					// resets a partly faded image to the unchecked state.
					LobbyFilters.b_TexasTbl = false;
					RB_TGameImage.Opacity = 1;
					RB_TGameImage1.Opacity = 0;
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error OnTexasClick " + ex.Message.ToString() + ex.StackTrace);
			}
		}
		/// <summary>
		/// Same two-image toggle as OnTexasClick, writing b_TexasRITTbl from the RB_TexasRITImage
		/// pair.
		/// </summary>
		private void OnTexasRITClick(object sender, EventArgs args)
		{
			try
			{
				if (RB_TexasRITImage.Opacity == 1)
				{
					LobbyFilters.b_TexasRITTbl = true;
					RB_TexasRITImage.Opacity = 0;
					RB_TexasRITImage1.Opacity = 1;
				}
				else
				{
					LobbyFilters.b_TexasRITTbl = false;
					RB_TexasRITImage.Opacity = 1;
					RB_TexasRITImage1.Opacity = 0;
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error OnTexasRITClick " + ex.Message.ToString() + ex.StackTrace);
			}
		}
		/// <summary>
		/// Same two-image toggle, writing b_OmahaTbl from the RB_OmahaImage pair.
		/// </summary>
		private void OnOmahaClick(object sender, EventArgs args)
		{
			try
			{
				if (RB_OmahaImage.Opacity == 1)
				{
					LobbyFilters.b_OmahaTbl = true;
					RB_OmahaImage.Opacity = 0;
					RB_OmahaImage1.Opacity = 1;
				}
				else
				{
					LobbyFilters.b_OmahaTbl = false;
					RB_OmahaImage.Opacity = 1;
					RB_OmahaImage1.Opacity = 0;
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error OnTexasRITClick " + ex.Message.ToString() + ex.StackTrace);
			}
		}
		private void OnOmahaRITClick(object sender, EventArgs args)
		{
			try
			{
				if (RB_OmahaRITImage.Opacity == 1)
				{
					LobbyFilters.b_OmahaRITTbl = true;
					RB_OmahaRITImage.Opacity = 0;
					RB_OmahaRITImage1.Opacity = 1;
				}
				else
				{
					LobbyFilters.b_OmahaRITTbl = false;
					RB_OmahaRITImage.Opacity = 1;
					RB_OmahaRITImage1.Opacity = 0;
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error OnOmahaRITClick " + ex.Message.ToString() + ex.StackTrace);
			}
		}
		/// <summary>
		/// Same two-image toggle, writing b_Omaha5CardTbl from the RB_Omaha5Card pair.
		/// </summary>
		private void OnOmaha5CardClick(object sender, EventArgs args)
		{
			try
			{
				if (RB_Omaha5Card.Opacity == 1)
				{
					LobbyFilters.b_Omaha5CardTbl = true;
					RB_Omaha5Card.Opacity = 0;
					RB_Omaha5Card1.Opacity = 1;
				}
				else
				{
					LobbyFilters.b_Omaha5CardTbl = false;
					RB_Omaha5Card.Opacity = 1;
					RB_Omaha5Card1.Opacity = 0;
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error OnOmaha5CardClick " + ex.Message.ToString() + ex.StackTrace);
			}
		}
		private void OnOmaha5CardRITClick(object sender, EventArgs args)
		{
			try
			{
				if (RB_Omaha5CardRIT.Opacity == 1)
				{
					LobbyFilters.b_Omaha5CardRITTbl = true;
					RB_Omaha5CardRIT.Opacity = 0;
					RB_Omaha5CardRIT1.Opacity = 1;
				}
				else
				{
					LobbyFilters.b_Omaha5CardRITTbl = false;
					RB_Omaha5CardRIT.Opacity = 1;
					RB_Omaha5CardRIT1.Opacity = 0;
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error OnOmaha5CardRITClick " + ex.Message.ToString() + ex.StackTrace);
			}
		}
		private void OnOmaha6CardClick(object sender, EventArgs args)
		{
			try
			{
				if (RB_Omaha6Card.Opacity == 1)
				{
					LobbyFilters.b_Omaha6CardTbl = true;
					RB_Omaha6Card.Opacity = 0;
					RB_Omaha6Card1.Opacity = 1;
				}
				else
				{
					LobbyFilters.b_Omaha6CardTbl = false;
					RB_Omaha6Card.Opacity = 1;
					RB_Omaha6Card1.Opacity = 0;
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error OnOmaha6CardClick " + ex.Message.ToString() + ex.StackTrace);
			}
		}
		/// <summary>
		/// Same toggle; the flag is named b_Omaha6CardTblRITTbl and the second image
		/// RB_Omaha6Card1RIT, so a rename must keep these exact names in step with LobbyFilters and
		/// the XAML.
		/// </summary>
		private void OnOmaha6CardRITClick(object sender, EventArgs args)
		{
			try
			{
				if (RB_Omaha6CardRIT.Opacity == 1)
				{
					LobbyFilters.b_Omaha6CardTblRITTbl = true;
					RB_Omaha6CardRIT.Opacity = 0;
					RB_Omaha6Card1RIT.Opacity = 1;
				}
				else
				{
					LobbyFilters.b_Omaha6CardTblRITTbl = false;
					RB_Omaha6CardRIT.Opacity = 1;
					RB_Omaha6Card1RIT.Opacity = 0;
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error OnOmaha5CardRITClick " + ex.Message.ToString() + ex.StackTrace);
			}
		}
		private void OnOmaha7CardClick(object sender, EventArgs args)
		{
			try
			{
				if (RB_Omaha7Card.Opacity == 1)
				{
					LobbyFilters.b_Omaha7CardTbl = true;
					RB_Omaha7Card.Opacity = 0;
					RB_Omaha7Card1.Opacity = 1;
				}
				else
				{
					LobbyFilters.b_Omaha7CardTbl = false;
					RB_Omaha7Card.Opacity = 1;
					RB_Omaha7Card1.Opacity = 0;
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error OnOmaha7CardClick " + ex.Message.ToString() + ex.StackTrace);
			}
		}
		/// <summary>
		/// Same toggle for the 7-card variant, using b_Omaha7CardTblRITTbl and the RB_Omaha7CardRIT
		/// and RB_Omaha7Card1RIT images.
		/// </summary>
		private void OnOmaha7CardRITClick(object sender, EventArgs args)
		{
			try
			{
				if (RB_Omaha7CardRIT.Opacity == 1)
				{
					LobbyFilters.b_Omaha7CardTblRITTbl = true;
					RB_Omaha7CardRIT.Opacity = 0;
					RB_Omaha7Card1RIT.Opacity = 1;
				}
				else
				{
					LobbyFilters.b_Omaha7CardTblRITTbl = false;
					RB_Omaha7CardRIT.Opacity = 1;
					RB_Omaha7Card1RIT.Opacity = 0;
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error OnOmaha5CardRITClick " + ex.Message.ToString() + ex.StackTrace);
			}
		}
		/// <summary>
		/// Accordion toggle for the Players section; when it opens, the other sections listed are
		/// collapsed first and PlayersMenu is shown afterwards.
		/// </summary>
		private void OnPlayersClick(object sender, EventArgs args)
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

					// This section is marked open only after the other sections have been reset.
					DownPlayers.Opacity = 0;
					UpPlayers.Opacity = 1;
					PlayersMenu.IsVisible = true;
					DownGameType.Opacity = 1;
					UpGameType.Opacity = 0;
					GameTypeMenu.IsVisible = false;
                    tornament13.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainLobbyFilter-OnMoneyClick" + ex.Message.ToString());
            }
        }
		/// <summary>
		/// Accordion toggle for the Stakes section, keyed on the UpStakes and DownStakes opacities
		/// like the other section headers.
		/// </summary>
		private void OnStakesClick(object sender, EventArgs args)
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
					DownGameType.Opacity = 1;
					UpGameType.Opacity = 0;
					GameTypeMenu.IsVisible = false;
                    tornament13.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainLobbyFilter-OnStakesClick" + ex.Message.ToString());
            }
        }
		/// <summary>
		/// Accordion toggle for the Others section; its opening path is the only place in these
		/// handlers that sets tornament13 visible, and every other open or close path here hides
		/// it.
		/// </summary>
		private void OnOtherClick(object sender, EventArgs args)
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
					DownLimit.Opacity = 1;
					UpLimit.Opacity = 0;
					LimitMenu.IsVisible = false;
					DownGameType.Opacity = 1;
					UpGameType.Opacity = 0;
					GameTypeMenu.IsVisible = false;
                    // Shown together with OthersMenu; collapsing Others or opening any other
                    // section hides it again.
                    tornament13.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainLobbyFilter-OnOtherClick" + ex.Message.ToString());
            }
        }
		/// <summary>
		/// CallerMemberName fills propertyName with the calling member's name when no argument is
		/// given. When myfag is true, filters.IsFocused is read and the value is discarded before
		/// the base call runs.
		/// </summary>
		protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			if (myfag)
			{
				_ = filters.IsFocused;
			}
			// Calling the base method raises PropertyChanged, so skipping it would stop bindings
			// and listeners on this view from being told about changes.
			base.OnPropertyChanged(propertyName);
		}

        /// <summary>
        /// Has an empty body, so calling it has no effect.
        /// </summary>
        public static void test()
        {
        }
		/// <summary>
		/// Only forwards to the base implementation; no extra cleanup is done here when a child
		/// element is removed.
		/// </summary>
		protected override void OnChildRemoved(Element child)
		{
			base.OnChildRemoved(child);
		}
	}

}
