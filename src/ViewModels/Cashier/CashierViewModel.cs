/*
 * Backs the cashier pages. Every request goes through CallApi, which adds the player's email and
 * skin ID and parses the answer as a JSON object, or returns null for an empty answer. Methods
 * copy fields of the answer into bindable properties and show money with two decimals in invariant
 * culture. A withdrawal takes two steps: CheckWithdrawCriteria stores the criteria and raises
 * WithdrawConfirm, then InitializeWithdrawProcess sends the stored amount. Most methods log and
 * swallow failures, but CheckWithdrawCriteria, SubmitPlayerToPlayerTransfer and
 * GetPlayerWithdrawAccountDetials let exceptions reach their caller.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.WebCall;
using Xamarin.Forms;

namespace TelviVia.ViewModels.Cashier
{
    /// <summary>
    /// The cashier's tabs: dashboard and history, deposit, withdraw, pending requests, KYC and
    /// transfer, all through the web API.
    /// </summary>
    public class CashierViewModel : ChangePropertyClass
    {
        #region Events
        public event Action<string> RefreshCashierTab;
        /// <summary>
        /// Raised only by CheckWithdrawCriteria, after a passing check has stored the criteria. A
        /// handler can then call InitializeWithdrawProcess.
        /// </summary>
        public event Action<WithdrawConditionsData> WithdrawConfirm;
        /// <summary>
        /// Raised after ShowBankListForWithDraw has reloaded the saved banks, and after a
        /// successful withdrawal once the balance has been refreshed.
        /// </summary>
        public event Action RefreshPendingRequests;
        public event Action Success;
        #endregion

        #region Properties
        private string _TabTitle = ""; public string TabTitle { get { return _TabTitle; } set { SetProperty(ref _TabTitle, value); } }
        private string _ReferenceId = ""; public string ReferenceId { get { return _ReferenceId; } set { SetProperty(ref _ReferenceId, value); } }
        private string _PaymentGatewayType = ""; public string PaymentGatewayType { get { return _PaymentGatewayType; } set { SetProperty(ref _PaymentGatewayType, value); } }
        private string _MyIP = ""; public string MyIP { get { return _MyIP; } set { SetProperty(ref _MyIP, value); } }
        private string _KYCStatus = ""; public string KYCStatus { get { return _KYCStatus; } set { SetProperty(ref _KYCStatus, value); } }
        private string _BankStatus = ""; public string BankStatus { get { return _BankStatus; } set { SetProperty(ref _BankStatus, value); } }
        private string _KYCNote = ""; public string KYCNote { get { return _KYCNote; } set { SetProperty(ref _KYCNote, value); } }
        /// <summary>
        /// Sent as OperationType by SaveKycDocument. The leading underscore is part of the property
        /// name.
        /// </summary>
        private string __OperationType = ""; public string _OperationType { get { return __OperationType; } set { SetProperty(ref __OperationType, value); } }
        private string _WithdrawMsg = ""; public string WithdrawMsg { get { return _WithdrawMsg; } set { SetProperty(ref _WithdrawMsg, value); } }
        private string _Password = ""; public string Password { get { return _Password; } set { SetProperty(ref _Password, value); } }
        private string _PANCardNumber = ""; public string PANCardNumber { get { return _PANCardNumber; } set { SetProperty(ref _PANCardNumber, value); } }
        private string _SelectedBankName = ""; public string SelectedBankName { get { return _SelectedBankName; } set { SetProperty(ref _SelectedBankName, value); } }
        private string _SelectBankName = ""; public string SelectBankName { get { return _SelectBankName; } set { SetProperty(ref _SelectBankName, value); } }
        private string _SavedBankName = ""; public string SavedBankName { get { return _SavedBankName; } set { SetProperty(ref _SavedBankName, value); } }
        private string _SavedAccountNumber = ""; public string SavedAccountNumber { get { return _SavedAccountNumber; } set { SetProperty(ref _SavedAccountNumber, value); } }
        private string _AddAccountType = ""; public string AddAccountType { get { return _AddAccountType; } set { SetProperty(ref _AddAccountType, value); } }
        /// <summary>
        /// Sent to the deposit call as typed, as a string. Nothing here checks that it is a number.
        /// </summary>
        private string _DepositAmount = ""; public string DepositAmount { get { return _DepositAmount; } set { SetProperty(ref _DepositAmount, value); } }
        private string _WithdrawAmount = ""; public string WithdrawAmount { get { return _WithdrawAmount; } set { SetProperty(ref _WithdrawAmount, value); } }
        private string _WithdrawIFSCCode = ""; public string WithdrawIFSCCode { get { return _WithdrawIFSCCode; } set { SetProperty(ref _WithdrawIFSCCode, value); } }
        private string _WithdrawAcctNo = ""; public string WithdrawAcctNo { get { return _WithdrawAcctNo; } set { SetProperty(ref _WithdrawAcctNo, value); } }
        private string _BankAccountName = ""; public string BankAccountName { get { return _BankAccountName; } set { SetProperty(ref _BankAccountName, value); } }
        private string _BankAccountNumber = ""; public string BankAccountNumber { get { return _BankAccountNumber; } set { SetProperty(ref _BankAccountNumber, value); } }
        private string _BankBranchName = ""; public string BankBranchName { get { return _BankBranchName; } set { SetProperty(ref _BankBranchName, value); } }
        private string _BankName = ""; public string BankName { get { return _BankName; } set { SetProperty(ref _BankName, value); } }
        private string _AccountName = ""; public string AccountName { get { return _AccountName; } set { SetProperty(ref _AccountName, value); } }
        private string _AccountNumber = ""; public string AccountNumber { get { return _AccountNumber; } set { SetProperty(ref _AccountNumber, value); } }
        private string _IFSCCode = ""; public string IFSCCode { get { return _IFSCCode; } set { SetProperty(ref _IFSCCode, value); } }
        private string _BranchName = ""; public string BranchName { get { return _BranchName; } set { SetProperty(ref _BranchName, value); } }
        private string _UserCity = ""; public string UserCity { get { return _UserCity; } set { SetProperty(ref _UserCity, value); } }
        /// <summary>
        /// Not written by any method in this class, so it holds whatever the page binds into it.
        /// </summary>
        private string _AccountType = ""; public string AccountType { get { return _AccountType; } set { SetProperty(ref _AccountType, value); } }
        private string _ShowBankAddress = ""; public string ShowBankAddress { get { return _ShowBankAddress; } set { SetProperty(ref _ShowBankAddress, value); } }
        private string _OpponentPlayerName = ""; public string OpponentPlayerName { get { return _OpponentPlayerName; } set { SetProperty(ref _OpponentPlayerName, value); } }
        private string _TransferComments = ""; public string TransferComments { get { return _TransferComments; } set { SetProperty(ref _TransferComments, value); } }
        private string _AdharCardNumber = ""; public string AdharCardNumber { get { return _AdharCardNumber; } set { SetProperty(ref _AdharCardNumber, value); } }
        private string _PlayerFirstName = ""; public string PlayerFirstName { get { return _PlayerFirstName; } set { SetProperty(ref _PlayerFirstName, value); } }
        private string _PlayerLastName = ""; public string PlayerLastName { get { return _PlayerLastName; } set { SetProperty(ref _PlayerLastName, value); } }
        private string _Doc1Path = ""; public string Doc1Path { get { return _Doc1Path; } set { SetProperty(ref _Doc1Path, value); } }
        private string _Doc2Path = ""; public string Doc2Path { get { return _Doc2Path; } set { SetProperty(ref _Doc2Path, value); } }
        private string _BankDocPathName = ""; public string BankDocPathName { get { return _BankDocPathName; } set { SetProperty(ref _BankDocPathName, value); } }
        /// <summary>
        /// Cash and the other dashboard amounts are display strings such as "12.50", filled by
        /// BindDashBoardData.
        /// </summary>
        private string _Cash = ""; public string Cash { get { return _Cash; } set { SetProperty(ref _Cash, value); } }
        private string _VIPPoints = ""; public string VIPPoints { get { return _VIPPoints; } set { SetProperty(ref _VIPPoints, value); } }
        private string _HandsPlayed = ""; public string HandsPlayed { get { return _HandsPlayed; } set { SetProperty(ref _HandsPlayed, value); } }
        private string _Agent = ""; public string Agent { get { return _Agent; } set { SetProperty(ref _Agent, value); } }
        private string _Credits = ""; public string Credits { get { return _Credits; } set { SetProperty(ref _Credits, value); } }
        private string _AvailCredit = ""; public string AvailCredit { get { return _AvailCredit; } set { SetProperty(ref _AvailCredit, value); } }
        private string _TotalCredit = ""; public string TotalCredit { get { return _TotalCredit; } set { SetProperty(ref _TotalCredit, value); } }
        private string _CreditATable = ""; public string CreditATable { get { return _CreditATable; } set { SetProperty(ref _CreditATable, value); } }
        /// <summary>
        /// Holds the full gateway address built by SubmitDeposit. It stays empty until a deposit
        /// has succeeded.
        /// </summary>
        private string _PaymentURL = ""; public string PaymentURL { get { return _PaymentURL; } set { SetProperty(ref _PaymentURL, value); } }
        private ImageSource _BankDocImg; public ImageSource BankDocImg { get { return _BankDocImg; } set { SetProperty(ref _BankDocImg, value); } }
        private byte[] _BankDocImageArray; public byte[] BankDocImageArray { get { return _BankDocImageArray; } set { SetProperty(ref _BankDocImageArray, value); } }
        /// <summary>
        /// SaveKycDocument sends ImageArray as Document1 and ImageArray1 as Document2, each
        /// Base64-encoded. A null array is sent as an empty string.
        /// </summary>
        private byte[] _ImageArray; public byte[] ImageArray { get { return _ImageArray; } set { SetProperty(ref _ImageArray, value); } }
        private byte[] _ImageArray1; public byte[] ImageArray1 { get { return _ImageArray1; } set { SetProperty(ref _ImageArray1, value); } }
        /// <summary>
        /// Both GetBankDetails and GetDocmentStatus write this value, so it reflects whichever of
        /// them finished last.
        /// </summary>
        private int _BankListCount; public int BankListCount { get { return _BankListCount; } set { SetProperty(ref _BankListCount, value); } }
        private int _BankIndex; public int BankIndex { get { return _BankIndex; } set { SetProperty(ref _BankIndex, value); } }
        private bool _IsEnablePage; public bool IsEnablePage { get { return _IsEnablePage; } set { SetProperty(ref _IsEnablePage, value); } }
        /// <summary>
        /// Turned on for the duration of SaveKycDocument and off again on both the answer path and
        /// the error path.
        /// </summary>
        private bool _IsShowLoadrPage; public bool IsShowLoadrPage { get { return _IsShowLoadrPage; } set { SetProperty(ref _IsShowLoadrPage, value); } }
        private bool _IsShowWithdrawMsg; public bool IsShowWithdrawMsg { get { return _IsShowWithdrawMsg; } set { SetProperty(ref _IsShowWithdrawMsg, value); } }
        private bool _IsShowPendingWithdrawReqBtn; public bool IsShowPendingWithdrawReqBtn { get { return _IsShowPendingWithdrawReqBtn; } set { SetProperty(ref _IsShowPendingWithdrawReqBtn, value); } }
        /// <summary>
        /// Updated only when GetPendingWithdrawRequest gets a pending-transactions list. Otherwise
        /// it keeps its earlier value.
        /// </summary>
        private bool _IsPendingReqTransExists; public bool IsPendingReqTransExists { get { return _IsPendingReqTransExists; } set { SetProperty(ref _IsPendingReqTransExists, value); } }
        /// <summary>
        /// Sent as a number in the transfer request, unlike the deposit and withdraw amounts, which
        /// are sent as strings.
        /// </summary>
        private double _OpponentPlayerChips; public double OpponentPlayerChips { get { return _OpponentPlayerChips; } set { SetProperty(ref _OpponentPlayerChips, value); } }
        /// <summary>
        /// SubmitDeposit sends this bank's BankID. When nothing is selected it sends an empty
        /// string.
        /// </summary>
        private AllBanks _SelectedBank; public AllBanks SelectedBank { get { return _SelectedBank; } set { SetProperty(ref _SelectedBank, value); } }
        private List<AllBanks> _AllBankList; public List<AllBanks> AllBankList { get { return _AllBankList; } set { SetProperty(ref _AllBankList, value); } }
        private List<AllBanks> _SavedBankList; public List<AllBanks> SavedBankList { get { return _SavedBankList; } set { SetProperty(ref _SavedBankList, value); } }
        private ObservableCollection<AllBanks> _WithdrawSavedBankList; public ObservableCollection<AllBanks> WithdrawSavedBankList { get { return _WithdrawSavedBankList; } set { SetProperty(ref _WithdrawSavedBankList, value); } }
        private PlayerPendingTransactions _ObjPendingWithdrawTrans; public PlayerPendingTransactions ObjPendingWithdrawTrans { get { return _ObjPendingWithdrawTrans; } set { SetProperty(ref _ObjPendingWithdrawTrans, value); } }
        #endregion

        /// <summary>
        /// A bank of a bank list popup.
        /// </summary>
        public class AllBanks : ChangePropertyClass
        {
            /// <summary>
            /// ShowBankList sets ImageOpacity1 to 1 and ImageOpacity2 to 0 for every bank.
            /// GetBankDetails leaves both at 0.
            /// </summary>
            private double _ImageOpacity1; public double ImageOpacity1 { get { return _ImageOpacity1; } set { SetProperty(ref _ImageOpacity1, value); } }
            private double _ImageOpacity2; public double ImageOpacity2 { get { return _ImageOpacity2; } set { SetProperty(ref _ImageOpacity2, value); } }
            public string MyBankName { get; set; }
            public string BankID { get; set; }
            /// <summary>
            /// The bank's zero-based position in the list it was built for.
            /// </summary>
            public int Index { get; set; }
        }

        #region Web API
        /// <summary>
        /// Calls a cashier function with the player's email and the given fields; null when the call failed.
        /// </summary>
        private async Task<JObject> CallApi(string FunctionName, JObject Fields = null)
        {
            // The caller's JObject itself is used as the request, so it gains UserEmail and
            // SkinID. Any values it already had under those keys are overwritten.
            JObject request = Fields ?? new JObject();
            request["UserEmail"] = App.objMainUserViewModel.UserEmail;
            request["SkinID"] = App.objMainUserViewModel.SkinID;
            // ConfigureAwait(true) resumes on the captured context, so the property setters that
            // follow an await run where the call started.
            string result = await WebServiceCall.GetDataFromAPI(FunctionName, request).ConfigureAwait(true);
            // JObject.Parse throws when the answer is not a JSON object, for example an array.
            // That exception goes to the method that called CallApi.
            return string.IsNullOrEmpty(result) ? null : JObject.Parse(result);
        }

        private static string Text(JToken Value)
        {
            // Turns a missing field into "". Any other token becomes its text in invariant
            // culture.
            return Value == null ? "" : Convert.ToString(Value, CultureInfo.InvariantCulture);
        }

        private static string Money(JToken Value)
        {
            // A missing field shows as "0.00". A numeric value is formatted to two decimals, so
            // 12.5 becomes "12.50" and 3 becomes "3.00". A token that cannot be converted to
            // double throws to the caller.
            return Value == null ? "0.00" : ((double)Value).ToString("0.00", CultureInfo.InvariantCulture);
        }
        #endregion

        #region Dashboard and history
        public async Task BindDashBoardData()
        {
            try
            {
                JObject data = await CallApi("GetCashierDashboard");
                // Anything other than Status "Success" leaves every dashboard field as it was.
                if (data == null || (string)data["Status"] != "Success") return;
                Cash = Money(data["Cash"]);
                VIPPoints = Money(data["VIPPoints"]);
                HandsPlayed = Text(data["HandsPlayed"]);
                Agent = Text(data["Agent"]);
                Credits = Money(data["Credits"]);
                AvailCredit = Money(data["AvailCredit"]);
                TotalCredit = Money(data["TotalCredit"]);
                CreditATable = Money(data["CreditATable"]);
                // The same Cash value updates the play-chip or the real-chip total, depending on
                // the account type. When Cash is missing, the display above shows "0.00", but this
                // cast throws and the catch leaves the chip total unchanged.
                if (App.objMainUserViewModel.IsPlayMoneyUser)
                    App.objMainUserViewModel.PlayerPlayChip = (double)data["Cash"];
                else
                    App.objMainUserViewModel.PlayerChip = (double)data["Cash"];
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierViewModel-BindDashBoardData " + ex.Message);
            }
        }

        public async Task<TransHistoryList> ShowTransactionHistory()
        {
            // Created before the try, so the caller always gets a list, which is empty when the
            // call fails or has no History.
            TransHistoryList list = new TransHistoryList();
            try
            {
                JObject data = await CallApi("GetTransactionHistory");
                if (data != null && data["History"] != null)
                    list.AddRange(data["History"].ToObject<List<TransHistory>>());
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierViewModel-ShowTransactionHistory " + ex.Message);
            }
            return list;
        }

        /// <summary>
        /// The method is async void, so callers cannot await it. ReferenceId changes only when the
        /// answer arrives, and errors are logged here.
        /// </summary>
        public async void GetRefrenceId()
        {
            try
            {
                JObject data = await CallApi("GetReferenceId");
                if (data != null) ReferenceId = Text(data["ReferenceId"]);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierViewModel-GetRefrenceId " + ex.Message);
            }
        }
        #endregion

        #region Deposit
        public async Task ShowBankList()
        {
            try
            {
                JObject data = await CallApi("GetBankList");
                List<AllBanks> banks = new List<AllBanks>();
                // When the call fails, data is null and the loop below throws. The catch then logs
                // it and leaves AllBankList as it was.
                int index = 0;
                foreach (JToken bank in (JArray)data["Banks"])
                    banks.Add(new AllBanks { MyBankName = Text(bank["MyBankName"]), BankID = Text(bank["BankID"]), Index = index++, ImageOpacity1 = 1, ImageOpacity2 = 0 });
                AllBankList = banks;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierViewModel-ShowBankList " + ex.Message);
            }
        }

        /// <summary>
        /// Records the deposit with the chosen gateway and bank; the answer names the gateway's page.
        /// </summary>
        public async Task<string> SubmitDeposit()
        {
            try
            {
                JObject data = await CallApi("DepositRequest", new JObject
                {
                    ["Amount"] = DepositAmount,
                    ["Gateway"] = PaymentGatewayType,
                    ["BankID"] = SelectedBank?.BankID ?? "",
                    ["ReferenceId"] = ReferenceId
                });
                // An empty return means success, and any other text is an error to show. For
                // example, Status "Failed" with Message "Limit reached" returns "Limit reached".
                if (data == null) return "Something went wrong, Please try again!!";
                if ((string)data["Status"] != "Success") return Text(data["Message"]);
                // The server's ReferenceId replaces the one that was sent.
                ReferenceId = Text(data["ReferenceId"]);
                // The relative path from the answer is joined to ModCommon.BaseURL with a single
                // "/" in between.
                PaymentURL = ModCommon.BaseURL + "/" + Text(data["PaymentURL"]);
                return "";
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierViewModel-SubmitDeposit " + ex.Message);
                // The exception message becomes the error text, so a non-empty return always means
                // the deposit was not recorded.
                return ex.Message;
            }
        }

        public async Task PaymentGatewayNotes()
        {
            // Only loads pending withdraw requests into ObjPendingWithdrawTrans and
            // IsPendingReqTransExists.
            await GetPendingWithdrawRequest();
        }
        #endregion

        #region Banks and withdraw
        /// <summary>
        /// The criteria the confirmation shows: the amount confirmed is the one checked.
        /// </summary>
        private WithdrawConditionsData ConfirmWithdrawData;

        public async Task<BankDetailList> GetBankDetails()
        {
            BankDetailList list = new BankDetailList();
            try
            {
                JObject data = await CallApi("GetPlayerBankDetails");
                if (data != null && data["Banks"] != null)
                    list.objdetails = data["Banks"].ToObject<List<BankDetail>>();
                // Rebuilds the saved-bank list with each bank's position as Index and with both
                // opacities left at 0.
                SavedBankList = list.objdetails.Select((b, i) => new AllBanks { MyBankName = b.MyBankName, BankID = b.BankID, Index = i }).ToList();
                BankListCount = list.objdetails.Count;
                // Sets BankStatus to "Y" when at least one bank was returned and "N" otherwise.
                // GetDocmentStatus sets it from the server instead.
                BankStatus = BankListCount > 0 ? "Y" : "N";
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierViewModel-GetBankDetails " + ex.Message);
            }
            return list;
        }

        public async Task ShowBankListForWithDraw()
        {
            // GetBankDetails handles its own errors, so the event below fires even when the reload
            // failed. When the reload succeeds, handlers see the new SavedBankList.
            await GetBankDetails();
            RefreshPendingRequests?.Invoke();
        }

        /// <summary>
        /// The JSON of "account number|holder name" of the saved bank of that name.
        /// </summary>
        public async Task<string> GetPlayerWithdrawAccountDetials(string BankName)
        {
            // This call does not go through CallApi. It sends no SkinID, returns the raw answer
            // text and lets exceptions reach the caller.
            return await WebServiceCall.GetDataFromAPI("GetPlayerWithdrawAccountDetails", new JObject
            {
                ["UserEmail"] = App.objMainUserViewModel.UserEmail,
                ["BankName"] = BankName
            });
        }

        /// <summary>
        /// Checks the amount against the account; when it passes, the criteria go to the confirmation.
        /// </summary>
        public async Task<BankTransaction> CheckWithdrawCriteria()
        {
            JObject data = await CallApi("CheckWithdrawCriteria", new JObject
            {
                ["Amount"] = WithdrawAmount,
                ["BankName"] = SavedBankName == "Select Bank" ? "" : SavedBankName,
                ["ReferenceId"] = ReferenceId
            });
            BankTransaction transaction = data == null ? new BankTransaction { STATUS = "Something went wrong, Please try again!!", REFERENCE = "" } : data.ToObject<BankTransaction>();
            // Only the exact status "Successfull" together with non-null Criteria stores the
            // criteria and raises WithdrawConfirm. A success with no criteria raises nothing.
            if (transaction.STATUS == "Successfull" && transaction.Criteria != null)
            {
                ConfirmWithdrawData = transaction.Criteria;
                WithdrawConfirm?.Invoke(transaction.Criteria);
            }
            return transaction;
        }

        public async Task InitializeWithdrawProcess()
        {
            try
            {
                // The amount comes from the stored criteria, not from WithdrawAmount. If no check
                // has passed, Amount is sent as null. BankName is sent unchanged here, whereas the
                // check replaced "Select Bank" with an empty name.
                JObject data = await CallApi("WithdrawRequest", new JObject
                {
                    ["Amount"] = ConfirmWithdrawData?.WithdrawAmount,
                    ["BankName"] = SavedBankName,
                    ["ReferenceId"] = ReferenceId
                });
                if (data != null && (string)data["STATUS"] == "Successfull")
                {
                    CustomToast.ShortMessage("Withdraw request placed with ReferenceId " + Text(data["REFERENCE"]));
                    // The criteria are cleared so that a second confirmation cannot resend the
                    // amount. A new reference ID is then requested without waiting for it, and the
                    // balance is refreshed before the pending list is told to reload.
                    ConfirmWithdrawData = null;
                    GetRefrenceId();
                    await BindDashBoardData();
                    RefreshPendingRequests?.Invoke();
                }
                else
                {
                    // On failure the stored criteria are kept, so the same confirmation can be
                    // sent again.
                    CustomToast.ShortMessage("Withdraw failed " + Environment.NewLine + (data == null ? "" : Text(data["STATUS"])));
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierViewModel-InitializeWithdrawProcess " + ex.Message);
            }
        }

        public async Task GetPendingWithdrawRequest()
        {
            try
            {
                JObject data = await CallApi("GetPendingWithdrawRequest");
                // With no answer or no pending list, the method returns and both pending
                // properties keep their earlier values.
                if (data == null || data["ObjPendingTransactions"] == null) return;
                // The whole answer is mapped onto PlayerPendingTransactions, and its
                // ObjPendingTransactions count sets IsPendingReqTransExists.
                ObjPendingWithdrawTrans = data.ToObject<PlayerPendingTransactions>();
                IsPendingReqTransExists = ObjPendingWithdrawTrans.ObjPendingTransactions.Count > 0;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierViewModel-GetPendingWithdrawRequest " + ex.Message);
            }
        }
        #endregion

        #region Transfer
        public async Task<BankTransaction> SubmitPlayerToPlayerTransfer()
        {
            JObject data = await CallApi("PlayerToPlayerTransfer", new JObject
            {
                ["ToPlayer"] = OpponentPlayerName,
                ["Amount"] = OpponentPlayerChips,
                ["Comments"] = TransferComments
            });
            if (data == null) return new BankTransaction { STATUS = "Something went wrong, Please try again!!", REFERENCE = "" };
            // The dashboard is reloaded before returning, whatever status the transfer answer
            // carries.
            await BindDashBoardData();
            return data.ToObject<BankTransaction>();
        }
        #endregion

        #region KYC
        public async Task GetDocmentStatus()
        {
            try
            {
                JObject data = await CallApi("GetKYCStatus");
                // Anything other than Status "Success" leaves the KYC fields unchanged.
                if (data == null || (string)data["Status"] != "Success") return;
                KYCStatus = Text(data["KYCStatus"]);
                BankStatus = Text(data["BankStatus"]);
                // If BankListCount is missing, this cast throws after KYCStatus and BankStatus are
                // already set. KYCNote then keeps its old value.
                BankListCount = (int)data["BankListCount"];
                KYCNote = Text(data["KYCNote"]);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierViewModel-GetDocmentStatus " + ex.Message);
            }
        }

        public async Task GetUploadDocuments()
        {
            // Only reloads the KYC and bank status through GetDocmentStatus.
            await GetDocmentStatus();
        }

        public async Task SaveKycDocument()
        {
            try
            {
                // The loader is shown before the upload and hidden both after the answer and in
                // the catch, so an exception does not leave it visible.
                IsShowLoadrPage = true;
                JObject data = await CallApi("SaveKycDocument", new JObject
                {
                    ["OperationType"] = _OperationType,
                    ["PANCardNumber"] = PANCardNumber,
                    ["AdharCardNumber"] = AdharCardNumber,
                    ["PlayerFirstName"] = PlayerFirstName,
                    ["PlayerLastName"] = PlayerLastName,
                    ["Document1"] = ImageArray == null ? "" : Convert.ToBase64String(ImageArray),
                    ["Document2"] = ImageArray1 == null ? "" : Convert.ToBase64String(ImageArray1)
                });
                IsShowLoadrPage = false;
                if (data != null && (string)data["Status"] == "Success")
                {
                    // KYCStatus is taken from the answer, and Success is raised after the toast so
                    // that handlers run once the upload is confirmed.
                    KYCStatus = Text(data["KYCStatus"]);
                    CustomToast.ShortMessage("Documents uploaded successfully");
                    Success?.Invoke();
                }
                else
                {
                    CustomToast.ShortMessage(data == null ? "Something went wrong, Please try again!!" : Text(data["Message"]));
                }
            }
            catch (Exception ex)
            {
                IsShowLoadrPage = false;
                ModCommon.TraceLog("Error CashierViewModel-SaveKycDocument " + ex.Message);
            }
        }
        #endregion
    }
}
