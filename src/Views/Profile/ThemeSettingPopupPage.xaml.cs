/*
 * Shows a popup where the user picks one table, one face-card deck and one card back, each from
 * its own flow list filled from a ProfilePageViewModel that also serves as the binding context.
 * When the page appears, the three lists load. A tap marks one row per list by setting its
 * ImageOpacity2 to 1 and the others to 0, and stores that row's name in the matching Selected
 * property on the view model. Saving copies the three selections into
 * SettingsImplementationChanges, calls ModCommon.SetFaceCard and sends a ChangeTableTheme message.
 * The reset buttons first write fixed default names and then reload the lists, and each step logs
 * its errors to the trace log instead of throwing them.
 */
using DLToolkit.Forms.Controls;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelviVia.UtilityClasses;
using static TelviVia.ViewModels.Profile.ProfilePageViewModel;
using TelviVia.ViewModels.Profile;

namespace TelviVia.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThemeSettingPopupPage : PopupPage
    {
        #region Local Fields
        /// <summary>
        /// Public flag that other code can read; this page clears it in OnDisappearing.
        /// </summary>
        public bool IsPageOpen = false;        

        // The controls InitializeComponent (ThemeSettingPopupPage.Layout.cs) builds.
        private Label lblThemeSettHdr, lbltable, lblFacecard, lblBackcard;
        private Image ImgClosePopup, ImgFooterBG;
        private DLToolkit.Forms.Controls.FlowListView TableItemList, FaceCardItemList, BackCardItemList;
        private ActionButton.SubmitImage LblBack, lblSaveButton;
        #endregion

        #region Local Methods
        /// <summary>
        /// Created when the field is initialised, before the constructor body runs, so it exists
        /// when it is made the BindingContext.
        /// </summary>
        private ProfilePageViewModel vm = new ProfilePageViewModel();
        public ThemeSettingPopupPage()
        {
            // The binding context is set before InitializeComponent, so bindings declared in the
            // layout resolve against this view model as soon as they are created.
            BindingContext = vm;
            InitializeComponent();
        }


        protected override void OnAppearing()
        {

            base.OnAppearing();
            // The three loaders are async void and are not awaited, so they start one after
            // another and each fills its list whenever its own view-model call finishes.
            GetTableList();
            GetFaceCardList();
            GetBackCardList();
        }

        /// <summary>
        /// Loads the back-card items through the view model and then points the list's
        /// FlowItemsSource at vm.BackCardList. Because the method is async void, any exception is
        /// caught and logged here rather than reaching the caller.
        /// </summary>
        public async void GetBackCardList()
        {
            try
            {
                await vm.ShowBackCardList();
                BackCardItemList.FlowItemsSource =vm.BackCardList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSettings-GetBackCardList " + ex.Message);
            }
        }


        public async void GetFaceCardList()
        {
            try
            {
                await vm.ShowFaceCardList();
                FaceCardItemList.FlowItemsSource = vm.CardList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSettings-GetFaceCardList " + ex.Message);
            }
        }

        public async void GetTableList()
        {
            try
            {
                await vm.ShowTableList();
                TableItemList.FlowItemsSource = vm.TableList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSettings-GetTableList " + ex.Message);
            }
        }

        /// <summary>
        /// Handler for taps on the table list. A null item is ignored, and everything else is
        /// passed on to TableItemTapped.
        /// </summary>
        void ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                    return;

                TableItemTapped(e.Item);

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error theme-ItemTapped " + ex.Message);
            }
        }


        void FaceCardTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                    return;

                FaceItemTapped(e.Item);

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error theme-ItemTapped " + ex.Message);
            }
        }


        void BackCardTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                    return;

                BackItemTapped(e.Item);

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error theme-ItemTapped " + ex.Message);
            }
        }
        /// <summary>
        /// Takes the row as dynamic, so BackCardName and ImageOpacity2 are looked up at run time. A
        /// row without them throws, and that exception is caught and logged below.
        /// </summary>
        private void BackItemTapped(dynamic ObjTemp)
        {
            try
            {
                // Clearing every row before marking the tapped one leaves exactly one highlighted
                // row. For example, after tapping the third of four rows, the opacities are 0, 0,
                // 1, 0.
                foreach (var row in vm.BackCardList)
                {
                    row.ImageOpacity2 = 0;
                }
                ObjTemp.ImageOpacity2 = 1;
                // Only the view model is updated here. Nothing is persisted until SaveThemeSetting
                // runs.
                vm.SelectedBackCard = ObjTemp.BackCardName;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-BankListItemTapped " + ex.Message);
            }
        }

        private void FaceItemTapped(dynamic ObjTemp)
        {
            try
            {
                foreach (var row in vm.CardList)
                {
                    row.ImageOpacity2 = 0;
                }

                ObjTemp.ImageOpacity2 = 1;
                vm.SelectedFaceCard = ObjTemp.CardName;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-FaceItemTapped " + ex.Message);
            }
        }
        private void TableItemTapped(dynamic ObjTemp)
        {
            try
            {
                foreach (var row in vm.TableList)
                {
                    row.ImageOpacity2 = 0;
                }
                ObjTemp.ImageOpacity2 = 1;
                vm.SelectedTable = ObjTemp.TableName;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme setting-TableItemTapped " + ex.Message);
            }
        }
        /// <summary>
        /// Cancel closes the popup without saving, so the selections made since the page opened are
        /// dropped.
        /// </summary>
        private void CancelHandle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            ClosePopup();
        }

        private void Handle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try {
                // SaveThemeSetting catches and logs its own errors, so the toast and the close
                // below run after it returns either way.
                SaveThemeSetting();
                CustomToast.ShortMessage("Theme settings saved successfully!!!");
                ClosePopup(); }
            catch(Exception e)
            {
                ModCommon.TraceLog("Error Theme-Handle_TouchCompleted " + e.Message);
            }
        }

        /// <summary>
        /// The settings are assigned first so that SetFaceCard and any subscriber to the
        /// ChangeTableTheme message see the new names. The message is sent with the current App as
        /// sender, so only subscribers registered for the App sender type receive it.
        /// </summary>
        public void SaveThemeSetting()
        {
            try
            {
                SettingsImplementationChanges.TABLENAME = vm.SelectedTable;
                SettingsImplementationChanges.CARDDECK = vm.SelectedFaceCard;
                SettingsImplementationChanges.BACKCARDNAME = vm.SelectedBackCard;
                ModCommon.SetFaceCard();
                MessagingCenter.Send<App>((App)Application.Current, "ChangeTableTheme");

            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error Theme-SaveThemeSetting " + e.Message);
            }
        }
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }



        /// <summary>
        /// Pops only when the popup stack has an entry, so a close request with nothing open does
        /// nothing.
        /// </summary>
        public void ClosePopup()
        {
            try
            {
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    // PopAsync is not awaited. The popup closes asynchronously after this method
                    // returns.
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error Theme-ClosePopup " + e.Message);
            }
        }


        /// <summary>
        /// The chained assignment sets both the view model and the stored setting to the default
        /// table name. SaveThemeSetting then applies it and broadcasts, and the list is reloaded
        /// and reassigned so the display is rebuilt after the change.
        /// </summary>
        public async void OnTableResetClick(object sender, EventArgs args)
        {

            try
            {
                vm.SelectedTable = SettingsImplementationChanges.TABLENAME = "GameTable4";
                SaveThemeSetting();
                await vm.ShowTableList();
                TableItemList.FlowItemsSource = vm.TableList;
                CustomToast.ShortMessage("Table settings Reset successfully!!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-OnTableResetClick " + ex.Message);
            }
        }

        /// <summary>
        /// Same sequence as the table reset, applied to the face-card deck with its own default
        /// name.
        /// </summary>
        public async void OnFaceCardResetClick(object sender, EventArgs args)
        {
            try
            {
                vm.SelectedFaceCard = SettingsImplementationChanges.CARDDECK = "facecards1";
                SaveThemeSetting();
                await vm.ShowFaceCardList();
                FaceCardItemList.FlowItemsSource = vm.CardList;
                CustomToast.ShortMessage("Facecard settings Reset successfully!!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-OnFaceCardResetClick " + ex.Message);
            }
        }

        /// <summary>
        /// Same sequence as the table reset, applied to the card back with its own default name.
        /// </summary>
        public async void OnBackCardResetClick(object sender, EventArgs args)
        {
            try
            {
                vm.SelectedBackCard = SettingsImplementationChanges.BACKCARDNAME = "backcard1";
                SaveThemeSetting();
                await vm.ShowBackCardList();
                BackCardItemList.FlowItemsSource = vm.BackCardList;
                CustomToast.ShortMessage("Backcard settings Reset successfully!!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-OnBackCardResetClick " + ex.Message);
            }
        }

        public void OnResetTapClick(object sender, EventArgs args)
        {
           
            OnResetClick();
        }

        /// <summary>
        /// Resets all three choices and saves once. The lists are then reloaded one after another,
        /// with each await finishing before the next load starts.
        /// </summary>
        public async void OnResetClick()
        {
            try
            {
                vm.SelectedTable = SettingsImplementationChanges.TABLENAME = "GameTable4";
                vm.SelectedFaceCard = SettingsImplementationChanges.CARDDECK = "facecards1";
                vm.SelectedBackCard = SettingsImplementationChanges.BACKCARDNAME = "backcard1";
                SaveThemeSetting();
                await vm.ShowBackCardList();
                BackCardItemList.FlowItemsSource = vm.BackCardList;
                await vm.ShowFaceCardList();
                FaceCardItemList.FlowItemsSource = vm.CardList;
                await vm.ShowTableList();
                TableItemList.FlowItemsSource = vm.TableList;
                CustomToast.ShortMessage("Theme settings Reset successfully!!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error theme-OnResetClick " + ex.Message);
            }
        }
        #endregion

        #region Overridden Methods
        /// <summary>
        /// Clears IsPageOpen whenever the popup leaves the screen, whether it was closed by save,
        /// cancel or back.
        /// </summary>
        protected override void OnDisappearing()
        {

            base.OnDisappearing();
            IsPageOpen = false;
        }

        /// <summary>
        /// Returning false leaves the back press unhandled, so the default back behaviour goes
        /// ahead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        

        #endregion
    }
}
