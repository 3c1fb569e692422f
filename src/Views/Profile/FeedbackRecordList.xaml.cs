/*
 * Shows a popup list of feedback records loaded through the profile view model, and opens a detail
 * popup for a tapped record. The constructor binds the view model, builds the XAML, then starts
 * the load without awaiting it, so the list fills in after the page appears.
 */
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Services;
using TelviVia.UtilityClasses;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelviVia.ViewModels.Profile;
using Rg.Plugins.Popup.Pages;
using TelviVia.Models;
using Rg.Plugins.Popup.Extensions;

namespace TelviVia.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedbackRecordList : PopupPage
    {
        FeedBackData _FeedBackData;

        ProfilePageViewModel vm = new ProfilePageViewModel();
        /// <summary>
        /// Set only while a detail push is awaited, so rapid taps cannot stack several detail
        /// popups.
        /// </summary>
        bool IsClicked;

        public FeedbackRecordList()
        {
            BindingContext = vm;
            InitializeComponent();

            GetFeedBackList();
        }

        public async void GetFeedBackList()
        {
            try
            {
                _FeedBackData = await vm.BindFeedBackList();
                // A null result leaves the list empty, and any exception is swallowed, so a failed
                // load shows nothing.
                if( _FeedBackData != null) FeedBackListView.ItemsSource = _FeedBackData.ObjFeedBackList;
            }
            catch (Exception) { }
        }

        void OnItemTapFeedBack(object sender, ItemTappedEventArgs g)
        {
            try
            {
                if (g.Item == null) return;
                OnFeedbackTap(g.Item);
            }
            catch (Exception) { }
        }

        public async void OnFeedbackTap(Object TempObj)
        {
            try
            {
                if (IsClicked == false)
                {
                    IsClicked = true;
                    // The cast to dynamic picks the DetailedFeedbackMessage constructor at run
                    // time from the item's actual type.
                    await PopupNavigation.Instance.PushAsync(new DetailedFeedbackMessage((dynamic)TempObj));
                    IsClicked = false;
                }
            }
            catch (Exception) { }
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // Checking the count first means nothing is popped when the stack is empty; the
                // pop is not awaited.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    PopupNavigation.Instance.PopAsync();
            }
            catch (Exception)
            { }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false does not mark the back press as handled.
            return false;
        }
    }
}
