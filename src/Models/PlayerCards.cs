namespace TelviVia.Models
{
    /// <summary>
    /// The hole cards of the player at an open table, shown on that table's tab.
    /// </summary>
    public class PlayerCards
    {
        /// <summary>
        /// The table's key: tableid, or "Tournamentid-tableid" at a tournament table.
        /// </summary>
        public string TableID { get; set; }
        /// <summary>
        /// The tab is marked (the player's turn) with the HighLightCard image.
        /// </summary>
        public bool IsHighlight { get; set; }
        public string HighLightCard { get; set; }
        /// <summary>
        /// The tab of the table on top.
        /// </summary>
        public bool IsSelected { get; set; }
        public string PlayerCard1 { get; set; }
        public string PlayerCard2 { get; set; }
        public string PlayerCard3 { get; set; }
        public string PlayerCard4 { get; set; }
        public string PlayerCard5 { get; set; }
        public string PlayerCard6 { get; set; }
        public string PlayerCard7 { get; set; }
    }
}
