/*
 * Drives the login and registration screens. Login posts the typed credentials to the web API,
 * copies the answer into the shared App.objMainUserViewModel, saves the remember-me choice, then
 * opens the lobby socket. Each step must succeed before the next runs. Register, SendEmailOTP and
 * OnVerifyAndBindMail each post one request and show the server's Message as a toast. Pages learn
 * of outcomes through the LoginSuccess, RegisterSuccess and ShowHideRegistrationLoader delegates,
 * and through LoginMessage.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json.Linq;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.WebCall;
using Xamarin.Forms;

namespace TelviVia.ViewModels
{
    /// <summary>
    /// Logs a player in through the web API and opens the lobby socket; registers play-money
    /// accounts.
    /// </summary>
    public class LoginViewModel : ChangePropertyClass
    {
        #region Properties
        private string _UserEmail; public string UserEmail { get { return _UserEmail; } set { SetProperty(ref _UserEmail, value); } }
        private string _Password; public string Password { get { return _Password; } set { SetProperty(ref _Password, value); } }
        private bool _IsRememberMe; public bool IsRememberMe { get { return _IsRememberMe; } set { SetProperty(ref _IsRememberMe, value); } }
        private string _LoginMessage; public string LoginMessage { get { return _LoginMessage; } set { SetProperty(ref _LoginMessage, value); } }
        private bool _IsBusy; public bool IsBusy { get { return _IsBusy; } set { SetProperty(ref _IsBusy, value); } }

        private string _RegUserName; public string RegUserName { get { return _RegUserName; } set { SetProperty(ref _RegUserName, value); } }
        private string _RegPassword; public string RegPassword { get { return _RegPassword; } set { SetProperty(ref _RegPassword, value); } }
        public bool IsAcceptPrivacyPolicy { get; set; }

        public ICommand LoginCommand { get; private set; }
        public ICommand RegisterUserIPhone { get; private set; }

        /// <summary>
        /// These are plain delegate fields set by the page. Each is null-checked before it is
        /// invoked.
        /// </summary>
        public Action LoginSuccess;
        public Action RegisterSuccess;
        /// <summary>
        /// The first argument names which loader to toggle, "REGISTERCLICK" or "SENDEMAILOTP", and
        /// the second says show (true) or hide (false).
        /// </summary>
        public Action<string, bool> ShowHideRegistrationLoader;
        #endregion

        public LoginViewModel()
        {
            // Restores the stored remember-me choice before the page binds.
            IsRememberMe = SettingsImplementationChanges.IsRememberMe;
            // The commands only wrap the async methods; each method catches its own exceptions.
            LoginCommand = new Command(async () => await Login());
            RegisterUserIPhone = new Command(async () => await Register());
            SendEmailOTPEmailBinding = new Command(async () => await SendEmailOTP());
        }

        #region Login
        /// <summary>
        /// Logs in with UserEmail and Password. On success the player's data is in
        /// App.objMainUserViewModel, the lobby socket is open and LoginSuccess is raised; on
        /// failure LoginMessage says why.
        /// </summary>
        public async Task<bool> Login()
        {
            // A second tap while a login is running returns false at once and leaves LoginMessage
            // unchanged.
            if (IsBusy)
            {
                return false;
            }
            IsBusy = true;
            try
            {
                // SkinID comes from the shared player model, which holds its default of 1 before
                // any login.
                string result = await WebServiceCall.GetDataFromAPI("Login", new { UserEmail, Password, DeviceIMEI = ModCommon.DeviceIMEI, SkinID = App.objMainUserViewModel.SkinID });
                // A null answer is treated as the server being unreachable.
                if (result == null)
                {
                    LoginMessage = "Could not connect to server!!";
                    return false;
                }
                JObject data = JObject.Parse(result);
                // Any Status other than exactly "Success" shows the server's own Message.
                if ((string)data["Status"] != "Success")
                {
                    LoginMessage = (string)data["Message"];
                    return false;
                }
                LoginMessage = string.Empty;
                // The password the player typed is kept on the shared model.
                App.objMainUserViewModel.Password = Password;
                // SetPlayerData has to run before ConnectLobbySocket, because the socket's login
                // line sends the UserEmail and UserId it sets.
                App.objMainUserViewModel.SetPlayerData(data);
                SettingsImplementationChanges.IsRememberMe = IsRememberMe;
                // With remember-me on, "email|password" is encrypted and stored as App_Id; with it
                // off, App_Id is cleared. Both are saved even if the socket fails next.
                SettingsImplementationChanges.App_Id = IsRememberMe ? new Encryption().Encrypt(UserEmail + "|" + Password) : string.Empty;
                if (!App.objMainUserViewModel.ConnectLobbySocket())
                {
                    LoginMessage = "Could not connect to server!!";
                    return false;
                }
                LoginSuccess?.Invoke();
                return true;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LoginViewModel-Login " + ex.Message);
                // The exception's own text becomes the message on screen, for example a JSON parse
                // error from a malformed answer.
                LoginMessage = ex.Message;
                return false;
            }
            finally
            {
                // Runs on every path, the early returns included, so the busy guard never stays
                // set.
                IsBusy = false;
            }
        }
        #endregion

        #region Register
        /// <summary>
        /// Registers a play-money account with RegUserName and RegPassword once the privacy
        /// policy is accepted.
        /// </summary>
        public async Task Register()
        {
            // Without acceptance no request is sent.
            if (!IsAcceptPrivacyPolicy)
            {
                CustomToast.ShortMessage("Please accept the terms of service");
                return;
            }
            ShowHideRegistrationLoader?.Invoke("REGISTERCLICK", true);
            try
            {
                // Accounts made here are always play-money accounts.
                string result = await WebServiceCall.GetDataFromAPI("RegisterUser", new { UserName = RegUserName, Password = RegPassword, SkinID = App.objMainUserViewModel.SkinID, DeviceIMEI = ModCommon.DeviceIMEI, IsPlayMoney = true });
                if (result == null)
                {
                    CustomToast.ShortMessage("Could not connect to server!!");
                    return;
                }
                JObject data = JObject.Parse(result);
                // The server's message is toasted whether or not registration succeeded; only a
                // success raises RegisterSuccess.
                CustomToast.ShortMessage((string)data["Message"]);
                if ((string)data["Status"] == "Success")
                {
                    RegisterSuccess?.Invoke();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LoginViewModel-Register " + ex.Message);
            }
            finally
            {
                // The loader is hidden on every path, including the early return for a null
                // answer.
                ShowHideRegistrationLoader?.Invoke("REGISTERCLICK", false);
            }
        }
        #endregion

        #region Bind email
        private bool _IsEmailNotbind; public bool IsEmailNotbind { get { return _IsEmailNotbind; } set { SetProperty(ref _IsEmailNotbind, value); } }
        private string _RegUserEmailId; public string RegUserEmailId { get { return _RegUserEmailId; } set { SetProperty(ref _RegUserEmailId, value); } }
        private string _EmailOTP; public string EmailOTP { get { return _EmailOTP; } set { SetProperty(ref _EmailOTP, value); } }
        public ICommand SendEmailOTPEmailBinding { get; private set; }

        /// <summary>
        /// Asks the server to mail a verification code to RegUserEmailId.
        /// </summary>
        public async Task SendEmailOTP()
        {
            ShowHideRegistrationLoader?.Invoke("SENDEMAILOTP", true);
            try
            {
                // The logged-in player's email identifies the account, and RegUserEmailId is the
                // address to be verified.
                string result = await WebServiceCall.GetDataFromAPI("SendEmailOTP", new { UserEmail = App.objMainUserViewModel.UserEmail, Email = RegUserEmailId });
                if (result == null)
                {
                    CustomToast.ShortMessage("Could not connect to server!!");
                    return;
                }
                CustomToast.ShortMessage((string)JObject.Parse(result)["Message"]);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LoginViewModel-SendEmailOTP " + ex.Message);
            }
            finally
            {
                ShowHideRegistrationLoader?.Invoke("SENDEMAILOTP", false);
            }
        }

        /// <summary>
        /// Sends the code the player typed; when the server takes it the e-mail is bound and verified.
        /// </summary>
        public async void OnVerifyAndBindMail()
        {
            // The method is async void, so callers can't await it; every exception is caught here.
            try
            {
                string result = await WebServiceCall.GetDataFromAPI("VerifyBindEmail", new { UserEmail = App.objMainUserViewModel.UserEmail, Email = RegUserEmailId, OTP = EmailOTP });
                if (result == null)
                {
                    CustomToast.ShortMessage("Could not connect to server!!");
                    return;
                }
                JObject data = JObject.Parse(result);
                CustomToast.ShortMessage((string)data["Message"]);
                if ((string)data["Status"] == "Success")
                {
                    // Marks the shared player as verified. It is a plain property, so nothing is
                    // notified of the change.
                    App.objMainUserViewModel.IsEmailVerified = true;
                    // Cleared only after a successful verification.
                    IsEmailNotbind = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LoginViewModel-OnVerifyAndBindMail " + ex.Message);
            }
        }
        #endregion
    }
}
