namespace TelviVia.Views.GameTables.SubViews
{
    /// <summary>
    /// One player of an ICM deal: rank, name, payout and the row's colour.
    /// </summary>
    public class DealDataClass
    {
        public string PlayerSrNo { get; set; }
        public string PlayerName { get; set; }
        public string PlayerPayout { get; set; }
        public string PlayerColor { get; set; }
    }
}
