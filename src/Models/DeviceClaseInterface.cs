/*
 * Four single-method platform contracts: close the application, return a device identifier string,
 * open settings, and return an IP address string.
 */
namespace TelviVia.Models
{
    public interface ICloseApplication
    {
        void closeApplication();
    }

    public interface IDevice
    {
        string GetIdentifier();
    }

    public interface ISetting
    {
        void OpenSettings();
    }

    public interface IIPAddressManager
    {
        string GetIPAddress();
    }
}
