namespace TelviVia.Models
{
    /// <summary>
    /// A point on the game table (a seat's chips, dealer button or control).
    /// </summary>
    public class PlayerChipCoOrdinates
    {
        public double X { get; set; }
        public double Y { get; set; }
    }
}
