// Stand-in for the Rg.Plugins.Popup package, written for this project.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
        /// <summary>Closes the top popup, as <c>PopupNavigation.Instance.PopAsync</c> does.</summary>
        public static Task PopPopupAsync(this INavigation navigation, bool animate = true) =>
            PopupNavigation.Instance.PopAsync(animate);
    }
}
