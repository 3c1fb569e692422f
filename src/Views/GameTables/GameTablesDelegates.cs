/*
 * Game table callbacks: awaitable child notification with CmdEventArgs, seat selection by number
 * and action type, and awaitable image change with a string.
 */
using System.Threading.Tasks;

namespace TelviVia.Views.GameTables
{
    public delegate Task NotifyChildDelegate(CmdEventArgs obj);

    public delegate void SeatHereDelegate(int SeatNo, string ActionType);

    public delegate Task ImageChanged(string paramObject);
}
