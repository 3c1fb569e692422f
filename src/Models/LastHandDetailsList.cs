using System.Collections.ObjectModel;

namespace TelviVia.Models
{
    /// <summary>
    /// The cards of one hand, as the table (and the replayer) keeps them: the player's own cards,
    /// the board (and the second board of a hand run twice) and the cards other players showed.
    /// </summary>
    public class LastHandDetailsList
    {
        public long HandNumber { get; set; }
        public string PlayerName { get; set; }
        public string MyCard1 { get; set; }
        public string MyCard2 { get; set; }
        public string MyCard3 { get; set; }
        public string MyCard4 { get; set; }
        public string MyCard5 { get; set; }
        public string MyCard6 { get; set; }
        public string MyCard7 { get; set; }
        public string OpenCard1 { get; set; }
        public string OpenCard2 { get; set; }
        public string OpenCard3 { get; set; }
        public string OpenCard4 { get; set; }
        public string OpenCard5 { get; set; }
        public string OpenRITCard1 { get; set; }
        public string OpenRITCard2 { get; set; }
        public string OpenRITCard3 { get; set; }
        public string OpenRITCard4 { get; set; }
        public string OpenRITCard5 { get; set; }
        public ObservableCollection<OtherPlayerDetails> otherPlayerDetails { get; set; }
    }

    /// <summary>
    /// The cards another player showed in a hand.
    /// </summary>
    public class OtherPlayerDetails
    {
        public string PlayerName { get; set; }
        public string MyCard1 { get; set; }
        public string MyCard2 { get; set; }
        public string MyCard3 { get; set; }
        public string MyCard4 { get; set; }
        public string MyCard5 { get; set; }
        public string MyCard6 { get; set; }
        public string MyCard7 { get; set; }
    }
}
