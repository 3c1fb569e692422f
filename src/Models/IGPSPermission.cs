/*
 * Platform contract with a single parameterless method that enables GPS.
 */
namespace TelviVia.Models
{
    public interface IGPSPermission
    {
        void EnableGPS();
    }
}
