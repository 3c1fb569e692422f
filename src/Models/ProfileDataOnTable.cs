namespace TelviVia.Models
{
    /// <summary>
    /// A player's figures at the tables, as the profile popups of the game table show them (web
    /// API GetProfileDataOnTable).
    /// </summary>
    public class ProfileDataOnTable
    {
        public string Status { get; set; }
        public string Message { get; set; }
        public string ScreenName { get; set; }
        public double VPIP { get; set; }
        public int TotalHands { get; set; }
        public int TotalGames { get; set; }
        /// <summary>Games (sessions) the player ended with a profit.</summary>
        public int Winner { get; set; }
        /// <summary>Games (sessions) the player ended with a loss.</summary>
        public int Fish { get; set; }
    }

    /// <summary>
    /// The player's own note on another player: the colour on the seat, a tag text and whether the
    /// player's chat is muted.
    /// </summary>
    public class PlayerNoteDetails
    {
        public string PlayerColorCode { get; set; } = "";
        public string PlayerTagText { get; set; } = "";
        public bool IsMutePlayer { get; set; }
    }
}
