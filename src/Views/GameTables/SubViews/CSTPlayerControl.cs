using System;
using System.Globalization;
using System.Threading.Tasks;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using Xamarin.Forms;

namespace TelviVia.Views.GameTables.SubViews
{
    /// <summary>
    /// One seat of the game table: the seated player's name and stack, or "Seat Here" when the
    /// seat is free. It takes the seat commands of its own seat from the table's BaseGameTable
    /// (SETDETAILS from the server's PLAYERS line: [1] name, [2] stack, [4] e-mail, [5] dealer;
    /// CLEARDETAILS when the player leaves). A tap on a free seat raises OnSeatHereClicked
    /// ("SEATONTABLE", seat), on a seated player ("EMOJIBOX", seat).
    /// </summary>
    public class CSTPlayerControl : ContentView
    {
        #region Variables
        public int PlayerSeatPosition { get; set; }
        public PlayerModel OBJPlayerModel { get; set; } = new PlayerModel();
        public event Action<string, int> OnSeatHereClicked;
        readonly Label lblPlayerName = new Label { HorizontalTextAlignment = TextAlignment.Center, TextColor = Color.White };
        readonly Label lblPlayerCredit = new Label { HorizontalTextAlignment = TextAlignment.Center, TextColor = Color.Yellow };
        BaseGameTable objBaseGameTable;
        PlayerState _PlayerControlState = PlayerState.HIDE;
        #endregion

        public CSTPlayerControl()
        {
            Content = new StackLayout { Spacing = 0, Children = { lblPlayerName, lblPlayerCredit } };
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => SendTapped();
            GestureRecognizers.Add(tap);
            ShowState();
        }

        public PlayerState PlayerControlState
        {
            get { return _PlayerControlState; }
            set { _PlayerControlState = value; ShowState(); }
        }

        /// <summary>
        /// Listens to the table's seat commands.
        /// </summary>
        public void SetBaseTableEvent(BaseGameTable objBaseTable)
        {
            try
            {
                if (objBaseGameTable != null)
                    objBaseGameTable.UpdatePlayerControl -= ObjBaseGameTable_UpdatePlayerControl;
                objBaseGameTable = objBaseTable;
                objBaseGameTable.UpdatePlayerControl += ObjBaseGameTable_UpdatePlayerControl;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTPlayerControl-SetBaseTableEvent " + ex.Message);
            }
        }

        Task ObjBaseGameTable_UpdatePlayerControl(CmdEventArgs e)
        {
            try
            {
                if (e.playerSeatNo != PlayerSeatPosition)
                    return Task.CompletedTask;
                switch (e.command)
                {
                    case "SETDETAILS":
                        OBJPlayerModel.PlayerDisplayName = e.objCommandDetails[1];
                        OBJPlayerModel.PlayerCredit = Convert.ToDouble(e.objCommandDetails[2], CultureInfo.InvariantCulture);
                        OBJPlayerModel.PlayerName = e.objCommandDetails[4];
                        OBJPlayerModel.IsDealer = Convert.ToBoolean(e.objCommandDetails[5]);
                        Device.BeginInvokeOnMainThread(() => PlayerControlState = PlayerState.SEATED);
                        break;
                    case "CLEARDETAILS":
                        OBJPlayerModel = new PlayerModel();
                        Device.BeginInvokeOnMainThread(() => PlayerControlState = PlayerState.AVIALABLETOSEAT);
                        break;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTPlayerControl-UpdatePlayerControl " + ex.Message);
            }
            return Task.CompletedTask;
        }

        void ShowState()
        {
            IsVisible = PlayerControlState != PlayerState.HIDE;
            if (PlayerControlState == PlayerState.SEATED || PlayerControlState == PlayerState.SITOUT || PlayerControlState == PlayerState.OCCUPIED)
            {
                lblPlayerName.Text = OBJPlayerModel.PlayerDisplayName;
                lblPlayerCredit.Text = OBJPlayerModel.PlayerCredit.ToString("0.##", CultureInfo.InvariantCulture);
            }
            else
            {
                lblPlayerName.Text = PlayerControlState == PlayerState.RESERVED ? "Reserved" : PlayerControlState == PlayerState.AVIALABLETOSEAT ? "Seat Here" : "";
                lblPlayerCredit.Text = "";
            }
        }

        /// <summary>
        /// The seat was tapped (the host calls it too).
        /// </summary>
        public void SendTapped()
        {
            if (PlayerControlState == PlayerState.AVIALABLETOSEAT)
                OnSeatHereClicked?.Invoke("SEATONTABLE", PlayerSeatPosition);
            else if (PlayerControlState == PlayerState.SEATED || PlayerControlState == PlayerState.SITOUT)
                OnSeatHereClicked?.Invoke("EMOJIBOX", PlayerSeatPosition);
        }
    }
}
