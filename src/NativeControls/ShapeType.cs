/*
 * Three shape choices for native controls: Box, Circle and CircleIndicator, numbered from zero.
 */
namespace TelviVia.NativeControls
{
    public enum ShapeType
    {
        Box,
        Circle,
        CircleIndicator
    }
}
