/*
 * Popup page asking the user to turn on location. The allow handler asks a platform service, found
 * through DependencyService, to enable GPS and then closes the popup; the other handlers only
 * close it.
 */
using DLToolkit.Forms.Controls;
using Lottie.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Toast;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.Views.ActionButton;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using SkiaSharp;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GPSPopup : PopupPage
    {
        public GPSPopup()
        {
            InitializeComponent();
        }
        /// <summary>
        /// If DependencyService.Get returns null, the null-conditional call skips EnableGPS and the
        /// popup still closes.
        /// </summary>
        private async void AllowedEvent(object sender, EventArgs args)
        {
            // The device turns its location service on; the table that asked tries again once
            // this popup has gone.
            DependencyService.Get<IGPSPermission>()?.EnableGPS();
            await PopupNavigation.Instance.PopAsync(true);
        }
        /// <summary>
        /// Declining only dismisses the popup. The pop is not awaited, so the handler returns
        /// before the animation ends.
        /// </summary>
        private void DontAllowEvent(System.Object sender, System.EventArgs args)
        {
            PopupNavigation.Instance.PopAsync(true);
        }
        /// <summary>
        /// Overload for a touch-effect view; it behaves like the EventArgs overload below.
        /// </summary>
        void OnBtnClosePopup(TouchEffect.TouchView sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            PopupNavigation.Instance.PopAsync(true);
        }

        void OnBtnClosePopup(System.Object sender, System.EventArgs args)
        {
            PopupNavigation.Instance.PopAsync(true);
        }
    }
}
