/*
 * Shows a popup list of banks, marks the tapped bank as selected by swapping its two image
 * opacities, and reports the choice through one of three events picked by the CallFrom string
 * given at construction. A tap goes from BankItemTapped to BankListItemTapped, which reads the
 * shared BankListData to build the event arguments and then pops the top popup. The close button
 * pops the popup without raising any event.
 */
using TelviVia.UtilityClasses;
using TelviVia.ViewModels.Cashier;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static TelviVia.ViewModels.Cashier.CashierViewModel;

namespace TelviVia.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BankListPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public event BankMenuCommandDelegate BankMenuCommand;
        public event SavedBankMenuCommandDelegate SaveBankMenuCommand;
        public event SelectDeposiBankCommandDelegate SelectDepositBankMenuCommand;

        CashierViewModel vm = new CashierViewModel();

        IEnumerable<AllBanks> BankListData;
        string CallFromName = "";
        /// <summary>
        /// TempObj is both the list's ItemsSource and BankListData, so its items must be AllBanks
        /// for the loop and queries in BankListItemTapped.
        /// </summary>
        public BankListPopup(dynamic TempObj, string CallFrom)
        {
            BindingContext = vm;
            InitializeComponent();

            BankListView.ItemsSource = TempObj;
            BankListData = TempObj;
            CallFromName = CallFrom;
        }
        private void BankItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null) return;
                BankListItemTapped(e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-BankItemTapped " + ex.Message.ToString());
            }
        }

        public async void BankListItemTapped(dynamic ObjTemp)
        {
            try
            {
                // Every item is reset to the unselected look, so afterwards only the tapped item
                // has ImageOpacity2 == 1, which the queries below treat as the selection flag.
                foreach (AllBanks i in BankListData)
                {
                    i.ImageOpacity2 = 0;
                    i.ImageOpacity1 = 1;
                }

                // ObjTemp must be an item of BankListData, or no item is flagged and no event
                // fires.
                ObjTemp.ImageOpacity1 = 0;
                ObjTemp.ImageOpacity2 = 1;

                // Any CallFromName other than these three only updates the visuals and leaves the
                // popup open.
                if (CallFromName == "CallFromAddBank")
                {
                    // With one flagged item, each list holds one element, for example one BankID
                    // and its matching MyBankName.
                    List<string> item = BankListData.Where(x => x.ImageOpacity2 == 1).Select(x => x.BankID).ToList();
                    List<string> names = BankListData.Where(x => x.ImageOpacity2 == 1).Select(x => x.MyBankName).ToList();
                    if (item.Count > 0)
                    {
                        BankMenuCommand?.Invoke(item, names);
                        // The popup is popped only when the popup stack is not empty.
                        if (PopupNavigation.Instance.PopupStack.Count > 0)
                        {
                            await PopupNavigation.Instance.PopAsync(true);
                        }
                    }
                }
                else if (CallFromName == "CallFromBankDetails")
                {
                    List<string> item2 = BankListData.Where(x => x.ImageOpacity2 == 1).Select(x => x.MyBankName).ToList();
                    List<int> item = BankListData.Where(x => x.ImageOpacity2 == 1).Select(x => x.Index).ToList();
                    if (item2.Count > 0)
                    {
                        SaveBankMenuCommand?.Invoke(item2, item);
                        if (PopupNavigation.Instance.PopupStack.Count > 0)
                        {
                            await PopupNavigation.Instance.PopAsync(true);
                        }
                    }
                }
                else if (CallFromName == "CallFromSelectDepositBank")
                {
                    // SingleOrDefault expects at most one flagged item. More than one would throw,
                    // and the catch below would log it.
                    dynamic item4 = BankListData.SingleOrDefault(x => x.ImageOpacity2 == 1);
                    if (item4 != null)
                    {
                        SelectDepositBankMenuCommand?.Invoke(item4);
                        if (PopupNavigation.Instance.PopupStack.Count > 0)
                        {
                            await PopupNavigation.Instance.PopAsync(true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The method is async void, so failures are only logged and never reach the
                // caller.
                ModCommon.TraceLog("Error Cashier-BankListItemTapped " + ex.Message.ToString());
            }
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    // The pop is started without being awaited.
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Returning false means the page does not mark the back press as handled.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }

    }
}
