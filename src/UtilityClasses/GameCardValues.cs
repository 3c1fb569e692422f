namespace TelviVia.UtilityClasses
{
    /// <summary>
    /// Card values the table's card controls take besides a card: none shown, or highlighted.
    /// </summary>
    public static class GameCardValues
    {
        public const string CLEARIMAGE = "CLEARIMAGE";
        public const string HIGHLIGHTIMAGE = "HIGHLIGHTIMAGE";
    }
}
