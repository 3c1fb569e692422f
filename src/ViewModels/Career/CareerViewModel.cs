/*
 * Holds the career report's period and game filter. GetCareerTabData sends them, together with the
 * player's email and skin ID, to the GetCareerTabData web call. It deserializes the answer into
 * CareerTabData and copies its six figures into both the Career_ and the Career_Progress
 * properties. Only HeaderText goes through SetProperty; the figures and filters are plain
 * auto-properties.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.WebCall;

namespace TelviVia.ViewModels
{
    /// <summary>
    /// One session of the career report: the hands played at one table on one day.
    /// </summary>
    public class ClubGameList
    {
        public DateTime StartDate { get; set; }
        public string Sessionid { get; set; }
        public string TableId { get; set; }
        public int GameID { get; set; }
        public int HandsCount { get; set; }
        public double Balance { get; set; }
    }

    /// <summary>
    /// The player's winnings of one day, for the report chart.
    /// </summary>
    public class CareerGraphData
    {
        public DateTime Date { get; set; }
        public double Balance { get; set; }
    }

    /// <summary>
    /// The answer of the career statistics call.
    /// </summary>
    public class CareerTabData
    {
        /// <summary>
        /// Either list is null when the answer omits it. This class adds no empty fallback.
        /// </summary>
        public List<ClubGameList> CareerClubGameList { get; set; }
        public List<CareerGraphData> CareerGraphDataList { get; set; }
        public double VPIP { get; set; }
        public double PFR { get; set; }
        public double WTSD { get; set; }
        public double WSSD { get; set; }
        public double BET3 { get; set; }
        public double CBET { get; set; }
    }

    /// <summary>
    /// View model of the career statistics page: the report period, the game filter and the
    /// player's figures.
    /// </summary>
    public class CareerViewModel : ChangePropertyClass
    {
        #region Report period and filter
        /// <summary>
        /// ReportType, FilterMainType and FilterSubType start as "D", "G" and "Texas". These values
        /// and the dates below go into the request under their own property names.
        /// </summary>
        public string ReportType { get; set; } = "D";
        /// <summary>
        /// Dates are kept as strings and sent as they stand, with no format check here.
        /// </summary>
        public string RptStartDate { get; set; }
        public string RptEndDate { get; set; }
        public string RptGraphStartDate { get; set; }
        public string RptGraphEndDate { get; set; }
        private string _HeaderText = "Texas Holdem"; public string HeaderText { get { return _HeaderText; } set { SetProperty(ref _HeaderText, value); } }
        public string FilterMainType { get; set; } = "G";
        public string FilterSubType { get; set; } = "Texas";
        public string TournamentType { get; set; } = "";
        #endregion

        #region Figures
        public double Career_VIPI { get; set; }
        public double Career_PFR { get; set; }
        public double Career_WTSD { get; set; }
        public double Career_WSSD { get; set; }
        public double Career_BET3 { get; set; }
        public double Career_CBET { get; set; }
        public double Career_ProgressVPIP { get; set; }
        public double Career_ProgressPFR { get; set; }
        public double Career_ProgressWTSD { get; set; }
        public double Career_ProgressWSSD { get; set; }
        public double Career_ProgressBET3 { get; set; }
        public double Career_ProgressCBET { get; set; }
        #endregion

        /// <summary>
        /// The player's sessions, chart data and figures for the report period and game filter;
        /// null when the call failed.
        /// </summary>
        public async Task<CareerTabData> GetCareerTabData()
        {
            try
            {
                string result = await WebServiceCall.GetDataFromAPI("GetCareerTabData", new
                {
                    UserEmail = App.objMainUserViewModel.UserEmail,
                    SkinID = App.objMainUserViewModel.SkinID,
                    ReportType,
                    RptStartDate,
                    RptEndDate,
                    RptGraphStartDate,
                    RptGraphEndDate,
                    FilterMainType,
                    FilterSubType,
                    TournamentType
                });
                // An empty answer returns null before any figure is touched, so the figures keep
                // the values from the previous successful call.
                if (string.IsNullOrEmpty(result))
                {
                    return null;
                }
                // If the answer is the JSON literal null, data is null and the next line throws.
                // The catch then returns null with the figures unchanged.
                CareerTabData data = JsonConvert.DeserializeObject<CareerTabData>(result);
                // Each figure is written to both its display property and its progress property,
                // so after a call the two are equal. For example, VPIP 23.5 sets both Career_VIPI
                // and Career_ProgressVPIP to 23.5.
                Career_VIPI = Career_ProgressVPIP = data.VPIP;
                Career_PFR = Career_ProgressPFR = data.PFR;
                Career_WTSD = Career_ProgressWTSD = data.WTSD;
                Career_WSSD = Career_ProgressWSSD = data.WSSD;
                Career_BET3 = Career_ProgressBET3 = data.BET3;
                Career_CBET = Career_ProgressCBET = data.CBET;
                return data;
            }
            catch (Exception ex)
            {
                // Every failure, whether in the call, the parsing or the copying, is logged and
                // turned into null. The caller cannot tell it apart from an empty answer.
                ModCommon.TraceLog("Error CareerViewModel-GetCareerTabData " + ex.Message);
                return null;
            }
        }
    }
}
