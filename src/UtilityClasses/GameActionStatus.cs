/*
 * Hand stages numbered one to nine; values six to nine are RIT variants of flop, turn, river and
 * showdown.
 */
namespace TelviVia.UtilityClasses
{
    public enum GameActionStatus
    {
        PREFLOP = 1,
        FLOP = 2,
        TURN = 3,
        RIVER = 4,
        SHOWDOWN = 5,
        FLOPRIT = 6,
        TURNRIT = 7,
        RIVERRIT = 8,
        SHOWDOWNRIT = 9
    }
}
