/*
 * Three parallel handlers turn a string parameter ("Disable", "Min" or "BigBlind") into the
 * PreFlop1, PreFlop2 or PreFlop3 value on vm. Each one shows or hides that row's big-blind slider
 * and label, then hides the row's PreFSlide element through a small helper. Exceptions are caught
 * and written to the trace log instead of being raised, so any changes made before the failure
 * stay in place.
 */
using System;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels.Profile;
using TelviVia.Views.Menu;
using Xamarin.Forms;

namespace TelviVia.Views.Profile
{

    public partial class GameSettingPopupPage
    {
        /// <summary>
        /// A parameter that matches none of the three strings, including null, changes nothing
        /// here, and PreFSlide1 is not hidden, because the hide call sits inside each branch.
        /// </summary>
        private void PrePostCommand1(object ObjParameter)
        {
            try
            {
                if (Convert.ToString(ObjParameter) == "Disable")
                {
                    vm.PreFlop1 = "Disable";
                    // The slider and its label are always toggled together, so checking only the
                    // slider keeps both in step.
                    if (BigBlind1Slider.IsVisible)
                    {
                        BigBlind1Slider.IsVisible = false;
                        lbelBigBlind1.IsVisible = false;
                    }
                    HideRakeSlide();
                }
                else if (Convert.ToString(ObjParameter) == "Min")
                {
                    vm.PreFlop1 = "Min";
                    HideRakeSlide();
                }
                else if (Convert.ToString(ObjParameter) == "BigBlind")
                {
                    // The stored value has a space ("Big Blind") but the parameter does not, so
                    // code that reads PreFlop1 must compare against the spaced form.
                    vm.PreFlop1 = "Big Blind";
                    if (!BigBlind1Slider.IsVisible)
                    {
                        BigBlind1Slider.IsVisible = true;
                        lbelBigBlind1.IsVisible = true;
                    }
                    HideRakeSlide();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Gamesetting-PrePostCommand1 " + ex.Message.ToString());
            }
        }

        void HideRakeSlide()
        {
            PreFSlide1.IsVisible = false;
        }
        private void PrePostCommand2(object ObjParameter)
        {
            try
            {
                if (Convert.ToString(ObjParameter) == "Disable")
                {
                    vm.PreFlop2 = "Disable";
                    if (BigBlind2Slider.IsVisible)
                    {
                        BigBlind2Slider.IsVisible = false;
                        lbelBigBlind2.IsVisible = false;
                    }
                }
                else if (Convert.ToString(ObjParameter) == "Min")
                {
                    vm.PreFlop2 = "Min";
                }
                else if (Convert.ToString(ObjParameter) == "BigBlind")
                {
                    vm.PreFlop2 = "Big Blind";
                    if (!BigBlind2Slider.IsVisible)
                    {
                        BigBlind2Slider.IsVisible = true;
                        lbelBigBlind2.IsVisible = true;
                    }
                }
                // Unlike PrePostCommand1, this call comes after the branch chain, so PreFSlide2 is
                // hidden even when the parameter matches no branch.
                HideRakeSlide2();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Gamesetting-PrePostCommand2 " + ex.Message.ToString());
            }
        }

        void HideRakeSlide2()
        {
            PreFSlide2.IsVisible = false;
        }
        /// <summary>
        /// This is the same mapping as PrePostCommand2 for the third row, but its slider is named
        /// BigBlindSlider3 rather than BigBlind3Slider.
        /// </summary>
        private void PrePostCommand3(object ObjParameter)
        {
            try
            {
                if (Convert.ToString(ObjParameter) == "Disable")
                {
                    vm.PreFlop3 = "Disable";
                    if (BigBlindSlider3.IsVisible)
                    {
                        BigBlindSlider3.IsVisible = false;
                        lbelBigBlind3.IsVisible = false;
                    }
                }
                else if (Convert.ToString(ObjParameter) == "Min")
                {
                    vm.PreFlop3 = "Min";

                }
                else if (Convert.ToString(ObjParameter) == "BigBlind")
                {
                    vm.PreFlop3 = "Big Blind";
                    if (!BigBlindSlider3.IsVisible)
                    {
                        BigBlindSlider3.IsVisible = true;
                        lbelBigBlind3.IsVisible = true;
                    }
                }
                // As in PrePostCommand2, this runs for every parameter value that gets past the
                // branches without throwing.
                HideRakeSlide3();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Gamesetting-PrePostCommand3 " + ex.Message.ToString());
            }
        }

        void HideRakeSlide3()
        {
            PreFSlide3.IsVisible = false;
        }
    }
}
