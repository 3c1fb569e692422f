namespace TelviVia.Models
{
    /// <summary>
    /// A row of the table's stats (PlayerRealtimeResult): a player at the table with the chips
    /// brought to it, the stack now and the result, or a watcher (name only).
    /// </summary>
    public class TableResult
    {
        public string PlayerName { get; set; }
        public double BuyIn { get; set; }
        public double Stack { get; set; }
        public double Result { get { return Stack - BuyIn; } }
    }
}
