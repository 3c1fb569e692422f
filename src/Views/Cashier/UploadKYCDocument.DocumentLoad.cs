/*
 * Loads a picked image file into one of two KYC document slots on the upload popup, showing it in
 * that slot's image control and storing its name and bytes on the view model. On Android the file
 * is read to measure its length, and only if GetFileSize accepts it are the preview, name and
 * bytes set. On iOS there is no size check and a fixed name is stored. Any exception is caught and
 * traced, so a failed read keeps the earlier values.
 */
using TelviVia.UtilityClasses;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using System;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.Cashier
{
    public partial class UploadKYCDocument : PopupPage
    {
        #region User Methods

        //Load kyc document 1
        private async void LoadKYCDocument1(string imageFile)
        {

            try
            {
                if (Device.RuntimePlatform == "Android")
                {
                    // The file is read here only for its length; it is read again below to keep
                    // its bytes.
                    var imageSize = File.ReadAllBytes(imageFile).Length;

                    bool isImageSizeValid = GetFileSize(imageSize);

                    if (isImageSizeValid)
                    {
                        KYCDocument1.Source = ImageSource.FromFile(imageFile);
                        var imgPath = imageFile;
                        // Keeps the text after the last '/', so "/storage/pics/id.jpg" gives
                        // "id.jpg"; a path with no '/' is kept whole.
                        var fileName = imgPath.Split(new char[] { '/' });
                        var onlyFileName = fileName[fileName.Length - 1];
                        vm.Doc1Path = onlyFileName;
                        vm.ImageArray = File.ReadAllBytes(imageFile);
                    }
                }
                else if (Device.RuntimePlatform == "iOS")
                {
                    KYCDocument1.Source = ImageSource.FromFile(imageFile);
                    // iOS stores this fixed name in place of the real file name.
                    vm.Doc1Path = "Doc1";
                    vm.ImageArray = File.ReadAllBytes(imageFile);
                }
            }
            catch (Exception ex)
            {
                // The method is async void, so the error is only logged and callers are not told
                // the load failed.
                ModCommon.TraceLog("Error Cashier UploadKYCDocument -OnImageClick[INNER] " + ex.Message.ToString());
            }
        }

        //Load kyc document 2
        private async void LoadKYCDocument2(string imageFile)
        {
            try
            {
                if (Device.RuntimePlatform == "Android")
                {
                    var imageSize = File.ReadAllBytes(imageFile).Length;

                    bool isImageSizeValid = GetFileSize(imageSize);

                    if (isImageSizeValid)
                    {
                        KYCDocument2.Source = ImageSource.FromFile(imageFile);
                        var imgPath = imageFile;
                        var fileName = imgPath.Split(new char[] { '/' });
                        var onlyFileName = fileName[fileName.Length - 1];
                        // Slot 2 writes Doc2Path and ImageArray1, while slot 1 writes Doc1Path and
                        // ImageArray.
                        vm.Doc2Path = onlyFileName;
                        vm.ImageArray1 = File.ReadAllBytes(imageFile);
                    }
                }
                else if (Device.RuntimePlatform == "iOS")
                {
                    KYCDocument2.Source = ImageSource.FromFile(imageFile);
                    vm.Doc2Path = "Doc2";
                    vm.ImageArray1 = File.ReadAllBytes(imageFile);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier UploadKYCDocument -OnKYCDocument2[INNER] " + ex.Message.ToString());
            }
        }
        #endregion

    }
}
