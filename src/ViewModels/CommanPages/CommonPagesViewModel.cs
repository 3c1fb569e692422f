using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.WebCall;

namespace TelviVia.ViewModels.CommanPages
{
    /// <summary>
    /// View model of the common popup pages.
    /// </summary>
    public class CommonPagesViewModel : ChangePropertyClass
    {
        /// <summary>
        /// The player's table of a running tournament (its id, server address and port), from the
        /// web API; null when the player has no seat there.
        /// </summary>
        public TournamentInfo RunningTourneyInfo { get; set; }

        public async Task<TournamentInfo> GetRunningTourneyData(string TourId)
        {
            try
            {
                TourneyLobbyFilter filter = new TourneyLobbyFilter { TourId = TourId, UserId = App.objMainUserViewModel.UserId };
                string response = await WebServiceCall.GetDataFromAPI("GetRunningTourneyData", filter);
                RunningTourneyInfo = response == null ? null : JsonConvert.DeserializeObject<TournamentInfo>(response);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CommonPagesViewModel-GetRunningTourneyData " + ex.Message);
            }
            return RunningTourneyInfo;
        }
    }
}
