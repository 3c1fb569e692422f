using System;
using System.Linq;
using TelviVia.UtilityClasses;
using TelviVia.Views.Home;
using Xamarin.Forms;

namespace TelviVia.Views.Lobby
{
    /// <summary>
    /// The lobby after login: one tab a lobby page, switched from code (the Android renderer
    /// hides the tab strip).
    /// </summary>
    public class MainTabPage : TabbedPage
    {
        /// <summary>
        /// The game area (the open tables) and the lobby tab it was opened from.
        /// </summary>
        readonly GamePageTab GamePage;
        Page LobbyPage;
        readonly CommanPages.GamePageLoadingPopup GameLoadingPage = new CommanPages.GamePageLoadingPopup();

        public MainTabPage()
        {
            #region Lobby tabs
            Children.Add(new HomeLobby { Title = "Home" });
            Children.Add(new NewGameLobby { Title = "Cash Games" });
            Children.Add(new NewTourneyLobby());
            Children.Add(new ActiveTablePage { Title = "My Tables" });
            // The header's tab bar picks a tab by index.
            MessagingCenter.Subscribe<App, int>(this, "SetLobbyTab", (sender, index) =>
            {
                try
                {
                    if (index >= 0 && index < Children.Count)
                    {
                        CurrentPage = Children[index];
                    }
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error MainTabPage-SetLobbyTab " + ex.Message);
                }
            });
            // Each tab change recounts the player's active tables (ActiveTablePage subscribes it).
            CurrentPageChanged += (sender, args) =>
            {
                MessagingCenter.Send<App>((App)Application.Current, "ActiveTableList");
            };
            #endregion
            #region Game area
            // The open tables of this login: a fresh multi-table host and list.
            ModCommon.ImplemultiTable = new ObjInvokeGameTable();
            ModCommon.ActiveGameList.Clear();
            ModCommon.IsGameTableOpen = false;
            GamePage = new GamePageTab();
            Children.Add(GamePage);
            // true: the game area comes to the front (the lobby tab shown is kept); false: back
            // to that lobby tab, the tables stay open.
            MessagingCenter.Subscribe<App, bool>(this, "ShowTableGameTable", (sender, IsShow) =>
            {
                try
                {
                    if (IsShow)
                    {
                        if (CurrentPage != GamePage)
                            LobbyPage = CurrentPage;
                        ModCommon.IsGameTableOpen = true;
                        CurrentPage = GamePage;
                    }
                    else if (CurrentPage == GamePage)
                    {
                        ModCommon.IsGameTableOpen = false;
                        CurrentPage = LobbyPage ?? Children[0];
                    }
                    GamePage.SetTopTable();
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error MainTabPage-ShowTableGameTable " + ex.Message);
                }
            });
            // The loading page over the game area while a table opens.
            MessagingCenter.Subscribe<App>(this, "AddGameLoadingPage", async (sender) =>
            {
                if (!Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Any(p => p == GameLoadingPage))
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(GameLoadingPage);
            });
            MessagingCenter.Subscribe<App>(this, "RemoveGameLoadingPage", async (sender) =>
            {
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Any(p => p == GameLoadingPage))
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(GameLoadingPage);
            });
            #endregion
            // The header's chips label (App.OnCreditClick) opens the cashier at its dashboard.
            MessagingCenter.Subscribe<App>(this, "OpenCashierPage", async (sender) => await Navigation.PushModalAsync(new TelviVia.Views.Cashier.CashierHomePage("DASHBOARD")));
            // The side menu's Replayer ({"0"}), the table menu's ({"1", table, session, game}) and the
            // replayer's own filter button ({"0"}/{"2"}) open the replayer's hand filter.
            MessagingCenter.Subscribe<App, string[]>(this, "OPENVISUALIZERFILTER", async (sender, args) => await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new TelviVia.Views.CocossharpGameTable.POPUPPAGES.SelectHandForVisualizer { IsOpenFromTable = args.Length > 0 && args[0] != "0" }));
        }

        /// <summary>
        /// The back button on the lobby asks whether to close the app.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new CommanPages.CloseApplicationPopup());
            return true;
        }
    }
}
