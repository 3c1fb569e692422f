/*
 * Sound names numbered from zero in declaration order. The trailing Count equals the number of
 * sounds, seventeen, so it can serve as an upper bound when iterating over them.
 */
namespace TelviVia.UtilityClasses
{
    public enum Soundfile
    {
        ALLIN,
        DealCCard,
        DealCard,
        Check,
        Bet,
        Raise,
        Call,
        Fold,
        Pot,
        Actionend,
        Actionstart,
        Slider,
        EndTurn,
        BetBar,
        Screenshot,
        Cardshuff,
        YourTurn,
        Count
    }
}
