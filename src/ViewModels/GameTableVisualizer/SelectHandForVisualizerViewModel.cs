/*
 * Runs the hand replayer's search: it keeps a filter of a day range, a game id and a won/lost/all
 * choice, and SearchHands sends that filter to the web API. The hands that come back go into
 * HandList and ModCommon.ObjHandVisualizerList, in the same order. The range is changed only
 * through SetDate, which drops the time of day, and HandResult drives which of the three filter
 * images shows as on. While a search runs, the loader is shown and the filters are locked; the
 * finally block undoes both.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.WebCall;

namespace TelviVia.ViewModels.GameTableVisualizer
{
    /// <summary>
    /// The replayer's filter: the day range, the game type and won/lost/all, and the hands the
    /// search found (also kept in ModCommon.ObjHandVisualizerList for previous/next hand).
    /// </summary>
    public class SelectHandForVisualizerViewModel : ChangePropertyClass
    {
        #region Variables
        /// <summary>
        /// The range is shown in this day-first format, but SearchHands sends it to the server as
        /// yyyy-MM-dd. Both use the invariant culture, so the device language never changes the
        /// text.
        /// </summary>
        const string DateFormat = "dd/MM/yyyy";
        /// <summary>
        /// Both ends start as today and only ever hold whole days, because SetDate strips the time.
        /// Nothing checks that StartDate is on or before EndDate.
        /// </summary>
        DateTime StartDate = DateTime.Today;
        DateTime EndDate = DateTime.Today;
        string _SelectedGameName = "All Games";
        string _HandResult = "A";
        bool _EnableVisualizerFilters = true;
        bool _IsShowLoader;
        /// <summary>
        /// Sent unchanged as the request's GameId. It starts as "0", alongside the "All Games"
        /// label, and as a plain field it raises no change notification.
        /// </summary>
        public string SelectedGameId = "0";
        /// <summary>
        /// The collection instance never changes, so bindings to it stay valid; SearchHands only
        /// clears and refills its contents.
        /// </summary>
        public ObservableCollection<HandVisualizerDataList> HandList { get; } = new ObservableCollection<HandVisualizerDataList>();
        #endregion

        #region Properties
        public string V_StartDate => StartDate.ToString(DateFormat, CultureInfo.InvariantCulture);
        public string V_EndDate => EndDate.ToString(DateFormat, CultureInfo.InvariantCulture);

        public string SelectedGameName
        {
            get { return _SelectedGameName; }
            set { SetProperty(ref _SelectedGameName, value); }
        }

        public bool EnableVisualizerFilters
        {
            get { return _EnableVisualizerFilters; }
            set { SetProperty(ref _EnableVisualizerFilters, value); }
        }

        public bool IsShowLoader
        {
            get { return _IsShowLoader; }
            set { SetProperty(ref _IsShowLoader, value); }
        }

        /// <summary>
        /// "W" won, "L" lost, "A" all hands; the three filter images follow it.
        /// </summary>
        public string HandResult
        {
            get { return _HandResult; }
            set
            {
                // The three image names are computed from HandResult, so each is re-announced
                // after every set for the bound images to refresh.
                SetProperty(ref _HandResult, value);
                OnPropertyChanged(nameof(MyWonHandImageSource));
                OnPropertyChanged(nameof(MyLostHandImageSource));
                OnPropertyChanged(nameof(AllHandsImageSource));
            }
        }

        public string MyWonHandImageSource => HandResult == "W" ? "VisualizerWonHandsOn.png" : "VisualizerWonHandsOff.png";
        public string MyLostHandImageSource => HandResult == "L" ? "VisualizerLostHandsOn.png" : "VisualizerLostHandsOff.png";
        public string AllHandsImageSource => HandResult == "A" ? "VisualizerAllHandsOn.png" : "VisualizerAllHandsOff.png";
        #endregion

        #region Methods
        /// <summary>
        /// Sets the first or the last day of the range.
        /// </summary>
        public void SetDate(DateTime date, bool IsStartDate)
        {
            // Each branch announces only its own display string.
            if (IsStartDate)
            {
                StartDate = date.Date;
                OnPropertyChanged(nameof(V_StartDate));
            }
            else
            {
                EndDate = date.Date;
                OnPropertyChanged(nameof(V_EndDate));
            }
        }

        /// <summary>
        /// Asks the server for the player's hands of the filter and shows them.
        /// </summary>
        public async Task SearchHands()
        {
            try
            {
                // The loader goes on and the filters are locked first, so the filter can't change
                // while the request is out.
                IsShowLoader = true;
                EnableVisualizerFilters = false;
                var filter = new VisualizerHandFilter
                {
                    UserEmail = App.objMainUserViewModel.UserEmail,
                    FromDate = StartDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                    ToDate = EndDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                    GameId = SelectedGameId,
                    HandResult = HandResult
                };
                var strResult = await WebServiceCall.GetDataFromAPI("GetVisualizerHandList", filter);
                var objData = JsonConvert.DeserializeObject<VisualizerHandListData>(strResult);
                // The lists are bound to the UI, so they change on the main thread. This block is
                // only queued, which means the finally below can re-enable the filters before the
                // list is filled.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    HandList.Clear();
                    // The shared list is cleared and refilled alongside HandList, in the same
                    // order, so an index into one points at the same hand in the other.
                    ModCommon.ObjHandVisualizerList.Clear();
                    foreach (var objHand in objData.HandList)
                    {
                        HandList.Add(objHand);
                        ModCommon.ObjHandVisualizerList.Add(objHand);
                    }
                    if (HandList.Count == 0)
                        CustomToast.ShortMessage("No Hand found!!");
                });
            }
            catch (Exception ex)
            {
                // Errors are only logged; the lists keep whatever the last successful search put
                // there.
                ModCommon.TraceLog("Error SelectHandForVisualizerViewModel-SearchHands " + ex.Message);
            }
            finally
            {
                IsShowLoader = false;
                EnableVisualizerFilters = true;
            }
        }
        #endregion
    }
}
