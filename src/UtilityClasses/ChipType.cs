namespace TelviVia.UtilityClasses
{
    /// <summary>
    /// Kind of chip stack moved on the table.
    /// </summary>
    public enum ChipType
    {
        none = 0
    }
}
