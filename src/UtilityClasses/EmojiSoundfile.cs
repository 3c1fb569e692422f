/*
 * Emoji sound names numbered from zero in declaration order; the trailing Count equals the number
 * of sounds, twelve.
 */
namespace TelviVia.UtilityClasses
{
    public enum EmojiSoundfile
    {
        Bomb, 
        Cock,
        Coin,
        Dog,
        Ghost,
        Kiss,
        MoneyMaker,
        Rose,
        Tomato,
        Turtle,
        Water,
        Winner,
        Count 
    }
}
