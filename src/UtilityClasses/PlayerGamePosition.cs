/*
 * Position codes numbered 1 to 17: dealer, blinds, UTG through UTG4, MP1 through MP4 and cutoff,
 * followed by card entries and SBDEALER.
 */
namespace TelviVia.UtilityClasses
{
    public enum PlayerGamePosition
    {
        DEALER = 1,
        SB = 2,
        BB = 3,
        UTG = 4,
        UTG1 = 5,
        UTG2 = 6,
        UTG3 = 7,
        UTG4 = 8,
        MP1 = 9,
        MP2 = 10,
        MP3 = 11,
        MP4 = 12,
        CUTOFF = 13,
        FLOPCARDS = 14,
        TURNCARDS = 15,
        RIVERCARDS = 16,
        SBDEALER = 17
}
}
