/*
 * Game variant codes with explicit, non-contiguous values; no member uses 4, 5, 12, 15 to 17 or
 * 22. Each variant is identified by its numeric value, not its declaration order.
 */
namespace TelviVia.UtilityClasses
{
    public enum GameType
    {
        TEXAS =1,
        OMAHA = 2,
        OMAHAHILO = 3,
        OMAHACAPADO = 6,
        TEENPATTI = 7,
        TEXASSTT = 8,
        TEXASMTT = 9,
        OMAHASTT = 10,
        OMAHAMTT = 11,
        TEXASRIT = 13,
        OMAHARIT = 14,
        OMAHA5 = 18,
        OMAHA5RIT = 19,
        SHORTDECKTEXAS = 20,
        BIGO = 21,
        OMAHA6 = 23,
        OMAHA6RIT = 24,
        OMAHA7 = 25,
        OMAHA7RIT = 26
    }
}
