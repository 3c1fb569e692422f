namespace TelviVia.Models
{
    /// <summary>
    /// The hole cards of the player at an open table, shown on that table's tab.
    /// </summary>
    public class PlayerCards
    {
        public string PlayerCard1 { get; set; }
        public string PlayerCard2 { get; set; }
        public string PlayerCard3 { get; set; }
        public string PlayerCard4 { get; set; }
        public string PlayerCard5 { get; set; }
        public string PlayerCard6 { get; set; }
        public string PlayerCard7 { get; set; }
    }
}
