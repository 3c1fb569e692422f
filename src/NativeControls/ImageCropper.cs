using System;
using Plugin.Media;
using Plugin.Media.Abstractions;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using Xamarin.Forms;

namespace TelviVia.NativeControls
{
    /// <summary>
    /// Picks a photo from the device's gallery and hands it to the platform's cropper
    /// (IImageCropperWrapper), which calls Success with the cropped image file.
    /// </summary>
    public class ImageCropper : IDisposable
    {
        public int AspectRatioX { get; set; }
        public int AspectRatioY { get; set; }
        public Action<string> Success { get; set; }
        public Action Faiure { get; set; }

        public async void Show(Page page)
        {
            try
            {
                await CrossMedia.Current.Initialize();
                MediaFile file = await CrossMedia.Current.PickPhotoAsync();
                if (file == null)
                {
                    Faiure?.Invoke();
                    return;
                }
                DependencyService.Get<IImageCropperWrapper>().ShowFromFile(this, file.Path);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ImageCropper-Show " + ex.Message);
            }
        }

        public void Dispose()
        {
            Success = null;
            Faiure = null;
        }
    }
}
