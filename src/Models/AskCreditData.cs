namespace TelviVia.Models
{
    /// <summary>
    /// What the buy-in form (CreditForm) shows and checks: the table's limits, the player's
    /// balance and stack, the seat and the big blind (the slider's step).
    /// </summary>
    public class AskCreditData
    {
        public double Min_Limit { get; set; }
        public double Max_Limit { get; set; }
        public double Credit { get; set; }
        public double TableCredit { get; set; }
        public double BigBlind { get; set; }
        public bool IsManually { get; set; }
        public int SeatNo { get; set; }
    }
}
