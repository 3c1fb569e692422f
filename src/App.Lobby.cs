using System;
using TelviVia.UtilityClasses;
using Xamarin.Forms;

namespace TelviVia
{
    public partial class App
    {
        /// <summary>
        /// A tab of the header's tab bar: MainTabPage shows the lobby page of that index.
        /// </summary>
        void OnLobbyTabTapped(object sender, EventArgs args)
        {
            try
            {
                MessagingCenter.Send<App, int>((App)Application.Current, "SetLobbyTab", Convert.ToInt32(((Element)sender).ClassId));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error App-OnLobbyTabTapped " + ex.Message);
            }
        }
    }
}
