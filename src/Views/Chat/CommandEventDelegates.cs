/*
 * Chat callbacks: one takes a string array command; the other takes an AdminMessage and returns a
 * Task.
 */
using System.Threading.Tasks;
using TelviVia.Models;

namespace TelviVia.Views.Chat
{
    public delegate void ChatCommandDelegate(string[] ChatCommand);

    public delegate Task ChatAddDelegate(AdminMessage ChatCommand);
}
