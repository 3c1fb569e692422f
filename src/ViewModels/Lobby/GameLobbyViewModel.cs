/*
 * Loads and holds the data behind the game lobby screens: filtered ring tables, tournaments,
 * banners, rewards and the player's active tables. Each fetch builds a filter from the current
 * user on App.objMainUserViewModel, calls WebServiceCall.GetDataFromAPI with a named endpoint, and
 * deserializes the JSON with Newtonsoft. The active-table list merges two sources. Server rows are
 * split into the reused TableList and WatcherList. Tournament watchers are kept only on the client
 * in TourneyWatchers, through AddWatcherTourney, CloseWatcherFromTable and RemoveWatcherTourney,
 * and are appended to WatcherList and added to ActiveTableCount on each reload. So a watcher
 * change shows only after the next GetActiveTables or GetActiveTablesCount call. Most fetch
 * methods log or swallow errors, and the ones that return a value hand back the last value that
 * deserialized.
 */
using System.Linq;

namespace TelviVia
{
    namespace ViewModels.Lobby
    {
        /// <summary>
        /// Properties with a backing field go through the base SetProperty. Auto-properties such as
        /// BannerList and the Btn...Selected flags, and the public fields, raise nothing when they
        /// change.
        /// </summary>
        internal class GameLobbyViewModel : TelviVia.Models.ChangePropertyClass
        {
            /// <summary>
            /// These three delegates are the targets of SubmitTexasCommand, SubmitOmahaCommand and
            /// SubmitAllCommand, which the constructor wires through the OnShow... handlers.
            /// </summary>
            public System.Action ShowTexasTables;
            public System.Action ShowOmahaTables;
            public System.Action ShowAllTables;
            /// <summary>
            /// These back the three refresh commands: UpdateGameLobby serves
            /// FlowListRefreshCommand, UpdateTournamentLobby serves RefreshCommand and
            /// UpdateActiveTableLobby serves ActiveTableRefreshCommand.
            /// </summary>
            public System.Action UpdateGameLobby;
            public System.Action UpdateTournamentLobby;
            public System.Action UpdateActiveTableLobby;
            /// <summary>
            /// This is a public field, so code that assigns it directly raises no change
            /// notification. GetAllTournaments overwrites it on each successful call.
            /// </summary>
            public Models.MTTTables MTTListObj;
            /// <summary>
            /// These backing fields are public. Writing _Password, _count or _BadgePosition
            /// directly skips SetProperty, so bound views are not told of the change.
            /// </summary>
            public string _Password;
            public int _count;
            bool isBusy;
            bool _isRefreshing;
            private int SlidePosition;
            private int Count;
            private string _FormTitle;
            private TelviVia.Models.RingTables ObjTable = new Models.RingTables();
            /// <summary>
            /// BadgePosition reports 9 until something sets it.
            /// </summary>
            public int _BadgePosition = 9;
            /// <summary>
            /// Items and WatcherItems are plain fields. After GetActiveTables reaches its end, they
            /// point at the same instances as TableList and WatcherList, so later clears and adds
            /// show through them.
            /// </summary>
            public System.Collections.ObjectModel.ObservableCollection<ActiveTableTabModel> Items;
            public System.Collections.ObjectModel.ObservableCollection<ActiveTableTabModel> WatcherItems;
            /// <summary>
            /// This is the one list that GetActiveTables never clears. Entries live here until they
            /// are removed by CloseWatcherFromTable or RemoveWatcherTourney.
            /// </summary>
            public System.Collections.ObjectModel.ObservableCollection<ActiveTableTabModel> TourneyWatchers = new System.Collections.ObjectModel.ObservableCollection<ActiveTableTabModel>();
            /// <summary>
            /// TableList and WatcherList are created once and reused. Each GetActiveTables call
            /// clears and refills them rather than replacing them.
            /// </summary>
            System.Collections.ObjectModel.ObservableCollection<ActiveTableTabModel> TableList = new System.Collections.ObjectModel.ObservableCollection<ActiveTableTabModel>();
            System.Collections.ObjectModel.ObservableCollection<ActiveTableTabModel> WatcherList = new System.Collections.ObjectModel.ObservableCollection<ActiveTableTabModel>();
            private bool _IsBackVisible;
            private bool _IsFilterVisible;
            private bool _IsMenuVisible;
            private bool _IsIPhoneMenuVisible;
            private bool _IsBGFrameVisible;
            private bool _IsShowNoDataFoundIcon;
            private bool _IsVisibleGestureAnimation;
            private string _ImageAllSource;
            private string _ImageTexasSource;
            private string _ImagePLOSource;
            private string _ImageHILOSource;
            private string _Image5CardsSource;
            private string _Image6CardsSource;
            private string _Image7CardsSource;
            private string _ImageFilterSource;
            /// <summary>
            /// The setters are protected, and the constructor assigns all six commands.
            /// </summary>
            public System.Windows.Input.ICommand SubmitTexasCommand { get; protected set; }
            public System.Windows.Input.ICommand SubmitOmahaCommand { get; protected set; }
            public System.Windows.Input.ICommand SubmitAllCommand { get; protected set; }
            public System.Windows.Input.ICommand RefreshCommand { get; protected set; }
            public System.Windows.Input.ICommand FlowListRefreshCommand { get; protected set; }
            public System.Windows.Input.ICommand ActiveTableRefreshCommand { get; protected set; }
            /// <summary>
            /// This is an auto-property, so BannerData updating it raises no change notification.
            /// </summary>
            public Models.AdvertiseBanner BannerList { get; set; }
            public string Password { get { return _Password; } set { SetProperty(ref _Password, value); } }
            public int ActiveTableCount { get { return _count; } set { SetProperty(ref _count, value); } }
            public int BadgePosition { get { return _BadgePosition; } set { SetProperty(ref _BadgePosition, value); } }
            public bool IsBusy { get { return isBusy; } set { SetProperty(ref isBusy, value); } }
            public bool IsRefreshing { get { return _isRefreshing; } set { SetProperty(ref _isRefreshing, value); } }

            /// <summary>
            /// The Invoke call is synchronous, so IsRefreshing goes back to false as soon as the
            /// delegate returns, even if that delegate starts async work. If UpdateActiveTableLobby
            /// is null, or it throws, IsRefreshing stays true.
            /// </summary>
            public async void OnActiveTableRefreshTap()
            {
                try
                {
                    // This is set before the delegate runs, so a bound refresh indicator shows for
                    // the length of that synchronous call.
                    IsRefreshing = true;
                    UpdateActiveTableLobby.Invoke();
                    IsRefreshing = false;
                }
                catch (System.Exception ex)
                {
                    // Only the message is logged here, with no stack trace.
                    TelviVia.UtilityClasses.ModCommon.TraceLog("Error Home-OnActiveTableRefreshTap " + ex.Message.ToString());
                }
            }

            /// <summary>
            /// This is the same pattern as the active-table refresh. A null or throwing
            /// UpdateGameLobby leaves IsRefreshing set to true.
            /// </summary>
            public async void OnFlowRefreshTap()
            {
                try
                {
                    IsRefreshing = true;
                    UpdateGameLobby.Invoke();
                    IsRefreshing = false;
                }
                catch (System.Exception ex)
                {
                    TelviVia.UtilityClasses.ModCommon.TraceLog("Error Home-OnFlowRefreshTap " + ex.Message.ToString());
                }
            }

            /// <summary>
            /// This is the same pattern again. A null or throwing UpdateTournamentLobby leaves
            /// IsRefreshing set to true.
            /// </summary>
            public async void OnRefreshTap()
            {
                try
                {
                    IsRefreshing = true;
                    UpdateTournamentLobby.Invoke();
                    IsRefreshing = false;
                }
                catch (System.Exception ex)
                {
                    TelviVia.UtilityClasses.ModCommon.TraceLog("Error Home-OnRefreshTap " + ex.Message.ToString());
                }
            }

            /// <summary>
            /// Asks the ActiveTblListCount endpoint for the number of tables this user is active
            /// on, using their SkinID and UserId.
            /// </summary>
            public async System.Threading.Tasks.Task GetActiveTablesCount()
            {
                try
                {
                    // If App.objMainUserViewModel is null, the exception lands in the catch and
                    // the count becomes 0.
                    Models.ActiveTableFilter filter = new Models.ActiveTableFilter { SkinID = App.objMainUserViewModel.SkinID, UserId = App.objMainUserViewModel.UserId };
                    // The response is deserialized as an untyped object, so Convert.ToInt32 must
                    // accept whatever JSON primitive comes back, such as an integer or a numeric
                    // string.
                    object result = Newtonsoft.Json.JsonConvert.DeserializeObject<object>(await TelviVia.WebCall.WebServiceCall.GetDataFromAPI("ActiveTblListCount", filter));
                    // A body of JSON null deserializes to null, which takes this skip path.
                    if (result != null)
                    {
                        // A string that is not numeric, or a JSON object or array, makes
                        // Convert.ToInt32 throw. The catch then resets the count.
                        ActiveTableCount = System.Convert.ToInt32(result);
                        // The displayed count is the server's active-table count plus the locally
                        // held tournament watchers. For example, 3 from the server and 2 watchers
                        // gives 4+1... that is, 3 + 2 = 5. A null result leaves the previous count
                        // unchanged, and any exception resets it to 0.
                        ActiveTableCount += TourneyWatchers.Count;
                    }
                }
                catch (System.Exception ex)
                {
                    ActiveTableCount = 0;
                    TelviVia.UtilityClasses.ModCommon.TraceLog("Error Home-GetActiveTablesCount " + ex.Message.ToString());
                }
            }

            /// <summary>
            /// Only the skin ID is sent, so the reward payload does not depend on the user.
            /// </summary>
            public async System.Threading.Tasks.Task<Models.RewardDetails> GetRewardDetails()
            {
                try
                {
                    Models.CommonFilter filter = new Models.CommonFilter { SkinId = App.objMainUserViewModel.SkinID };
                    // A failure returns null, so callers must handle a missing reward payload.
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<Models.RewardDetails>(await TelviVia.WebCall.WebServiceCall.GetDataFromAPI("GetRewards", filter));
                }
                catch (System.Exception ex)
                {
                    TelviVia.UtilityClasses.ModCommon.TraceLog("Error Home-GetRewardDetails " + ex.Message.ToString());
                    return null;
                }
            }

            /// <summary>
            /// Rebuilds the seated and watched active-table lists from the GetMyActiveTableData
            /// endpoint, then merges in the local tournament watchers.
            /// </summary>
            public async System.Threading.Tasks.Task GetActiveTables()
            {
                // This placeholder is replaced by the deserialized result before it is read. If
                // the web call throws first, the catch runs before the clears below, and the
                // previous rows stay.
                Models.ActiveTablesTab activeTables = new Models.ActiveTablesTab();
                try
                {
                    Models.ActiveTableFilter filter = new Models.ActiveTableFilter { SkinID = App.objMainUserViewModel.SkinID, UserId = App.objMainUserViewModel.UserId };
                    activeTables = Newtonsoft.Json.JsonConvert.DeserializeObject<Models.ActiveTablesTab>(await TelviVia.WebCall.WebServiceCall.GetDataFromAPI("GetMyActiveTableData", filter));
                    // The lists are cleared only after a response has arrived, so a failed request
                    // leaves the last shown rows in place.
                    TableList.Clear();
                    WatcherList.Clear();
                    // A null payload still reaches the code after this block. The result is an
                    // empty TableList and a WatcherList that holds only the tournament watchers.
                    if (activeTables != null)
                    {
                        if (activeTables.TableListAll != null)
                        {
                            foreach (Models.Table table in activeTables.TableListAll)
                            {
                                // This stays empty when GameID is null.
                                string showGameType = "";
                                if (table.GameID != null)
                                {
                                    // GameIDs are compared as strings, so "2" and "02" do not
                                    // match. Any GameID that is not listed, including an empty
                                    // string, is labelled NLH. A null GameID leaves showGameType
                                    // as the empty string.
                                    if (table.GameID == "2" || table.GameID == "14" || table.GameID == "10" || table.GameID == "11")
                                    {
                                        showGameType = "PLO4";
                                    }
                                    else if (table.GameID == "18" || table.GameID == "19")
                                    {
                                        showGameType = "PLO5";
                                    }
                                    else if (table.GameID == "23" || table.GameID == "24")
                                    {
                                        showGameType = "PLO6";
                                    }
                                    else if (table.GameID == "25" || table.GameID == "26")
                                    {
                                        showGameType = "PLO7";
                                    }
                                    else
                                    {
                                        showGameType = "NLH";
                                    }
                                }
                                // Names longer than 11 characters are cut to their first 12. For
                                // example, a 15-character name shows 12 characters, and a name of
                                // exactly 12 is shown whole. A null TableName throws into the
                                // outer catch, which skips the rest of the loop, the watcher
                                // append and the Items and WatcherItems assignments.
                                ActiveTableTabModel model = new ActiveTableTabModel
                                {
                                    IsTable = true,
                                    IsTourney = false,
                                    ImageUrl = "ShowActiveTables.png",
                                    GameID = table.GameID,
                                    tableid = table.tableid,
                                    DisplayTableName = table.TableName.Length > 11 ? table.TableName.Substring(0, 12) : table.TableName,
                                    TableName = table.TableName,
                                    SmallBlind = table.SmallBlind,
                                    BigBlind = table.BigBlind,
                                    GameType = table.ShowGameType,
                                    ShowGameType = showGameType,
                                    Maxplayers = System.Convert.ToString(table.Maxplayers),
                                    GameName = table.GameName,
                                    AvlPlayers = System.Convert.ToString(table.AvlPlayers),
                                    WaitingPlrs = System.Convert.ToString(table.WaitingPlrs),
                                    AvgPot = System.Convert.ToString(table.AvgPot),
                                    StakeType = table.StakeType,
                                    StakeAmt = table.StakeAmt,
                                    Blinds = table.Blinds,
                                    Min_Limit = System.Convert.ToString(table.Min_Limit),
                                    Max_Limit = System.Convert.ToString(table.Max_Limit),
                                    IsBadBeatJackpot = table.IsBadBeatJackpot,
                                    GameSpeed = System.Convert.ToString(table.GameSpeed),
                                    Images = table.Images,
                                    Password = table.Password,
                                    MoneyType = table.MoneyType,
                                    RPercent = System.Convert.ToString(table.RPercent),
                                    MRake = System.Convert.ToString(table.MRake),
                                    IsAnonymous = table.IsAnonymous,
                                    ColorCode = table.ColorCode,
                                    IsForceFullyRIT = table.IsForceFullyRIT,
                                    TotalPlayers = table.TotalPlayers,
                                    IsWatcher = table.IsWatcher,
                                    IsGPSEnable = table.IsGPSEnable
                                };
                                // Ring tables the player only watches go to WatcherList, and
                                // seated tables go to TableList. Tournaments from MTTList always
                                // go to TableList, whatever their watcher state.
                                if (table.IsWatcher)
                                {
                                    WatcherList.Add(model);
                                }
                                else
                                {
                                    TableList.Add(model);
                                }
                            }
                        }
                        // This runs after all ring tables are added, so tournament rows always
                        // follow ring rows in TableList.
                        if (activeTables.MTTList != null)
                        {
                            // A failure in one tournament entry, for example a null
                            // TournamentName, stops the rest of MTTList with no log. The ring
                            // tables added before it are kept.
                            try
                            {
                                foreach (Models.MTTListDetails mtt in activeTables.MTTList)
                                {
                                    // The display name uses the same rule as ring tables, where
                                    // more than 11 characters is cut to 12. The server's tableid
                                    // is copied into both tableid and TableID.
                                    ActiveTableTabModel tourney = new ActiveTableTabModel
                                    {
                                        IsTable = false,
                                        IsTourney = true,
                                        ImageUrl = "ShowActiveTourney.png",
                                        Tournamentid = mtt.TournamentID,
                                        DisplayTournamentName = mtt.TournamentName.Length > 11 ? mtt.TournamentName.Substring(0, 12) : mtt.TournamentName,
                                        TournamentName = mtt.TournamentName,
                                        TableName = mtt.TableName,
                                        tableid = mtt.tableid,
                                        TableID = mtt.tableid,
                                        MoneyType = mtt.MoneyType,
                                        GameID = mtt.GameID,
                                        Limit = mtt.Limit,
                                        TourneyIP = mtt.IP,
                                        TourneyPORT = mtt.Port.ToString(),
                                        TournamentType = mtt.TournamentType,
                                        GameType = mtt.GameType,
                                        Maxplayers = mtt.Maxplayers,
                                        CurrentLevel = mtt.CurrentLevel,
                                        ShowStartDateTime = mtt.StartDate,
                                        LevelTime = mtt.LevelTime,
                                        ReBuyChips = mtt.ReBuyChips,
                                        AddonChips = mtt.AddonChips
                                    };
                                    TableList.Add(tourney);
                                }
                            }
                            catch (System.Exception)
                            {
                            }
                        }
                    }
                    // Items and WatcherItems are bound to the same collection instances that are
                    // cleared at the start of the next call. After the first load, later refreshes
                    // change the bound lists in place rather than swapping them.
                    Items = TableList;
                    // Locally added tournament watchers are appended after every server load,
                    // because the server list does not hold them. Their order follows the order of
                    // TourneyWatchers.
                    foreach (ActiveTableTabModel watcher in TourneyWatchers)
                    {
                        WatcherList.Add(watcher);
                    }
                    // WatcherList now holds the server's watched ring tables first, then the local
                    // tournament watchers.
                    WatcherItems = WatcherList;
                }
                catch (System.Exception ex)
                {
                    // This outer catch covers the web call, deserialization and the ring-table
                    // loop. Whatever was already added to the lists before the failure stays
                    // there.
                    TelviVia.UtilityClasses.ModCommon.TraceLog("Error Home-GetActiveTables " + ex.Message.ToString());
                }
            }

            /// <summary>
            /// Records on the client that the user is watching a tournament table, so it can be
            /// merged into the active lists and the count later.
            /// </summary>
            public void AddWatcherTourney(Models.TournamentInfo item)
            {
                // A Tournamentid that is not numeric makes Convert.ToInt32 throw, and so does a
                // null TournamentName when it reaches Length. Either case is logged and nothing is
                // added.
                try
                {
                    ActiveTableTabModel watcher;
                    // The guard only skips the duplicate scan. With an empty list, a new watcher
                    // is built at once.
                    if (TourneyWatchers.Count > 0)
                    {
                        foreach (ActiveTableTabModel existing in TourneyWatchers)
                        {
                            // A tournament and table pair is added only once. The IDs are compared
                            // as strings, so item.Tournamentid must be in the same decimal form
                            // that int.ToString produces. For example, "007" does not match 7.
                            if (item.Tournamentid == existing.Tournamentid.ToString() && item.tableid == existing.tableid.ToString())
                            {
                                return;
                            }
                        }
                    }
                    // Watchers built here are marked IsWatcher. TableName takes the tournament
                    // name, because TournamentInfo supplies no separate table name.
                    watcher = new ActiveTableTabModel
                    {
                        IsTable = false,
                        IsTourney = true,
                        ImageUrl = "ShowActiveTourney.png",
                        Tournamentid = System.Convert.ToInt32(item.Tournamentid),
                        DisplayTournamentName = item.TournamentName.Length > 11 ? item.TournamentName.Substring(0, 12) : item.TournamentName,
                        TournamentName = item.TournamentName,
                        TableName = item.TournamentName,
                        tableid = item.tableid,
                        TableID = item.tableid,
                        MoneyType = item.MoneyType,
                        GameID = item.GameID,
                        Limit = item.StakeType,
                        TourneyIP = item.TourneyIP,
                        TourneyPORT = item.TourneyPORT.ToString(),
                        TournamentType = item.TourType,
                        GameType = item.GameType,
                        Maxplayers = item.Maxplayers,
                        CurrentLevel = item.CurrentLevel,
                        ShowStartDateTime = item.TourStart,
                        LevelTime = item.LevelTime,
                        ReBuyChips = item.ReBuyChips,
                        AddonChips = item.AddonChips,
                        IsWatcher = true
                    };
                    // Adding here does not touch WatcherList or ActiveTableCount. Those take up
                    // the new entry on the next GetActiveTables or GetActiveTablesCount call.
                    TourneyWatchers.Add(watcher);
                }
                catch (System.Exception ex)
                {
                    TelviVia.UtilityClasses.ModCommon.TraceLog("Error GameLobbyViewModel-AddWatcherTourney " + ex.Message.ToString());
                }
            }

            /// <summary>
            /// Removes the local tournament watcher whose combined tournament and table key
            /// matches, for example "105-3". If nothing matches, nothing changes, and any error is
            /// swallowed.
            /// </summary>
            public void CloseWatcherFromTable(string TableId)
            {
                try
                {
                    if (TourneyWatchers.Count > 0)
                    {
                        foreach (ActiveTableTabModel watcher in TourneyWatchers)
                        {
                            // TableId is expected in the form "<tournamentid>-<tableid>", for
                            // example "105-3". Only the first match is removed.
                            if (TableId == watcher.Tournamentid.ToString() + "-" + watcher.tableid.ToString())
                            {
                                // The enumerated instance itself is passed, so the removal by
                                // reference in RemoveWatcherTourney finds it.
                                RemoveWatcherTourney(watcher);
                                // The break is required, because removing an item from
                                // TourneyWatchers while it is being enumerated would throw on the
                                // next step of the loop.
                                break;
                            }
                        }
                    }
                }
                catch (System.Exception)
                {
                }
            }

            /// <summary>
            /// Only TourneyWatchers changes here. WatcherList and WatcherItems still show the old
            /// row until GetActiveTables clears and rebuilds them.
            /// </summary>
            public void RemoveWatcherTourney(ActiveTableTabModel WatcherData)
            {
                try
                {
                    // Remove matches by reference, or by whatever Equals the model defines. A copy
                    // with the same IDs may not be found, and in that case nothing changes.
                    TourneyWatchers.Remove(WatcherData);
                }
                catch (System.Exception)
                {
                }
            }

            /// <summary>
            /// Fetches ring tables that match the filters the user has chosen, which are held in
            /// the static LobbyFilters, and caches the result in ObjTable.
            /// </summary>
            public async System.Threading.Tasks.Task<Models.RingTables> GetLobbyTables()
            {
                try
                {
                    // The boolean filters are sent as bool.ToString() text, "True" or "False". The
                    // money type is forced to "P" for play-money users, whatever Moneytype holds.
                    Models.TableFilter filter = new Models.TableFilter
                    {
                        GameSpeed = Models.LobbyFilters.l_GameSpeed.ToArray(),
                        PT = Models.LobbyFilters.b_PrivateTbl.ToString(),
                        HE = Models.LobbyFilters.b_HideEmptyTbl.ToString(),
                        HF = Models.LobbyFilters.b_HideFullTbl.ToString(),
                        Limit = Models.LobbyFilters.l_LimitType.ToArray(),
                        MoneyType = TelviVia.UtilityClasses.ModCommon.IsPlayMoneyUser ? "P" : Models.LobbyFilters.Moneytype,
                        Players = Models.LobbyFilters.l_PlayersType.ToArray(),
                        SkinID = App.objMainUserViewModel.SkinID,
                        Stakes = Models.LobbyFilters.l_StakesType.ToArray(),
                        GameTableType = Models.LobbyFilters.l_GameType.ToArray(),
                        PlayerName = App.objMainUserViewModel.UserEmail,
                        Anonym = Models.LobbyFilters.b_AnonymousTbl.ToString(),
                        BB = Models.LobbyFilters.b_BadBeatsTbl.ToString(),
                        PlayerID = App.objMainUserViewModel.UserId
                    };
                    // A failure of the web call lands in the catch before ObjTable is touched, so
                    // the cached tables stay as they were.
                    string response = await TelviVia.WebCall.WebServiceCall.GetDataFromAPI("GetRingGameTablesNew", filter);
                    // If the call or deserialization fails, the previous ObjTable is returned. On
                    // the first failure that is the empty RingTables created with the field, so
                    // callers never get the field's initial null.
                    ObjTable = Newtonsoft.Json.JsonConvert.DeserializeObject<Models.RingTables>(response);
                }
                catch (System.Exception ex)
                {
                    TelviVia.UtilityClasses.ModCommon.TraceLog("Error Home-GetLobbyTables " + ex.Message.ToString());
                }
                // The method returns ObjTable whether the call succeeded or failed. A response of
                // JSON null sets it to null.
                return ObjTable;
            }

            /// <summary>
            /// Fetches the home-tab tournament list for this user and skin, and caches it in
            /// MTTListObj.
            /// </summary>
            public async System.Threading.Tasks.Task<Models.MTTTables> GetAllTournaments()
            {
                try
                {
                    // Unlike the other filters, SkinID is sent here as a string.
                    Models.MTTTableFilter filter = new Models.MTTTableFilter { SkinID = App.objMainUserViewModel.SkinID.ToString(), UserId = App.objMainUserViewModel.UserId };
                    string response = await TelviVia.WebCall.WebServiceCall.GetDataFromAPI("GetHomeTabTourney", filter);
                    // If this fails, the previous MTTListObj is returned, and it is null before
                    // the first success. Errors here are swallowed without a log.
                    MTTListObj = Newtonsoft.Json.JsonConvert.DeserializeObject<Models.MTTTables>(response);
                }
                catch (System.Exception)
                {
                }
                return MTTListObj;
            }

            /// <summary>
            /// Fetches the advertising banners for the current skin and caches them in BannerList.
            /// </summary>
            public async System.Threading.Tasks.Task<Models.AdvertiseBanner> BannerData()
            {
                try
                {
                    Models.CommonFilter filter = new Models.CommonFilter { SkinId = App.objMainUserViewModel.SkinID };
                    // BannerList keeps its last value when the call fails, and is null before the
                    // first success.
                    BannerList = Newtonsoft.Json.JsonConvert.DeserializeObject<Models.AdvertiseBanner>(await TelviVia.WebCall.WebServiceCall.GetDataFromAPI("GetBannerList", filter));
                }
                catch (System.Exception ex)
                {
                    TelviVia.UtilityClasses.ModCommon.TraceLog("Error Tourney-BannerData " + ex.Message.ToString());
                }
                return BannerList;
            }

            /// <summary>
            /// These handlers call their delegates without a null check. The view must assign
            /// ShowTexasTables, ShowOmahaTables and ShowAllTables before these commands run.
            /// </summary>
            public void OnShowTexasTables() { ShowTexasTables.Invoke(); }
            public void OnShowOmahaTables() { ShowOmahaTables.Invoke(); }
            public void OnShowAllTables() { ShowAllTables.Invoke(); }
            /// <summary>
            /// The constructor sets this to "Game Lobby" through the backing field.
            /// </summary>
            public string FormTitle { get { return _FormTitle; } set { SetProperty(ref _FormTitle, value); } }
            public bool IsBackVisible { get { return _IsBackVisible; } set { SetProperty(ref _IsBackVisible, value); } }
            /// <summary>
            /// Each Btn...Selected flag is a plain auto-property with no notification. Only its
            /// paired Image...Source property tells the view about a change.
            /// </summary>
            public bool BtnAllSelected { get; set; }
            public string ImageAllSource { get { return _ImageAllSource; } set { SetProperty(ref _ImageAllSource, value); } }
            public bool BtnTexasSelected { get; set; }
            public string ImageTexasSource { get { return _ImageTexasSource; } set { SetProperty(ref _ImageTexasSource, value); } }
            public bool BtnPLOSelected { get; set; }
            public string ImagePLOSource { get { return _ImagePLOSource; } set { SetProperty(ref _ImagePLOSource, value); } }
            public bool BtnHiLoSelected { get; set; }
            public string ImageHILOSource { get { return _ImageHILOSource; } set { SetProperty(ref _ImageHILOSource, value); } }
            public bool Btn5CardsSelected { get; set; }
            public string Image5CardsSource { get { return _Image5CardsSource; } set { SetProperty(ref _Image5CardsSource, value); } }
            public bool Btn6CardsSelected { get; set; }
            public string Image6CardsSource { get { return _Image6CardsSource; } set { SetProperty(ref _Image6CardsSource, value); } }
            public bool Btn7CardsSelected { get; set; }
            public string Image7CardsSource { get { return _Image7CardsSource; } set { SetProperty(ref _Image7CardsSource, value); } }
            public bool BtnFilterSelected { get; set; }
            public string ImageFilterSource { get { return _ImageFilterSource; } set { SetProperty(ref _ImageFilterSource, value); } }
            public bool IsFilterVisible { get { return _IsFilterVisible; } set { SetProperty(ref _IsFilterVisible, value); } }
            public bool IsMenuVisible { get { return _IsMenuVisible; } set { SetProperty(ref _IsMenuVisible, value); } }
            public bool IsIPhoneMenuVisible { get { return _IsIPhoneMenuVisible; } set { SetProperty(ref _IsIPhoneMenuVisible, value); } }
            public bool IsBGFrameVisible { get { return _IsBGFrameVisible; } set { SetProperty(ref _IsBGFrameVisible, value); } }
            public bool IsShowNoDataFoundIcon { get { return _IsShowNoDataFoundIcon; } set { SetProperty(ref _IsShowNoDataFoundIcon, value); } }
            public bool IsVisibleGestureAnimation { get { return _IsVisibleGestureAnimation; } set { SetProperty(ref _IsVisibleGestureAnimation, value); } }

            /// <summary>
            /// This is a row model shared by ring tables and tournaments. IsTable and IsTourney
            /// tell them apart, and only the fields that belong to each kind are filled in.
            /// </summary>
            public class ActiveTableTabModel : Models.Table
            {
                /// <summary>
                /// Each builder sets these two flags in opposite states. Ring-table rows are
                /// IsTable true and IsTourney false, and tournament rows are the reverse.
                /// </summary>
                public bool IsTable { get; set; }
                public bool IsTourney { get; set; }
                public string ImageUrl { get; set; }
                /// <summary>
                /// This is an int, while the incoming tournament IDs are strings. So
                /// AddWatcherTourney converts on the way in, and the matching code compares
                /// ToString() results.
                /// </summary>
                public int Tournamentid { get; set; }
                public string TournamentName { get; set; }
                /// <summary>
                /// Only tournament rows fill this. Ring rows use DisplayTableName instead, and both
                /// follow the same 12-character cut.
                /// </summary>
                public string DisplayTournamentName { get; set; }
                public string DisplayTableName { get; set; }
                /// <summary>
                /// Only tournament rows fill this, with the same value as tableid.
                /// </summary>
                public string TableID { get; set; }
                /// <summary>
                /// For server tournaments this comes from mtt.Limit, and for local watchers from
                /// the StakeType of the TournamentInfo.
                /// </summary>
                public string Limit { get; set; }
                public string TournamentType { get; set; }
                public string GameType { get; set; }
                public string CurrentLevel { get; set; }
                public string ShowStartDateTime { get; set; }
                public string LevelTime { get; set; }
                public string ReBuyChips { get; set; }
                public string AddonChips { get; set; }
            }

            /// <summary>
            /// The backing fields are set directly here, so no change notification is raised before
            /// the view binds.
            /// </summary>
            public GameLobbyViewModel()
            {
                // Each command wraps a handler method directly. The handlers read the view's
                // delegates only when the command runs, so the view can assign those delegates
                // after construction.
                SubmitTexasCommand = new Xamarin.Forms.Command(OnShowTexasTables);
                SubmitOmahaCommand = new Xamarin.Forms.Command(OnShowOmahaTables);
                SubmitAllCommand = new Xamarin.Forms.Command(OnShowAllTables);
                _FormTitle = "Game Lobby";
                _IsBackVisible = true;
                // The refresh handlers are async void methods passed as plain actions. Their own
                // try blocks log any failure, and nothing is awaited by the command.
                RefreshCommand = new Xamarin.Forms.Command(OnRefreshTap);
                FlowListRefreshCommand = new Xamarin.Forms.Command(OnFlowRefreshTap);
                ActiveTableRefreshCommand = new Xamarin.Forms.Command(OnActiveTableRefreshTap);
            }
        }

        /// <summary>
        /// Title notifies bound views when it changes. Color can be set only inside this class and
        /// nothing here sets it, so it stays Red.
        /// </summary>
        public class SimpleItem : Models.ChangePropertyClass
        {
            private string title;
            public string Title { get { return title; } set { SetProperty(ref title, value); } }
            public Xamarin.Forms.Color Color { get; private set; } = Xamarin.Forms.Color.Red;
        }
    }
}
