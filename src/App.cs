/*
 * Builds the application's start-up state and holds the static values and shared handlers that
 * pages use. The constructor fixes the formatting culture to US English, loads XAML, sets the UI
 * language, and creates the shared static view model. It fills in remembered login details from
 * decrypted settings and then always opens the login page. The event handlers act on that shared
 * view model and on the current main page's navigation stack, or send MessagingCenter messages for
 * subscribers to handle. The lifecycle overrides keep ModCommon.IsAppActive in step with whether
 * the app is in the foreground.
 */
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.Views.CommanPages;
using TelviVia.Views.Lobby;
using TelviVia.Views.Profile;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TelviVia
{
    public partial class App : Application
    {
        #region Constructor
        public App()
        {
            // Runs before InitializeComponent so that the default thread culture is en-US before
            // XAML loads or any number or date is formatted.
            SetCultureToUSEnglish();

            InitializeComponent();

            DLToolkit.Forms.Controls.FlowListView.Init();

            // Sets only the translation culture. Number and date formatting stay on the en-US
            // default set above.
            SetLanguage();

            // Runs on the thread pool so the constructor does not wait for animation setup.
            Task.Run(() => { AnimationCLS.AnimationInitiliase(); });

            Xamarin.Forms.UriImageSource urisourc = new UriImageSource();
            urisourc.Uri = new Uri("http://lorempixel.com/1920/1080/sports/7/");

            // This static view model is read by every handler below and by other pages, so it must
            // exist before MainPage is assigned.
            objMainUserViewModel = new TelviVia.ViewModels.Lobby.MainUserViewModel();
            ModCommon.DeviceIMEI = DependencyService.Get<IDevice>().GetIdentifier();
            try
            {
                // The stored value is decrypted and split on '|', with the email first and the
                // password second.
                if (SettingsImplementationChanges.IsRememberMe && !string.IsNullOrEmpty(SettingsImplementationChanges.App_Id))
                {
                    Encryption objEncryption = new Encryption();
                    var arrAppId = objEncryption.Decrypt(SettingsImplementationChanges.App_Id).Split('|');
                    objMainUserViewModel.UserEmail = arrAppId[0];
                    objMainUserViewModel.Password = arrAppId[1];
                }
                // The login page is shown whether or not credentials were restored.
                MainPage = new TelviVia.Views.LOGIN.LoginPage(new MainTabPage());            
            }
            catch (System.Exception ex)
            {
                // A decryption failure lands here, and so does a value with no '|', because
                // reading arrAppId[1] then throws. The same login page opens, though the email
                // field may already be set.
                MainPage = new TelviVia.Views.LOGIN.LoginPage(new MainTabPage());          
                ModCommon.TraceLog("Error App-DirectLogin " + ex.Message.ToString());
            }
        }
        #endregion

        #region SetLanguage
        /// <summary>
        /// Reads the saved language code and falls back to "en" if reading it throws. If
        /// CultureInfo rejects the code, the outer catch logs the error and leaves the plugin's
        /// culture unchanged.
        /// </summary>
        private void SetLanguage()
        {
            try
            {
                try
                {
                    ActiveLang = this.ActiveLang = SettingsImplementationChanges.Lang;
                }
                catch (System.Exception ex)
                {
                    ActiveLang = this.ActiveLang = "en";
                    ModCommon.TraceLog("Error App-SetLanguage " + ex.Message.ToString());
                }
                CultureInfo ci = new CultureInfo(ActiveLang);
                Plugin.Multilingual.CrossMultilingual.Current.CurrentCultureInfo = ci;
            }
            catch (System.Exception ex)
            {
                ModCommon.TraceLog("Error App-SetLanguage " + ex.Message.ToString());
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Opens the notification popup with animation on top of whatever page is showing.
        /// </summary>
        async void OnBellTap(Object sender, EventArgs args)
        {
            try
            {
                await PopupNavigation.Instance.PushAsync(new NotificationBaners(), true);
            }
            catch(System.Exception ex)
            {
                ModCommon.TraceLog("Error HomePage OnBellTap " + ex.Message.ToString());
            }
        }
        
        /// <summary>
        /// Play-money users get no action. Otherwise the back button is shown and the
        /// "OpenCashierPage" message goes out, so the subscriber's string must match exactly.
        /// </summary>
        public void OnCreditClick(object sender, EventArgs args)
        {
            try
            {
                 if (ModCommon.IsPlayMoneyUser)
                {
                    return;
                }
                objMainUserViewModel.isBackBtnVisible = true;
                MessagingCenter.Send<App>((App)Application.Current, "OpenCashierPage");
            }
            catch(System.Exception ex)
            {
                ModCommon.TraceLog("OnCreditClick " + ex.Message.ToString());
            }
        }

        #endregion

        public void SetDefaultStyle()
        {
            
        }

        /// <summary>
        /// Captures the screen as PNG bytes, saves them to a picture folder for the platform and
        /// opens the share sheet with the user's email in the message.
        /// </summary>
        public async void OnShareClick(object sender, EventArgs args)
        {
            try
            {
                DateTime dateTime = DateTime.Now;
                // Fields are not zero-padded. Two shares within the same second produce the same
                // file name, and the second overwrites the first.
                string Timestring = $"{dateTime.Day}-{dateTime.Month}-{dateTime.Year} {dateTime.Hour}-{dateTime.Minute}-{dateTime.Second}";
                var filename = "Obretia_Club_" + Timestring + ".png";
                string clubCode = App.objMainUserViewModel.UserEmail;
                string message = $" RedPoker {clubCode} Club Statics";
                byte[] ImageData = await DependencyService.Get<IScreen>().CaptureScreenAsync();
                // Only Android and iOS are handled. On any other platform the screen is captured
                // but nothing is saved or shared.
                if (Device.RuntimePlatform == Device.Android)
                {
                    File.WriteAllBytes("/sdcard/Pictures/" + filename, ImageData);
                    Plugin.ShareFile.CrossShareFile.Current.ShareLocalFile("/sdcard/Pictures/" + filename, message);
                }
                else if (Device.RuntimePlatform == Device.iOS)
                {
                    string filepath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), filename);
                    File.WriteAllBytes(filepath, ImageData);
                    Plugin.ShareFile.CrossShareFile.Current.ShareLocalFile(filepath, message);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error App-OnShareClick " + ex.Message.ToString());
                await Application.Current.MainPage.DisplayAlert("Error", "Please allow permission to access local storage.", "ok");
                DependencyService.Get<ISetting>().OpenSettings();
            }
        }

        /// <summary>
        /// Profile opening is marshalled to the main thread for users who are not on play money.
        /// </summary>
        void OnNickname_Tapped(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (!ModCommon.IsPlayMoneyUser)
                    {
                        // Pushes ProfilePage only when the modal stack is empty or its top page is
                        // not already a ProfilePage, so repeated taps don't stack duplicates.
                        if (Application.Current.MainPage.Navigation.ModalStack.Count == 0 || Application.Current.MainPage.Navigation.ModalStack.Last().GetType() != typeof(ProfilePage))
                        {
                            objMainUserViewModel.isBackBtnVisible = true;
                            Application.Current.MainPage.Navigation.PushModalAsync(new ProfilePage());
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameLobby-OnNickname_Tapped " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Reverses what the nickname and credit handlers do: it hides the back button and then
        /// pops the top modal page.
        /// </summary>
        void OnBtnBackGameLobbyClick(Object sender, EventArgs args)
        {
            try
            {
                objMainUserViewModel.isBackBtnVisible = false;
                Application.Current.MainPage.Navigation.PopModalAsync();
            }
            catch(System.Exception ex)
            {
                ModCommon.TraceLog("Error App-OnBtnBackGameLobbyClick " + ex.Message.ToString());
            }
        }
        void OnBtnImgMenuOptionClick(Object sender, EventArgs args)
        {
            try
            {
                MessagingCenter.Send<App>((App)Application.Current, "SetMenuOptionTabActive");
            }
            catch (System.Exception ex)
            {
                ModCommon.TraceLog("OnBtnImgMenuOptionClick " + ex.Message.ToString());
            }
        }

        #region Properties
        /// <summary>
        /// Display metrics start at 0 and nothing in this class assigns them.
        /// </summary>
        public static double DisplayScreenWidth = 0;
        public static double DisplayScreenHeight = 0;
        public static float DisplayScaleX = 0;
        public static float DisplayScaleY = 0;
        public static float DisplayScale = 0;
        public static double DSF = 0;
        public static double BarHeight = 0;
        private string ActiveLang = "en";
        /// <summary>
        /// One static collection shared by the whole app.
        /// </summary>
        public static ObservableCollection<PlayerCards> PlayerCardsList = new ObservableCollection<PlayerCards>();
        public static ViewModels.Lobby.MainUserViewModel objMainUserViewModel;
        /// <summary>
        /// Sets the default culture for the app's threads, so values parse and format the same way
        /// on every device.
        /// </summary>
        private void SetCultureToUSEnglish()
        {
            try
            {
                System.Globalization.CultureInfo.DefaultThreadCurrentCulture = new System.Globalization.CultureInfo("en-US");
            }
            catch (Exception ex)
            {
                System.Globalization.CultureInfo.DefaultThreadCurrentCulture = new System.Globalization.CultureInfo("en-US");
                ModCommon.TraceLog("Error SetCultureToUSEnglish " + ex.Message.ToString());
            }
        }
        #endregion

        /// <summary>
        /// IsAppActive is false while backgrounded and true again after start or resume.
        /// </summary>
        protected override void OnSleep()
        {
            base.OnSleep();
            ModCommon.IsAppActive = false;
        }

        protected override void OnStart()
        {
            base.OnStart();
            ModCommon.IsAppActive = true;
        }

        protected override void OnResume()
        {
            base.OnResume();
            ModCommon.IsAppActive = true;
        }
    }
}
