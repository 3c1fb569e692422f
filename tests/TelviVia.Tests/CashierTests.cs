using System.Linq;
using Rg.Plugins.Popup.Services;
using TelviVia.UtilityClasses;
using TelviVia.Views.Cashier;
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
    }
}
