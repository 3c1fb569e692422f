using System.Resources;

namespace TelviVia.Resx
{
    /// <summary>
    /// The app's translated strings (AppResources.resx and its culture files).
    /// </summary>
    public static class AppResources
    {
        public static readonly ResourceManager ResourceManager = new ResourceManager("TelviVia.Resx.AppResources", typeof(AppResources).Assembly);
    }
}
