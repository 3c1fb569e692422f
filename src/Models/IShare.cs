/*
 * Contract that shares image bytes; the method returns void, so callers cannot await it.
 */
namespace TelviVia.Models
{
    public interface IShare
    {
        void ShareAsync(byte[] imageSource);
    }
}
