/*
 * Awaitable popup callbacks: one closes the popup; the other receives a string array of command
 * parameters.
 */
using System.Threading.Tasks;

namespace TelviVia.Views.CocossharpGameTable.POPUPPAGES
{
    public delegate Task PopupCloseDelegate();
    public delegate Task PopupCommandDelegate(string[] objCommandParameter);
}
