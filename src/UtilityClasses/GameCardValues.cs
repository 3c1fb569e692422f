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

namespace TelviVia.UtilityClasses
{
    /// <summary>
    /// A seat's action in the replayer's seat actions (SETALLPLAYERACTION).
    /// </summary>
    public enum ClientActionType
    {
        PlayerFolds,
        PlayerMuck,
        PlayerAllin,
        PlayerWins
    }
}
