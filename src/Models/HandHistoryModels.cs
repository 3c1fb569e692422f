using System.Collections.Generic;

namespace TelviVia.Models
{
    /// <summary>
    /// The hand asked for by the hand history (GetHandDetailsData / GetTourneyHandDetailsData).
    /// </summary>
    public class HandHistoryFilter
    {
        public int HandId { get; set; }
        public int GameId { get; set; }
        public int TournamentId { get; set; }
    }

    /// <summary>
    /// The replayer's search: the player's hands between two days ("yyyy-MM-dd"), of one game type
    /// ("0" all) and won, lost or all ("W", "L", "A").
    /// </summary>
    public class VisualizerHandFilter
    {
        public string UserEmail { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string GameId { get; set; }
        public string HandResult { get; set; }
    }

    /// <summary>
    /// One hand the replayer's search found: its row in the list and the table it was played at.
    /// </summary>
    public class HandVisualizerDataList
    {
        public string HandID { get; set; }
        public string GameID { get; set; }
        public bool IsAnonymous { get; set; }
        public string tableid { get; set; }
        public string TableName { get; set; }
        public string Maxplayers { get; set; }
        public string WinnerName { get; set; }
        public double PotValue { get; set; }
        public string WinnerCards { get; set; }
        public string Date { get; set; }
    }

    public class VisualizerHandListData
    {
        public List<HandVisualizerDataList> HandList { get; set; }
    }

    /// <summary>
    /// The game types of the replayer's filter.
    /// </summary>
    public class GameTypeListData
    {
        public List<GameTypeListItem> ObjGameListDetails { get; set; }
    }

    public class GameTypeListItem
    {
        public string GameID { get; set; }
        public string GameName { get; set; }
    }
}
