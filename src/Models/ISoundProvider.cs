/*
 * Contract that plays a named sound file, with an overload that also takes an integer volume.
 */
namespace TelviVia.Models
{
    public interface ISoundProvider
    {
        void PlaySoundAsync(string filename);
        void PlaySoundAsync(string filename,int p_soundvolume);
    }
}
