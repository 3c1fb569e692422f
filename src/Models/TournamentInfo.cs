using System.Collections.Generic;

namespace TelviVia.Models
{
    /// <summary>
    /// One tournament as the registration popup and the tournament table take it: its entry
    /// options and, for a running tournament, the player's table and its server.
    /// </summary>
    public class TournamentInfo
    {
        public string Tournamentid { get; set; }
        public string TournamentName { get; set; }
        public string tableid { get; set; }
        public string MoneyType { get; set; }
        public string GameID { get; set; }
        public string StakeType { get; set; }
        public string TourneyIP { get; set; }
        public string TourneyPORT { get; set; }
        public string TourType { get; set; }
        public string GameType { get; set; }
        public string Maxplayers { get; set; }
        public string CurrentLevel { get; set; }
        public string TourStart { get; set; }
        public string LevelTime { get; set; }
        public string ReBuyChips { get; set; }
        public string AddonChips { get; set; }
        public string BuyIn { get; set; }
        public double TourneyChips { get; set; }
        public double VipPoints { get; set; }
        public string IsFreeRoll { get; set; }
        public string AcceptTicket { get; set; }
        public bool IsAllowRegWithTournyChip { get; set; }
        public bool IsAllowRegWithVIPPoints { get; set; }
        public string GenericTicket { get; set; }
        public string SpecificTicket { get; set; }
        public string Password { get; set; }

        // The details page's data.
        public string Status { get; set; }
        public string StartAndTime { get; set; }
        public int Players { get; set; }
        public int MaxPlayers { get; set; }
        public string PrizePool { get; set; }
        public string StartingChips { get; set; }
        public bool IsRegistered { get; set; }
        public bool IsBounty { get; set; }
        public int BountyID { get; set; }
        public List<TourneyTableDetails> Tables { get; set; }
        public List<TourneyPlayerDetails> PlayersList { get; set; }
    }

    /// <summary>
    /// A table of a running tournament.
    /// </summary>
    public class TourneyTableDetails
    {
        public string TableID { get; set; }
        public int Cnt { get; set; }
        public string TTChips { get; set; }
        public string CurrentLevel { get; set; }
        public bool IsPlayerSeated { get; set; }
    }

    /// <summary>
    /// A player of a tournament, with the place or rank and the winnings.
    /// </summary>
    public class TourneyPlayerDetails
    {
        public int Sr { get; set; }
        public string Players { get; set; }
        public string Chips { get; set; }
        public string TicketPayout { get; set; }
        public string ShowTableId { get; set; }
        public string Bounty { get; set; }
        public bool IsBounty { get; set; }
        public string ProfileImageURL { get; set; }
    }

    /// <summary>
    /// A running tournament the player is registered in, as the join popup lists it.
    /// </summary>
    public class RunningTourney : ChangePropertyClass
    {
        public string TournamentId { get; set; }
        public string TournamentName { get; set; }
        public string TournamentGameType { get; set; }
        private bool _IsTourneyChecked; public bool IsTourneyChecked { get { return _IsTourneyChecked; } set { SetProperty(ref _IsTourneyChecked, value); } }
        private string _TournamentCheckBoxImage = "Tourney_TickOff"; public string TournamentCheckBoxImage { get { return _TournamentCheckBoxImage; } set { SetProperty(ref _TournamentCheckBoxImage, value); } }
    }
}
