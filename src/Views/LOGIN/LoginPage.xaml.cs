/*
 * Logs the player in and then makes the given page the app's root. The view model is filled from
 * the app's stored user values and bound. On the first appearing, with IsDirectLogin set and both
 * email and password present, it logs in without a tap. A successful login, on the main thread,
 * wraps the given page in a NavigationPage, sets it as MainPage and sends "LoadValuesAfterLogin".
 */
using System;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels;
using TelviVia.Views.IPhone;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.LOGIN
{
    /// <summary>
    /// Logs the player in, directly where remember-me filled the credentials, then shows the
    /// lobby page it was given.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        private readonly Page MainTabPage;
        private readonly LoginViewModel vm = new LoginViewModel();

        public LoginPage(Page mainPage)
        {
            MainTabPage = mainPage;
            // Copied before binding, so the fields show the stored credentials as soon as the page
            // is built.
            vm.UserEmail = App.objMainUserViewModel.UserEmail;
            vm.Password = App.objMainUserViewModel.Password;
            BindingContext = vm;
            InitializeComponent();
            // The handler moves its work onto the main thread, so the event may be raised from any
            // thread.
            vm.LoginSuccess += OnLoginSuccess;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Remembered credentials log in once, without a tap; after a logout IsDirectLogin is
            // false and the page waits for the player.
            if (App.objMainUserViewModel.IsDirectLogin && !string.IsNullOrEmpty(vm.UserEmail) && !string.IsNullOrEmpty(vm.Password))
            {
                // Cleared before the await, so appearing again later (for example after the
                // register page closes) does not log in again, even if this attempt fails.
                App.objMainUserViewModel.IsDirectLogin = false;
                await vm.Login();
            }
        }

        private void OnLoginSuccess()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    NavigationPage.SetHasNavigationBar(MainTabPage, false);
                    // Replacing MainPage drops this login page and everything stacked on it.
                    Application.Current.MainPage = new NavigationPage(MainTabPage);
                    // Sent only after the new root page is in place.
                    MessagingCenter.Send<App>((App)Application.Current, "LoadValuesAfterLogin");
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error LoginPage-OnLoginSuccess " + ex.Message);
                }
            });
        }

        private async void OnRegisterClick(object sender, EventArgs args)
        {
            try
            {
                await Navigation.PushModalAsync(new IPhoneRegister());
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LoginPage-OnRegisterClick " + ex.Message);
            }
        }
    }
}
