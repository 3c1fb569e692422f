/*
 * Four static wrappers that look up the registered IMessage on every call and pass the text to its
 * short, long, top or bottom alert. With no implementation registered, the call does nothing.
 */
using Xamarin.Forms;

namespace TelviVia.UtilityClasses
{
    /// <summary>
    /// Shows a toast through the platform's IMessage.
    /// </summary>
    public static class CustomToast
    {
        public static void ShortMessage(string message)
        {
            DependencyService.Get<IMessage>()?.ShortAlert(message);
        }

        public static void LongMessage(string message)
        {
            DependencyService.Get<IMessage>()?.LongAlert(message);
        }

        public static void LongMessageTop(string message)
        {
            DependencyService.Get<IMessage>()?.LongTopAlert(message);
        }

        public static void LongMessageBottom(string message)
        {
            DependencyService.Get<IMessage>()?.LongBottomAlert(message);
        }
    }
}
