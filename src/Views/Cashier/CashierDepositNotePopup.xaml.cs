/*
 * Shows a popup whose deposit-note or withdraw-note grid is made visible according to the
 * constructor argument. A button handler closes the popup, and the back button is left to dismiss
 * it.
 */
using Rg.Plugins.Popup.Pages;
using TelviVia.UtilityClasses;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;



namespace TelviVia.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CashierDepositNotePopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public CashierDepositNotePopup(string CallFrom)
        {
            InitializeComponent();
            // Any other CallFrom value leaves both grids at whatever visibility the XAML gives
            // them.
            if (CallFrom == "CallFromDepositeNote")
            {
                NoteGrid.IsVisible = true;
                WithdrawNoteGrid.IsVisible = false;

            }
            else if (CallFrom == "CallFromWithdrawNote")
            {
                WithdrawNoteGrid.IsVisible = true;
                NoteGrid.IsVisible = false;
            }

        }
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // The stack is checked first so that PopAsync runs only while at least one popup
                // is open.
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                return;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // returning false will leave the page and close the popup
            return false;
        }
    }
}
