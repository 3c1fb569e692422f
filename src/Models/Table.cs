/*
 * Only Blinds, PotValue and HandNumber go through SetProperty, so they are the only properties
 * whose changes reach bound views while a table is shown. Every other property is a plain
 * auto-property. A bound view picks up its value when the binding is applied, but not a later
 * change.
 */
namespace TelviVia.Models
{
    /// <summary>
    /// A ring or tournament table: the row the web API sends and the lobby lists
    /// (GetRingGameTablesNew, GetMyActiveTableData), and the base of the game table's view model,
    /// which fills it from the table object and the server's table commands.
    /// </summary>
    public class Table : ChangePropertyClass
    {
        #region Table details
        public string tableid { get; set; }
        public string GameID { get; set; }
        public string MoneyType { get; set; }
        /// <summary>
        /// Writing the same string again raises nothing, because SetProperty compares the old and
        /// new values first.
        /// </summary>
        private string _Blinds; public string Blinds { get { return _Blinds; } set { SetProperty(ref _Blinds, value); } }
        public string StakeAmt { get; set; }
        public string StakeType { get; set; }
        public string Maxplayers { get; set; }
        public string WaitingPlrs { get; set; }
        public string Min_Limit { get; set; }
        public string Max_Limit { get; set; }
        public string GameSpeed { get; set; }
        public string RPercent { get; set; }
        public string MRake { get; set; }
        public string TableName { get; set; }
        public string ShowGameType { get; set; }
        public string TableDetails { get; set; }
        public string TableNameId { get; set; }
        public string TourneyID { get; set; }
        public string TourneyName { get; set; }
        public string TourneyIP { get; set; }
        public string TourneyPORT { get; set; }
        public string TourneyType { get; set; }
        public string TableBackground { get; set; }
        public bool IsBadBeatJackpot { get; set; }
        public bool IsAnonymous { get; set; }
        public bool IsForceFullyRIT { get; set; }
        public bool IsGPSEnable { get; set; }
        /// <summary>
        /// The numeric blinds and stakes sit beside the string fields Blinds, StakeAmt, Min_Limit
        /// and Max_Limit, and nothing in this class keeps the two forms in step.
        /// </summary>
        public double SmallBlind { get; set; }
        public double BigBlind { get; set; }
        public double MinStake { get; set; }
        public double MaxStake { get; set; }
        private double _PotValue; public double PotValue { get { return _PotValue; } set { SetProperty(ref _PotValue, value); } }
        public double Ante { get; set; }
        /// <summary>
        /// Starts at -1, which lies below the seat numbers 1 to 10 used by the seat maps in
        /// AnimationCLS.
        /// </summary>
        public int MySeatNo { get; set; } = -1;
        public long SessionID { get; set; }
        private long _HandNumber; public long HandNumber { get { return _HandNumber; } set { SetProperty(ref _HandNumber, value); } }
        #endregion

        #region Lobby row
        public string GameName { get; set; }
        /// <summary>
        /// Player counts and the average pot arrive as strings, so any arithmetic on them needs
        /// parsing first.
        /// </summary>
        public string AvlPlayers { get; set; }
        public string TotalPlayers { get; set; }
        public string AvgPot { get; set; }
        public string MinMax { get; set; }
        public string Images { get; set; }
        public bool IsPassword { get; set; }
        public string Password { get; set; }
        public string ColorCode { get; set; }
        public bool IsWatcher { get; set; }
        #endregion
    }
}
