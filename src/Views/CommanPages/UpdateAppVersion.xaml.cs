/*
 * Shows a popup announcing either a new app version or maintenance, and acts on the user's choice.
 * The constructor picks the message and visible controls from the caller's text and the platform.
 * On Android the update button starts a platform download whose progress events fill the bar and
 * label; when the file is saved, OnFileDownloaded calls the button handler again, which then opens
 * the package URL, logs out, closes the app and drops the socket. On iOS it only opens the store
 * link. The maintenance button runs the same logout and close steps.
 */
using System;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.CommanPages {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateAppVersion : PopupPage {

        /// <summary>
        /// Null on iOS, where the constructor never fetches it.
        /// </summary>
        IDownloader downloader;
        string FromCall = "";
        /// <summary>
        /// Set by a saved file or by progress reaching 100%; once true, the update handler skips
        /// the download and goes straight to opening the URL and logging out.
        /// </summary>
        bool IsDownloadComplete;
        int Percentage;

        /// <summary>
        /// CallFrom is matched against the exact strings "UPDATE" and "MAINTANANCE"; any other
        /// value leaves the XAML defaults. On iOS the update message appears only when
        /// ModCommon.IsIOSApproved is true, and the progress bar and label stay hidden.
        /// </summary>
        public UpdateAppVersion(string CallFrom) {
            if (Device.RuntimePlatform != Device.iOS) {
                downloader = DependencyService.Get<IDownloader>();
                FromCall = CallFrom;
            }
            InitializeComponent();
            if (CallFrom == "UPDATE") {
                if (Device.RuntimePlatform != Device.iOS) {
                    lblMessage.Text = "TelviVia has a new version,Please update it!";
                    ImgUpdate.IsVisible = true;
                    DownloadProgressBar.IsVisible = true;
                    lblPercentage.IsVisible = true;
                } else if (ModCommon.IsIOSApproved) {
                    lblMessage.Text = "TelviVia has a new version,Please update it!";
                    ImgUpdate.IsVisible = true;
                }
            } else if (CallFrom == "MAINTANANCE") {
                lblMessage.Text = "TelviVia is under maintanance!";
                ImgMaintanance.IsVisible = true;
            }
        }

        /// <summary>
        /// Neither sender nor args is read, which lets OnFileDownloaded call this with null args.
        /// </summary>
        private async void OnBtnUpdatePopup(VisualElement sender, TouchCompletedEventArgs args) {
            try {
                ShowActivityIndicator(true);
                ImgUpdate.IsEnabled = false;
                if (Device.RuntimePlatform == Device.Android) {
                    Uri apkUri = new Uri(ModCommon.UpdateURL + "/TelviVia.apk");
                    // The package is downloaded first, showing its progress; once it is saved
                    // OnFileDownloaded comes back here to open it, log out and close.
                    if (downloader != null && !IsDownloadComplete) {
                        downloader.OnFileDownloaded += OnFileDownloaded;
                        downloader.OnProgressValue += OnProgressValueChanged;
                        // The handlers attached above are detached in OnFileDownloaded, so a
                        // failed download re-enables the button and a later tap attaches them once
                        // again.
                        downloader.DownloadFile(apkUri.ToString(), "Download");
                        return;
                    }
                    openURL(apkUri.ToString());
                    try {
                        // SendLogout is awaited, as in OnBtnMaintanance, so the logout message
                        // goes out before the socket is closed.
                        await App.objMainUserViewModel.SendLogout();
                        ModCommon.UnsubscribeMessage();
                    } catch (Exception ex) {
                        ModCommon.TraceLog(string.Format("ERROR UpdateAppVersion OnBtnYes MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace));
                    }
                    Device.BeginInvokeOnMainThread(() => {
                        ICloseApplication closeApplication = DependencyService.Get<ICloseApplication>();
                        if (closeApplication != null) {
                            closeApplication.closeApplication();
                        }
                    });
                    App.objMainUserViewModel.CloseSocketConnection();
                } else if (Device.RuntimePlatform == Device.iOS) {
                    openURL(new Uri(ModCommon.IOSDownloadLink).ToString());
                    ShowActivityIndicator(false);
                }
            } catch (Exception ex) {
                ModCommon.TraceLog("Error AppUpdate_OnBtnUpdatePopup" + ex.Message.ToString());
            }
        }

        private async void OnBtnMaintanance(VisualElement sender, TouchCompletedEventArgs args) {
            try {
                try {
                    await App.objMainUserViewModel.SendLogout();
                    ModCommon.UnsubscribeMessage();
                } catch (Exception ex) {
                    ModCommon.TraceLog(string.Format("ERROR UpdateAppVersion OnBtnYes MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace));
                }
                Device.BeginInvokeOnMainThread(() => {
                    ICloseApplication closeApplication = DependencyService.Get<ICloseApplication>();
                    if (closeApplication != null) {
                        closeApplication.closeApplication();
                    }
                });
                App.objMainUserViewModel.CloseSocketConnection();
            } catch (Exception ex) {
                ModCommon.TraceLog("Error AppUpdate_OnBtnUpdatePopup" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Pops only when the stack holds a popup; PopAsync is started without being awaited.
        /// </summary>
        private void OnBtnCanclePopup(VisualElement sender, TouchCompletedEventArgs args) {
            try {
                if (PopupNavigation.Instance.PopupStack.Count > 0) {
                    PopupNavigation.Instance.PopAsync(true);
                }
            } catch (Exception ex) {
                ModCommon.TraceLog("Error AppUpdate_OnBtnCanclePopup" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// A malformed address or a failure to open it is ignored.
        /// </summary>
        private void openURL(string url) {
            try {
                Device.OpenUri(new Uri(url));
            } catch (Exception) {
            }
        }

        /// <summary>
        /// Returning true swallows the hardware back button, so the popup can be left only through
        /// its buttons.
        /// </summary>
        protected override bool OnBackButtonPressed() {
            return true;
        }

        /// <summary>
        /// Detaching comes first whether or not the file was saved, so handlers never pile up
        /// across retries.
        /// </summary>
        private void OnFileDownloaded(object sender, DownloadEventArgs e) {
            downloader.OnFileDownloaded -= OnFileDownloaded;
            downloader.OnProgressValue -= OnProgressValueChanged;
            if (e.FileSaved) {
                ShowActivityIndicator(false);
                IsDownloadComplete = true;
                // With IsDownloadComplete now true, re-entering the handler takes the
                // open-and-logout branch instead of downloading again.
                OnBtnUpdatePopup(ImgUpdate, null);
                return;
            }
            ShowActivityIndicator(false);
        }

        /// <summary>
        /// ProgressP is a fraction: 0.456 becomes Convert.ToInt32(45.6) = 46, shown as "46 %". At
        /// 1.0 or above it is pinned to 100, the update image hidden and the download marked
        /// complete.
        /// </summary>
        private void OnProgressValueChanged(object sender, ProgressEventArgs e) {
            try {
                DownloadProgressBar.Progress = e.ProgressP;
                Percentage = Convert.ToInt32(e.ProgressP * 100d);
                if (Percentage >= 100) {
                    ImgUpdate.IsVisible = false;
                    IsDownloadComplete = true;
                    Percentage = 100;
                }
                lblPercentage.Text = Percentage.ToString() + " %";
            } catch (Exception) {
            }
        }

        /// <summary>
        /// Only the false case does anything, re-enabling ImgUpdate; true leaves the controls
        /// unchanged.
        /// </summary>
        public void ShowActivityIndicator(bool IsShow) {
            try {
                if (!IsShow) {
                    ImgUpdate.IsEnabled = true;
                }
            } catch (Exception) {
            }
        }
    }
}
