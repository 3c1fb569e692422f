using System.Linq;
using Rg.Plugins.Popup.Services;
using TelviVia.UtilityClasses;
using TelviVia.Views.Cashier;
using TelviVia.Views.CommanPages;
using TelviVia.Views.Lobby;
using Xamarin.Forms;
using Xunit;
using Xunit.Abstractions;

namespace TelviVia.Tests
{
    public class CashierTests
    {
        private readonly ITestOutputHelper output;

        public CashierTests(ITestOutputHelper output)
        {
            this.output = output;
        }

        /// <summary>
        /// Logs in through the login page and opens the cashier the way the header's chips do.
        /// </summary>
        private static string OpenCashier(string email, string password)
        {
            // The count is read again on the UI thread on each pass, and each pass removes the
            // topmost popup (the last in the stack) without animation.
            while (AppHarness.OnUi(() => PopupNavigation.Instance.PopupStack.Count) > 0)
                AppHarness.OnUi(() => PopupNavigation.Instance.RemovePageAsync(PopupNavigation.Instance.PopupStack.Last(), false));
            AppHarness.LogIn(email, password);
            // The message goes out from the UI thread. The lambda returns a dummy value because
            // OnUi takes a function.
            AppHarness.OnUi(() => { MessagingCenter.Send((App)Application.Current, "OpenCashierPage"); return true; });
            AppHarness.WaitFor(() => AppHarness.Top() is CashierHomePage);
            // The 300 ms wait lets the dashboard fill in, and the screen dump after it is what
            // callers check.
            return AppHarness.Run("wait 300");
        }

        [Fact]
        public void ChipsOpenDashboardWithBalanceAndHistory()
        {
            string screen = OpenCashier("real@telvivia.test", "secret1");
            Assert.Contains("DASHBOARD", screen);
            // The cash label uses two decimals in the invariant culture, so a balance of 5000 must
            // read "Cash: 5000.00".
            Assert.Contains("Cash: " + App.objMainUserViewModel.PlayerChip.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture), screen);
            Assert.Contains("HistoryList", screen);
        }

        /// <summary>
        /// Runs host commands and returns what the device printed meanwhile (toasts ...) and the screen.
        /// </summary>
        private static string Capture(params string[] commands)
        {
            var printed = new System.IO.StringWriter();
            System.IO.TextWriter console = System.Console.Out;
            System.Console.SetOut(printed);
            string screen;
            try
            {
                screen = AppHarness.Run(commands);
                // The dump returned is the one taken after the 300 ms wait; the screen from the
                // commands themselves is discarded.
                screen = AppHarness.Run("wait 300");
            }
            finally
            {
                // Restored in finally so that a failing command cannot leave the console pointing
                // at this writer for later tests.
                System.Console.SetOut(console);
            }
            // The printed text comes first, followed by the screen, so one Contains check covers
            // both.
            return printed + screen;
        }

        private static StandInServer.Account Account(string email)
        {
            lock (TelviVia.Host.HostApp.Server.State.Sync)
                return TelviVia.Host.HostApp.Server.State.FindAccount(email);
        }

        private static string Withdraw(string amount)
        {
            // The withdrawal path: the withdraw icon, the bank option, the first bank in the list,
            // the amount, then the submit button.
            return Capture("tap ImgWithdraw", "tap LblWBank", "pick BankListView 0", "type lblEnterAmount " + amount, "tap BtnWithdrawMoney");
        }

        [Fact]
        public void WithdrawConfirmedMakesPendingRequestAndRefusesBadAmounts()
        {
            OpenCashier("real@telvivia.test", "secret1");
            decimal before = Account("real@telvivia.test").RealChips;

            // An amount far above any balance is refused before the confirmation step.
            string screen = Withdraw("99999999");
            Assert.Contains("Withdraw failed", screen);
            Assert.Contains("Insufficient balance", screen);

            // For 5, the confirmation shows an eligible amount of 0, and confirming with Yes is
            // refused.
            screen = Withdraw("5");
            Assert.Contains("Eligible Withdraw Amount: 0", screen);
            screen = Capture("tap BtnYes");
            Assert.Contains("Eligible withdraw amount must be greater than zero!!", screen);
            AppHarness.Run("tap BtnNo");
            Assert.IsType<CashierHomePage>(AppHarness.Top());
            // Refused attempts and the No tap leave the server balance untouched.
            Assert.Equal(before, Account("real@telvivia.test").RealChips);

            // The withdraw button rests for 5 s after a passed check.
            Capture("wait 5000");
            screen = Withdraw("100");
            Assert.Contains("Withdraw Amount : 100", screen);
            screen = Capture("tap BtnYes");
            Assert.Contains("Withdraw request placed", screen);
            // After confirming, both the app's double and the server's decimal drop by the amount;
            // from 5000, for example, both read 4900.
            Assert.Equal((double)(before - 100), App.objMainUserViewModel.PlayerChip);
            Assert.Contains("PENDING REQUESTS", screen);
            Assert.Equal(before - 100, Account("real@telvivia.test").RealChips);
            // Puts the 100 back so the balance matches what other tests expect.
            SetRealChips("real@telvivia.test", before);
        }

        /// <summary>
        /// Puts a balance back, for the other tests that read it.
        /// </summary>
        private static void SetRealChips(string email, decimal chips)
        {
            lock (TelviVia.Host.HostApp.Server.State.Sync)
                Account(email).RealChips = chips;
        }

        [Fact]
        public void PendingWithdrawalIsListedAndCancelReturnsAmount()
        {
            OpenCashier("real@telvivia.test", "secret1");
            decimal before = Account("real@telvivia.test").RealChips;
            // A confirmed request takes the 40 off the server balance straight away, while it is
            // still pending.
            Withdraw("40");
            string screen = Capture("tap BtnYes");
            Assert.Equal(before - 40, Account("real@telvivia.test").RealChips);

            screen = Capture("tap BtnPendingRequest");
            Assert.IsType<CancelWithdrawRequest>(AppHarness.Top());
            // Takes the last line in the dump with the cancel icon. The tap path is the text from
            // its last '#' to the end of the line, for example "#0.2.5".
            string row = screen.Split('\n').Last(l => l.Contains("Icon_CancelPendingReq.png"));
            Assert.Contains("\"40\"", screen);
            screen = Capture("tap " + row.Substring(row.LastIndexOf('#')).Trim());
            Assert.IsType<ConfirmationPage>(AppHarness.Top());
            screen = Capture("tap ImgYes");
            Assert.Contains("Withdrawal Request cancelled.", screen);
            // Cancelling from the confirmation page returns the full 40 to the server balance.
            Assert.Equal(before, Account("real@telvivia.test").RealChips);
        }

        [Fact]
        public void DepositGoesToGatewayWhichAnswersUnpaid()
        {
            OpenCashier("real@telvivia.test", "secret1");
            decimal before = Account("real@telvivia.test").RealChips;
            Capture("tap DEPOSIT", "tap PayTM", "tap ImgSelctBank");
            // Picking index 1 selects the second bank in the list, whose name must then show.
            string screen = Capture("pick BankListView 1");
            Assert.Contains("Riverside Savings", screen);
            screen = Capture("type txtDepositAmount 250", "tap BtnDeposit");
            Assert.IsType<PaymentGatewayPage>(AppHarness.Top());
            // The gateway page carries a reference in its pay URL.
            Assert.Contains("/pay/paytm?ref=", screen);

            // The path of the first IconClose line in the dump is tapped to open the close-gateway
            // popup.
            string close = screen.Split('\n').First(l => l.Contains("IconClose"));
            Capture("tap " + close.Substring(close.LastIndexOf('#')).Trim());
            Assert.IsType<ClosePaymentGatewayPopup>(AppHarness.Top());
            screen = Capture("tap BtnYes");
            Assert.IsType<CashierHomePage>(AppHarness.Top());
            Assert.Contains("DEPOSIT", screen);
            // The gateway answers unpaid, so both the server balance and the app's chips stay
            // where they were.
            Assert.Equal(before, Account("real@telvivia.test").RealChips);
            Assert.Equal((double)before, App.objMainUserViewModel.PlayerChip);
        }

        [Fact]
        public void KycDocumentsSubmittedChangeStatus()
        {
            string image = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "kyc-doc.png");
            // Writes a small file to the temp folder and sets TELVIVIA_PICK_IMAGE to its path
            // before the document taps.
            System.IO.File.WriteAllBytes(image, new byte[] { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 });
            System.Environment.SetEnvironmentVariable("TELVIVIA_PICK_IMAGE", image);
            OpenCashier("real@telvivia.test", "secret1");
            Capture("tap ImgWithdraw", "tap KYC");
            Assert.IsType<UploadKYCDocument>(AppHarness.Top());
            string screen = Capture("tap KYCDocument1", "tap KYCDocument2", "type lblPanNo ABCDE1234FXYZ", "type lblAdharNo 123456789012",
                "type txt_FirstName Ron", "type txt_LastName Real");
            // A 13-character PAN typed in is held as its first 10 characters.
            Assert.Contains("[lblPanNo] \"ABCDE1234F\"", screen);
            screen = Capture("tap LblSubmitButton");
            Assert.Contains("Documents uploaded successfully", screen);
            Assert.Contains("KYC documents under review", screen);
        }

        [Fact]
        public void TransferMovesChipsAndRefusesUnknownPlayer()
        {
            OpenCashier("real@telvivia.test", "secret1");
            decimal from = Account("real@telvivia.test").RealChips, to = Account("play@telvivia.test").RealChips;
            // The transfer form reuses the add-bank fields: the name field takes the recipient and
            // the number field takes the amount, here 25.
            string screen = Capture("tap ImgAddBank", "type EntryAccountName PlayPam", "type EntryAccountNumber 25", "tap Lblsave");
            Assert.Contains("Transaction done successfully with ReferenceId", screen);
            Assert.Equal(from - 25, Account("real@telvivia.test").RealChips);
            Assert.Equal(to + 25, Account("play@telvivia.test").RealChips);

            // An unknown recipient is refused, and the sender keeps the balance from after the
            // first transfer.
            screen = Capture("type EntryAccountName Nobody", "type EntryAccountNumber 25", "tap Lblsave");
            Assert.Contains("Player not found: Nobody", screen);
            Assert.Equal(from - 25, Account("real@telvivia.test").RealChips);
            // Both accounts get their starting balances back.
            SetRealChips("real@telvivia.test", from);
            SetRealChips("play@telvivia.test", to);
        }

        [Fact]
        public void PlayMoneyIsRefilledFromCashier()
        {
            OpenCashier("play@telvivia.test", "secret2");
            // The play balance is lowered to 120 under the lock after login, so the refill has
            // something to change.
            lock (TelviVia.Host.HostApp.Server.State.Sync)
                Account("play@telvivia.test").PlayChips = 120;
            string screen = Capture("tap REFILL", "tap LblOnBankDetails");
            Assert.Contains("Chips reload successfully", screen);
            // The app's play chips update asynchronously, so this waits for 10000 before the
            // server value is compared.
            AppHarness.WaitFor(() => App.objMainUserViewModel.PlayerPlayChip == 10000);
            Assert.Equal(10000m, Account("play@telvivia.test").PlayChips);
        }
    }
}
