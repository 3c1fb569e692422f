/*
 * Contract that shows an ImageCropper for the image at a given file path.
 */
using TelviVia.NativeControls;

namespace TelviVia.Models
{
    public interface IImageCropperWrapper
    {
        void ShowFromFile(ImageCropper imageCropper, string imageFile);
    }
}
