using RedPoker.POJOS;
using TelviVia.ViewModels.GameTables;
using TelviVia.WebCall;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;
using TelviVia.Models;
using System.Threading.Tasks;
using TelviVia.UtilityClasses;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerHandHistory : PopupPage, IDisposable
    {
        public event PopupCloseDelegate PopupClose;
        public event PopupCommandDelegate PopupCommand;
        public ObservableCollection<object> objHandHistoryList;
        public string Blinds = "";
        public string HandGameId = "";
        public string TourneyId = "";
        public bool IsPageOpen;
        public bool IsTourney;
        GameTablePopupViewModel vm = new GameTablePopupViewModel();
        private HandHistoryDetails HandData;
        public PlayerHandHistory()
        {
            vm.HHCurentHandNo = "0";
            // The binding context is set before InitializeComponent, so XAML bindings resolve
            // against vm from the start. Until a hand is loaded, the hand number shows "0".
            BindingContext = vm;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                lblHandNumber.IsVisible = false;
                lblHandBlinds.IsVisible = false;
                lblTourId.IsVisible = false;
                LoadHandHistory();
                // When hands exist, the popup opens on the details view with the list hidden.
                if (objHandHistoryList.Count > 0)
                {
                    OnClickReturnImage.IsVisible = false;
                    HandHistoryListGrid.IsVisible = false;
                    LastHandDetails.IsVisible = true;
                    OnClickHandHistoryImage.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"Hand History OnAppearing() {ex.Message} {ex.StackTrace}");
            }
        }

        public void ShowLoder(bool IsShow)
        {
            try
            {
                if (IsShow)
                {
                    PageLoader.IsVisible = true;
                }
                else
                {
                    PageLoader.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Hand History-ShowLoder " + ex.Message.ToString());
            }
        }

        private void OnClickHandHistory(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // This switches to the list view. The two images swap so only one of them shows at
                // a time.
                LastHandDetails.IsVisible = false;
                HandHistoryListGrid.IsVisible = true;
                OnClickHandHistoryImage.IsVisible = false;
                OnClickReturnImage.IsVisible = true;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"Hand History OnClickHandHistory() {ex.Message} {ex.StackTrace}");
            }
        }

        private void OnClickReturn(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // This switches back to the details view, undoing OnClickHandHistory.
                LastHandDetails.IsVisible = true;
                OnClickHandHistoryImage.IsVisible = true;
                HandHistoryListGrid.IsVisible = false;
                OnClickReturnImage.IsVisible = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"Hand History OnClickReturn() {ex.Message} {ex.StackTrace}");
            }

        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // A popup is popped only when one is on the stack. PopAsync is not awaited.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"Hand History OnBtnClosePopup() {ex.Message} {ex.StackTrace}");
            }
        }

        private void HandHistoryListview_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            try
            {
                // List items are typed as object, so HandNumber is read dynamically. A missing or
                // non-numeric value throws, is logged, and no fetch happens.
                dynamic selectedItem = e.Item;
                int CurHandNo = Convert.ToInt32(selectedItem.HandNumber);
                OnHandTap(CurHandNo);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"Hand History HandHistoryListview_ItemTapped() {ex.Message} {ex.StackTrace}");
            }
        }

        /// <summary>
        /// This is async void, so callers cannot await it or see its errors. Every exception is
        /// caught and logged here, and ShowLoder(false) runs only when the whole try block
        /// completes.
        /// </summary>
        public async void OnHandTap(int CurrentHandNo)
        {
            try
            {
                ShowLoder(true);
                if (IsTourney == false)
                {
                    HandData = await GetHandData(CurrentHandNo);
                }
                else
                {
                    HandData = await GetTourneyHandData(CurrentHandNo);
                }

                // On a failed call or parse, the fetch methods return a fresh HandHistoryDetails
                // rather than throwing. A null ObjGamestatus then leaves the list and labels as
                // they were.
                if (HandData.ObjGamestatus != null)
                {
                    LastHandDetailsListView.ItemsSource = HandData.ObjGamestatus.ToList();
                    if (HandData.ObjGamestatus.Count > 0)
                    {
                        // The hand's start time is taken from the first action whose ActionValues
                        // is an empty string. The hand number and date only change when the hand
                        // has at least one action.
                        List<string> lstHds = HandData.ObjGamestatus.Where(x => x.ActionValues == "").Select(x => x.TransDate).ToList();
                        vm.HHCurentHandNo = CurrentHandNo.ToString();
                        vm.HHCurentHandStartDate = lstHds[0].ToString();
                    }

                }
                LastHandDetails.IsVisible = true;
                HandHistoryListGrid.IsVisible = false;
                OnClickHandHistoryImage.IsVisible = true;
                OnClickReturnImage.IsVisible = false;
                ShowLoder(false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"Hand History OnHandTap() {ex.Message} {ex.StackTrace}");
            }
        }

        private async Task<HandHistoryDetails> GetHandData(int HandNumber)
        {
            // This starts as an empty object, so a thrown exception still gives the caller a
            // non-null result. The error is only logged.
            HandHistoryDetails ObjHandData = new HandHistoryDetails();
            try
            {
                HandHistoryFilter hhFilter = new HandHistoryFilter
                {
                    HandId = HandNumber,
                    GameId = Convert.ToInt32(HandGameId)
                };
                var strResult = await WebServiceCall.GetDataFromAPI("GetHandDetailsData", hhFilter);
                ObjHandData = JsonConvert.DeserializeObject<HandHistoryDetails>(strResult);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HandHistory-GetHandData " + ex.Message.ToString());
            }
            return ObjHandData;
        }

        private async Task<HandHistoryDetails> GetTourneyHandData(int HandNumber)
        {
            HandHistoryDetails ObjHandData = new HandHistoryDetails();
            try
            {
                HandHistoryFilter hhFilter = new HandHistoryFilter
                {
                    HandId = HandNumber,
                    GameId = Convert.ToInt32(HandGameId),
                    TournamentId = Convert.ToInt32(TourneyId)
                };
                var strResult = await WebServiceCall.GetDataFromAPI("GetTourneyHandDetailsData", hhFilter);
                ObjHandData = JsonConvert.DeserializeObject<HandHistoryDetails>(strResult);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HandHistory-GetTourneyHandData " + ex.Message.ToString());
            }
            return ObjHandData;
        }

        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                IsPageOpen = false;
                // Both lists are cleared on close, so no rows carry over to the next opening.
                // PopupClose is raised after that.
                LastHandDetailsListView.ItemsSource = null;
                HandHistoryListview.ItemsSource = null;
                PopupClose?.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"Hand History OnDisappearing() {ex.Message} {ex.StackTrace}");
            }
        }
        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        #region "Dispose Methods"
        ~PlayerHandHistory()
        {
            Dispose();
        }

        private readonly System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, true);

        private bool disposed = false;

        public void Dispose()
        {
               Dispose(true);
               GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls return early, so disposing twice is harmless.
            if (disposed)
                return;

            // The handle is released only when disposing is true.
            if (disposing)
            {
                handle.Dispose();
            }

            disposed = true;
        }
        #endregion
    }
}
