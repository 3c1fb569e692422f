namespace TelviVia.Models
{
    /// <summary>
    /// The player in one seat of a game table (the seat control's model).
    /// </summary>
    public class PlayerModel : ChangePropertyClass
    {
        string _PlayerName = "";
        string _PlayerDisplayName = "";
        double _PlayerCredit;
        bool _IsDealer;

        /// <summary>The player's e-mail, as the server names players.</summary>
        public string PlayerName { get { return _PlayerName; } set { SetProperty(ref _PlayerName, value); } }
        public string PlayerDisplayName { get { return _PlayerDisplayName; } set { SetProperty(ref _PlayerDisplayName, value); } }
        public string PlayerImageURL { get; set; }
        public int PlayerId { get; set; }
        public double PlayerCredit { get { return _PlayerCredit; } set { SetProperty(ref _PlayerCredit, value); } }
        public bool IsOmaha { get; set; }
        public bool IsOmaha5Card { get; set; }
        public bool IsOmaha6Card { get; set; }
        public bool IsOmaha7Card { get; set; }
        public bool IsTourney { get; set; }
        public bool IsAnonymousTable { get; set; }
        public bool IsDealer { get { return _IsDealer; } set { SetProperty(ref _IsDealer, value); } }
        public int MySeatNo { get; set; } = -1;
        System.Drawing.Color _PlayerColorNote;
        /// <summary>The colour of the note kept on the player (Empty: none), shown on the seat.</summary>
        public System.Drawing.Color PlayerColorNote { get { return _PlayerColorNote; } set { SetProperty(ref _PlayerColorNote, value); } }
        public int PlayerEmojiCount { get; set; }
        public int PlayerTimeBankCount { get; set; }
    }
}
