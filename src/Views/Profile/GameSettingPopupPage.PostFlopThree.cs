/*
 * Records the third post-flop bet-size choice on the view model. It shows the percentage slider
 * and its label only for "% of Pot", hides them for "Disable", then closes the third selection
 * panel.
 */
#region "Imports"
using TelviVia.UtilityClasses;
using TelviVia.ViewModels.Profile;
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;
#endregion

namespace TelviVia.Views.Profile
{
	public partial class GameSettingPopupPage
	{ 

        /// <summary>
        /// Any other value leaves vm.PostFlopS3 unchanged but still closes the panel.
        /// </summary>
        private void PostCommand3(dynamic ObjParameter)
        {
            try
            {
                
                if (ObjParameter == "Disable")
                {
                    vm.PostFlopS3 = "Disable";
                    // The fixed sizes (Min and the pot fractions) leave the slider's visibility as
                    // it was, so it stays shown after an earlier "% of Pot" pick.
                    if (PostFlop3Slider.IsVisible == true)
                    {
                        PostFlop3Slider.IsVisible = false;
                        lbelPostFlop3.IsVisible = false;
                    }
                }
                else if (ObjParameter == "Min")
                {
                    vm.PostFlopS3 = "Min";
                }
                else if (ObjParameter == "1/2 Pot")
                {
                    vm.PostFlopS3 = "1/2 Pot";
                }
                else if (ObjParameter == "2/3 Pot")
                {
                    vm.PostFlopS3 = "2/3 Pot";
                }
                else if (ObjParameter == "3/4 Pot")
                {
                    vm.PostFlopS3 = "3/4 Pot";
                }
                else if (ObjParameter == "% of Pot")
                {
                    vm.PostFlopS3 = "% of Pot";
                    if (PostFlop3Slider.IsVisible == false)
                    {
                        PostFlop3Slider.IsVisible = true;
                        lbelPostFlop3.IsVisible = true;
                    }
                }
                // Runs after every branch, including an unmatched value.
                HideRakeSlide7();


                

            }
            catch (Exception ex)
            {
                // Exceptions are only logged, so the caller never sees a failure.
                ModCommon.TraceLog("Error Gamesetting-PostCommand3 " + ex.Message);
            }

        }

        private void HideRakeSlide7()
        {
            PostFSlide3.IsVisible = false;
        }
    }
}
