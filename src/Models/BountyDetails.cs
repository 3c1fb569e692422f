namespace TelviVia.Models
{
    /// <summary>
    /// A bounty tournament's bounty, as its information popup shows it.
    /// </summary>
    public class BountyDetails
    {
        public string BountyType { get; set; }
        public string BountyFees { get; set; }
        public string BountyPlayer { get; set; }
        public string BountyPool { get; set; }
        public string BountyDesc { get; set; }
    }
}
