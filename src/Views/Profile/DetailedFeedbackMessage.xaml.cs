/*
 * Displays one feedback entry in a popup: the constructor copies the passed object's
 * FeedbackTypeDetail and Message into a new profile view model used as binding context, and the
 * close handler removes the top popup.
 */
using System;

using TelviVia.UtilityClasses;

using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Services;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailedFeedbackMessage : Rg.Plugins.Popup.Pages.PopupPage
    {
        private ViewModels.Profile.ProfilePageViewModel vm = new ViewModels.Profile.ProfilePageViewModel();
        /// <summary>
        /// Because obj is dynamic, a missing FeedbackTypeDetail or Message member fails only at
        /// runtime.
        /// </summary>
        public DetailedFeedbackMessage(dynamic obj)
        {
            BindingContext = vm;
            InitializeComponent();
            vm.FeedbackType = obj.FeedbackTypeDetail;
            vm.FeedbackMessage = obj.Message;
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // The count check skips popping when no popup is open; PopAsync is not awaited, so
                // the catch only sees errors thrown synchronously.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception e) { ModCommon.TraceLog("Error Tournament-OnBtnClosePopup " + e.Message); }
        }
        protected override bool OnBackButtonPressed()
        {
            return false;
        }
    }
}
