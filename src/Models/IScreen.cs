/*
 * Contract that captures the screen asynchronously and returns it as a byte array.
 */
using System.Threading.Tasks;

namespace TelviVia.Models
{
    public interface IScreen
    {
        Task<byte[]> CaptureScreenAsync();
    }
}
