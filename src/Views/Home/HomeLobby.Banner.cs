/*
 * Handles lobby list taps by opening the tapped tournament's lobby, and points the advertising
 * banner view at a server page chosen by the user's play-money flag. Both handlers catch any
 * exception and record it through the shared trace log rather than letting it escape.
 */
using System;
using Xamarin.Forms;
using TelviVia.Service;
using Rg.Plugins.Popup.Services;
using TelviVia.UtilityClasses;
using TelviVia.Views.TournamentsDetails;
using TelviVia.Grid_PopUp;
using System.Net.Http;
using Newtonsoft.Json;
using static TelviVia.UtilityClasses.ModEnum;
using Message = TelviVia.UtilityClasses.ModCommon.Message;


namespace TelviVia.Views.Home
{
    public partial class HomeLobby : ContentPage
    {

        async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // The dynamic cast makes the runtime pick the OpenTourneyLobby overload from the
                // item's actual type; taps with no item are ignored.
                if (e.Item != null)
                    this.OpenTourneyLobby((dynamic)e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeLobby-Handle_ItemTapped " + ex.Message);
            }
        }

        async void SetLeaderBoardPage()
        {
            try
            {
                Encryption encrypt = new Encryption();
                string inputData = "name=" + App.objMainUserViewModel.UserEmail + "&id=" + Convert.ToString(App.objMainUserViewModel.SkinID);
                encrypt.Encrypt(inputData);
                // Which banner page loads depends only on the play-money flag; both addresses are
                // built on the shared base URL.
                if (ModCommon.IsPlayMoneyUser)
                {
                    CV_AdvertiseBanner.Source = ModCommon.BaseURL +"/APP/mobile/topbanner-ios.asp";
                }
                else
                {
                    CV_AdvertiseBanner.Source = ModCommon.BaseURL + "/APP/mobile/topbanner-android.asp";
                }
            }
            catch (Exception ex)
        {
                ModCommon.TraceLog("Error HomePage SetLeaderBoardPage " + ex.Message);
            }
        }
    }
}
