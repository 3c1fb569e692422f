/*
 * Popup that confirms leaving a tournament. The constructor binds a view model holding the
 * tournament id. Confirming sends an unregister command and a credit query through the app's
 * shared socket client, raises TournyRegisterCommand so the opener can react, and then closes the
 * popup.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Interfaces;
using Rg.Plugins.Popup.Interfaces.Animations;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Contracts;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels.Tournament;


namespace TelviVia.Views.GlobalTournaments
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class UnregisterTournament : PopupPage
    {
        private TournamentViewModel vm;

        public event RegisterCommandDelegate TournyRegisterCommand;

        public bool IsPageOpen = false;

        /// <summary>
        /// tempObj is dynamic, so its assignment to TourID is checked only at run time.
        /// </summary>
        public UnregisterTournament(dynamic tempObj)
        {
            vm = new TournamentViewModel(0);
            vm.TourID = tempObj;
            BindingContext = vm;

            // The binding context is set before InitializeComponent, so XAML bindings resolve
            // against the view model straight away.
            InitializeComponent();
        }


        private void OnBtnClosePopup(Object sender, EventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                // This PopAsync is not awaited, so the handler returns before the close animation
                // ends.
                PopupNavigation.Instance.PopAsync(true);
            }
        }

        private async void OnConfirm(Object sender, EventArgs args)
        {
            try
            {
                // Without a send command, nothing is sent, no event is raised and the popup stays
                // open.
                if (App.objMainUserViewModel.objAsyncSocketClient.SendCommand != null)
                {
                    // The command is tab-separated and newline-terminated; TourID 42 gives
                    // "UNREGISTERPLAYER\t42\tM\n".
                    string Cmd = string.Format("UNREGISTERPLAYER\t{0}\t{1}\n", vm.TourID, "M");
                    App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(Cmd);

                    App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("CREDITINFO\n"));

                    // This is raised before the popup closes, so listeners run while it is still
                    // shown.
                    this.TournyRegisterCommand?.Invoke();

                    if (PopupNavigation.Instance.PopupStack.Count > 0)
                    {
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is only logged, and the popup stays open.
                ModCommon.TraceLog("Error Tournament-OnConfirmButtonnClick " + ex.Message);
            }
        }


        protected override bool OnBackButtonPressed()
        {
            this.TournyRegisterCommand?.Invoke();
            // Returning false leaves the back press to the default handling.
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }

        


    }
}
