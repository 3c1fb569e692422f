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
            SettingsImplementationChanges.IsRememberMe = false;
            SettingsImplementationChanges.App_Id = string.Empty;
            while (AppHarness.OnUi(() => PopupNavigation.Instance.PopupStack.Count) > 0)
                AppHarness.OnUi(() => PopupNavigation.Instance.RemovePageAsync(PopupNavigation.Instance.PopupStack.Last(), false));
            AppHarness.Start();
            AppHarness.Run("type txtEmail " + email, "type txtPassword " + password, "tap btnLogin");
            AppHarness.WaitFor(() => Application.Current.MainPage is NavigationPage nav && nav.CurrentPage is MainTabPage);
            AppHarness.OnUi(() => { MessagingCenter.Send((App)Application.Current, "OpenCashierPage"); return true; });
            AppHarness.WaitFor(() => AppHarness.Top() is CashierHomePage);
            return AppHarness.Run("wait 300");
        }

        [Fact]
        public void ChipsOpenDashboardWithBalanceAndHistory()
        {
            string screen = OpenCashier("real@telvivia.test", "secret1");
            output.WriteLine(screen);
            Assert.Contains("DASHBOARD", screen);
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
                screen = AppHarness.Run("wait 300");
            }
            finally
            {
                System.Console.SetOut(console);
            }
            return printed + screen;
        }

        private static StandInServer.Account Account(string email)
        {
            lock (TelviVia.Host.HostApp.Server.State.Sync)
                return TelviVia.Host.HostApp.Server.State.FindAccount(email);
        }

        private static string Withdraw(string amount)
        {
            return Capture("tap ImgWithdraw", "tap LblWBank", "pick BankListView 0", "type lblEnterAmount " + amount, "tap BtnWithdrawMoney");
        }

        [Fact]
        public void WithdrawConfirmedMakesPendingRequestAndRefusesBadAmounts()
        {
            OpenCashier("real@telvivia.test", "secret1");
            decimal before = Account("real@telvivia.test").RealChips;

            string screen = Withdraw("99999999");
            Assert.Contains("Withdraw failed", screen);
            Assert.Contains("Insufficient balance", screen);

            screen = Withdraw("5");
            Assert.Contains("Eligible Withdraw Amount: 0", screen);
            screen = Capture("tap BtnYes");
            Assert.Contains("Eligible withdraw amount must be greater than zero!!", screen);
            AppHarness.Run("tap BtnNo");
            Assert.IsType<CashierHomePage>(AppHarness.Top());
            Assert.Equal(before, Account("real@telvivia.test").RealChips);

            // The withdraw button rests for 5 s after a passed check.
            Capture("wait 5000");
            screen = Withdraw("100");
            Assert.Contains("Withdraw Amount : 100", screen);
            screen = Capture("tap BtnYes");
            Assert.Contains("Withdraw request placed", screen);
            Assert.Equal((double)(before - 100), App.objMainUserViewModel.PlayerChip);
            Assert.Contains("PENDING REQUESTS", screen);
            Assert.Equal(before - 100, Account("real@telvivia.test").RealChips);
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
            Withdraw("40");
            string screen = Capture("tap BtnYes");
            Assert.Equal(before - 40, Account("real@telvivia.test").RealChips);

            screen = Capture("tap BtnPendingRequest");
            Assert.IsType<CancelWithdrawRequest>(AppHarness.Top());
            string row = screen.Split('\n').Last(l => l.Contains("Icon_CancelPendingReq.png"));
            Assert.Contains("\"40\"", screen);
            screen = Capture("tap " + row.Substring(row.LastIndexOf('#')).Trim());
            Assert.IsType<ConfirmationPage>(AppHarness.Top());
            screen = Capture("tap ImgYes");
            Assert.Contains("Withdrawal Request cancelled.", screen);
            Assert.Equal(before, Account("real@telvivia.test").RealChips);
        }
    }
}
