/*
 * Holds the state behind the home-game screen: fixed pick lists of blind pairs, table limits and
 * time values, the form fields for a new table, and two web calls. The constructor fills
 * ArrBlinds, ArrMinMaxLimit and ArrTotalTime and then sets index bounds from them, so the list
 * contents and those bounds stay in step. GetHomeGamesData and GetJoinPrivateTableData each build
 * a PlayNowFilter from App.objMainUserViewModel, send it through WebServiceCall.GetDataFromAPI,
 * and deserialize the JSON reply with Newtonsoft.Json. CreateTableValid and CheckMinMaxBlinds read
 * and adjust the form properties.
 */
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.WebCall;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Threading.Tasks;

namespace TelviVia.ViewModels.Home
{
    class HomeGamesViewModel : ChangePropertyClass
    {
        /// <summary>
        /// Each list holds display strings, not numbers. The fill methods clear a list before
        /// adding, so a repeat call rebuilds it rather than appending duplicates.
        /// </summary>
        public ArrayList ArrBlinds = new ArrayList();
        public ArrayList ArrMinMaxLimit = new ArrayList();
        public ArrayList ArrTotalTime = new ArrayList();
        public Action GameTables;
        /// <summary>
        /// These hold the last result of each web call. Each call replaces its field at the start,
        /// so a reply from an earlier call is never handed back.
        /// </summary>
        HomeTable ObjHomeData;
        Table ObjJoinTableData;

        string _FormTitle;
        public string FormTitle { get { return _FormTitle; } set { _FormTitle = value; } }

        bool _IsBackVisible;
        public bool IsBackVisible { get { return _IsBackVisible; } set { _IsBackVisible = value; } }

        public string _JoinTableId; public string JoinTableId { get { return _JoinTableId; } set { SetProperty<string>(ref _JoinTableId, value); } }//JoinTableId

        //Table Details
        public int GameId { get; set; }
        public string TbleName { get; set; }
        public int MaxPlayer { get; set; }
        public int TimeToAct { get; set; }
        public double MinBlind { get; set; }
        public double MaxBlind { get; set; }
        public bool AuthorizedTobuyIn { get; set; }
        public bool Insurance { get; set; }
        public double Tableshowtime { get; set; }
        public string GameType { get; set; }
        public string _Blinds; public string Blinds { get { return _Blinds; } set { SetProperty<string>(ref _Blinds, value); } }//Blinds
        
        int _BlindMaxCount; public int BlindMaxCount { get { return _BlindMaxCount; } set { _BlindMaxCount = value; } }//BlindMaxCount
        public double _MinLimit; public double MinLimit { get { return _MinLimit; } set { SetProperty<double>(ref _MinLimit, value); } }//MinLimit
        public double _MaxLimit; public double MaxLimit { get { return _MaxLimit; } set { SetProperty<double>(ref _MaxLimit, value); } }//MaxLimit
        int _BuyInLower; public int BuyInLower { get { return _BuyInLower; } set { _BuyInLower = value; } }//BuyInLower
        int _BuyInUpper; public int BuyInUpper { get { return _BuyInUpper; } set { _BuyInUpper = value; } }//BuyInUpper
        
        public double rakepercent; public double Rakepercent { get { return rakepercent; } set { SetProperty<double>(ref rakepercent, value); } }//rakepercent
        public double maxrake; public double Maxrake { get { return maxrake; } set { SetProperty<double>(ref maxrake, value); } }//maxrake

        public string _ExistGameId; public string ExistGameId { get { return _ExistGameId; } set { SetProperty<string>(ref _ExistGameId, value); } }

        public bool _IsCreateTable; public bool IsCreateTable { get { return _IsCreateTable; } set { SetProperty<bool>(ref _IsCreateTable, value); } }
        public bool _IsExistsTable; public bool IsExistsTable { get { return _IsExistsTable; } set { SetProperty<bool>(ref _IsExistsTable, value); } }

        //timeleft
        public DateTime _TimeLeft; public DateTime TimeLeft { get { return _TimeLeft; } set { SetProperty<DateTime>(ref _TimeLeft, value); } }
        public string _TimeLeftShow; public string TimeLeftShow { get { return _TimeLeftShow; } set { SetProperty<string>(ref _TimeLeftShow, value); } }

        double _TempBinding; public double TempBinding { get { return _TempBinding; } set { SetProperty<double>(ref _TempBinding, value); } }

        public HomeGamesViewModel()
        {
            FormTitle = "Home Game";
            IsBackVisible = true;

            BlindValues();
            // BlindValues must run before this line, because BlindMaxCount is read off
            // ArrBlinds.Count as the highest valid index: 17 pairs give 16.
            BlindMaxCount = ArrBlinds.Count - 1;

            TableMinMaxLimit();

            TotalTime();

            // These bounds are indexes: 0 to 11 spans the twelve entries ArrMinMaxLimit holds,
            // from "20" to "500".
            BuyInLower = 0;
            BuyInUpper = 11;
        }

        /// <summary>
        /// Returns false and shows a toast when TbleName is null, empty or only whitespace, so "  "
        /// fails the same way as "". An exception is only logged, and the result stays whatever
        /// valid held at that point.
        /// </summary>
        public bool CreateTableValid()
        {
            bool valid = true;
            try
            {
                if ((string.IsNullOrWhiteSpace(TbleName)))
                {
                    valid = false;
                    CustomToast.ShortMessage("Please enter table name!!");
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeGame-CreateTableValid " + ex.Message.ToString());
            }
            return valid;
        }
        /// <summary>
        /// For GameType "PL" or "BL" both blinds are doubled in place, so 0.5 and 1 become 1 and 2;
        /// any other type is left unchanged. The values are overwritten, so a second call doubles
        /// them again.
        /// </summary>
        public void CheckMinMaxBlinds()
        {
            if (GameType == "PL" || GameType == "BL")
            {
                MinBlind = MinBlind * 2;
                MaxBlind = MaxBlind * 2;
            }
        }

        /// <summary>
        /// Sends the user's SkinId and UserId to the "HomeGameTable" endpoint. On any exception it
        /// returns the empty HomeTable made first, not null; a reply that deserializes to null is
        /// still returned as null.
        /// </summary>
        public async Task<HomeTable> GetHomeGamesData()
        {
            ObjHomeData = new HomeTable();
            try
            {
                PlayNowFilter objtable = new PlayNowFilter()
                {
                    SkinId = App.objMainUserViewModel.SkinID,
                    UserId = App.objMainUserViewModel.UserId
                };
                // The reply text goes straight to the deserializer with no status check, so an
                // error body surfaces as a deserialization exception, which the catch logs.
                string filtetedTablesData = await WebServiceCall.GetDataFromAPI("HomeGameTable", objtable);
                ObjHomeData = JsonConvert.DeserializeObject<HomeTable>(filtetedTablesData);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeGame-GetHomeGamesData " + ex.Message.ToString());
            }
            return ObjHomeData;
        }

        //JoinPrivateTable
        public async Task<Table> GetJoinPrivateTableData()
        {
            ObjJoinTableData = new Table();
            try
            {
                PlayNowFilter objtable = new PlayNowFilter()
                {
                    SkinId = App.objMainUserViewModel.SkinID,
                    UserId = App.objMainUserViewModel.UserId,
                    TableId = JoinTableId
                };
                string filtetedTablesData = await WebServiceCall.GetDataFromAPI("JoinPrivateTable", objtable);
                ObjJoinTableData = JsonConvert.DeserializeObject<Table>(filtetedTablesData);
            }
            catch (Exception ex)
            {
                ObjJoinTableData = null;
                ModCommon.TraceLog("Error HomeGame-GetHomeGamesData " + ex.Message.ToString());
            }
            return ObjJoinTableData;
        }
        /// <summary>
        /// Holds seventeen pairs in ascending order, each written as "small/big" text with the big
        /// value twice the small one.
        /// </summary>
        public ArrayList BlindValues()
        {
            ArrBlinds.Clear();
            ArrBlinds.Add("0.1/0.2");
            ArrBlinds.Add("0.2/0.4");
            ArrBlinds.Add("0.3/0.6");
            ArrBlinds.Add("0.4/0.8");
            ArrBlinds.Add("0.5/1");
            ArrBlinds.Add("1/2");
            ArrBlinds.Add("2/4");
            ArrBlinds.Add("3/6");
            ArrBlinds.Add("4/8");
            ArrBlinds.Add("5/10");
            ArrBlinds.Add("10/20");
            ArrBlinds.Add("15/30");
            ArrBlinds.Add("25/50");
            ArrBlinds.Add("50/100");
            ArrBlinds.Add("100/200");
            ArrBlinds.Add("250/500");
            ArrBlinds.Add("500/1000");

            return ArrBlinds;
        }
        /// <summary>
        /// Holds twelve ascending values as strings. Its indexes run from 0 to 11, the same range
        /// the constructor gives BuyInLower and BuyInUpper.
        /// </summary>
        public ArrayList TableMinMaxLimit()
        {
            ArrMinMaxLimit.Clear();
            ArrMinMaxLimit.Add("20");
            ArrMinMaxLimit.Add("50");
            ArrMinMaxLimit.Add("80");
            ArrMinMaxLimit.Add("100");
            ArrMinMaxLimit.Add("150");
            ArrMinMaxLimit.Add("200");
            ArrMinMaxLimit.Add("250");
            ArrMinMaxLimit.Add("300");
            ArrMinMaxLimit.Add("350");
            ArrMinMaxLimit.Add("400");
            ArrMinMaxLimit.Add("450");
            ArrMinMaxLimit.Add("500");


            return ArrMinMaxLimit;
        }

        /// <summary>
        /// Holds seven ascending choices as text. The first is the fraction "0.5", so parsing these
        /// entries as whole numbers fails on it.
        /// </summary>
        public ArrayList TotalTime()
        {
            ArrTotalTime.Clear();
            ArrTotalTime.Add("0.5");
            ArrTotalTime.Add("1");
            ArrTotalTime.Add("2");
            ArrTotalTime.Add("3");
            ArrTotalTime.Add("5");
            ArrTotalTime.Add("8");
            ArrTotalTime.Add("12");

            return ArrTotalTime;
        }
    }
}
