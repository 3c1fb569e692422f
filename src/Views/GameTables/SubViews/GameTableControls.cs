using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using TelviVia.UtilityClasses;
using Xamarin.Forms;

namespace TelviVia.Views.GameTables.SubViews
{
    /// <summary>
    /// The player's action buttons on the turn. They take the table's action commands from
    /// BaseGameTable: ACTION ([0] the MOVE's button set, e.g. "F,L,R"; [1] its amounts, the call
    /// first when there is one, then the least and the most a bet or raise may go to, e.g.
    /// "20,40,1000"; [2] the pot; [3] the hand) shows the buttons of the set (F Fold, K Check,
    /// L Call, B Bet, R Raise); HIDECONTROL hides them. A tap raises OnButtonClickEvent with FOLD,
    /// CHECK, CALL (the call), BET or RAISE (the amount the bet bar chose, at first the least).
    /// </summary>
    public class CSTActionButtons : ContentView
    {
        public event ButtonClickDelegate OnButtonClickEvent;
        /// <summary>True while this table is the tab shown; only then the turn is announced by sound.</summary>
        public bool IsActiveTab { get; set; }
        readonly Button btnFold = new Button { Text = "Fold" };
        readonly Button btnCheck = new Button { Text = "Check" };
        readonly Button btnCall = new Button();
        readonly Button btnBetRaise = new Button();
        BaseGameTable objBaseGameTable;
        string BetAction = "RAISE";
        double CallValue, MinValue, MaxValue, BetValue;
        bool IsVibrationOnturn = true;

        public CSTActionButtons()
        {
            btnFold.Clicked += (s, e) => OnButtonClickEvent?.Invoke("FOLD", 0);
            btnCheck.Clicked += (s, e) => OnButtonClickEvent?.Invoke("CHECK", 0);
            btnCall.Clicked += (s, e) => OnButtonClickEvent?.Invoke("CALL", CallValue);
            btnBetRaise.Clicked += (s, e) => OnButtonClickEvent?.Invoke(BetAction, BetValue);
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center, Children = { btnFold, btnCheck, btnCall, btnBetRaise } };
        }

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
                ModCommon.TraceLog("Error CSTActionButtons-SetBaseTableEvent " + ex.Message);
            }
        }

        /// <summary>
        /// The table setting "vibrate on turn".
        /// </summary>
        public void SetSoundSettings(bool IsVibration)
        {
            IsVibrationOnturn = IsVibration;
        }

        /// <summary>
        /// The bet bar moved: the bet or raise button takes its amount (held between the least and
        /// the most the turn allows).
        /// </summary>
        public void BetBar_UpdateButtonValue(string ActionType, float val)
        {
            try
            {
                BetValue = Math.Max(MinValue, Math.Min(MaxValue, val));
                GameTableControls.OnUi(ShowBetValue);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTActionButtons-BetBar_UpdateButtonValue " + ex.Message);
            }
        }

        Task ObjBaseGameTable_UpdatePlayerControl(CmdEventArgs e)
        {
            try
            {
                switch (e.command)
                {
                    case "ACTION":
                        string[] buttons = e.objCommandDetails[0].Split(',');
                        List<double> amounts = e.objCommandDetails.Length > 1 ? e.objCommandDetails[1].Split(',')
                            .Select(v => double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0).ToList() : new List<double>();
                        int next = 0;
                        CallValue = buttons.Contains("L") && amounts.Count > 0 ? amounts[next++] : 0;
                        MinValue = amounts.Count > next ? amounts[next] : 0;
                        MaxValue = amounts.Count > next ? amounts.Last() : 0;
                        BetValue = MinValue;
                        BetAction = buttons.Contains("B") ? "BET" : "RAISE";
                        GameTableControls.OnUi(() =>
                        {
                            btnFold.IsVisible = buttons.Contains("F");
                            btnCheck.IsVisible = buttons.Contains("K");
                            btnCall.IsVisible = buttons.Contains("L");
                            btnCall.Text = "Call " + GameTableControls.Amount(CallValue);
                            btnBetRaise.IsVisible = buttons.Contains("B") || buttons.Contains("R");
                            ShowBetValue();
                            IsVisible = true;
                            if (IsActiveTab)
                                AnimationCLS.PlayGameSoundEffect(Soundfile.YourTurn.ToString());
                        });
                        break;
                    case "HIDECONTROL":
                        GameTableControls.OnUi(() => IsVisible = false);
                        break;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTActionButtons-" + e.command + " " + ex.Message);
            }
            return Task.CompletedTask;
        }

        void ShowBetValue()
        {
            btnBetRaise.Text = (BetAction == "BET" ? "Bet " : "Raise ") + GameTableControls.Amount(BetValue);
        }
    }

    /// <summary>
    /// The pre-play choices shown while others act. PREPLAY ([0] the buttons the coming turn
    /// would have, "F,K…" when nothing is to call, "F,L…" otherwise; [1] the amount to call)
    /// offers Check/Fold, Check and Call Any, or Fold, Call and Call Any. A tap chooses one
    /// (PreplayActionType FOLD, CHECK, CHECKFOLD, CALL or CALLANY and PreplayActionValue the
    /// call), a second tap drops it. A choice stays while the same one is offered again; once the
    /// turn came or the street changed (HIDEPREPLAY with "HIDEPREPLAY") the next offer starts
    /// afresh, and the hand's end (CLEARTABLE) drops it. OnButtonClickClicked plays the choice: it
    /// raises OnButtonClickEvent and clears it.
    /// </summary>
    public class CSTPrePlayButton : ContentView
    {
        public event ButtonClickDelegate OnButtonClickEvent;
        public string PreplayActionType { get; set; } = string.Empty;
        public double PreplayActionValue { get; set; }
        readonly Button btnPreFold = new Button();
        readonly Button btnPreCheck = new Button();
        readonly Button btnPreCallAny = new Button();
        readonly Dictionary<Button, Tuple<string, double, string>> Offered = new Dictionary<Button, Tuple<string, double, string>>();
        BaseGameTable objBaseGameTable;
        bool IsChoiceOver;

        public CSTPrePlayButton()
        {
            foreach (Button btn in new[] { btnPreFold, btnPreCheck, btnPreCallAny })
                btn.Clicked += (s, e) => Choose((Button)s);
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center, Children = { btnPreFold, btnPreCheck, btnPreCallAny } };
        }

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
                ModCommon.TraceLog("Error CSTPrePlayButton-SetBaseTableEvent " + ex.Message);
            }
        }

        /// <summary>
        /// Plays the chosen pre-play action on the turn.
        /// </summary>
        public void OnButtonClickClicked(string ActionType, double ActionValue)
        {
            try
            {
                PreplayActionType = string.Empty;
                PreplayActionValue = 0;
                ShowChoice();
                OnButtonClickEvent?.Invoke(ActionType, ActionValue);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTPrePlayButton-OnButtonClickClicked " + ex.Message);
            }
        }

        Task ObjBaseGameTable_UpdatePlayerControl(CmdEventArgs e)
        {
            try
            {
                switch (e.command)
                {
                    case "PREPLAY":
                        bool toCall = e.objCommandDetails[0].Split(',').Contains("L");
                        double.TryParse(e.objCommandDetails.Length > 1 ? e.objCommandDetails[1] : "0", NumberStyles.Float, CultureInfo.InvariantCulture, out double call);
                        GameTableControls.OnUi(() =>
                        {
                            Offered.Clear();
                            Offered[btnPreFold] = toCall ? Tuple.Create("FOLD", 0.0, "Fold") : Tuple.Create("CHECKFOLD", 0.0, "Check/Fold");
                            Offered[btnPreCheck] = toCall ? Tuple.Create("CALL", call, "Call " + GameTableControls.Amount(call)) : Tuple.Create("CHECK", 0.0, "Check");
                            Offered[btnPreCallAny] = Tuple.Create("CALLANY", 0.0, "Call Any");
                            if (IsChoiceOver || !Offered.Values.Any(o => o.Item1 == PreplayActionType && o.Item2 == PreplayActionValue))
                            {
                                PreplayActionType = string.Empty;
                                PreplayActionValue = 0;
                            }
                            IsChoiceOver = false;
                            ShowChoice();
                            IsVisible = true;
                        });
                        break;
                    case "HIDEPREPLAY":
                        if (e.objCommandDetails != null && e.objCommandDetails.Contains("HIDEPREPLAY"))
                            IsChoiceOver = true;
                        GameTableControls.OnUi(() => IsVisible = false);
                        break;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTPrePlayButton-" + e.command + " " + ex.Message);
            }
            return Task.CompletedTask;
        }

        void Choose(Button btn)
        {
            if (!Offered.TryGetValue(btn, out Tuple<string, double, string> offer))
                return;
            bool chosen = offer.Item1 == PreplayActionType && offer.Item2 == PreplayActionValue;
            PreplayActionType = chosen ? string.Empty : offer.Item1;
            PreplayActionValue = chosen ? 0 : offer.Item2;
            ShowChoice();
        }

        /// <summary>
        /// The chosen button reads "[x] …".
        /// </summary>
        void ShowChoice()
        {
            foreach (KeyValuePair<Button, Tuple<string, double, string>> offer in Offered)
                offer.Key.Text = (offer.Value.Item1 == PreplayActionType && offer.Value.Item2 == PreplayActionValue ? "[x] " : "") + offer.Value.Item3;
        }
    }

    /// <summary>
    /// The seat panel under the table: ControlPNLType chooses the buttons shown (I'm Back and
    /// Stand Up while sitting out, Sit Back after standing up, Show/Muck, the run-it-twice offer,
    /// the blinds to post, the waiting list, invite friends); HIDEPANEL and GAMEACTION show none
    /// (the control hides then).
    /// A tap raises OnButtonClickEvent with the button's command.
    /// </summary>
    public class CSTActionControl : ContentView
    {
        public event ButtonClickDelegate OnButtonClickEvent;
        public bool IsTourney { get; set; }
        public bool IsPlayerSitout { get; set; }
        readonly Button btnIamBack = new Button { Text = "I'm Back" };
        readonly Button btnStandUp = new Button { Text = "Stand Up" };
        readonly Button btnSitBack = new Button { Text = "Sit Back" };
        readonly Button btnShow = new Button { Text = "Show" };
        readonly Button btnMuck = new Button { Text = "Muck" };
        readonly Label lblRunItTwice = new Label { Text = "Run it twice?", TextColor = Color.White, VerticalOptions = LayoutOptions.Center };
        readonly Button btnAccept = new Button { Text = "Accept" };
        readonly Button btnReject = new Button { Text = "Reject" };
        readonly Button btnPostSB = new Button { Text = "Post SB" };
        readonly Button btnPostBB = new Button { Text = "Post BB" };
        readonly Button btnPostMissedBlinds = new Button { Text = "Post SB + BB" };
        readonly Button btnPostMissedBB = new Button { Text = "Post Missed BB" };
        readonly Button btnSitOut = new Button { Text = "Sit Out" };
        readonly Button btnJoinWaitList = new Button { Text = "Join Waiting List" };
        readonly Button btnUnjoinWaitList = new Button { Text = "Leave Waiting List" };
        readonly Button btnInviteFriend = new Button { Text = "Invite Friends" };
        readonly Dictionary<View, string> Commands;
        GameActionPanel _ControlPNLType = GameActionPanel.HIDEPANEL;

        public CSTActionControl()
        {
            Commands = new Dictionary<View, string>
            {
                { btnIamBack, "BACK" }, { btnStandUp, "STANDUP" }, { btnSitBack, "SITBACK" }, { btnShow, "SHOW" }, { btnMuck, "MUCK" },
                { lblRunItTwice, null }, { btnAccept, "ACCEPT" }, { btnReject, "REJECT" }, { btnPostSB, "POSTSB" }, { btnPostBB, "POSTBB" },
                { btnPostMissedBlinds, "POSTMSBB" }, { btnPostMissedBB, "POSTMBBB" }, { btnSitOut, "SITOUT" },
                { btnJoinWaitList, "JOINWAITLIST" }, { btnUnjoinWaitList, "UNJOINWAITLIST" }, { btnInviteFriend, "INVITEFRIEND" }
            };
            var panel = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center };
            foreach (KeyValuePair<View, string> item in Commands)
            {
                if (item.Key is Button btn)
                {
                    string command = item.Value;
                    btn.Clicked += (s, e) => OnButtonClickEvent?.Invoke(command, 0);
                }
                panel.Children.Add(item.Key);
            }
            Content = panel;
            ShowPanel();
        }

        public GameActionPanel ControlPNLType
        {
            get { return _ControlPNLType; }
            set { _ControlPNLType = value; GameTableControls.OnUi(ShowPanel); }
        }

        /// <summary>
        /// The invitation went out: the invite button stays disabled.
        /// </summary>
        public void OnDisableInviteFriendPanel(bool IsDisable)
        {
            GameTableControls.OnUi(() => btnInviteFriend.IsEnabled = !IsDisable);
        }

        void ShowPanel()
        {
            var shown = new List<View>();
            switch (_ControlPNLType)
            {
                case GameActionPanel.IAMBACKPANEL:
                    shown.Add(btnIamBack);
                    if (!IsTourney) shown.Add(btnStandUp);
                    break;
                case GameActionPanel.SITBACKPANEL: shown.Add(btnSitBack); break;
                case GameActionPanel.SHOWMUCKPANEL: shown.AddRange(new View[] { btnShow, btnMuck }); break;
                case GameActionPanel.RITPANEL: shown.AddRange(new View[] { lblRunItTwice, btnAccept, btnReject }); break;
                case GameActionPanel.POSTSBBLINDPANEL: shown.AddRange(new View[] { btnPostSB, btnSitOut }); break;
                case GameActionPanel.POSTBBBLINDPANEL: shown.AddRange(new View[] { btnPostBB, btnSitOut }); break;
                case GameActionPanel.POSTMISSBLINDPANEL: shown.AddRange(new View[] { btnPostMissedBlinds, btnSitOut }); break;
                case GameActionPanel.POSTMISBBLINDPANEL: shown.AddRange(new View[] { btnPostMissedBB, btnSitOut }); break;
                case GameActionPanel.JOINWAITLISTPANEL: if (!IsTourney) shown.Add(btnJoinWaitList); break;
                case GameActionPanel.WAITRANKPANEL: if (!IsTourney) shown.Add(btnUnjoinWaitList); break;
                case GameActionPanel.INVITEFRIENDPANEL: if (!IsTourney) shown.Add(btnInviteFriend); break;
            }
            foreach (View view in Commands.Keys)
                view.IsVisible = shown.Contains(view);
            IsVisible = shown.Count > 0;
        }
    }

    /// <summary>
    /// The slider menu of the table. A tap raises OnClicked with SETTINGS, CREDIT, HANDHISTORY,
    /// SITOUT, INFO, VISUALIZER, CASHIER, STATS, or SliderClose from its close button.
    /// </summary>
    public class CSTGameTableMenuControl : ContentView
    {
        public event SliderControlMenuClickEvent OnClicked;
        readonly Button btnSettings = new Button { Text = "Settings" };
        readonly Button btnCredit = new Button { Text = "Add Chips" };
        readonly Button btnHandHistory = new Button { Text = "Hand History" };
        readonly Button btnSitOut = new Button { Text = "Sit Out" };
        readonly Button btnInfo = new Button { Text = "Table Info" };
        readonly Button btnVisualizer = new Button { Text = "Replayer" };
        readonly Button btnCashier = new Button { Text = "Cashier" };
        readonly Button btnStats = new Button { Text = "Stats" };
        readonly Button btnSliderClose = new Button { Text = "Close" };

        public CSTGameTableMenuControl()
        {
            IsVisible = false;
            var menu = new StackLayout { Spacing = 2, BackgroundColor = Color.FromRgba(0, 0, 0, 0.8) };
            foreach (Tuple<Button, string> item in new[]
            {
                Tuple.Create(btnSliderClose, "SliderClose"), Tuple.Create(btnSettings, "SETTINGS"), Tuple.Create(btnCredit, "CREDIT"),
                Tuple.Create(btnHandHistory, "HANDHISTORY"), Tuple.Create(btnSitOut, "SITOUT"), Tuple.Create(btnInfo, "INFO"),
                Tuple.Create(btnVisualizer, "VISUALIZER"), Tuple.Create(btnCashier, "CASHIER"), Tuple.Create(btnStats, "STATS")
            })
            {
                string action = item.Item2;
                item.Item1.Clicked += (s, e) => OnClicked?.Invoke(action);
                menu.Children.Add(item.Item1);
            }
            Content = menu;
        }

        /// <summary>
        /// Opens or closes the menu; the sit-out entry reads "I'm Back" while the player sits out.
        /// </summary>
        public void ShowHideMenuControl(bool IsShow, bool IsSitout)
        {
            GameTableControls.OnUi(() =>
            {
                btnSitOut.Text = IsSitout ? "I'm Back" : "Sit Out";
                IsVisible = IsShow;
            });
        }

        /// <summary>
        /// Enables the credit (top-up / rebuy) entry, or disables it once a rebuy is asked for.
        /// </summary>
        public void IsActiveThreshold(bool IsActive)
        {
            GameTableControls.OnUi(() => btnCredit.IsEnabled = IsActive);
        }

        /// <summary>
        /// A tournament watcher has no seat: the seat's entries (credit, sit out) go.
        /// </summary>
        public void IsTournamentWatcher(bool IsWatcher)
        {
            GameTableControls.OnUi(() =>
            {
                btnCredit.IsVisible = !IsWatcher;
                btnSitOut.IsVisible = !IsWatcher;
            });
        }
    }

    /// <summary>
    /// The panel that slides up from the bottom with the player's table choices: straddle and
    /// fold to any bet (the player menu), and at tournaments auto rebuy (one or two), auto add-on
    /// and the deal (the setting menu), the last three only while the tournament offers them.
    /// DealPropertyChanged tells whether the player changed the deal choice.
    /// </summary>
    public class CSTGameTableSlideUpPanel : ContentView
    {
        readonly Switch swStraddle = new Switch(), swFoldToAnyBet = new Switch(), swRebuy1 = new Switch(), swRebuy2 = new Switch(), swAutoAddOn = new Switch(), swReadyToDeal = new Switch();
        readonly StackLayout PlayerMenu = new StackLayout { Spacing = 2 };
        readonly StackLayout SettingMenu = new StackLayout { Spacing = 2 };
        readonly StackLayout RebuyRow, AddOnRow, DealRow;
        bool IsDealSetByTable;

        public bool DealPropertyChanged { get; set; }

        public CSTGameTableSlideUpPanel()
        {
            IsVisible = false;
            PlayerMenu.Children.Add(Row("Straddle", swStraddle));
            PlayerMenu.Children.Add(Row("Fold to any bet", swFoldToAnyBet));
            RebuyRow = new StackLayout { IsVisible = false, Children = { Row("Auto rebuy x1", swRebuy1), Row("Auto rebuy x2", swRebuy2) } };
            AddOnRow = Row("Auto add-on", swAutoAddOn);
            AddOnRow.IsVisible = false;
            DealRow = Row("Ready to deal", swReadyToDeal);
            DealRow.IsVisible = false;
            SettingMenu.Children.Add(RebuyRow);
            SettingMenu.Children.Add(AddOnRow);
            SettingMenu.Children.Add(DealRow);
            swReadyToDeal.Toggled += (s, e) => { if (!IsDealSetByTable) DealPropertyChanged = true; };
            Content = new StackLayout { BackgroundColor = Color.FromRgba(0, 0, 0, 0.8), Children = { PlayerMenu, SettingMenu } };
        }

        static StackLayout Row(string text, Switch toggle)
        {
            return new StackLayout { Orientation = StackOrientation.Horizontal, Children = { toggle, new Label { Text = text, TextColor = Color.White, VerticalOptions = LayoutOptions.Center } } };
        }

        public bool IsStraddle { get { return swStraddle.IsToggled; } set { swStraddle.IsToggled = value; } }
        public bool IsFoldToAnyBet { get { return swFoldToAnyBet.IsToggled; } set { swFoldToAnyBet.IsToggled = value; } }
        public bool IsRebuy1 { get { return swRebuy1.IsToggled; } set { swRebuy1.IsToggled = value; } }
        public bool IsRebuy2 { get { return swRebuy2.IsToggled; } set { swRebuy2.IsToggled = value; } }
        public bool IsAutoAddOn { get { return swAutoAddOn.IsToggled; } set { swAutoAddOn.IsToggled = value; } }
        public bool IsRebuyEnable { get { return RebuyRow.IsVisible; } set { RebuyRow.IsVisible = value; } }
        public bool IsAddOnEnable { get { return AddOnRow.IsVisible; } set { AddOnRow.IsVisible = value; } }
        public bool IsDealEnable { get { return DealRow.IsVisible; } set { DealRow.IsVisible = value; } }

        /// <summary>
        /// The player's deal (ICM) answer; the table resets it without counting as the player's change.
        /// </summary>
        public bool IsReadyToDeal
        {
            get { return swReadyToDeal.IsToggled; }
            set
            {
                IsDealSetByTable = true;
                swReadyToDeal.IsToggled = value;
                IsDealSetByTable = false;
            }
        }

        /// <summary>
        /// Slides the player menu down over the duration (ms) and hides the panel.
        /// </summary>
        public Task HidePlayerMenu(int Duration)
        {
            return Hide(PlayerMenu, Duration);
        }

        /// <summary>
        /// Slides the setting menu down over the duration (ms) and hides the panel.
        /// </summary>
        public Task HideSettingMenu(int Duration)
        {
            return Hide(SettingMenu, Duration);
        }

        async Task Hide(View menu, int Duration)
        {
            try
            {
                if (Duration > 0 && IsVisible)
                    await menu.TranslateTo(0, Height, (uint)Duration);
                menu.TranslationY = 0;
                IsVisible = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTGameTableSlideUpPanel-Hide " + ex.Message);
            }
        }
    }

    /// <summary>
    /// The bar over the table: the Lobby button, a tab for each open table (App.PlayerCardsList,
    /// refreshed on "ChangeTopHeader") with the player's first two cards there, and the close
    /// button. A tab tapped raises TabCardCommand with its table id.
    /// </summary>
    public class CSTMultiTableTabBar : ContentView
    {
        public event MultiTabBarClose CloseBtnClicked;
        public event EventHandler LobbyClicked;
        public event TabCardCommandDelegate TabCardCommand;
        readonly Button btnLobby = new Button { Text = "Lobby" };
        readonly Button btnClose = new Button { Text = "Close" };
        readonly CSTStackLayout TableTabs = new CSTStackLayout { Spacing = 4, HorizontalOptions = LayoutOptions.StartAndExpand };

        public CSTMultiTableTabBar()
        {
            btnLobby.Clicked += (s, e) => LobbyClicked?.Invoke(this, e);
            btnClose.Clicked += (s, e) => CloseBtnClicked?.Invoke();
            var selectTab = new Command<string>(id => TabCardCommand?.Invoke(id));
            TableTabs.ItemContent = new DataTemplate(() =>
            {
                var btnTab = new Button { Command = selectTab };
                btnTab.SetBinding(Button.TextProperty, new Binding("TableID", stringFormat: "Table {0}"));
                btnTab.SetBinding(Button.CommandParameterProperty, "TableID");
                var imgCard1 = new Image { HeightRequest = 20, WidthRequest = 15 };
                imgCard1.SetBinding(Image.SourceProperty, "PlayerCard1");
                var imgCard2 = new Image { HeightRequest = 20, WidthRequest = 15 };
                imgCard2.SetBinding(Image.SourceProperty, "PlayerCard2");
                return new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 1, Children = { btnTab, imgCard1, imgCard2 } };
            });
            TableTabs.CreateMessaginCenter();
            TableTabs.ItemsSource = App.PlayerCardsList;
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { btnLobby, TableTabs, btnClose } };
        }
    }

    /// <summary>
    /// A notice box over the table.
    /// </summary>
    public class CSTNotificationBox : ContentView
    {
        public CSTNotificationBox()
        {
            Content = new Label { TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Center };
        }
    }

    /// <summary>
    /// The table connection's indicator.
    /// </summary>
    public class KeepAliveCtrGrid : Grid
    {
        public KeepAliveCtrGrid()
        {
            Children.Add(new Image { Source = "network.png", HeightRequest = 20, WidthRequest = 20 });
        }
    }

    static class GameTableControls
    {
        /// <summary>
        /// Runs on the UI thread (at once when already there); table commands come from the socket.
        /// </summary>
        public static void OnUi(Action action)
        {
            if (Device.IsInvokeRequired)
                Device.BeginInvokeOnMainThread(action);
            else
                action();
        }

        public static string Amount(double value)
        {
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }
    }
}
