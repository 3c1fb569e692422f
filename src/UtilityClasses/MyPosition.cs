namespace TelviVia.UtilityClasses
{
    /// <summary>
    /// The table's seats; the value is the seat number.
    /// </summary>
    public enum MyPosition
    {
        P1 = 1,
        P2 = 2,
        P3 = 3,
        P4 = 4,
        P5 = 5,
        P6 = 6,
        P7 = 7,
        P8 = 8,
        P9 = 9,
        P10 = 10
    }
}
