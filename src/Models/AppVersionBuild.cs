/*
 * Contract that returns the app's version number and build number as strings.
 */
namespace TelviVia.Models
{
    public interface AppVersionBuild
    {
        string GetVersionNumber();
        string GetBuildNumber();
    }
}
