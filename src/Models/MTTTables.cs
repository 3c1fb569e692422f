/*
 * Each MTTGameTable row is tested by TournamentFilters.Matches, which decides whether the lobby
 * shows it. Matches reads GameType and IsSTT to build the game name, Speed, Limit and Status to
 * check against its lists, and the freeroll and guaranteed flags for the money rule. It also reads
 * IsPassword, IsLateReg, and Players against MaxPlayers.
 */
using System.Collections.Generic;

namespace TelviVia.Models
{
    /// <summary>
    /// The tournament list of the web API: GetHomeTabTourney (the home tab's upcoming list) and
    /// GetTourneyLobby (the tournament lobby).
    /// </summary>
    public class MTTTables
    {
        /// <summary>
        /// No constructor creates the list, so it is null until it is assigned.
        /// </summary>
        public List<MTTGameTable> MTTGameTables { get; set; }

        /// <summary>
        /// One tournament row.
        /// </summary>
        public class MTTGameTable
        {
            public int TourID { get; set; }
            public string TourName { get; set; }
            public string Password { get; set; }
            public bool IsPassword { get; set; }
            public string ColorCode { get; set; }
            public int GameID { get; set; }
            public string GameType { get; set; }
            public string ShowGameType { get; set; }
            public string Limit { get; set; }
            public string Speed { get; set; }
            public bool IsLateReg { get; set; }
            public bool IsTourbo { get; set; }
            public bool IsFast { get; set; }
            public bool IsReEntry { get; set; }
            public bool IsBounty { get; set; }
            /// <summary>
            /// In Matches, true makes the game name end in SNG and false makes it end in MTT.
            /// </summary>
            public bool IsSTT { get; set; }
            public bool IsDoubleUp { get; set; }
            public bool IsFreeRoll { get; set; }
            public bool IsGuaranteed { get; set; }
            public string StartAndTime { get; set; }
            public double WinningAmt { get; set; }
            public double BuyInPts { get; set; }
            /// <summary>
            /// Matches counts a tournament as full once Players reaches MaxPlayers, for example 9
            /// of 9, and as empty when Players is 0.
            /// </summary>
            public int Players { get; set; }
            public int MaxPlayers { get; set; }
            /// <summary>
            /// Must equal one of the texts in TournamentFilters.l_Status, case included, to pass
            /// Matches; TournamentsStatusConverterTournament also builds its image name from this
            /// value.
            /// </summary>
            public string Status { get; set; }
            public string HeaderImageURL { get; set; }
            public int ReBuys { get; set; }
            public int AddOns { get; set; }
        }
    }

    /// <summary>
    /// The request of the tournament lists.
    /// </summary>
    public class MTTTableFilter
    {
        /// <summary>
        /// A string here, unlike the int SkinID of the ring-table filter classes.
        /// </summary>
        public string SkinID { get; set; }
        public string UserId { get; set; }
    }
}
