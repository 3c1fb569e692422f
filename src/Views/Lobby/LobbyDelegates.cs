/*
 * Awaitable lobby callbacks: a parameterless activator, a child notification taking any object,
 * and a protected-table command taking a bool.
 */
using System.Threading.Tasks;

namespace TelviVia.Views.Lobby
{
    public delegate Task ActivatorOn();

    public delegate Task NotifyChildDelegate(object obj);

    public delegate Task ProtectedTableCommandDelegate(bool ObjParameter);
}
