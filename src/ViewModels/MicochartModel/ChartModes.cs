/*
 * Chart line modes and point marker shapes; in each enum None is the first member and so the zero
 * default.
 */
namespace TelviVia.ViewModels.MicochartModel
{
    public enum LineMode
    {
        None,
        Spline,
        Straight
    }

    public enum PointMode
    {
        None,
        Circle,
        Square
    }
}
