/*
 * Action codes numbered 1 to 27. They cover blinds and missed blinds, betting moves, sitting out
 * and coming back, card reveals, dealer, winner and loser, with RIT variants for winner and for
 * flop, turn and river cards.
 */
namespace TelviVia.UtilityClasses
{
    public enum GameActionType
    {
        SB = 1,
        BB = 2,
        POSTSMALLBLIND = 3,
        POSTBIGBLIND = 4,
        MISSBLIND = 5,
        CHECK = 6,
        BET = 7,
        RAISE = 8,
        CALL = 9,
        FOLD = 10,
        RERAISE = 11,
        REBET = 12,
        ALLIN = 13,
        SITOUT = 14,
        BACK = 15,
        CUTOFF = 16,
        FLOPCARDS = 17,
        TURNCARDS = 18,
        RIVERCARDS = 19,
        DEALER = 20,
        WINNER = 21,
        WINNERRIT = 22,
        LOOSER = 23,
        FLOPCARDSRIT = 24,
        TURNCARDSRIT = 25,
        RIVERCARDSRIT = 26,
        STRADDLE = 27
    }
}
