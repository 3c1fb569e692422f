/*
 * Seat states numbered one to seven, from hidden through available, reserved, seated, sitting out,
 * occupied and not available.
 */
namespace TelviVia.UtilityClasses
{
    public enum PlayerState
    {
        HIDE = 1,
        AVIALABLETOSEAT = 2,
        RESERVED = 3,
        SEATED = 4,
        SITOUT = 5,
        OCCUPIED = 6,
        NOTAVIALABLETOSEAT = 7
    }
}
