/*
 * Parameterless, non-awaitable callback type raised when a popup page closes.
 */
namespace TelviVia.Views.CommanPages
{
    public delegate void PopupCloseEvent();
}
