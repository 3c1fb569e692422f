/*
 * Drives the cashier page's tabbed menu: it connects the page's named controls from the markup,
 * hides every tab panel, and copies bank and withdrawal details picked from menus into the shared
 * view model `vm`. It also sends the play-money refill and credit-info commands over the app's
 * socket client, and resets the withdrawal form when its confirmation popup closes. Tab switching
 * goes through `SetTabs`, and each handler catches its own exceptions and logs them through
 * `TraceLog` with a method-specific prefix, so a failure leaves the page open with partly updated
 * state rather than throwing to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Services;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels;
using TelviVia.ViewModels.Cashier;
using TelviVia.Views.Profile;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static TelviVia.UtilityClasses.ModCommon;

namespace TelviVia.Views.Cashier
{
    public partial class CashierHomePage : ContentPage
    {
        /// <summary>
        /// Loads the page's markup and copies each named element into its field, so the handlers
        /// below can reach controls like `DepositListCollectionView` or `vm`-bound labels by field
        /// rather than by name lookup.
        /// </summary>
        private void __InitComponentRuntime()
        {
            // Loading must come first, because it builds the visual tree and the name scope that
            // every `FindByName` call below searches.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(CashierHomePage));
            // Each lookup uses the element's name in the markup, and the type argument must match
            // that element's declared type; the fields are assigned in the order the names are
            // listed here.
            this.GlobalGrid = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "GlobalGrid");
            this.MenuGrid = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "MenuGrid");
            this.ImgWithdraw = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "ImgWithdraw");
            this.WithdrawBox = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "WithdrawBox");
            this.ImgProfile = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "ImgProfile");
            this.DashboardBox = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "DashboardBox");
            this.ImgAddBank = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "ImgAddBank");
            this.AddBankBox = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "AddBankBox");
            this.TabTitle = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "TabTitle");
            this.DepositListCollectionView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.CollectionView>(this, "DepositListCollectionView");
            this.WithdrawMoney = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ScrollView>(this, "WithdrawMoney");
            this.BtnWithdraw = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "BtnWithdraw");
            this.LblWBank = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "LblWBank");
            this.LblAccountNumber = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "LblAccountNumber");
            this.LblIconWithdraw = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "LblIconWithdraw");
            // Text inputs on the withdraw form use the app's own `NativeEntry` control rather than
            // the stock entry, so those fields have that type.
            this.lblEnterAmount = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::TelviVia.NativeControls.NativeEntry>(this, "lblEnterAmount");
            this.txtAccountNumber = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::TelviVia.NativeControls.NativeEntry>(this, "txtAccountNumber");
            this.txtAccountHoldName = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::TelviVia.NativeControls.NativeEntry>(this, "txtAccountHoldName");
            this.BtnWithdrawMoney = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::TelviVia.Views.ActionButton.SubmitImage>(this, "BtnWithdrawMoney");
            this.KYCDocument = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ScrollView>(this, "KYCDocument");
            this.lblkycomplete = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblkycomplete");
            this.UploadDocuments = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "UploadDocuments");
            this.KYCMessageLbl = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "KYCMessageLbl");
            this.kycButton = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "kycButton");
            this.AddKycImage = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "AddKycImage");
            this.KYCButtonLbl = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "KYCButtonLbl");
            this.BankDetails = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ScrollView>(this, "BankDetails");
            this.lblAccountName = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblAccountName");
            this.lblAccountNumber = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblAccountNumber");
            this.lblBankName = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblBankName");
            this.ImgSelctBank = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "ImgSelctBank");
            this.TextSelectBnkName = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "TextSelectBnkName");
            this.UploadDocumentsOnBackDetails = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "UploadDocumentsOnBackDetails");
            this.lblFirstAddBankReq = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblFirstAddBankReq");
            this.OnBankDetailsImg = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "OnBankDetailsImg");
            this.AddBnkImage = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "AddBnkImage");
            this.LblOnBankDetails = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "LblOnBankDetails");
            this.Profile = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ScrollView>(this, "Profile");
            this.BG_PlayerAvatar = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "BG_PlayerAvatar");
            this.PlayerAvatar = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "PlayerAvatar");
            this.lblCash = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblCash");
            this.lblVIPPoints = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblVIPPoints");
            this.lblHandsPlayed = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblHandsPlayed");
            this.lblAgent = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblAgent");
            this.lblYourIP = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblYourIP");
            this.lblCredits = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblCredits");
            this.lblAvailCredit = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblAvailCredit");
            this.lblTotalCredit = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblTotalCredit");
            this.lblCreditATable = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblCreditATable");
            this.lblHistory = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblHistory");
            this.HistoryList = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ListView>(this, "HistoryList");
            this.AddBank = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ScrollView>(this, "AddBank");
            this.EntryAccountName = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::TelviVia.NativeControls.NativeEntry>(this, "EntryAccountName");
            this.EntryAccountNumber = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::TelviVia.NativeControls.NativeEntry>(this, "EntryAccountNumber");
            this.EntryIFSC = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::TelviVia.NativeControls.NativeEntry>(this, "EntryIFSC");
            this.Lblsave = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "Lblsave");
            this.lblAdBankNote = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "lblAdBankNote");
            this.AddBankLoder = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ActivityIndicator>(this, "AddBankLoder");
            this.AddBankHideFrame = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "AddBankHideFrame");
            this.StatusMessage = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "StatusMessage");
            // `PageLoader` is a `LoadingPage` view, while `TabPageLoder` and `AddBankLoder` are
            // plain activity indicators, so they are found with different type arguments.
            this.PageLoader = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::TelviVia.Views.CommanPages.LoadingPage>(this, "PageLoader");
            this.TabPageLoder = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ActivityIndicator>(this, "TabPageLoder");
        }

        #region Constructor header

        /// <summary>
        /// Popup close handler.
        /// </summary>
        private async Task PopupClose(object arg)
        {
            // Runs when a popup on this page closes; if the user's email is now verified, the page
            // switches to the tab recorded in `BindEmailFromTab`.
            try
            {
                // With an unverified email nothing changes, so the page stays where it was when
                // the popup closed.
                if (App.objMainUserViewModel.IsEmailVerified) SetTabs(BindEmailFromTab);
            }
            catch (Exception ex)
            {
                TraceLog("Error Cashier-PopupCloseCommand " + ex.Message);
            }
        }

        #endregion

        #region Menus and Submenus methods

        /// <summary>
        ///  Hide All Tabs method
        /// </summary>
        async Task HideAllTabs()
        {
            // Declared async but contains no await, so the whole body runs synchronously and the
            // returned task is already finished when the caller gets it.
            try
            {
                //...... Hide All Boxs 
                DepositListCollectionView.Animate("HIDETAB1", new Animation(v => DepositListCollectionView.IsVisible = false, 0, 1), 1, 1, Easing.Linear);
                // Each panel is hidden through a 1 ms linear animation whose callback sets
                // `IsVisible` to false, instead of by direct assignment. Every panel uses its own
                // handle name, `HIDETAB1` to `HIDETAB9`, so starting one does not cancel another
                // running on a different element.
                WithdrawMoney.Animate("HIDETAB2", new Animation(v => WithdrawMoney.IsVisible = false, 0, 1), 1, 1, Easing.Linear);
                KYCDocument.Animate("HIDETAB3", new Animation(v => KYCDocument.IsVisible = false, 0, 1), 1, 1, Easing.Linear);
                UploadDocuments.Animate("HIDETAB4", new Animation(v => UploadDocuments.IsVisible = false, 0, 1), 1, 1, Easing.Linear);
                BankDetails.Animate("HIDETAB5", new Animation(v => BankDetails.IsVisible = false, 0, 1), 1, 1, Easing.Linear);
                UploadDocumentsOnBackDetails.Animate("HIDETAB6", new Animation(v => UploadDocumentsOnBackDetails.IsVisible = false, 0, 1), 1, 1, Easing.Linear);
                Profile.Animate("HIDETAB7", new Animation(v => Profile.IsVisible = false, 0, 1), 1, 1, Easing.Linear);
                AddBank.Animate("HIDETAB8", new Animation(v => AddBank.IsVisible = false, 0, 1), 1, 1, Easing.Linear);
                // `AddBankHideFrame` is hidden with the other panels, so any tab shown afterwards
                // has to make it visible again if it needs it.
                AddBankHideFrame.Animate("HIDETAB9", new Animation(v => AddBankHideFrame.IsVisible = false, 0, 1), 1, 1, Easing.Linear);
                // The two highlight images are cleared by opacity rather than visibility, so they
                // keep their layout space while invisible.
                AddBankBox.Opacity = 0;
                DashboardBox.Opacity = 0;
            }
            catch (Exception ex)
            {
                TraceLog("Error Cashier-HideAllTabs " + ex.Message);
            }
        }

        /// <summary>
        /// On Select bank from Menu Click
        /// </summary>
        private async void LoadBankMenuSlide(dynamic objAllBanks)
        {
            // `objAllBanks` is dynamic, so its conversion to the type of `SelectedBank` is checked
            // only at run time; a mismatch throws here and is caught and logged.
            try
            {
                vm.SelectedBank = objAllBanks;
            }
            catch (Exception ex)
            {
                TraceLog("Error Cashier-LoadBankMenuSlide " + ex.Message);
            }
        }

        // Select and Load The Bank selected by Users from Menu.
        private async void SaveMenuBankSlide(List<string> objCommandParameter, List<int> Index)
        {
            // Only the first element of each list is used. For example, `Index = [1]` selects the
            // second entry of `_BankDetailList.objdetails`, and its fields are copied into the
            // view model.
            try
            {
                vm.SelectedBankName = objCommandParameter.First();
                // `BankIndex` is stored before the copies below because every one of them indexes
                // with `vm.BankIndex`; an empty `Index` or `objCommandParameter` makes `First()`
                // throw before any bank field changes.
                vm.BankIndex = Index.First();

                // Separate part of BANK
                vm.BankName = _BankDetailList.objdetails[vm.BankIndex].BankName;
                // The fields are copied one by one, so an index outside `objdetails` throws on the
                // first copy and leaves `SelectedBankName` and `BankIndex` updated but the bank
                // fields from the earlier selection.
                vm.AccountName = _BankDetailList.objdetails[vm.BankIndex].AccountName;
                vm.AccountNumber = _BankDetailList.objdetails[vm.BankIndex].AccountNo;
                vm.IFSCCode = _BankDetailList.objdetails[vm.BankIndex].IFSC_Code;
                vm.BranchName = _BankDetailList.objdetails[vm.BankIndex].Branch;
                vm.UserCity = _BankDetailList.objdetails[vm.BankIndex].City;
                vm.AccountType = _BankDetailList.objdetails[vm.BankIndex].AccountType;
                vm.ShowBankAddress = _BankDetailList.objdetails[vm.BankIndex].Address;
            }
            catch (Exception ex)
            {
                TraceLog("Error Cashier-LoadSaveBankMenuSlide " + ex.Message);
            }
        }

        // Select and Load The Withdraw Bank selected by Users from Menu.
        private async void LoadWithdrawBankMenuSlide(List<string> objBankDetails)
        {
            // The list is read by position: 0 is the bank name, 1 the IFSC code, 2 the account
            // number and 3 the account holder name.
            try
            {
                vm.SavedBankName = objBankDetails[0];
                vm.WithdrawIFSCCode = objBankDetails[1];
                // A list of at most two entries, such as `["Bank A", "CODE1"]`, clears both
                // account fields. A list of exactly three sets the account number, then fails
                // reading index 3, so `BankAccountName` keeps its previous value and the error is
                // logged.
                if (objBankDetails.Count > 2)
                {
                    vm.BankAccountNumber = objBankDetails[2];
                    vm.BankAccountName = objBankDetails[3];
                }
                else
                {
                    vm.BankAccountNumber = string.Empty;
                    vm.BankAccountName = string.Empty;
                }
            }
            catch (Exception ex)
            {
                TraceLog("Error Cashier-LoadWithdrawBankMenuSlide " + ex.Message);
            }
        }

        #endregion

        #region Actions methods

        /// <summary>
        /// Request To Refill Pay Money
        /// </summary>
        /// <param name="arg"></param>
        private async void OnDashboardClick(object arg)
        {
            // Sends two socket commands on the main thread: a play-money refill for the current
            // user and skin, then a credit-info request.
            try
            {
                try
                {
                    // Exceptions thrown inside this lambda surface when the main thread runs it,
                    // after `BeginInvokeOnMainThread` has returned, so neither surrounding catch
                    // sees them; the inner catch only covers queueing the work.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // The protocol line is tab-separated and ends with a newline. For example,
                        // a user with email `e` on skin `3` sends `REFILLPLAYMONEY\te\t3\n`.
                        App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format($"REFILLPLAYMONEY\t{ App.objMainUserViewModel.UserEmail }\t{ App.objMainUserViewModel.SkinID}\n"));
                        // Sent after the refill so that the next credit-info reply reflects the
                        // new balance, provided the server processes commands in order.
                        App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format($"CREDITINFO\n"));
                        // The toast appears as soon as both `Execute` calls return; nothing here
                        // waits for or reads a server reply.
                        CustomToast.ShortMessage("Chips reload successfully");
                    });
                }
                catch (Exception ex)
                {
                    TraceLog("Error IPhoneMenuOption OnDashboardClick" + ex.Message);
                }
            }
            catch (Exception ex)
            {
                TraceLog("Error Cashier-OnTapSelectBank " + ex.Message);
            }
        }

        /// <summary>
        /// Events of Bank Details Click
        /// </summary>
        async void OnTapSelectBank(object obj)
        {
            // Disables the three add-bank controls while the tap is handled, then re-enables them.
            // If `SetTabs` throws, the re-enabling lines are skipped and the controls stay
            // disabled after the error is logged.
            try
            {
                // if bank Perform selection or Allow other bank Deselection.
                OnBankDetailsImg.IsEnabled = false;
                LblOnBankDetails.IsEnabled = false;
                AddBnkImage.IsEnabled = false;


                // At most three saved banks are allowed: with `BankListCount` at 2 the add-bank
                // tab opens, and at 3 or more only the toast is shown.
                if (vm.BankListCount < 3)
                {
                    SetTabs("ADDBANK");
                }
                else
                {
                    CustomToast.ShortMessage("You can add only maximum three banks..");
                }

                OnBankDetailsImg.IsEnabled = true;
                LblOnBankDetails.IsEnabled = true;
                AddBnkImage.IsEnabled = true;
            }
            catch (Exception ex)
            {
                TraceLog("Error Cashier-OnBankDetails " + ex.Message);
            }
        }
        /// <summary>
        /// Returns the withdrawal form to its starting state after the confirmation popup closes:
        /// the entered amount and password are cleared, the bank picker shows its placeholder, and
        /// the message and loader are hidden.
        /// </summary>
        private async Task WithdrawConfirmation_PopupClose()
        {
            try
            {
                vm.WithdrawAmount = "";
                vm.Password = "";
                // These two values are the display placeholders for "no bank chosen" and a masked
                // account number, rather than empty strings.
                vm.SavedBankName = "Select Bank";
                vm.SavedAccountNumber = "***************";
                vm.WithdrawAcctNo = "";
                vm.WithdrawIFSCCode = "";
                vm.WithdrawMsg = "";
                // The message flag and the loader flag are turned off last, after the text they
                // would display has been cleared.
                vm.IsShowWithdrawMsg = false;
                vm.IsShowLoadrPage = false;
            }
            catch (Exception ex)
            {
                TraceLog("Error Cashier-WithdrawConfirmation_PopupClose " + ex.Message);
            }
        }

        #endregion
    }
}
