namespace TelviVia.Models
{
    /// <summary>
    /// A running tournament's information, as the table's tournament info popup shows it.
    /// </summary>
    public class GetTourneyData
    {
        public string Gametype { get; set; }
        public string Limit { get; set; }
        public string MoveTime { get; set; }
        public string BonusTime { get; set; }
        public string CurrentLevel { get; set; }
        public string NextLevel { get; set; }
        public string CurrentPlacesPaid { get; set; }
        public string TotalPrize { get; set; }
        public string LargestStack { get; set; }
        public string AverageStack { get; set; }
    }
}
