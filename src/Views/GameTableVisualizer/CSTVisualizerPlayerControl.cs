/*
 * Shows one replay seat by listening to a BaseGameTable's UpdatePlayerControl event, keeping only
 * the commands for its own seat, and applying them on the main thread to a PlayerModel and four
 * stacked views. Every state change goes through PlayerControlState, whose setter calls ShowState
 * to refresh visibility, name and stack text from the model. Card images are added on demand, so
 * the row grows to the highest position shown and is emptied only by SETDETAILS or CLEARDETAILS.
 * SetBaseTableEvent must be called with a table before any command reaches the seat.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.Views.GameTables;
using Xamarin.Forms;

namespace TelviVia.Views.GameTableVisualizer
{
    /// <summary>
    /// One seat of the hand replayer, the counterpart of the live table's CSTPlayerControl: the
    /// player's name, stack, cards (shown face up in a replay), last action and the won pot. It
    /// takes its seat's commands from the replayer's BaseGameTable (SETDETAILS from the PLAYERS
    /// line: [1] name, [2] stack, [4] player, [5] dealer, [7] cards; PLAYERCREDIT [3] stack;
    /// CALLOUT [0] action or WINNER/SPLIT with [1] the hand; HIDECARDSFOLD; ALLPLAYERCARDS and
    /// PLAYERCARDSINGAME the shown cards; CLEARDETAILS, to one seat or to all with seat 0).
    /// </summary>
    public class CSTVisualizerPlayerControl : ContentView
    {
        #region Variables
        /// <summary>
        /// Compared with each command's playerSeatNo; it defaults to 0, so the owner must set it
        /// before commands arrive.
        /// </summary>
        public int PlayerSeatPosition { get; set; }
        /// <summary>
        /// CLEARDETAILS swaps in a fresh model, so a reference taken earlier keeps the previous
        /// player's data.
        /// </summary>
        public PlayerModel OBJPlayerModel { get; set; } = new PlayerModel();
        readonly Label lblPlayerName = new Label { HorizontalTextAlignment = TextAlignment.Center, TextColor = Color.White };
        readonly Label lblPlayerCredit = new Label { HorizontalTextAlignment = TextAlignment.Center, TextColor = Color.Yellow };
        readonly Label lblPlayerAction = new Label { HorizontalTextAlignment = TextAlignment.Center, TextColor = Color.LightGreen };
        /// <summary>
        /// Holds one Image per card position, and ShowPlayerCard adds images until the needed
        /// position exists.
        /// </summary>
        readonly StackLayout PlayerCards = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 1, HorizontalOptions = LayoutOptions.Center };
        BaseGameTable objBaseGameTable;
        /// <summary>
        /// Starting as HIDE keeps the seat invisible until SETDETAILS or a reserve sets another
        /// state.
        /// </summary>
        PlayerState _PlayerControlState = PlayerState.HIDE;
        #endregion

        public CSTVisualizerPlayerControl()
        {
            // The order of the children puts the cards above the name, the stack and the action.
            Content = new StackLayout { Spacing = 0, Children = { PlayerCards, lblPlayerName, lblPlayerCredit, lblPlayerAction } };
            // Applies the initial HIDE state so a new seat starts invisible.
            ShowState();
        }

        public PlayerState PlayerControlState
        {
            get { return _PlayerControlState; }
            // Every assignment redraws the seat, even when the value is unchanged.
            set { _PlayerControlState = value; ShowState(); }
        }

        /// <summary>
        /// Listens to the replayer's seat commands.
        /// </summary>
        public void SetBaseTableEvent(BaseGameTable objBaseTable)
        {
            try
            {
                // Unsubscribing from the previous table first keeps a rebound seat from handling
                // each command twice.
                if (objBaseGameTable != null)
                    objBaseGameTable.UpdatePlayerControl -= ObjBaseGameTable_UpdatePlayerControl;
                objBaseGameTable = objBaseTable;
                objBaseGameTable.UpdatePlayerControl += ObjBaseGameTable_UpdatePlayerControl;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTVisualizerPlayerControl-SetBaseTableEvent " + ex.Message);
            }
        }

        /// <summary>
        /// Shows the card (0..51) at the position (1-based) of the player's cards.
        /// </summary>
        public Task ShowPlayerCard(int cardPos, int CardNo)
        {
            try
            {
                // Example: showing position 3 on an empty row adds three images, and the first two
                // stay without a source; a position of 0 or less adds nothing, and the index -1
                // throws and is logged.
                while (PlayerCards.Children.Count < cardPos)
                    PlayerCards.Children.Add(new Image { HeightRequest = 30, WidthRequest = 22 });
                ((Image)PlayerCards.Children[cardPos - 1]).Source = ModCommon.GetDeckCard(CardNo);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTVisualizerPlayerControl-ShowPlayerCard " + ex.Message);
            }
            // The work is synchronous, and returning a completed Task lets callers await it like
            // the other steps.
            return Task.CompletedTask;
        }

        Task ObjBaseGameTable_UpdatePlayerControl(CmdEventArgs e)
        {
            try
            {
                // Besides its own seat, a seat only accepts CLEARDETAILS sent to seat 0, which
                // clears every seat at once.
                if (e.playerSeatNo != PlayerSeatPosition && !(e.playerSeatNo == 0 && e.command == "CLEARDETAILS"))
                    return Task.CompletedTask;
                string[] details = e.objCommandDetails;
                // The update is queued to the main thread, so this handler returns before the seat
                // changes.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        switch (e.command)
                        {
                            case "SETDETAILS":
                                OBJPlayerModel.PlayerDisplayName = details[1];
                                // The invariant culture makes "1250.5" parse the same on every
                                // device locale.
                                OBJPlayerModel.PlayerCredit = Convert.ToDouble(details[2], CultureInfo.InvariantCulture);
                                OBJPlayerModel.PlayerName = details[4];
                                // Text other than a boolean throws here and is logged, leaving the
                                // fields set above in place.
                                OBJPlayerModel.IsDealer = Convert.ToBoolean(details[5]);
                                lblPlayerAction.Text = "";
                                // Clearing first keeps the extra cards of an earlier, larger hand
                                // from remaining on screen.
                                PlayerCards.Children.Clear();
                                await ShowCards(details[7].Split(' '));
                                // Setting the state last lets ShowState draw the name and stack
                                // from the model filled above.
                                PlayerControlState = PlayerState.SEATED;
                                break;
                            case "PLAYERCREDIT":
                                OBJPlayerModel.PlayerCredit = Convert.ToDouble(details[3], CultureInfo.InvariantCulture);
                                // The state is unchanged, so ShowState is called directly to
                                // redraw the stack.
                                ShowState();
                                break;
                            case "CALLOUT":
                                // Example: ["WINNER","Full House"] shows "Winner - Full House",
                                // ["SPLIT"] shows "Split", WINNERRIT also shows "Winner", and any
                                // other text such as "All-In" is shown as is.
                                lblPlayerAction.Text = details[0] == "WINNER" || details[0] == "SPLIT" || details[0] == "WINNERRIT"
                                    ? (details[0] == "SPLIT" ? "Split" : "Winner") + (details.Length > 1 && details[1] != "" ? " - " + details[1] : "")
                                    : details[0];
                                break;
                            case "HIDECARDSFOLD":
                                // Opacity goes back to 1 on CLEARDETAILS.
                                PlayerCards.Opacity = 0.4;
                                break;
                            case "ALLPLAYERCARDS":
                                // The first two fields are skipped, and the remaining ones are
                                // cards in position order.
                                await ShowCards(details.Skip(2).ToArray());
                                break;
                            case "PLAYERCARDSINGAME":
                                await ShowCards(details);
                                break;
                            case "CLEARDETAILS":
                                OBJPlayerModel = new PlayerModel();
                                lblPlayerAction.Text = "";
                                PlayerCards.Children.Clear();
                                PlayerCards.Opacity = 1;
                                PlayerControlState = PlayerState.HIDE;
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error CSTVisualizerPlayerControl-" + e.command + " " + ex.Message);
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTVisualizerPlayerControl-UpdatePlayerControl " + ex.Message);
            }
            return Task.CompletedTask;
        }

        async Task ShowCards(string[] cards)
        {
            for (int i = 0; i < cards.Length; i++)
            {
                // Entries that are not numbers are skipped but still use up a position: "12  40"
                // splits into three entries, putting 12 at position 1 and 40 at position 3.
                if (int.TryParse(cards[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out int card))
                    await ShowPlayerCard(i + 1, card);
            }
        }

        void ShowState()
        {
            // Any state other than HIDE, such as SEATED or RESERVED, shows the seat.
            IsVisible = PlayerControlState != PlayerState.HIDE;
            lblPlayerName.Text = OBJPlayerModel.PlayerDisplayName;
            // The stack appears only when SEATED, and "0.##" turns 1250.5 into "1250.5" and 100
            // into "100".
            lblPlayerCredit.Text = PlayerControlState == PlayerState.SEATED ? OBJPlayerModel.PlayerCredit.ToString("0.##", CultureInfo.InvariantCulture) : "";
        }
    }
}
