namespace TelviVia.Models
{
    /// <summary>
    /// Image names of the table's cards.
    /// </summary>
    public static class GameTableCard
    {
        public const string BLANKIMAGE = "BlankCard";
        public const string HIGHTLIGHT = "HighlightCard";
        public const string DNTHIGHTLIGHT = "DontHighlightCard";
    }
}
