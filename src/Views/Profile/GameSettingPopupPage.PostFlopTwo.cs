/*
 * Records the second post-flop bet-size choice from the settings popup on the view model, shows
 * the percentage slider and its label only for "% of Pot" and hides them for "Disable", then hides
 * the PostFSlide2 panel, logging any exception instead of throwing it.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels.Profile;

namespace TelviVia.Views.Profile
{
    public partial class GameSettingPopupPage : PopupPage
    {

        /// <summary>
        /// Because the parameter is dynamic, each comparison is resolved at run time; a value
        /// matching none of the options leaves the view model unchanged but still hides
        /// PostFSlide2.
        /// </summary>
        void PostCommand2(dynamic ObjParameter)
        {
            try
            {
                if (ObjParameter == "Disable")
                {
                    vm.PostFlopS2 = "Disable";
                    // The other fixed sizes leave the slider's visibility as it was.
                    if (PostFlop2Slider.IsVisible)
                    {
                        PostFlop2Slider.IsVisible = false;
                        lbelPostFlop2.IsVisible = false;
                    }
                }
                else
                if(ObjParameter == "Min")
                {
                    vm.PostFlopS2 = "Min";
                }
                else
                if(ObjParameter == "1/2 Pot")
                {
                    vm.PostFlopS2 = "1/2 Pot";
                }
                 else
                if (ObjParameter == "2/3 Pot")
                {
                    vm.PostFlopS2 = "2/3 Pot";
                }
                else
                if (ObjParameter == "3/4 Pot")
                {
                    vm.PostFlopS2 = "3/4 Pot";
                }
                else
                if (ObjParameter == "% of Pot")
                {
                    vm.PostFlopS2 = "% of Pot";
                    if (!PostFlop2Slider.IsVisible)
                    {
                        PostFlop2Slider.IsVisible = true;
                        lbelPostFlop2.IsVisible = true;
                    }
                }
                // Runs after every branch, so any choice hides PostFSlide2.
                HideRakeSlide6();
            }
            catch (Exception e)
            {
                // An exception before this point skips the panel hiding.
                ModCommon.TraceLog("Error Gamesetting-PostCommand2 " + e.Message.ToString());
            }
        }


        void HideRakeSlide6()
        {
            PostFSlide2.IsVisible = false;
        }

    }
}
