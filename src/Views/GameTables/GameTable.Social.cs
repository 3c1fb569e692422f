using System.ComponentModel;
using System.Threading.Tasks;
using TelviVia.UtilityClasses;
using Xamarin.Forms;

namespace TelviVia.Views.GameTables
{
    /// <summary>
    /// The table's social side that no other piece starts: the own avatar changed at the table
    /// (SetPlayerAvatarPopup keeps it as the main user's picture) is announced to the seat
    /// (MYAVATAR through ChangePlayerProfile), and the emoji movers are shown, so an emoji thrown
    /// by PlayOtherPlayerEmoji (which fades them in) can be seen flying to its seat. The seat
    /// panel follows the table's waiting list and invitation lines (OnSeatPanelCommand).
    /// </summary>
    public partial class GameTable
    {
        public void SubscribeTableSocial()
        {
            App.objMainUserViewModel.PropertyChanged += MainUser_PropertyChanged;
            foreach (Image mover in new[] { EmojiMover1, EmojiMover2, EmojiMover3, EmojiMover4, EmojiMover5, EmojiMover6, EmojiMover7, EmojiMover8, EmojiMover9, EmojiMover10 })
                mover.IsVisible = true;
            // Once the table is built (its view model made): a table that needs GPS asks for it.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (objGameTablesViewModel?.IsGPSEnable == true)
                    await AskForLocation();
            });
        }

        /// <summary>
        /// Location on (SetGPSOn: the positions go to the server as GEOLOCAITON); while it is off,
        /// GPSPopup asks the player to turn it on, and the table tries again when the popup goes.
        /// </summary>
        async Task AskForLocation()
        {
            IsDeviceGPSIsEnable = await SetGPSOn();
            if (IsDeviceGPSIsEnable)
                return;
            var popup = new Views.CommanPages.GPSPopup();
            popup.Disappearing += async (s, e) => IsDeviceGPSIsEnable = await SetGPSOn();
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popup);
        }

        /// <summary>
        /// The table-wide lines of the seat panel: a full table offers the waiting list to a
        /// watcher (TABLEFULL, and again after CLEARJOINWAITLIST), a place on it offers leaving it
        /// (WAITRANK), a freed seat ends the offer (NOTTABLEFULL); a player alone may invite
        /// friends (INVITEALL) until a second one sits down (DISABLEINVITE).
        /// </summary>
        Task OnSeatPanelCommand(CmdEventArgs e)
        {
            // Twice through the UI queue: a line that comes while the table is still being built
            // then acts after the start-up's HideActionControlButtons (queued meanwhile).
            Device.BeginInvokeOnMainThread(() => Device.BeginInvokeOnMainThread(() => SeatPanel(e.command)));
            return Task.CompletedTask;
        }

        void SeatPanel(string command)
        {
            bool watcher = objGameTablesViewModel.MySeatNo <= 0;
            GameActionPanel panel = ActionControl.ControlPNLType;
            switch (command)
            {
                case "TABLEFULL":
                    if (watcher && panel != GameActionPanel.WAITRANKPANEL) ActionControl.ControlPNLType = GameActionPanel.JOINWAITLISTPANEL;
                    break;
                case "CLEARJOINWAITLIST":
                    if (watcher) ActionControl.ControlPNLType = GameActionPanel.JOINWAITLISTPANEL;
                    break;
                case "WAITRANK":
                    if (watcher) ActionControl.ControlPNLType = GameActionPanel.WAITRANKPANEL;
                    break;
                case "NOTTABLEFULL":
                    if (panel == GameActionPanel.JOINWAITLISTPANEL) ActionControl.ControlPNLType = GameActionPanel.HIDEPANEL;
                    break;
                case "INVITEALL":
                    ActionControl.OnDisableInviteFriendPanel(false);
                    ActionControl.ControlPNLType = GameActionPanel.INVITEFRIENDPANEL;
                    break;
                case "DISABLEINVITE":
                    if (panel == GameActionPanel.INVITEFRIENDPANEL) ActionControl.ControlPNLType = GameActionPanel.HIDEPANEL;
                    break;
            }
        }

        void MainUser_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ProfileImageSource")
                ChangePlayerProfile((App.objMainUserViewModel.ProfileImageSource as UriImageSource)?.Uri?.ToString());
        }
    }
}
