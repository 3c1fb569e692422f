/*
 * Drives a two-section side menu of game types: a lobby section of cash-game variants and a global
 * section of SNG and MTT events, each opened or closed from its own header. Every option is drawn
 * as a pair of overlaid images, a base one and a '1' one, and the option is marked by setting one
 * of the pair to opacity 1 and the other to 0. Each option handler marks its own pair, resets the
 * other pairs it lists, and then raises ClubItemClicked with a fixed string key so the host can
 * react. The two header handlers toggle the sections so that opening one closes the other.
 */
using System;

using Xamarin.Forms;
using Plugin.Multilingual;

using RoundedBoxView.Forms.Plugin.Abstractions;

namespace TelviVia.Views.Menu
{
    public partial class CareerMainMenu : ContentView
    {
        /// <summary>
        /// Raised by every option handler with that option's string key, after the images are
        /// updated; a handler must be subscribed before any option is tapped, since each handler
        /// calls the event without a null check.
        /// </summary>
        public event CareerMenuDelegate ClubItemClicked;

        public CareerMainMenu()
        {
            InitializeComponent();
            // The view is its own binding context, so bindings in the markup resolve against this
            // class's members.
            BindingContext = this;

            // Start with the lobby section open and the global section closed, the same state
            // OnLobbyClick produces when it opens the lobby.
            LobbyMenu.IsVisible = true;
            GlobalMenu.IsVisible = false;

        }

        #region - CASHGAME
        void OnCashGameTexasClick(object sender, EventArgs args)
        {
            // The '1' image at opacity 0 means Texas is not the current choice, and only then are
            // the pairs swapped; tapping the already marked option skips the reset but still
            // raises the event. Exact comparison with 0 works because these opacities are only
            // ever assigned 0 or 1 here.
            if(RB_TexasImageLB1.Opacity==0)
            {
                // Show the Texas '1' image and return every other option pair, cash-game and
                // global alike, to its base image so that just one option stands out.
                RB_TexasImageLB1.Opacity = 1;
                RB_TexasImageLB.Opacity = 0;
                RB_OmahaImageLB.Opacity = 1;
                RB_OmahaImageLB1.Opacity = 0;
                RB_MTTGTImage.Opacity = 1;
                RB_MTTGTImage1.Opacity = 0;
                RB_SNGGTImage.Opacity = 1;
                RB_SNGGTImage1.Opacity = 0;
                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;
                RB_ORIT.Opacity = 1;
                RB_ORIT1.Opacity = 0;
                RB_O5Card.Opacity = 1;
                RB_O5Card1.Opacity = 0;
                RB_ORIT5Card.Opacity = 1;
                RB_ORIT5Card1.Opacity = 0;
                RB_O6Card.Opacity = 1;
                RB_O6Card1.Opacity = 0;
            }
            // Runs whether or not the images changed; the key string is all the host receives to
            // tell the options apart.
            ClubItemClicked("CashGameTexas");
        }
        /// <summary>
        /// Same pattern as OnCashGameTexasClick, guarded by the Omaha '1' image.
        /// </summary>
        void OnCashGameOmahaClick(object sender, EventArgs args)
        {
            if(RB_OmahaImageLB1.Opacity==0)
            {
                RB_OmahaImageLB1.Opacity = 1;
                RB_OmahaImageLB.Opacity = 0;
                RB_TexasImageLB.Opacity = 1;
                RB_TexasImageLB1.Opacity = 0;
                RB_MTTGTImage.Opacity = 1;
                RB_MTTGTImage1.Opacity = 0;
                RB_SNGGTImage.Opacity = 1;
                RB_SNGGTImage1.Opacity = 0;
                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;
                RB_ORIT.Opacity = 1;
                RB_ORIT1.Opacity = 0;
                RB_O5Card.Opacity = 1;
                RB_O5Card1.Opacity = 0;
                RB_ORIT5Card.Opacity = 1;
                RB_ORIT5Card1.Opacity = 0;
                RB_O6Card.Opacity = 1;
                RB_O6Card1.Opacity = 0;
            }
            ClubItemClicked("CashGameOmaha");
        }

        /// <summary>
        /// Same pattern for Texas RIT; the event key is spelled "CashGameTexasRTI", unlike the RIT
        /// in the handler and image names, so a listener comparing keys must use that exact
        /// spelling.
        /// </summary>
        void OnCashGameTexasRITClick(object sender, EventArgs args)
        {
            if (RB_TRIT1.Opacity == 0)
            {
                RB_TRIT.Opacity = 0;
                RB_TRIT1.Opacity = 1;
                RB_OmahaImageLB.Opacity = 1;
                RB_OmahaImageLB1.Opacity = 0;
                RB_TexasImageLB.Opacity = 1;
                RB_TexasImageLB1.Opacity = 0;
                RB_MTTGTImage.Opacity = 1;
                RB_MTTGTImage1.Opacity = 0;
                RB_SNGGTImage.Opacity = 1;
                RB_SNGGTImage1.Opacity = 0;
                RB_ORIT.Opacity = 1;
                RB_ORIT1.Opacity = 0;
                RB_O5Card.Opacity = 1;
                RB_O5Card1.Opacity = 0;
                RB_ORIT5Card.Opacity = 1;
                RB_ORIT5Card1.Opacity = 0;
                RB_O6Card.Opacity = 1;
                RB_O6Card1.Opacity = 0;
            }
            ClubItemClicked("CashGameTexasRTI");
        }

        /// <summary>
        /// Same pattern for Omaha RIT, raising the key "CashGameOmahaRTI" with the same RTI
        /// spelling as the Texas variant.
        /// </summary>
        void OnCashGameOmahaRITClick(object sender, EventArgs args)
        {
            if (RB_ORIT1.Opacity == 0)
            {
                RB_ORIT.Opacity = 0;
                RB_ORIT1.Opacity = 1;
                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;
                RB_OmahaImageLB.Opacity = 1;
                RB_OmahaImageLB1.Opacity = 0;
                RB_TexasImageLB.Opacity = 1;
                RB_TexasImageLB1.Opacity = 0;
                RB_MTTGTImage.Opacity = 1;
                RB_MTTGTImage1.Opacity = 0;
                RB_SNGGTImage.Opacity = 1;
                RB_SNGGTImage1.Opacity = 0;
                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;
                RB_O5Card.Opacity = 1;
                RB_O5Card1.Opacity = 0;
                RB_ORIT5Card.Opacity = 1;
                RB_ORIT5Card1.Opacity = 0;
                RB_O6Card.Opacity = 1;
                RB_O6Card1.Opacity = 0;
            }
            ClubItemClicked("CashGameOmahaRTI");
        }

        /// <summary>
        /// Same pattern for Omaha 5 Card, guarded by the RB_O5Card1 image.
        /// </summary>
        void OnCashGameOmaha5CardClick(object sender, EventArgs args)
        {
            if (RB_O5Card1.Opacity == 0)
            {
                RB_O5Card.Opacity = 0;
                RB_O5Card1.Opacity = 1;
                RB_ORIT5Card.Opacity = 1;
                RB_ORIT5Card1.Opacity = 0;
                RB_ORIT.Opacity = 1;
                RB_ORIT1.Opacity = 0;
                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;
                RB_OmahaImageLB.Opacity = 1;
                RB_OmahaImageLB1.Opacity = 0;
                RB_TexasImageLB.Opacity = 1;
                RB_TexasImageLB1.Opacity = 0;
                RB_MTTGTImage.Opacity = 1;
                RB_MTTGTImage1.Opacity = 0;
                RB_SNGGTImage.Opacity = 1;
                RB_SNGGTImage1.Opacity = 0;
                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;
                RB_O6Card.Opacity = 1;
                RB_O6Card1.Opacity = 0;
            }
            ClubItemClicked("CashGameOmaha5Card");
        }

        /// <summary>
        /// Same pattern for Omaha 6 Card, guarded by the RB_O6Card1 image.
        /// </summary>
        void OnCashGameOmaha6CardClick(object sender, EventArgs args)
        {
            if (RB_O6Card1.Opacity == 0)
            {
                RB_O6Card.Opacity = 0;
                RB_O6Card1.Opacity = 1;
                RB_O5Card.Opacity = 1;
                RB_O5Card1.Opacity = 0;
                RB_ORIT5Card.Opacity = 1;
                RB_ORIT5Card1.Opacity = 0;
                RB_ORIT.Opacity = 1;
                RB_ORIT1.Opacity = 0;
                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;
                RB_OmahaImageLB.Opacity = 1;
                RB_OmahaImageLB1.Opacity = 0;
                RB_TexasImageLB.Opacity = 1;
                RB_TexasImageLB1.Opacity = 0;
                RB_MTTGTImage.Opacity = 1;
                RB_MTTGTImage1.Opacity = 0;
                RB_SNGGTImage.Opacity = 1;
                RB_SNGGTImage1.Opacity = 0;
                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;
            }
            ClubItemClicked("CashGameOmaha6Card");
        }

        /// <summary>
        /// Same pattern for Omaha RIT 5 Card; its key "CashGameOmahaRIT5Card" uses RIT, not the RTI
        /// of the other two RIT keys.
        /// </summary>
        void OnCashGameOmahaRIT5CardClick(object sender, EventArgs args)
        {
            if (RB_ORIT5Card1.Opacity == 0)
            {
                RB_ORIT5Card.Opacity = 0;
                RB_ORIT5Card1.Opacity = 1;
                RB_O5Card.Opacity = 1;
                RB_O5Card1.Opacity = 0;
                RB_ORIT.Opacity = 1;
                RB_ORIT1.Opacity = 0;
                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;
                RB_OmahaImageLB.Opacity = 1;
                RB_OmahaImageLB1.Opacity = 0;
                RB_TexasImageLB.Opacity = 1;
                RB_TexasImageLB1.Opacity = 0;
                RB_MTTGTImage.Opacity = 1;
                RB_MTTGTImage1.Opacity = 0;
                RB_SNGGTImage.Opacity = 1;
                RB_SNGGTImage1.Opacity = 0;
                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;
                RB_O6Card.Opacity = 1;
                RB_O6Card1.Opacity = 0;
            }
            ClubItemClicked("CashGameOmahaRIT5Card");
        }
        #endregion

        #region - GLOBALEVENTS
        /// <summary>
        /// Selecting global SNG resets only the Texas, Omaha and MTT pairs; the RIT and card-count
        /// pairs keep whatever opacity they had.
        /// </summary>
        void OnGlobalSNGClick(object sender, EventArgs args)
        {
            if (RB_SNGGTImage1.Opacity == 0)
            {
                RB_SNGGTImage1.Opacity = 1;
                RB_SNGGTImage.Opacity = 0;
                RB_TexasImageLB.Opacity = 1;
                RB_TexasImageLB1.Opacity = 0;
                RB_OmahaImageLB.Opacity = 1;
                RB_OmahaImageLB1.Opacity = 0;
                RB_MTTGTImage.Opacity = 1;
                RB_MTTGTImage1.Opacity = 0;
            }

            ClubItemClicked("GlobalSNG");
        }

        /// <summary>
        /// Selecting global MTT resets only the Texas, Omaha and SNG pairs, leaving the RIT and
        /// card-count pairs unchanged.
        /// </summary>
        void OnGlobalMTTClick(object sender, EventArgs args)
        {
            if (RB_MTTGTImage1.Opacity == 0)
            {                
                RB_MTTGTImage1.Opacity = 1;
                RB_MTTGTImage.Opacity = 0;
                RB_TexasImageLB.Opacity = 1;
                RB_TexasImageLB1.Opacity = 0;
                RB_OmahaImageLB.Opacity = 1;
                RB_OmahaImageLB1.Opacity = 0;
                RB_SNGGTImage.Opacity = 1;
                RB_SNGGTImage1.Opacity = 0;
            }

            ClubItemClicked("GlobalMTT");
        }

        #endregion

        /// <summary>
        /// Header toggle for the lobby section: UpLG at opacity 1 marks it as closed and DownLG at
        /// 1 as open. If neither is at 1, the click does nothing.
        /// </summary>
        void OnLobbyClick(object sender, EventArgs args)
        {

            // Opening the lobby also closes the global section and hides tornament, so at most one
            // section is expanded after this branch.
            if(UpLG.Opacity==1)
            {
                DownLG.Opacity = 1;
                UpLG.Opacity = 0;
                LobbyMenu.IsVisible = true;
                DownGT.Opacity = 0;
                UpGT.Opacity = 1;
                GlobalMenu.IsVisible = false;
                tornament.IsVisible = false;
            }
            else if(DownLG.Opacity==1)
            {
                // Closing the lobby leaves both sections collapsed; tornament's visibility is not
                // touched here.
                DownLG.Opacity = 0;
                UpLG.Opacity = 1;
                LobbyMenu.IsVisible = false;
                DownGT.Opacity = 0;
                UpGT.Opacity = 1;
                GlobalMenu.IsVisible = false;
            }
        }
        /// <summary>
        /// Mirror of OnLobbyClick for the global section, keyed on UpGT and DownGT; opening it
        /// closes the lobby.
        /// </summary>
        void OnGlobalClick(object sender, EventArgs args)
        {
            if (UpGT.Opacity == 1)
            {
                DownLG.Opacity = 0;
                UpLG.Opacity = 1;
                LobbyMenu.IsVisible = false;
                DownGT.Opacity = 1;
                UpGT.Opacity = 0;
                GlobalMenu.IsVisible = true;
                // tornament follows the global section here: it is shown when the section opens
                // and hidden in the branch below when it closes.
                tornament.IsVisible = true;
            }
              
            else if (DownGT.Opacity == 1)
            {
                // Closing the global section collapses both sections, resetting the lobby arrows
                // to their closed state as well.
                DownLG.Opacity = 0;
                UpLG.Opacity = 1;
                LobbyMenu.IsVisible = false;
                DownGT.Opacity = 0;
                UpGT.Opacity = 1;
                GlobalMenu.IsVisible = false;
                tornament.IsVisible = false;
            }
        }
    }
}
