/*
 * Fills the hand history popup from objHandHistoryList. With entries, it shows the hand labels,
 * hands the blinds and tournament id to the view model, binds the list and opens the first hand
 * through OnHandTap. Without entries, it hides the detail panes and shows the no-hands label.
 */
using TelviVia.UtilityClasses;
using Rg.Plugins.Popup.Contracts;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class PlayerHandHistory: Rg.Plugins.Popup.Pages.PopupPage, IDisposable
    {
        private async Task LoadHandHistory()
        {
            try
            {
                if (objHandHistoryList.Count > 0)
                {
                    lblNoHandsPlayed.IsVisible = false;
                    lblHandNumber.IsVisible = true;
                    lblHandBlinds.IsVisible = true;
                    if (IsTourney)
                    {
                        lblTourId.IsVisible = true;
                    }
                    vm.HHCurentHandBlinds = Blinds;
                    vm.HHTourId = TourneyId;
                    HandHistoryListview.ItemsSource = objHandHistoryList;
                    // HandNumber is read through dynamic, so a first item lacking that member
                    // throws at runtime and ends in the catch below.
                    int handNumber = Convert.ToInt32(((dynamic)objHandHistoryList[0]).HandNumber);
                    OnHandTap(handNumber);
                }
                else
                {
                    LastHandDetails.IsVisible = false;
                    HandHistoryListGrid.IsVisible = false;
                    lblNoHandsPlayed.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                // Failures are only traced, so the popup keeps whatever visibility it reached
                // before the exception.
                ModCommon.TraceLog(string.Format("Hand History LoadHandHistory() {0} {1}", ex.Message, ex.StackTrace));
            }
        }
    }
}
