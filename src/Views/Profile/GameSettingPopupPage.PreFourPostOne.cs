/*
 * Handles choices for the fourth pre-flop setting and the first post-flop setting of the game
 * settings popup. Each handler compares the passed value with fixed option strings and stores the
 * matching text in the view model. The "BigBlind" and "% of Pot" choices show the paired slider
 * and label, and "Disable" hides them. After any choice, even one that matches nothing, the
 * handler hides the PreFSlide4 or PostFSlide1 element. Errors are written to the trace log and not
 * rethrown.
 */
using TelviVia.UtilityClasses;
using TelviVia.ViewModels.Profile;
using System;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.Profile
{
    public partial class GameSettingPopupPage : PopupPage
    {
        void PrePostCommand4(dynamic ObjParameter)
        {
            try
            {
                // The comparison goes through dynamic binding. An unmatched value leaves
                // vm.PreFlop4 unchanged but still reaches the hide step.
                if (ObjParameter == "Disable")
                {
                    vm.PreFlop4 = "Disable";
                    if (BigBlind4Slider.IsVisible)
                    {
                        BigBlind4Slider.IsVisible = false;
                        lbelBigBlind4.IsVisible = false;
                    }
                }
                else if (ObjParameter == "Min")
                {
                    vm.PreFlop4 = "Min";
                }
                else if (ObjParameter == "BigBlind")
                {
                    // The stored text has a space, unlike the incoming "BigBlind" value.
                    vm.PreFlop4 = "Big Blind";
                    if (!BigBlind4Slider.IsVisible)
                    {
                        BigBlind4Slider.IsVisible = true;
                        lbelBigBlind4.IsVisible = true;
                    }
                }
                // Runs for every outcome of the chain above.
                HideRakeSlide4();
            }
            catch (Exception ex)
            {
                // Failures are only logged, so the caller sees no exception and any changes made
                // before the failure stay.
                ModCommon.TraceLog("Error Gamesetting-PrePostCommand4 " + ex.Message.ToString());
            }
        }

        void HideRakeSlide4()
        {
            PreFSlide4.IsVisible = false;            
        }

        void PostCommand1(dynamic ObjParameter)
        {
            try
            {
                if (ObjParameter == "Disable")
                {
                    vm.PostFlopS1 = "Disable";
                    if (PostFlop1Slider.IsVisible)
                    {
                        PostFlop1Slider.IsVisible = false;
                        lbelPostFlop1.IsVisible = false;
                    }
                }
                else if (ObjParameter == "Min")
                {
                    // Min and the fractional-pot choices keep the slider's current visibility.
                    vm.PostFlopS1 = "Min";
                }
                else if (ObjParameter == "1/2 Pot")
                {
                    vm.PostFlopS1 = "1/2 Pot";
                }
                else if (ObjParameter == "2/3 Pot")
                {
                    vm.PostFlopS1 = "2/3 Pot";
                }
                else if (ObjParameter == "3/4 Pot")
                {
                    vm.PostFlopS1 = "3/4 Pot";
                }
                else if (ObjParameter == "% of Pot")
                {
                    vm.PostFlopS1 = "% of Pot";
                    if (!PostFlop1Slider.IsVisible)
                    {
                        PostFlop1Slider.IsVisible = true;
                        lbelPostFlop1.IsVisible = true;
                    }
                }
                // Hides PostFSlide1 whichever choice was made.
                HideRakeSlide5();
            }
            catch(Exception ex)
            {
                ModCommon.TraceLog("Error Gamesetting-PostCommand1 " + ex.Message.ToString());
            }
        }

        void HideRakeSlide5()
        {
            PostFSlide1.IsVisible = false;
        }
    }
}
