/*
 * Contract that shows a message as a long, short, long top or long bottom alert.
 */
namespace TelviVia.UtilityClasses
{
    public interface IMessage
    {
        void LongAlert(string message);
        void ShortAlert(string message);
        void LongTopAlert(string message);
        void LongBottomAlert(string message);
    }
}
