/*
 * Code-behind for a cashier screen that shows one of several panels at a time inside a single
 * page: dashboard, deposit, withdraw, KYC documents, player-to-player transfer and bank details.
 * The constructor seeds defaults on a CashierViewModel, binds it, routes the view model's events
 * back into the page, and opens the panel named by the caller. SetTabs is the single switch
 * between panels: it disables the page, hides every panel, sets the highlight boxes and title,
 * shows one panel and starts that panel's data load. The async void wrappers call view model
 * loaders and write any exception to the trace log instead of letting it escape. A deposit is
 * submitted first and, if no error text comes back, opens a modal gateway page whose close event
 * returns to the deposit panel and refreshes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using Plugin.SimpleAudioPlayer;
using TelviVia.UtilityClasses;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using TelviVia.NativeControls;
using TelviVia.Views.CommanPages;
using Plugin.Settings;
using TelviVia.Views.Cashier;
using TelviVia.Models;

namespace TelviVia.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CashierHomePage : ContentPage
    {
        /// <summary>
        /// The single view model for the page; every binding and every data load goes through this
        /// instance.
        /// </summary>
        private ViewModels.Cashier.CashierViewModel vm = new ViewModels.Cashier.CashierViewModel();
        /// <summary>
        /// History rows shown on the dashboard list, replaced on each GetHistory call.
        /// </summary>
        private TransHistoryList _TransHistoryList;
        /// <summary>
        /// A separately fetched copy of the history for the deposit panel's list, loaded each time
        /// that panel opens.
        /// </summary>
        private TransHistoryList _TransHistoryListForDeposit;
        /// <summary>
        /// Filled by GetBankDetails; the page does not read it back.
        /// </summary>
        private BankDetailList _BankDetailList;
        private bool IsLoadingPageOpen;
        private CancelWithdrawRequest ObjCancelWithdrawRequest;
        private WithdrawConfirmPopup ObjWithdrawConfirmPopup;
        /// <summary>
        /// Panel name passed to the constructor; SetTabs never changes it, so OnAppearing's reload
        /// choice stays fixed for the page's lifetime.
        /// </summary>
        string FromCall = "";
        string BindEmailFromTab = "";
        private Regex regexTextItem = new Regex("^[a-zA-Z]+$");
        /// <summary>
        /// One or more letters or spaces, whole string; used to filter both the account holder name
        /// and the branch name.
        /// </summary>
        Regex RegexAcctName = new Regex("^[A-Za-z ]+$");
        Regex RegexWithdrawAmount = new Regex(@"\d{0,2}(\.\d{1,2})?");
        double MaxLength = Math.Pow(1024, 2);
        bool IsPageOpen;
        /// <summary>
        /// CallFrom picks the first panel and is matched exactly, case included, against the names
        /// SetTabs handles; any other value shows no panel until a tab is tapped.
        /// </summary>
        public CashierHomePage(string CallFrom)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            FromCall = CallFrom;
            vm.ReferenceId = "";
            vm.PaymentGatewayType = "PayUMoney";
            vm.PANCardNumber = "";
            vm.TabTitle = "DASHBOARD";
            vm.SelectedBankName = "Select Bank";
            vm.SelectBankName = "Select Bank";
            vm.SavedBankName = "Select Bank";
            vm.SavedAccountNumber = "***************";
            vm.AddAccountType = "Saving";
            vm.KYCStatus = "NS";
            vm.BankStatus = "N";
            vm.MyIP = ModCommon.MyIPAddress;
            // Set before InitializeComponent so the XAML bindings resolve against these seeded
            // values as soon as the controls are created.
            this.BindingContext = vm;
            InitializeComponent();
            this.Profile.IsVisible = true;
            // The view model can ask the page to switch panels, show the withdraw confirmation or
            // act on pending requests; these lambdas stay attached for the page's lifetime.
            vm.RefreshCashierTab += (TabName) =>
            {
                OnRefreshTab(TabName);
            };
            vm.WithdrawConfirm += (WithdrawData) =>
            {
                OnShowWithdrawConfirmPopup(WithdrawData);
            };
            vm.RefreshPendingRequests += () =>
            {
                OnActionPendingReq();
            };
            // Wired in code rather than XAML, so the 18-character cap applies to this entry only.
            lblEnterAmount.TextChanged += WithdrawAmount_TextChanged;
            RefillTap.Command = new Command(OnDashboardClick);
            HistoryList.ItemTemplate = CachierPaymentStatementTemplate;
            // A new DepositRowTemplate is built each time the collection view asks the template
            // for a row.
            DepositListCollectionView.ItemTemplate = new DataTemplate(() => new DepositRowTemplate().LoadDataTemplate());
            // Not awaited, so the constructor returns while the panel's data may still be loading.
            SetTabs(FromCall);
        }

        /// <summary>
        /// Locks the account number and holder name entries so they cannot be edited.
        /// </summary>
        public void DisableAcctNumFieldWithDraw()
        {
            txtAccountNumber.IsEnabled = false;
            txtAccountHoldName.IsEnabled = false;
        }


        /// <summary>
        /// Runs on every appearance, so returning to the page reloads the dashboard or document
        /// status again, chosen by the constructor argument rather than the panel now shown.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (FromCall == "DASHBOARD")
            {
                BindDashBoardData();
                GetHistory();
            }
            if (FromCall == "WITHDRAW")
            {
                GetDocumentStatus();
            }
            vm.GetRefrenceId();
            // Lets any code holding the App instance trigger a fresh document status query by
            // sending "GetDocumentsStatus".
            MessagingCenter.Subscribe<TelviVia.App>(Application.Current as TelviVia.App, "GetDocumentsStatus", (TelviVia.App sender) =>
            {
                GetDocumentStatus();
            });

            FormattedString formattedString = new FormattedString();
            formattedString.Spans.Add(new Span
            {
                Text = "Note: ",
                TextColor = Color.FromHex("#2c2d2e"),
                FontSize = 14
            });
            formattedString.Spans.Add(new Span
            {
                Text = "(Scroll to check all the deposit criteria)",
                TextColor = Color.FromHex("#2c2d2e"),
                FontSize = 12
            });
        }

        /// <summary>
        /// Target of the view model's RefreshCashierTab event; the name goes to SetTabs unchanged.
        /// </summary>
        private void OnRefreshTab(string TabName)
        {
            SetTabs(TabName);
        }
        /// <summary>
        /// Like the other wrappers below, this awaits a view model call inside try so a failure is
        /// only traced; callers cannot await it, so they continue before the call completes.
        /// </summary>
        public async void GetDocumentStatus()
        {
            try
            {
                await vm.GetDocmentStatus();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-GetDocumentStatus " + ex.Message.ToString());
            }
        }
        public async void GetUploadedDocuments()
        {
            try
            {
                await vm.GetUploadDocuments();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-GetUploadedDocuments " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Stores the fetched bank details in _BankDetailList.
        /// </summary>
        public async void GetBankDetails()
        {
            try
            {
                _BankDetailList = await vm.GetBankDetails();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-GetBankDetails " + ex.Message.ToString());
            }
        }
        public async void GetPaymentgatewayNotes()
        {
            try
            {
                await vm.PaymentGatewayNotes();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-GetBankDetails " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Called from OnAppearing, the DASHBOARD branch of SetTabs and after the payment gateway
        /// closes.
        /// </summary>
        public async void BindDashBoardData()
        {
            try
            {
                await vm.BindDashBoardData();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-BindDashBoardData " + ex.Message.ToString());
            }
        }

        private void EntryUsrAddre_TextChanged(object sender, TextChangedEventArgs e)
        {

        }
        /// <summary>
        /// Keeps the bound account holder name at 50 characters or fewer and strips a trailing
        /// character that is not a letter or space; a null name throws on Length and is only
        /// logged.
        /// </summary>
        private void EntryAccountName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // A name over 50 is cut to its first 50 characters; otherwise a failing match
                // drops one last character, so "John5" becomes "John". An empty name fails the
                // pattern but the length check skips removal.
                if (vm.BankAccountName.Length > 50)
                    vm.BankAccountName = vm.BankAccountName.Remove(50);
                else
                if (!RegexAcctName.IsMatch(vm.BankAccountName) && vm.BankAccountName.Length - 1 >= 0)
                    vm.BankAccountName = vm.BankAccountName.Remove(vm.BankAccountName.Length - 1);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-EntryAccountName_TextChanged " + ex.Message.ToString());
            }
        }
        private void EntryUsrcity_TextChanged(object sender, TextChangedEventArgs e)
        {

        }
        /// <summary>
        /// Same filtering as the account name with a 20-character cap: a 23-character branch keeps
        /// its first 20, and "Main1" becomes "Main".
        /// </summary>
        private void EntryBranch_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (vm.BankBranchName.Length > 20)
                    vm.BankBranchName = vm.BankBranchName.Remove(20);
                else
                if (!RegexAcctName.IsMatch(vm.BankBranchName) && vm.BankBranchName.Length - 1 >= 0)
                    vm.BankBranchName = vm.BankBranchName.Remove(vm.BankBranchName.Length - 1);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-EntryBranch_TextChanged " + ex.Message.ToString());
            }
        }
        private void EntryAccountNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {

                Regex RegexAcctNum = new Regex(@"^[0-9]+$");


            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-EntryAccountNumber_TextChanged " + ex.Message.ToString());
            }
        }
        private void EntryIFSC_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                Regex RegexIFSC = new Regex("^(?=.*[!@&#$_-]).*$");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-EntryIFSC_TextChanged " + ex.Message.ToString());
            }
        }
        private void Promocode_TextChanged(object sender, TextChangedEventArgs e)
        {

        }
        /// <summary>
        /// Caps the bound withdraw amount at 18 characters, so a 20-character entry keeps its first
        /// 18; content is not checked here.
        /// </summary>
        private void WithdrawAmount_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (vm.WithdrawAmount.Length > 18)
                    vm.WithdrawAmount = vm.WithdrawAmount.Remove(18);

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-WithdrawAmount_TextChanged " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Binds the fetched list straight to HistoryList, so the dashboard shows whatever the view
        /// model returns.
        /// </summary>
        public async void GetHistory()
        {
            try
            {
                _TransHistoryList = await vm.ShowTransactionHistory();
                HistoryList.ItemsSource = _TransHistoryList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-GetHistory " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// The bank list for withdrawal is awaited before the panel switches, so the panel opens
        /// with that load finished.
        /// </summary>
        public async void OnWithdrawClick(object sender, EventArgs args)
        {
            await vm.ShowBankListForWithDraw();
            SetTabs("WITHDRAW");
        }
        public void OnDepositClick(object sender, EventArgs args)
        {
            SetTabs("DEPOSIT");
        }
        public void OnKYCDocumentClick(object sender, EventArgs args)
        {
            SetTabs("KYCDocument");
        }
        public void OnAddBankClick(object sender, EventArgs args)
        {
            SetTabs("ADDBANK");
        }
        public void OnBankListClick(object sender, EventArgs args)
        {
            SetTabs("BANKDETAILS");
        }
        public void OnImageProfileClick(object sender, EventArgs args)
        {
            SetTabs("DASHBOARD");
        }
        /// <summary>
        /// Each branch disables the page through IsEnablePage, awaits HideAllTabs, sets the title
        /// and shows one panel, then re-enables the page. An unknown name matches no branch and
        /// changes nothing.
        /// </summary>
        public async void SetTabs(string Header)
        {
            try
            {
                if (Header == "DEPOSIT")
                {


                    // DEPOSIT sets all three highlight boxes to 0 opacity; KYCDocument and
                    // BANKDETAILS leave them as they were, so opening KYC from WITHDRAW keeps
                    // WithdrawBox at 1.
                    vm.IsEnablePage = false;
                    await HideAllTabs();
                    WithdrawBox.Opacity = 0;
                    DashboardBox.Opacity = 0;
                    AddBankBox.Opacity = 0;
                    // The animation's length is 1 ms and its callback only sets IsVisible, so the
                    // panel is shown from the animation tick rather than directly.
                    this.DepositListCollectionView.Animate("SHOWTAB1", new Animation((v) =>
                    {

                        this.DepositListCollectionView.IsVisible = true;
                    }, 0, 1), 1, 1, Easing.Linear);
                    vm.TabTitle = "DEPOSIT";
                    // Awaited here, so the page stays disabled until the deposit history is bound.
                    _TransHistoryListForDeposit = await vm.ShowTransactionHistory();
                    DepositListCollectionView.ItemsSource = _TransHistoryListForDeposit;
                    vm.IsEnablePage = true;
                }
                else if (Header == "WITHDRAW")
                {
                    vm.IsEnablePage = false;
                    await HideAllTabs();
                    WithdrawBox.Opacity = 1;
                    DashboardBox.Opacity = 0;
                    AddBankBox.Opacity = 0;
                    vm.IsShowWithdrawMsg = false;
                    vm.WithdrawMsg = "";
                    vm.TabTitle = "WITHDRAW";
                    this.WithdrawMoney.Animate("SHOWTAB2", new Animation((v) =>
                    {

                        this.WithdrawMoney.IsVisible = true;
                    }, 0, 1), 1, 1, Easing.Linear);
                    vm.IsEnablePage = true;

                }
                else if (Header == "KYCDocument")
                {
                    vm.IsEnablePage = false;
                    await HideAllTabs();
                    vm.TabTitle = "REDEEEM";
                    // GetDocumentStatus is not awaited, so the page is re-enabled while the status
                    // may still be loading.
                    this.KYCDocument.Animate("SHOWTAB3", new Animation((v) => { this.KYCDocument.IsVisible = true; }, 0, 1), 1, 1, Easing.Linear);
                    GetDocumentStatus();
                    vm.IsEnablePage = true;
                }
                else if (Header == "ADDBANK")
                {
                    vm.IsEnablePage = false;
                    await HideAllTabs();
                    WithdrawBox.Opacity = 0;
                    DashboardBox.Opacity = 0;
                    AddBankBox.Opacity = 1;
                    vm.TabTitle = "PLAYER TO PLAYER TRANSFER";
                    this.AddBank.Animate("SHOWTAB8", new Animation((v) =>
                    {

                        this.AddBank.IsVisible = true;
                    }, 0, 1), 1, 1, Easing.Linear);
                    vm.IsEnablePage = true;
                }
                else if (Header == "BANKDETAILS")
                {
                    vm.IsEnablePage = false;
                    await HideAllTabs();
                    // Titles are set as they stand and differ from the header names, e.g.
                    // BANKDETAILS shows "REFILL PLAY MONEY".
                    vm.TabTitle = "REFILL PLAY MONEY";
                    this.BankDetails.Animate("SHOWTAB5", new Animation((v) =>
                    {
                        this.BankDetails.IsVisible = true;
                    }, 0, 1), 1, 1, Easing.Linear);
                    vm.IsEnablePage = true;
                }
                else if (Header == "DASHBOARD")
                {
                    vm.IsEnablePage = false;
                    await HideAllTabs();
                    WithdrawBox.Opacity = 0;
                    DashboardBox.Opacity = 1;
                    AddBankBox.Opacity = 0;
                    vm.TabTitle = "DASHBOARD";
                    this.Profile.Animate("SHOWTAB7", new Animation((v) =>
                    {

                        this.Profile.IsVisible = true;
                    }, 0, 1), 1, 1, Easing.Linear);

                    // Neither load is awaited; IsEnablePage turns true before the dashboard data
                    // and history arrive.
                    BindDashBoardData();
                    GetHistory();
                    vm.IsEnablePage = true;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-SetTabs " + ex.Message.ToString());
                // Re-enables the page on failure so a thrown load cannot leave every control
                // disabled.
                vm.IsEnablePage = true;
            }
        }

        /// <summary>
        /// Returns to the KYC panel, which also re-queries document status.
        /// </summary>
        private async Task OnCloseKYCPopup()
        {
            SetTabs("KYCDocument");
        }
        /// <summary>
        /// Goes to the dashboard, which reloads balances and history, then requests a reference id
        /// again.
        /// </summary>
        private async Task OnPaymentSucccessfull()
        {
            SetTabs("DASHBOARD");
            vm.GetRefrenceId();
        }
        public void OnPaymentGatewayTap1(object sender, EventArgs args)
        {
            SetPaymentTab("PayUMoney");

        }
        public void OnPaymentGatewayTap2(object sender, EventArgs args)
        {
            SetPaymentTab("PayTM");
        }
        /// <summary>
        /// Only "PayTM" and "PayUMoney" change the gateway; any other name leaves the current
        /// choice, which starts as "PayUMoney".
        /// </summary>
        private void SetPaymentTab(string StrBtnName)
        {
            try
            {
                if (StrBtnName == "PayTM")
                {
                    vm.PaymentGatewayType = "PayTM";
                }
                else if (StrBtnName == "PayUMoney")
                {
                    vm.PaymentGatewayType = "PayUMoney";
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-SetPaymentTab " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// GetRandomFileName returns an 8.3 name such as "abcdefgh.ijk". Removing the dot gives 11
        /// characters.
        /// </summary>
        /// <summary>
        /// Records the deposit and opens the gateway's page; closing it brings the deposit tab back.
        /// </summary>
        public async void OnDepositPayClick(object sender, EventArgs args)
        {
            try
            {
                // Any non-empty text returned is an error shown as a toast, and the gateway page
                // is not opened.
                string error = await vm.SubmitDeposit();
                if (error != "")
                {
                    CustomToast.ShortMessage(error);
                    return;
                }
                // The gateway page gets the payment URL as Param4, the chosen gateway as
                // ProductInfo and the reference id as Udf1, with the user's screen name and email
                // from the app-wide user view model.
                PaymentGatewayPage ObjPaymentGatewayPage = new PaymentGatewayPage(new PayGatewayDetails
                {
                    Param4 = vm.PaymentURL,
                    TotalAmount = vm.DepositAmount,
                    ProductInfo = vm.PaymentGatewayType,
                    Firstname = App.objMainUserViewModel.ScreenName,
                    Email = App.objMainUserViewModel.UserEmail,
                    Udf1 = vm.ReferenceId
                });
                // Subscribed before the modal is pushed so closing the gateway page always reaches
                // OnPaymentGatewayClosed.
                ObjPaymentGatewayPage.PaymentClosed += OnPaymentGatewayClosed;
                await Navigation.PushModalAsync(ObjPaymentGatewayPage);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-OnDepositPayClick " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// After the gateway closes, returns to the deposit panel with fresh history, refreshes the
        /// dashboard data and requests another reference id for the next deposit.
        /// </summary>
        private async Task OnPaymentGatewayClosed()
        {
            SetTabs("DEPOSIT");
            BindDashBoardData();
            vm.GetRefrenceId();
        }
        /// <summary>
        /// Static and independent of page state; each call gives a new random string.
        /// </summary>
        public static string GetRandomString()
        {
            return Path.GetRandomFileName().Replace(".", "");
        }

        /// <summary>
        /// Submits a player-to-player transfer built from the bound fields; a null result throws on
        /// STATUS and is only logged.
        /// </summary>
        public async void OnButtonSaveBank(object sender, EventArgs args)
        {
            try
            {
                BankTransaction ObjBankTransaction = await vm.SubmitPlayerToPlayerTransfer();
                // Success is the exact text "Succesfull", spelled and cased as here; only then are
                // the opponent name, chips and comments cleared for the next transfer.
                if (ObjBankTransaction.STATUS == "Succesfull")
                {
                    CustomToast.ShortMessage("Transaction done successfully with ReferenceId " + ObjBankTransaction.REFERENCE);
                    vm.OpponentPlayerName = string.Empty;
                    vm.OpponentPlayerChips = 0;
                    vm.TransferComments = string.Empty;
                }
                else
                {
                    // Any other status is shown with the reference appended directly, with no
                    // separator between them.
                    CustomToast.ShortMessage(ObjBankTransaction.STATUS + ObjBankTransaction.REFERENCE);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-OnButtonSaveBank " + ex.Message.ToString());
            }
        }
    }
}
