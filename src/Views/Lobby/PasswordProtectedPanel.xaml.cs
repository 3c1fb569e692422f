/*
 * Shows a popup that asks for a table password and reports the outcome through the
 * ProtectedTableCommand event. The popup raises true only when the entered password matches the
 * expected one. It raises false when the user closes or cancels. A wrong entry clears the input,
 * shows a toast and leaves the popup open. The hardware back button is swallowed, so the popup's
 * own buttons are the only way out.
 */
namespace TelviVia.Views.Lobby
{
    using TelviVia.UtilityClasses;
    using System;
    using Rg.Plugins.Popup.Pages;
    using TouchEffect.EventArgs;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Rg.Plugins.Popup.Services;

    /// <summary>
    /// Defines the <see cref="PasswordProtectedPanel" />
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PasswordProtectedPanel : PopupPage
    {


        /// <summary>
        /// Gets or sets the ProtectedTableCommand
        /// </summary>
        public event ProtectedTableCommandDelegate ProtectedTableCommand;

        /// <summary>
        /// Defines the vm
        /// </summary>
        private ViewModels.Lobby.GameLobbyViewModel vm = new ViewModels.Lobby.GameLobbyViewModel();

        /// <summary>
        /// Defines the _Password
        /// </summary>
        private string _Password;

        /// <summary>
        /// Initializes a new instance of the <see cref="PasswordProtectedPanel"/> class.
        /// </summary>
        /// <param name="ObjLobbyData">The ObjLobbyData<see cref="object"/></param>
        public PasswordProtectedPanel(object ObjLobbyData)
        {
            // The dynamic cast converts at run time, so an argument that is not a string throws
            // here and the popup is never built.
            _Password = (dynamic)ObjLobbyData;
            // The context is assigned before InitializeComponent, so the elements created from the
            // XAML inherit vm as their binding context from the start.
            this.BindingContext = vm;
            this.InitializeComponent();
        }

        /// <summary>
        /// The OnBtnClosePopup
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="args">The args<see cref="EventArgs"/></param>
        private void OnBtnClosePopup(object sender, System.EventArgs args)
        {
            try
            {
                // Subscribers hear false before the pop is requested, and the pop is not awaited.
                // The count check keeps PopAsync from being called on an empty popup stack.
                ProtectedTableCommand?.Invoke(false);
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                }
            }

            catch (Exception)
            {

            }
        }

        /// <summary>
        /// The OnTapPass
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="args">The args<see cref="EventArgs"/></param>
        private void OnTapPass(object sender, System.EventArgs args)
        {
            try
            {

                // An EyeOn opacity of 0 means the text is currently visible, so this tap masks it.
                // Otherwise the tap unmasks it. The two icons always hold opposite opacities.
                if (this.EyeOn.Opacity == 0)
                {
                    this.EyeOn.Opacity = 1;
                    this.EyeOff.Opacity = 0;
                    Password.IsPassword = true;
                }

                else
                {
                    this.EyeOn.Opacity = 0;
                    this.EyeOff.Opacity = 1;
                    Password.IsPassword = false;
                }

                // The cursor position is computed from the expected password's length, so it is
                // skipped when no password was supplied.
                if (_Password != null)
                {
                    Password.CursorPosition = _Password.Length + 1;
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PasswordProtectedPanel OnTapPass" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// The OnBtnCanclePopup
        /// </summary>
        /// <param name="sender">The sender<see cref="VisualElement"/></param>
        /// <param name="args">The args<see cref="TouchCompletedEventArgs"/></param>
        private async void OnBtnCanclePopup(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // Unlike the close handler, this one awaits the pop and raises false only after
                // the popup has left the stack.
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                }


                ProtectedTableCommand?.Invoke(false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PasswordProtectedPanel OnBtnFoldPopup" + ex.Message.ToString());
            }
        }
        private async void OnBtnOK(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // The check is an exact, case-sensitive string comparison between the view model's
                // Password and the value given to the constructor.
                if (vm.Password == _Password)
                {
                    if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                    {
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                    }

                    ProtectedTableCommand?.Invoke(true);
                }
                else
                {
                    // On a mismatch the popup stays open with an emptied entry, and the event is
                    // not raised.
                    vm.Password = String.Empty;
                    CustomToast.ShortMessage("Invalid Password !!!");
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PasswordProtectedPanel OnBtnFoldPopup" + ex.Message.ToString());
            }
        }




        /// <summary>
        /// Returning true marks the back press as handled, so the popup stays open and no result is
        /// raised.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }


    }
}
