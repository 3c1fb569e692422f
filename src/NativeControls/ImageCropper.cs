using System;
using System.Threading.Tasks;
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

        /// <summary>
        /// Takes a photo with the camera and hands it to the cropper; Success gets the cropped file.
        /// </summary>
        public async Task ShowCamera(Page page, object options)
        {
            try
            {
                await CrossMedia.Current.Initialize();
                Crop(await CrossMedia.Current.TakePhotoAsync());
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ImageCropper-ShowCamera " + ex.Message);
            }
        }

        /// <summary>
        /// Picks a photo from the gallery and hands it to the cropper; Success gets the cropped file.
        /// </summary>
        public async Task ShowGallary(Page page, object options)
        {
            try
            {
                await CrossMedia.Current.Initialize();
                Crop(await CrossMedia.Current.PickPhotoAsync());
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ImageCropper-ShowGallary " + ex.Message);
            }
        }

        void Crop(MediaFile file)
        {
            if (file == null)
            {
                Faiure?.Invoke();
                return;
            }
            DependencyService.Get<IImageCropperWrapper>().ShowFromFile(this, file.Path);
        }

        public void Dispose()
        {
            Success = null;
            Faiure = null;
        }
    }
}
