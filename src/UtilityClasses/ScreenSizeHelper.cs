/*
 * Static mutable screen width and height; both stay zero until code assigns them.
 */
namespace TelviVia.UtilityClasses
{
    public static class ScreenSizeHelper
    {
        public static double ScreenWidth;
        public static double ScreenHeight;
    }
}
