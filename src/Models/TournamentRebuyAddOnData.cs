namespace TelviVia.Models
{
    /// <summary>
    /// A rebuy or add-on offer of the tournament table: its countdown, cost and chips.
    /// </summary>
    public class TournamentRebuyAddOnData
    {
        public string TotalTime { get; set; }
        public string HeaderText { get; set; }
        public string EligibleBalance { get; set; }
        public string RubuyCost { get; set; }
        public string ChipsToAdded { get; set; }
        public string TotalRebuys { get; set; }
        public string AddOnChips { get; set; }
        public string AddOnAmount { get; set; }
        public bool IsDeactivateRebuy { get; set; }
    }
}
