// Stand-in for the Plugin.Multilingual package, written for this project.
using System.Globalization;

namespace Plugin.Multilingual
{
    public interface IMultilingual
    {
        /// <summary>The language the app shows; setting it also sets the UI culture of the process.</summary>
        CultureInfo CurrentCultureInfo { get; set; }
    }

    public static class CrossMultilingual
    {
        public static IMultilingual Current { get; } = new Multilingual();
    }

    internal sealed class Multilingual : IMultilingual
    {
        private CultureInfo _culture = CultureInfo.CurrentUICulture;

        public CultureInfo CurrentCultureInfo
        {
            get => _culture;
            set
            {
                _culture = value ?? CultureInfo.InvariantCulture;
                CultureInfo.CurrentUICulture = _culture;
                CultureInfo.DefaultThreadCurrentUICulture = _culture;
            }
        }
    }
}
