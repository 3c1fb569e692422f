using Xamarin.Forms;

namespace TelviVia.Views.Cashier
{
    /// <summary>
    /// Stand-in for the cashier page (issue 10 brings the real one, src/Views/Cashier/CashierHomePage*.cs,
    /// into the build; drop this file then): only the constructor the registration popup's
    /// Deposit button calls.
    /// </summary>
    public partial class CashierHomePage : ContentPage
    {
        public CashierHomePage(string CallFrom)
        {
            Title = CallFrom;
        }
    }
}
