/*
 * Loads tournament data from the web API and keeps it in bindable properties for the lobby,
 * details and registration screens. Every fetch builds a filter carrying the current user's id
 * from App.objMainUserViewModel, passes it to WebServiceCall.GetDataFromAPI under an action name,
 * and deserializes the JSON reply with Newtonsoft. Failures are caught and written to
 * ModCommon.TraceLog rather than thrown, so a failed call leaves the earlier value in place.
 * TourTicketList reads the TourID property, so TourID must be set first, while the other fetches
 * take the tournament id as an argument.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.WebCall;
using Xamarin.Forms;

namespace TelviVia.ViewModels.Tournament
{
    /// <summary>
    /// The tournaments: the lobby's list, one tournament's details, and the player's registration
    /// (status, tickets, the entry the popup shows).
    /// </summary>
    public class TournamentViewModel : ChangePropertyClass
    {
        #region Properties
        /// <summary>
        /// Read only by TourTicketList; it stays 0 unless the int constructor or the setter assigns
        /// it.
        /// </summary>
        public long TourID { get; set; }
        public string GenericTicket { get; set; }
        public string SpecificTicket { get; set; }
        private string _BuyIn; public string BuyIn { get { return _BuyIn; } set { SetProperty(ref _BuyIn, value); } }
        private double _TourneyChips; public double TourneyChips { get { return _TourneyChips; } set { SetProperty(ref _TourneyChips, value); } }
        private double _VipPoints; public double VipPoints { get { return _VipPoints; } set { SetProperty(ref _VipPoints, value); } }
        public string IsFreeRoll { get; set; }
        public int TourFeeTotal { get; set; }
        public List<TourTicket> tourTickets { get; set; }
        public PlayerRegStatus playerRegStatus { get; set; }
        /// <summary>
        /// Reads through playerRegStatus, so it is null until GetTournamentRegStatus stores a
        /// non-null status.
        /// </summary>
        public string WithOutTicket { get { return playerRegStatus?.WithOutTicket; } }

        private string _RegisterTicketNote; public string RegisterTicketNote { get { return _RegisterTicketNote; } set { SetProperty(ref _RegisterTicketNote, value); } }
        private string _TicketName; public string TicketName { get { return _TicketName; } set { SetProperty(ref _TicketName, value); } }

        // The tournament lobby.
        public List<MTTTables.MTTGameTable> AllTourneys = new List<MTTTables.MTTGameTable>();
        private ObservableCollection<MTTTables.MTTGameTable> _Items = new ObservableCollection<MTTTables.MTTGameTable>();
        /// <summary>
        /// Replacing the whole collection raises PropertyChanged through SetProperty, while adding
        /// or removing items notifies through the ObservableCollection itself.
        /// </summary>
        public ObservableCollection<MTTTables.MTTGameTable> Items { get { return _Items; } set { SetProperty(ref _Items, value); } }
        private bool _IsRefreshing; public bool IsRefreshing { get { return _IsRefreshing; } set { SetProperty(ref _IsRefreshing, value); } }
        private bool _IsBusy; public bool IsBusy { get { return _IsBusy; } set { SetProperty(ref _IsBusy, value); } }
        private bool _IsVisibleGestureAnimation; public bool IsVisibleGestureAnimation { get { return _IsVisibleGestureAnimation; } set { SetProperty(ref _IsVisibleGestureAnimation, value); } }
        public ICommand RefreshCommand { get; set; }
        /// <summary>
        /// Raised when the list is pulled down to refresh.
        /// </summary>
        public event Action OnRefreshTap;

        // One tournament's details.
        private TournamentInfo _Details; public TournamentInfo Details { get { return _Details; } set { SetProperty(ref _Details, value); } }
        #endregion

        public TournamentViewModel()
        {
            // The command only forwards to OnRefreshTap; with no subscriber a pull-to-refresh does
            // nothing, and IsRefreshing is not reset here.
            RefreshCommand = new Command(() => OnRefreshTap?.Invoke());
        }

        /// <summary>
        /// Chains to the parameterless constructor so RefreshCommand is still created.
        /// </summary>
        public TournamentViewModel(int TourId) : this()
        {
            TourID = TourId;
        }

        #region Lobby
        /// <summary>
        /// Every tournament, from the web API.
        /// </summary>
        public async Task<List<MTTTables.MTTGameTable>> GetTourneyLobby()
        {
            try
            {
                MTTTableFilter filter = new MTTTableFilter { SkinID = App.objMainUserViewModel.SkinID.ToString(), UserId = App.objMainUserViewModel.UserId };
                string response = await WebServiceCall.GetDataFromAPI("GetTourneyLobby", filter);
                // A null reply, a JSON null or a reply without a table list all end as an empty
                // list, so a completed call never stores null.
                MTTTables tables = response == null ? null : JsonConvert.DeserializeObject<MTTTables>(response);
                AllTourneys = tables?.MTTGameTables ?? new List<MTTTables.MTTGameTable>();
            }
            catch (Exception ex)
            {
                // On an exception AllTourneys keeps its previous list, which starts out empty, so
                // the caller gets the last good result.
                ModCommon.TraceLog("Error TournamentViewModel-GetTourneyLobby " + ex.Message);
            }
            return AllTourneys;
        }
        #endregion

        #region Details
        /// <summary>
        /// One tournament with its tables and players, and the player's registration in it.
        /// </summary>
        public async Task<TournamentInfo> GetTournamentDetails(long TourId)
        {
            try
            {
                TourneyLobbyFilter filter = new TourneyLobbyFilter { TourId = TourId.ToString(), UserId = App.objMainUserViewModel.UserId };
                string response = await WebServiceCall.GetDataFromAPI("GetTournamentDetails", filter);
                // A null reply clears Details, while an exception keeps the previous Details, so
                // the value returned may come from an earlier call.
                Details = response == null ? null : JsonConvert.DeserializeObject<TournamentInfo>(response);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentViewModel-GetTournamentDetails " + ex.Message);
            }
            return Details;
        }
        #endregion

        #region Registration
        /// <summary>
        /// Whether the player may register, and the least balance the entry needs.
        /// </summary>
        public async Task GetTournamentRegStatus(long TourId)
        {
            try
            {
                TourneyLobbyFilter filter = new TourneyLobbyFilter { TourId = TourId.ToString(), UserId = App.objMainUserViewModel.UserId };
                string response = await WebServiceCall.GetDataFromAPI("GetTournamentRegStatus", filter);
                // The method returns nothing; callers await it and then read playerRegStatus or
                // WithOutTicket.
                playerRegStatus = response == null ? null : JsonConvert.DeserializeObject<PlayerRegStatus>(response);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentViewModel-GetTournamentRegStatus " + ex.Message);
            }
        }

        /// <summary>
        /// The player's tickets for this tournament.
        /// </summary>
        public async Task<List<TourTicket>> TourTicketList()
        {
            // Starts as null, so an exception and a null reply both return null and the caller
            // cannot tell them apart.
            List<TourTicket> tickets = null;
            try
            {
                // Uses the TourID property rather than a parameter.
                TourneyLobbyFilter filter = new TourneyLobbyFilter { TourId = TourID.ToString(), UserId = App.objMainUserViewModel.UserId };
                string response = await WebServiceCall.GetDataFromAPI("GetTourTicketList", filter);
                tickets = response == null ? null : JsonConvert.DeserializeObject<List<TourTicket>>(response);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentViewModel-TourTicketList " + ex.Message);
            }
            return tickets;
        }
        #endregion

        public class TourTicket
        {
            public string TicketNo { get; set; }
        }

        /// <summary>
        /// All three values stay strings exactly as the API sends them.
        /// </summary>
        public class PlayerRegStatus
        {
            public string REGALWD { get; set; }
            public string MinLimit { get; set; }
            public string WithOutTicket { get; set; }
        }
    }
}
