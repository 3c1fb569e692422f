/*
 * Presents a menu view with two actions whose handlers run on the main thread. Reloading chips
 * sends a tab-separated, newline-terminated refill command with the user's email and skin ID, then
 * a credit query, over the shared socket client of the main view model. It then shows a toast and
 * raises OnMenuClicked with false. Logout opens a switch-account popup in logout mode, then raises
 * the same event. Failures are written to the trace log.
 */
namespace TelviVia.Views.IPhone
{

    using TelviVia.Models;

    using TelviVia.UtilityClasses;

    using TelviVia.ViewModels;

    using Rg.Plugins.Popup.Services;

    using System;





    using Xamarin.Forms;

    using Xamarin.Forms.Xaml;



    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class IPhoneMenuOption : ContentView

    {

        #region - Global Event Initialization -

        /// <summary>
        /// Raised with false after either menu action has been issued.
        /// </summary>
        public event Views.Menu.GlobalMenunDelegate OnMenuClicked;

		#endregion



		#region -- Constructor --

		public IPhoneMenuOption()
        {
            InitializeComponent();

        }

        #endregion



       

        #region - Dashboard Button click method -

        private void OnReloadChipsClick(object sender, EventArgs args)

        {
            try

            {
                // The refill command is sent before CREDITINFO, so the credit query follows the
                // refill on the socket.
                Device.BeginInvokeOnMainThread(() =>

                {
                    // for reload chip

                    App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("REFILLPLAYMONEY" + "\t" +

                        App.objMainUserViewModel.UserEmail + "\t" + App.objMainUserViewModel.SkinID + "\n"));



                    // for update new chip

                    App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("CREDITINFO" + "\n"));

                    CustomToast.ShortMessage("Chips reload successfully");

                    OnMenuClicked.Invoke(false);

                });

            }

            catch (Exception ex)

            {

                ModCommon.TraceLog("Error IPhoneMenuOption OnDashboardClick" + ex.Message);

            }

        }

        #endregion



        #region - Logout Button Click Method -
        private void OnLogoutClick(object sender, EventArgs args)

        {

            Device.BeginInvokeOnMainThread(async () =>

            {

                try

                {

                    // Awaited so OnMenuClicked fires only after the popup has been pushed.
                    await PopupNavigation.Instance.PushAsync(new Views.Profile.SwitchAccountPopup("LOGOUT"), true);

                    OnMenuClicked.Invoke(false);

                }

                catch (Exception ex)

                {

                    ModCommon.TraceLog("Error IPhoneMenuOption OnLogoutClick " + ex.Message);

                }

            });

        }

        #endregion


    }

}
