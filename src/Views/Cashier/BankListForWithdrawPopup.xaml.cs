/*
 * Shows a player's saved banks in a popup for a withdrawal, built from a dynamic collection passed
 * to the constructor. Tapping a row marks it as the one selected row by swapping two image
 * opacities. It then asks the view model for that bank's account details and passes a string list
 * to WithdrawBankMenuCommand subscribers before closing the top popup. The tap handler reads
 * BankListData, which only the constructor fills.
 */
using Newtonsoft.Json;
using TelviVia.LanguageHelpers;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels.Cashier;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BankListForWithdrawPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public event WithdrawBankMenuCommandDelegate WithdrawBankMenuCommand;
        public event DisableAcctNumFieldWithDrawDelegate DisableAcctNumFieldWithDraw;
        CashierViewModel vm = new CashierViewModel();
        IEnumerable<CashierViewModel.AllBanks> BankListData;
        /// <summary>
        /// Each TempObj item is read through dynamic, so an item without MyBankName or BankID
        /// throws at runtime inside this constructor.
        /// </summary>
        public BankListForWithdrawPopup(dynamic TempObj)
        {
            BindingContext = vm;
            InitializeComponent();

            var BankItems = new System.Collections.ObjectModel.ObservableCollection<CashierViewModel.AllBanks>();
            foreach (var item in TempObj)
            {
                CashierViewModel.AllBanks bankItem;
                bankItem = new CashierViewModel.AllBanks
                {
                    ImageOpacity1 = 1,
                    ImageOpacity2 = 0,
                    MyBankName = item.MyBankName,
                    BankID = item.BankID
                };
                BankItems.Add(bankItem);
            }
            vm.WithdrawSavedBankList = BankItems;
            // BankListData and ItemsSource point at the same collection, so the tapped item is one
            // of the objects the Where below filters.
            BankListData = vm.WithdrawSavedBankList;
            BankListView.ItemsSource = vm.WithdrawSavedBankList;
        }

        private void BankItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                {
                    return;
                }
                // Errors from the tap handling are logged, not rethrown.
                BankListItemTapped(e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-BankItemTapped " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Being async void, this cannot be awaited by callers, so every failure, including an
        /// await failure, must be caught here.
        /// </summary>
        public async void BankListItemTapped(dynamic ObjTemp)
        {
            try
            {
                // Every row is reset before the tapped one is marked, so at most one row has
                // ImageOpacity2 equal to 1.
                foreach (var item in BankListData)
                {
                    item.ImageOpacity2 = 0;
                    item.ImageOpacity1 = 1;

                }
                ObjTemp.ImageOpacity1 = 0;
                ObjTemp.ImageOpacity2 = 1;

                List<string> ArrBank = new List<string>();
                foreach (var item in BankListData.Where(x => x.ImageOpacity2 == 1))
                {
                    ArrBank.Add(item.MyBankName);
                    ArrBank.Add(item.BankID);
                    // Stops after the first selected row, so ArrBank holds exactly the name then
                    // the ID.
                    break;
                }

                // The bank name is sent and the JSON reply is read as a plain string; for "A|B"
                // ArrBank becomes [name, ID, A, B]. With fewer than two parts it stays [name, ID]
                // and DisableAcctNumFieldWithDraw is not raised.
                string getString = JsonConvert.DeserializeObject<string>(await vm.GetPlayerWithdrawAccountDetials(ArrBank[0]).ConfigureAwait(true));
                if (!String.IsNullOrWhiteSpace(getString))
                {
                    var result = getString.Split('|');
                    if (result.Length > 1)
                    {
                        ArrBank.Add(result[0]);
                        ArrBank.Add(result[1]);
                        DisableAcctNumFieldWithDraw?.Invoke();
                    }
                }

                if (ArrBank.Count > 0)
                {
                    // Subscribers get the list before the popup is closed.
                    WithdrawBankMenuCommand?.Invoke(ArrBank);
                    if (PopupNavigation.Instance.PopupStack.Count > 0)
                    {
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-BankListItemTapped " + ex.Message.ToString());
            }
        }

        private async void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // Checking the stack first avoids popping when no popup is open.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception)
            {

            }
        }


        protected override bool OnBackButtonPressed()
        {
            return false;
        }

    }
}
