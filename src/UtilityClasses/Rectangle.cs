/*
 * Mutable struct that holds four edges as doubles (left, top, right and bottom) rather than a
 * position and size.
 */
namespace TelviVia.UtilityClasses
{
    public struct Rectangle
    {
        public double left;
        public double top;
        public double right;
        public double bottom;
    }
}
