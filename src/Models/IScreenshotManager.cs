/*
 * Contract that captures a screenshot asynchronously and returns its bytes as an array.
 */
namespace TelviVia.Models
{
    public interface IScreenshotManager
    {
        System.Threading.Tasks.Task<byte[]> CaptureAsync();
    }
}
