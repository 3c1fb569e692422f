/*
 * Contract with one parameterless method that switches the current account.
 */
namespace TelviVia.Models
{
    public interface ISwitchAccount
    {
        void SwitchAcct(); 
    }
}
