namespace TelviVia.Models
{
    /// <summary>
    /// The request of one tournament's data: its id and the player asking.
    /// </summary>
    public class TourneyLobbyFilter
    {
        public string TourId { get; set; }
        public string UserId { get; set; }
        public string BountyID { get; set; }
    }
}
