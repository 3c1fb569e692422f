namespace TelviVia.Models
{
    /// <summary>
    /// The lobby filter panels' choices. True on an inclusion flag shows those games; true on a
    /// hiding flag hides them.
    /// </summary>
    public static class LobbyFilters
    {
        public static bool b_SpeedNormal = true;
        public static bool b_SpeedTurbo = true;
        public static bool b_SpeedSuperTurbo = true;
        public static bool b_NoLimit = true;
        public static bool b_PotLimit = true;
        public static bool b_BetLimit = true;
        public static bool b_PrivateTbl = false;
        public static bool b_HideFullTbl = false;
        public static bool b_HideEmptyTbl = false;
    }
}
