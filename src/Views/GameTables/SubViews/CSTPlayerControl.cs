/*
 * Keeps one seat's view in step with the server. Seat commands arrive through the BaseGameTable
 * event and are first filtered by seat number. PlayerModel is updated synchronously on the
 * caller's thread, and the matching view work is posted to the UI thread. PlayerControlState
 * decides what ShowState draws. Turn countdowns are stopped by bumping a counter instead of
 * cancelling a timer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using Xamarin.Forms;

namespace TelviVia.Views.GameTables.SubViews
{
    /// <summary>
    /// One seat of the game table: the seated player's cards, name, stack, last action and turn
    /// timer, or "Seat Here" when the seat is free. It takes the seat commands of its own seat
    /// from the table's BaseGameTable (SETDETAILS from the server's PLAYERS line: [1] name,
    /// [2] stack, [4] e-mail, [5] dealer, [6] avatar, [7] cards, [8] sitting out, [9] player id, whose
    /// note colour, kept in SettingsImplementationChanges.ObjPlayerNote, backs the name; PLAYERCREDIT
    /// [3] stack; CALLOUT [0] action or WINNER/SPLIT with [1] the hand; MOVEPLAYERACTION the turn,
    /// [9] its seconds; HIDECARDSFOLD; ALLPLAYERCARDS and PLAYERCARDSINGAME the shown cards;
    /// PLAYERBACK [0] back or sitting out; MYAVATAR [2] avatar; CLEARDETAILS when the player
    /// leaves, [0] "1" when this client can't take the seat) and the table-wide ones to seat 0
    /// (CLEARDETAILS, HIDECARDS for a new hand, SETMYASEATNUMBER/CLEARMYSEATNUMBER: while this
    /// client sits, the free seats offer no seat; CHANGEFACECARDTHEME). A tap on a free seat raises
    /// OnSeatHereClicked ("SEATONTABLE", seat), on a seated player ("EMOJIBOX", seat).
    /// </summary>
    public class CSTPlayerControl : ContentView
    {
        #region Variables
        /// <summary>
        /// This is compared with each command's playerSeatNo. Seat number 0 is reserved for
        /// table-wide commands.
        /// </summary>
        public int PlayerSeatPosition { get; set; }
        PlayerModel _OBJPlayerModel;
        /// <summary>The seat's player; a change of its note colour (SetColorCode) shows at once.</summary>
        public PlayerModel OBJPlayerModel
        {
            get { return _OBJPlayerModel; }
            set
            {
                if (_OBJPlayerModel != null) _OBJPlayerModel.PropertyChanged -= Model_PropertyChanged;
                _OBJPlayerModel = value;
                // The new model must not be null. The old model is unhooked so that it no longer
                // redraws this seat.
                _OBJPlayerModel.PropertyChanged += Model_PropertyChanged;
            }
        }
        public event Action<string, int> OnSeatHereClicked;
        readonly Label lblPlayerName = new Label { HorizontalTextAlignment = TextAlignment.Center, TextColor = Color.White };
        readonly Label lblPlayerCredit = new Label { HorizontalTextAlignment = TextAlignment.Center, TextColor = Color.Yellow };
        readonly Label lblPlayerAction = new Label { HorizontalTextAlignment = TextAlignment.Center, TextColor = Color.LightGreen };
        readonly Label lblPlayerTimer = new Label { HorizontalTextAlignment = TextAlignment.Center, TextColor = Color.Orange };
        readonly StackLayout PlayerCards = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 1, HorizontalOptions = LayoutOptions.Center };
        BaseGameTable objBaseGameTable;
        /// <summary>
        /// The starting HIDE state keeps the control invisible until the table gives it a state.
        /// </summary>
        PlayerState _PlayerControlState = PlayerState.HIDE;
        /// <summary>The cards shown (0..51, -2 face down), redrawn when the card theme changes.</summary>
        readonly List<int> Cards = new List<int>();
        /// <summary>Counts the turn timers started, so a timer left over from an earlier turn stops.</summary>
        int TimerTurn;
        #endregion

        public CSTPlayerControl()
        {
            // The model is set through the property before ShowState runs, so PropertyChanged is
            // hooked and ShowState has a model to read.
            OBJPlayerModel = new PlayerModel();
            Content = new StackLayout { Spacing = 0, Children = { PlayerCards, lblPlayerName, lblPlayerCredit, lblPlayerAction, lblPlayerTimer } };
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => SendTapped();
            GestureRecognizers.Add(tap);
            ShowState();
        }

        public PlayerState PlayerControlState
        {
            get { return _PlayerControlState; }
            // Every assignment redraws, even one that repeats the current state.
            set { _PlayerControlState = value; ShowState(); }
        }

        /// <summary>
        /// Listens to the table's seat commands.
        /// </summary>
        public void SetBaseTableEvent(BaseGameTable objBaseTable)
        {
            try
            {
                // Unhooking the previous table means that calling this again never delivers each
                // command twice. A null table throws at the +=, and that exception is caught and
                // logged.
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

        /// <summary>
        /// Shows the card (0..51, or face down) at the position (1-based) of the player's cards.
        /// </summary>
        public Task ShowPlayerCard(int cardPos, int CardNo)
        {
            try
            {
                // Missing slots are padded with -1 and image views are added as needed. For
                // example, position 3 on an empty seat gives Cards [-1,-1,n] and three images, of
                // which only the third has a source. Position 0 throws, and the exception is
                // caught and logged.
                while (Cards.Count < cardPos)
                    Cards.Add(-1);
                Cards[cardPos - 1] = CardNo;
                while (PlayerCards.Children.Count < cardPos)
                    PlayerCards.Children.Add(new Image { HeightRequest = 30, WidthRequest = 22 });
                ((Image)PlayerCards.Children[cardPos - 1]).Source = ModCommon.GetDeckCard(CardNo);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTPlayerControl-ShowPlayerCard " + ex.Message);
            }
            return Task.CompletedTask;
        }

        Task ObjBaseGameTable_UpdatePlayerControl(CmdEventArgs e)
        {
            try
            {
                // SETMYASEATNUMBER passes at every seat because its seat number is the one this
                // client took. For example, seat 3 still sees SETMYASEATNUMBER for seat 5 and
                // records MySeatNo 5.
                if (e.playerSeatNo != PlayerSeatPosition && e.playerSeatNo != 0 && e.command != "SETMYASEATNUMBER")
                    return Task.CompletedTask;
                // Seat number 0 carries only the listed table-wide commands. Anything else sent to
                // seat 0 is dropped.
                if (e.playerSeatNo == 0 && !new[] { "CLEARDETAILS", "HIDECARDS", "CLEARMYSEATNUMBER", "CHANGEFACECARDTHEME", "CHANGETHEME" }.Contains(e.command))
                    return Task.CompletedTask;
                string[] details = e.objCommandDetails;
                // The seat's model changes at once (the table reads it right after); the view on the UI thread.
                bool isOwnSeat = false;
                switch (e.command)
                {
                    case "SETDETAILS":
                        OBJPlayerModel.PlayerDisplayName = details[1];
                        // The invariant culture makes "1500.5" parse the same under any device
                        // locale.
                        OBJPlayerModel.PlayerCredit = Convert.ToDouble(details[2], CultureInfo.InvariantCulture);
                        OBJPlayerModel.PlayerName = details[4];
                        // Convert.ToBoolean takes only "True" or "False" in any case. Any other
                        // value throws before the UI update is posted, so the cards and state for
                        // that SETDETAILS are never drawn.
                        OBJPlayerModel.IsDealer = Convert.ToBoolean(details[5]);
                        if (details.Length > 6)
                            OBJPlayerModel.PlayerImageURL = details[6];
                        if (details.Length > 9 && int.TryParse(details[9], out int id))
                        {
                            OBJPlayerModel.PlayerId = id;
                            // With no note, or an empty colour code, the value is Color.Empty. Its
                            // alpha of 0 makes ShowState leave the name unbacked.
                            OBJPlayerModel.PlayerColorNote = SettingsImplementationChanges.ObjPlayerNote.TryGetValue(id, out PlayerNoteDetails note) && note.PlayerColorCode != ""
                                ? (System.Drawing.Color)Color.FromHex(note.PlayerColorCode) : System.Drawing.Color.Empty;
                        }
                        break;
                    case "PLAYERCREDIT":
                        OBJPlayerModel.PlayerCredit = Convert.ToDouble(details[3], CultureInfo.InvariantCulture);
                        break;
                    case "MYAVATAR":
                        OBJPlayerModel.PlayerImageURL = details[2];
                        break;
                    case "CLEARDETAILS":
                        isOwnSeat = string.Equals(OBJPlayerModel.PlayerName, App.objMainUserViewModel?.UserEmail, StringComparison.OrdinalIgnoreCase);
                        PlayerModel old = OBJPlayerModel;
                        // The new model keeps the table-wide flags and MySeatNo, so they survive
                        // the player leaving. Assigning it through the property moves the
                        // PropertyChanged hook to the new model.
                        OBJPlayerModel = new PlayerModel { IsOmaha = old.IsOmaha, IsOmaha5Card = old.IsOmaha5Card, IsOmaha6Card = old.IsOmaha6Card, IsOmaha7Card = old.IsOmaha7Card, IsTourney = old.IsTourney, IsAnonymousTable = old.IsAnonymousTable, MySeatNo = old.MySeatNo };
                        break;
                    case "SETMYASEATNUMBER":
                        OBJPlayerModel.MySeatNo = e.playerSeatNo;
                        break;
                    case "CLEARMYSEATNUMBER":
                        OBJPlayerModel.MySeatNo = -1;
                        break;
                }
                // This runs later on the UI thread. The model changes above are already visible to
                // anything that reads them in the meantime.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        switch (e.command)
                        {
                            case "SETDETAILS":
                                if (details.Length > 7)
                                    await ShowCards(details[7].Split(' '));
                                // Only the exact text "True" in the ninth field marks the seat as
                                // sitting out.
                                PlayerControlState = details.Length > 8 && details[8] == "True" ? PlayerState.SITOUT : PlayerState.SEATED;
                                break;
                            case "PLAYERCREDIT":
                                ShowState();
                                break;
                            case "CALLOUT":
                                StopTimer();
                                // ["WINNER","Full House"] gives "Winner - Full House", and
                                // ["SPLIT",""] gives "Split". WINNERRIT shows as "Winner", and any
                                // other action, such as "Call", shows as it is.
                                lblPlayerAction.Text = details[0] == "WINNER" || details[0] == "SPLIT" || details[0] == "WINNERRIT"
                                    ? (details[0] == "SPLIT" ? "Split" : "Winner") + (details.Length > 1 && details[1] != "" ? " - " + details[1] : "")
                                    : details[0];
                                break;
                            case "MOVEPLAYERACTION":
                                // A missing or non-numeric tenth field starts a zero-second turn.
                                // That shows no countdown, and its only tick ends it.
                                StartTimer(details.Length > 9 && int.TryParse(details[9], out int seconds) ? seconds : 0);
                                break;
                            case "PLAYERACTION":
                                StopTimer();
                                break;
                            case "HIDECARDSFOLD":
                                StopTimer();
                                // The dimming lasts until ClearCards resets the opacity.
                                PlayerCards.Opacity = 0.4;
                                break;
                            case "ALLPLAYERCARDS":
                                // The first two fields are skipped and the rest are the cards.
                                await ShowCards(details.Skip(2).ToArray());
                                break;
                            case "PLAYERCARDSINGAME":
                                await ShowCards(details);
                                break;
                            case "PLAYERBACK":
                                // Only a seated or sitting-out player switches between those two
                                // states, and only on the exact text "true". A free or hidden seat
                                // ignores the command.
                                if (PlayerControlState == PlayerState.SEATED || PlayerControlState == PlayerState.SITOUT)
                                    PlayerControlState = details[0] == "true" ? PlayerState.SEATED : PlayerState.SITOUT;
                                break;
                            case "HIDECARDS":
                                ClearHand();
                                break;
                            case "CLEARDETAILS":
                                ClearHand();
                                if (PlayerControlState != PlayerState.HIDE) // a seat past the table's size stays hidden
                                    PlayerControlState = details[0] == "1" && !isOwnSeat ? PlayerState.NOTAVIALABLETOSEAT : PlayerState.AVIALABLETOSEAT;
                                break;
                            case "SETMYASEATNUMBER":
                                // Only a free seat is locked. A seated player is left alone.
                                if (PlayerControlState == PlayerState.AVIALABLETOSEAT)
                                    PlayerControlState = PlayerState.NOTAVIALABLETOSEAT;
                                break;
                            case "CLEARMYSEATNUMBER":
                                // At a tournament table a locked seat stays locked after the
                                // client's seat is cleared.
                                if (PlayerControlState == PlayerState.NOTAVIALABLETOSEAT && !OBJPlayerModel.IsTourney)
                                    PlayerControlState = PlayerState.AVIALABLETOSEAT;
                                break;
                            case "CHANGETHEME":
                            case "CHANGEFACECARDTHEME":
                                // Each card is passed through ShowPlayerCard again so that
                                // GetDeckCard picks the new theme. Padding slots (-1) are skipped.
                                for (int i = 0; i < Cards.Count; i++)
                                    if (Cards[i] != -1)
                                        await ShowPlayerCard(i + 1, Cards[i]);
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error CSTPlayerControl-" + e.command + " " + ex.Message);
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTPlayerControl-UpdatePlayerControl " + ex.Message);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Shows the cards given; -1 (no card) shows none.
        /// </summary>
        async Task ShowCards(string[] cards)
        {
            // Clearing first means a shorter hand leaves no stale cards. An unparsable or -1 entry
            // still uses up its position, so ["-1","12"] puts card 12 second and leaves the first
            // image blank.
            ClearCards();
            for (int i = 0; i < cards.Length; i++)
            {
                if (int.TryParse(cards[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out int card) && card != -1)
                    await ShowPlayerCard(i + 1, card);
            }
        }

        void ClearCards()
        {
            Cards.Clear();
            PlayerCards.Children.Clear();
            PlayerCards.Opacity = 1;
        }

        /// <summary>
        /// A new hand: no cards, no last action, no timer.
        /// </summary>
        void ClearHand()
        {
            StopTimer();
            ClearCards();
            lblPlayerAction.Text = "";
        }

        /// <summary>
        /// Counts the turn's seconds down on the seat.
        /// </summary>
        void StartTimer(int seconds)
        {
            // Each start takes a new turn number. A tick from an older countdown sees a different
            // number and returns false, which ends it. A 20-second turn shows "20s", then "19s"
            // after a second, and clears the label and stops after the tick that reaches zero.
            int turn = ++TimerTurn;
            lblPlayerAction.Text = "";
            lblPlayerTimer.Text = seconds > 0 ? seconds + "s" : "";
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                if (turn != TimerTurn)
                    return false;
                seconds--;
                lblPlayerTimer.Text = seconds > 0 ? seconds + "s" : "";
                return seconds > 0;
            });
        }

        void StopTimer()
        {
            // Bumping the counter makes any running countdown stop on its next tick. The label is
            // cleared now.
            TimerTurn++;
            lblPlayerTimer.Text = "";
        }

        void ShowState()
        {
            IsVisible = PlayerControlState != PlayerState.HIDE;
            if (PlayerControlState == PlayerState.SEATED || PlayerControlState == PlayerState.SITOUT || PlayerControlState == PlayerState.OCCUPIED)
            {
                lblPlayerName.Text = OBJPlayerModel.PlayerDisplayName;
                // A note colour with an alpha of 0, which includes Color.Empty, leaves the name on
                // the default background.
                lblPlayerName.BackgroundColor = OBJPlayerModel.PlayerColorNote.A > 0 ? (Color)OBJPlayerModel.PlayerColorNote : Color.Default;
                // The credit is shown with up to two decimals and no trailing zeros, so 1500 shows
                // "1500" and 1500.257 shows "1500.26".
                lblPlayerCredit.Text = OBJPlayerModel.PlayerCredit.ToString("0.##", CultureInfo.InvariantCulture);
                // The action label is cleared only when it holds "Sitting Out", so a real last
                // action survives a return to SEATED.
                if (PlayerControlState == PlayerState.SITOUT)
                    lblPlayerAction.Text = "Sitting Out";
                else if (lblPlayerAction.Text == "Sitting Out")
                    lblPlayerAction.Text = "";
            }
            else
            {
                lblPlayerName.BackgroundColor = Color.Default;
                // A seat that is not available to sit in shows no name at all.
                lblPlayerName.Text = PlayerControlState == PlayerState.RESERVED ? "Reserved" : PlayerControlState == PlayerState.AVIALABLETOSEAT ? "Seat Here" : "";
                lblPlayerCredit.Text = "";
            }
        }

        void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a change of note colour redraws. It is posted to the UI thread because the
            // model is changed on the thread that delivers the commands.
            if (e.PropertyName == nameof(PlayerModel.PlayerColorNote))
                Device.BeginInvokeOnMainThread(ShowState);
        }

        /// <summary>
        /// The seat was tapped (the host calls it too).
        /// </summary>
        public void SendTapped()
        {
            // Only a free seat or a seated or sitting-out player raises the event. Taps on other
            // seats do nothing.
            if (PlayerControlState == PlayerState.AVIALABLETOSEAT)
                OnSeatHereClicked?.Invoke("SEATONTABLE", PlayerSeatPosition);
            else if (PlayerControlState == PlayerState.SEATED || PlayerControlState == PlayerState.SITOUT)
                OnSeatHereClicked?.Invoke("EMOJIBOX", PlayerSeatPosition);
        }
    }
}
