using System.Collections.Generic;

namespace TelviVia.Models
{
    public class RingTables
    {
        public List<Table> RingGameTables { get; set; }
    }

    public class ActiveTablesTab
    {
        public List<Table> TableListAll { get; set; }
        public List<MTTListDetails> MTTList { get; set; }
    }

    public class MTTListDetails
    {
        public int TournamentID { get; set; }
        public string TournamentName { get; set; }
        public string TableName { get; set; }
        public string tableid { get; set; }
        public string MoneyType { get; set; }
        public string GameID { get; set; }
        public string Limit { get; set; }
        public string IP { get; set; }
        public string Port { get; set; }
        public string TournamentType { get; set; }
        public string GameType { get; set; }
        public string Maxplayers { get; set; }
        public string CurrentLevel { get; set; }
        public string StartDate { get; set; }
        public string LevelTime { get; set; }
        public string ReBuyChips { get; set; }
        public string AddonChips { get; set; }
    }

    public class TournamentInfo
    {
        public string Tournamentid { get; set; }
        public string TournamentName { get; set; }
        public string tableid { get; set; }
        public string MoneyType { get; set; }
        public string GameID { get; set; }
        public string StakeType { get; set; }
        public string TourneyIP { get; set; }
        public string TourneyPORT { get; set; }
        public string TourType { get; set; }
        public string GameType { get; set; }
        public string Maxplayers { get; set; }
        public string CurrentLevel { get; set; }
        public string TourStart { get; set; }
        public string LevelTime { get; set; }
        public string ReBuyChips { get; set; }
        public string AddonChips { get; set; }
    }

    public class MTTTables
    {
        public List<MTTGameTable> MTTGameTables { get; set; }

        public class MTTGameTable
        {
            public string TourID { get; set; }
            public string Password { get; set; }
            public string TourName { get; set; }
            public string ColorCode { get; set; }
            public string ShowGameType { get; set; }
            public bool IsLateReg { get; set; }
            public bool IsPassword { get; set; }
            public bool IsTourbo { get; set; }
            public bool IsFast { get; set; }
            public bool IsReEntry { get; set; }
            public bool IsBounty { get; set; }
            public bool IsSTT { get; set; }
            public bool IsDoubleUp { get; set; }
            public string StartAndTime { get; set; }
            public string WinningAmt { get; set; }
            public string BuyInPts { get; set; }
            public string Players { get; set; }
            public string Status { get; set; }
            public string HeaderImageURL { get; set; }
            public string ReBuys { get; set; }
            public string AddOns { get; set; }
        }
    }

    public class RewardDetails
    {
        public string Title { get; set; }
        public string PageLink { get; set; }
        public int Version { get; set; }
    }

    public class AdvertiseBanner
    {
    }

    public class TableFilter
    {
        public string[] GameSpeed { get; set; }
        public string PT { get; set; }
        public string HE { get; set; }
        public string HF { get; set; }
        public string[] Limit { get; set; }
        public string MoneyType { get; set; }
        public string[] Players { get; set; }
        public int SkinID { get; set; }
        public string[] Stakes { get; set; }
        public string[] GameTableType { get; set; }
        public string PlayerName { get; set; }
        public string Anonym { get; set; }
        public string BB { get; set; }
        public string PlayerID { get; set; }
    }

    public class ActiveTableFilter
    {
        public int SkinID { get; set; }
        public string UserId { get; set; }
    }

    public class CommonFilter
    {
        public int SkinId { get; set; }
    }

    public class MTTTableFilter
    {
        public string SkinID { get; set; }
        public string UserId { get; set; }
    }
}
