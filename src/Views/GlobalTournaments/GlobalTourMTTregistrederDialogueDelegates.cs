/*
 * Parameterless callback type for the register command of a global tournament dialogue.
 */
namespace TelviVia.Views.GlobalTournaments
{
    public delegate void RegisterCommandDelegate();
}
