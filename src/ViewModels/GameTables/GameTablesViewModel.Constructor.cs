/*
 * Builds a game-table view model from a loosely typed description of a table and keeps its server
 * connection alive. The GameID selects one of two setups. One is a cash table, whose blinds and
 * stakes come from "a/b" strings and whose server address comes from GetServerIPPort. The other is
 * a tournament table, whose blinds come from the current level and which connects to its own
 * TourneyIP and TourneyPORT. After the client is created, the constructor wires its three events
 * and sends a tab-separated JOINTBL line. It then starts a five-second timer that checks
 * objAsyncSocketClient, rebuilds it when it is missing or dropped, raises NoInternetConnection
 * around each attempt, and sends the join line again.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Timers;
using Rg.Plugins.Popup.Services;
using SkiaSharp;
using Xamarin.Essentials;
using Xamarin.Forms;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using static TelviVia.UtilityClasses.ModCommon;
using Timer = System.Timers.Timer;

namespace TelviVia.ViewModels.GameTables
{
    public partial class GameTablesViewModel : Table
    {
        #region REgion Variable
        public CancellationTokenSource TokenSource = new CancellationTokenSource();
        /// <summary>
        /// ConcurrentQueue lets strings be enqueued and dequeued from different threads without
        /// extra locking, and it hands them out in first-in, first-out order.
        /// </summary>
        public ConcurrentQueue<string> MessageQueue = new ConcurrentQueue<string>();
        string _TableBackground = "GameTable4";
        string _TableDealCard = SettingsImplementationChanges.BACKCARDNAME;
        /// <summary>
        /// All ten emoji mover image sources start as the blank card image, so nothing shows until
        /// one is assigned.
        /// </summary>
        string _EmojiMoverSrc1 = GameTableCard.BLANKIMAGE;
        string _EmojiMoverSrc2 = GameTableCard.BLANKIMAGE;
        string _EmojiMoverSrc3 = GameTableCard.BLANKIMAGE;
        string _EmojiMoverSrc4 = GameTableCard.BLANKIMAGE;
        string _EmojiMoverSrc5 = GameTableCard.BLANKIMAGE;
        string _EmojiMoverSrc6 = GameTableCard.BLANKIMAGE;
        string _EmojiMoverSrc7 = GameTableCard.BLANKIMAGE;
        string _EmojiMoverSrc8 = GameTableCard.BLANKIMAGE;
        string _EmojiMoverSrc9 = GameTableCard.BLANKIMAGE;
        string _EmojiMoverSrc10 = GameTableCard.BLANKIMAGE;
        string _RebuyCount = "NO";
        string _SponserLogo = "TableLogo";
        string _SponserLink = "";
        //Boolean value to show and hide visible and gesture Animation
        bool _IsVisibleGestureAnimation = true;
        //Boolean value  emoji timer ends to send next emoji
        bool _IsEmojiTimerEnds = true;
        public int _EmojiSendTimeLeft = 480;
        #endregion
        #region CONSTRUCTOR
        /// <summary>
        /// Members of tempObj are bound at run time, so a missing member or a wrong type throws
        /// here and is caught by the outer handler at the end. The object is then left with only
        /// the fields set before the failure.
        /// </summary>
        public GameTablesViewModel(dynamic tempObj)
        {
            try
            {
                // These fourteen string IDs take the cash-table path, and every other GameID is
                // treated as a tournament. The same list appears again wherever the join message
                // is built.
                if (tempObj.GameID == "1" || tempObj.GameID == "13" || tempObj.GameID == "2" || tempObj.GameID == "14" || tempObj.GameID == "3" || tempObj.GameID == "6" || tempObj.GameID == "18" || tempObj.GameID == "19" || tempObj.GameID == "20" || tempObj.GameID == "21" || tempObj.GameID == "23" || tempObj.GameID == "24" || tempObj.GameID == "25" || tempObj.GameID == "26")
                {
                    tableid = tempObj.tableid;
                    GameID = tempObj.GameID;
                    MoneyType = tempObj.MoneyType;
                    Blinds = tempObj.Blinds;
                    StakeAmt = tempObj.StakeAmt;
                    StakeType = tempObj.StakeType;
                    // In the cash path Maxplayers is run through Convert.ToString, while the
                    // tournament path assigns it directly from tempObj.
                    Maxplayers = Convert.ToString(tempObj.Maxplayers);
                    WaitingPlrs = tempObj.WaitingPlrs;
                    StakeType = tempObj.StakeType;
                    Min_Limit = tempObj.Min_Limit;
                    Max_Limit = tempObj.Max_Limit;
                    // The explicit cast to bool forces the run-time value to convert here, so a
                    // non-boolean value throws at this line.
                    IsBadBeatJackpot = (bool)tempObj.IsBadBeatJackpot;
                    GameSpeed = tempObj.GameSpeed;
                    RPercent = tempObj.RPercent;
                    MRake = tempObj.MRake;
                    IsAnonymous = tempObj.IsAnonymous;
                    IsForceFullyRIT = tempObj.IsForceFullyRIT;
                    TableName = tempObj.TableName;
                    // Blinds and StakeAmt must have the form "low/high". For example, Blinds
                    // "5/10" gives SmallBlind 5 and BigBlind 10, and StakeAmt "200/1000" gives
                    // MinStake 200 and MaxStake 1000. A string without '/' throws
                    // IndexOutOfRangeException, which the outer catch handles.
                    SmallBlind = Convert.ToDouble(Blinds.Split('/')[0]);
                    BigBlind = Convert.ToDouble(Blinds.Split('/')[1]);
                    MinStake = Convert.ToDouble(StakeAmt.Split('/')[0]);
                    MaxStake = Convert.ToDouble(StakeAmt.Split('/')[1]);
                    // Only the cash path sets MySeatNo to -1 in this constructor.
                    MySeatNo = -1;
                    ShowGameType = tempObj.ShowGameType;
                    // For TableName "Royal", tableid "42" and Blinds "5/10", this gives "Royal
                    // [42] \n Blinds: 5/10" and TableNameId "Royal [42]".
                    TableDetails = string.Format("{0} [{1}] \n Blinds: {2}", TableName, tableid, Blinds);
                    TableNameId = string.Format("{0} [{1}]", TableName, tableid);
                    IsGPSEnable = tempObj.IsGPSEnable;
                    // GameID is parsed to an int and cast to GameType. The returned array is used
                    // as IP at index 0 and port at index 1.
                    var serverip = GetServerIPPort((GameType)Convert.ToInt32(GameID));
                    // IPAddress.Parse throws FormatException on a malformed address, so a bad
                    // entry ends the constructor through the outer catch.
                    objAsyncSocketClient = new AsyncSocketClient(IPAddress.Parse(serverip[0]), Convert.ToInt32(serverip[1]), true);
                    IsTourney = false;
                }
                else
                {
                    // In a tournament, the table name is the tournament name, and both TourneyName
                    // and TableName get it in one chained assignment.
                    TourneyID = Convert.ToString(tempObj.Tournamentid);
                    TourneyName = TableName = tempObj.TournamentName;

                    // CurrentLevel uses the same "small/big" form as Blinds, so "50/100" gives
                    // SmallBlind 50 and BigBlind 100.
                    SmallBlind = Convert.ToDouble(tempObj.CurrentLevel.Split('/')[0]);
                    BigBlind = Convert.ToDouble(tempObj.CurrentLevel.Split('/')[1]);
                    tableid = tempObj.tableid;
                    // A tournament table always gets MoneyType "R" and StakeType "NL", whatever
                    // tempObj holds.
                    MoneyType = "R";
                    GameID = tempObj.GameID;
                    StakeType = "NL";
                    TourneyIP = tempObj.TourneyIP;
                    TourneyPORT = tempObj.TourneyPORT;
                    // GameID "9" or "11" marks the tournament type "M", and every other tournament
                    // GameID gets "S".
                    if (tempObj.GameID == "9" || tempObj.GameID == "11")
                        TourneyType = "M";
                    else
                        TourneyType = "S";
                    Maxplayers = tempObj.Maxplayers;
                    IsTourney = true;
                    TableDetails = TourneyID + "  " + TableName;
                    // For TourneyName "Cup", TourneyID "7" and tableid "3", this yields "Cup
                    // [7-3]".
                    TableNameId = string.Format("{0} [{1}-{2}]", TourneyName, TourneyID, tableid);
                    // Tournament tables connect to the address and port carried in tempObj instead
                    // of looking one up by game type.
                    objAsyncSocketClient = new AsyncSocketClient(IPAddress.Parse(TourneyIP), Convert.ToInt32(TourneyPORT), true);
                }
                // The animation duration is set before any socket work, so it takes effect even if
                // connecting fails later.
                SetAnimationDuration(true);
                try
                {
                    // Handlers are attached and JOINTBL is sent only if the client reports
                    // Connected right away. Otherwise the timer below retries on a later tick.
                    if (objAsyncSocketClient.Connected)
                    {

                        // The async lambda wraps the awaited handler so that it fits the event's
                        // delegate type.
                        objAsyncSocketClient.OnCommandReceived += async obj => await ObjAsyncSocketClient_CommandReceivedAsync(obj);
                        objAsyncSocketClient.OnDisconnected += ObjAsyncSocketClient_Disconnected;
                        objAsyncSocketClient.OnConnected += ObjAsyncSocketClient_OnConnected;
                        // The cash join line has eight tab-separated fields ending in a newline:
                        // email, GameID, tableid, MoneyType, StakeType, Maxplayers, MyIPAddress
                        // and UserId. The tournament line has six fields, with TourneyID and
                        // TourneyIP in place of the game and stake fields.
                        if (GameID == "1" || GameID == "13" || GameID == "2" || GameID == "14" || GameID == "3" || GameID == "6" || GameID == "18" || GameID == "19" || GameID == "20" || GameID == "21" || GameID == "23" || GameID == "24" || GameID == "25" || GameID == "26")
                            objAsyncSocketClient.SendCommand.Execute(string.Format("JOINTBL\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\n",
                                App.objMainUserViewModel.UserEmail, GameID, tableid, MoneyType, StakeType,
                                Maxplayers, MyIPAddress, App.objMainUserViewModel.UserId));
                        else
                            objAsyncSocketClient.SendCommand.Execute(string.Format("JOINTBL\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\n",
                       App.objMainUserViewModel.UserEmail, TourneyID, tableid, TourneyIP, MyIPAddress, App.objMainUserViewModel.UserId));

                    }


                }
                catch (Exception ex)
                {
                    // This inner catch only logs, so a failure while wiring events or sending the
                    // join line still lets the reconnect timer start.
                    TraceLog("Error GameViewModel Create SocketEvents " + ex.Message);
                }
                try
                {
                    // The timer callback runs every five seconds. It handles three cases: a client
                    // whose socket is no longer connected, a client with no socket, and no client
                    // at all. Once isCloseApplication is set, none of these branches run, but the
                    // callback keeps returning true.
                    Device.StartTimer(TimeSpan.FromSeconds(5), () =>
                    {
                        if (objAsyncSocketClient != null && !isCloseApplication)
                        {

                            if (objAsyncSocketClient.ObjSocket != null)
                            {
                                if (!objAsyncSocketClient.ObjSocket.Connected)
                                {
                                    // Disconnect can throw SocketException on a socket that is
                                    // already down. The exception is swallowed so that Close and
                                    // the reset below still run.
                                    try { objAsyncSocketClient.ObjSocket.Disconnect(false); } catch (SocketException) { }
                                    objAsyncSocketClient.ObjSocket.Close();
                                    objAsyncSocketClient.ObjSocket = null;
                                    // The old client is marked disconnected, detached from the
                                    // handlers and set to null before a replacement is built in
                                    // the same tick.
                                    objAsyncSocketClient.Connected = false;
                                    objAsyncSocketClient.OnCommandReceived -= async obj => await ObjAsyncSocketClient_CommandReceivedAsync(obj);
                                    objAsyncSocketClient.OnDisconnected -= ObjAsyncSocketClient_Disconnected;
                                    objAsyncSocketClient.OnConnected -= ObjAsyncSocketClient_OnConnected;
                                    objAsyncSocketClient = null;
                                    // NoInternetConnection is raised with true before every
                                    // reconnect attempt and with false only after the new socket
                                    // reports connected.
                                    NoInternetConnection.Invoke(true);
                                    // Here only GameID 8, 9, 10 or 11 uses the tournament
                                    // endpoint. Every other ID goes through GetServerIPPort, which
                                    // is a different split from the fourteen-ID list used for the
                                    // join line.
                                    if (GameID == "8" || GameID == "9" || GameID == "10" || GameID == "11" )
                                    {
                                        objAsyncSocketClient = new AsyncSocketClient(IPAddress.Parse(TourneyIP), Convert.ToInt32(TourneyPORT), true);
                                    }
                                    else
                                    {
                                        string[] serverip = GetServerIPPort((GameType)Convert.ToInt32(GameID));
                                        objAsyncSocketClient = new AsyncSocketClient(IPAddress.Parse(serverip[0]), Convert.ToInt32(serverip[1]), true);
                                    }
                                    // If the fresh socket is not connected, nothing more happens
                                    // this tick. The next tick finds the client in one of the
                                    // three cases and tries again.
                                    if (objAsyncSocketClient.ObjSocket.Connected)
                                    {
                                        objAsyncSocketClient.Connected = true;

                                        if (objAsyncSocketClient.Connected)
                                        {

                                            NoInternetConnection.Invoke(false);
                                            // The new client needs its own event subscriptions,
                                            // and the table has to be joined again on the new
                                            // connection, which is why the JOINTBL line is sent
                                            // again.
                                            objAsyncSocketClient.OnCommandReceived += async obj => await ObjAsyncSocketClient_CommandReceivedAsync(obj);
                                            objAsyncSocketClient.OnDisconnected += ObjAsyncSocketClient_Disconnected;
                                            objAsyncSocketClient.OnConnected += ObjAsyncSocketClient_OnConnected;

                                            if (GameID == "1" || GameID == "13" || GameID == "2" || GameID == "14" || GameID == "3" || GameID == "6" || GameID == "18" || GameID == "19" || GameID == "20" || GameID == "21" || GameID == "23" || GameID == "24" || GameID == "25" || GameID == "26")
                                                objAsyncSocketClient.SendCommand.Execute(string.Format("JOINTBL\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\n",
                                                    App.objMainUserViewModel.UserEmail, GameID, tableid, MoneyType, StakeType,
                                                    Maxplayers, MyIPAddress, App.objMainUserViewModel.UserId));
                                            else
                                                objAsyncSocketClient.SendCommand.Execute(string.Format("JOINTBL\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\n",
                                           App.objMainUserViewModel.UserEmail, TourneyID, tableid, TourneyIP, MyIPAddress, App.objMainUserViewModel.UserId));
                                        }
                                    }
                                }
                            }
                            else if (objAsyncSocketClient.ObjSocket == null && !isCloseApplication)
                            {
                                // This branch covers a client object whose socket is null, so
                                // there is nothing to close. A new client simply replaces it.
                                NoInternetConnection.Invoke(true);
                                if (GameID == "8" || GameID == "9" || GameID == "10" || GameID == "11")
                                {
                                    objAsyncSocketClient = new AsyncSocketClient(IPAddress.Parse(TourneyIP), Convert.ToInt32(TourneyPORT), true);
                                }
                                else
                                {
                                    string[] serverip = GetServerIPPort((GameType)Convert.ToInt32(GameID));
                                    objAsyncSocketClient = new AsyncSocketClient(IPAddress.Parse(serverip[0]), Convert.ToInt32(serverip[1]), true);
                                }
                                if (objAsyncSocketClient.ObjSocket.Connected)
                                {
                                    objAsyncSocketClient.Connected = true;

                                    if (objAsyncSocketClient.Connected)
                                    {

                                        NoInternetConnection.Invoke(false);

                                        objAsyncSocketClient.OnCommandReceived += async obj => await ObjAsyncSocketClient_CommandReceivedAsync(obj);
                                        objAsyncSocketClient.OnDisconnected += ObjAsyncSocketClient_Disconnected;
                                        objAsyncSocketClient.OnConnected += ObjAsyncSocketClient_OnConnected;

                                        if (GameID == "1" || GameID == "13" || GameID == "2" || GameID == "14" || GameID == "3" || GameID == "6" || GameID == "18" || GameID == "19" || GameID == "20" || GameID == "21" || GameID == "23" || GameID == "24" || GameID == "25" || GameID == "26")
                                            objAsyncSocketClient.SendCommand.Execute(string.Format("JOINTBL\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\n",
                                                App.objMainUserViewModel.UserEmail, GameID, tableid, MoneyType, StakeType,
                                                Maxplayers, MyIPAddress, App.objMainUserViewModel.UserId));
                                        else
                                            objAsyncSocketClient.SendCommand.Execute(string.Format("JOINTBL\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\n",
                                   App.objMainUserViewModel.UserEmail, TourneyID, tableid, TourneyIP, MyIPAddress, App.objMainUserViewModel.UserId));

                                    }
                                }

                            }

                        }
                        else if (objAsyncSocketClient == null && !isCloseApplication)
                        {
                            // This branch is reached when no client exists, for example after a
                            // failed attempt left objAsyncSocketClient null.
                            NoInternetConnection.Invoke(true);
                            if (GameID == "8" || GameID == "9" || GameID == "10" || GameID == "11")
                            {

                                objAsyncSocketClient = new AsyncSocketClient(IPAddress.Parse(TourneyIP), Convert.ToInt32(TourneyPORT), true);
                            }
                            else
                            {
                                string[] serverip = GetServerIPPort((GameType)Convert.ToInt32(GameID));
                                objAsyncSocketClient = new AsyncSocketClient(IPAddress.Parse(serverip[0]), Convert.ToInt32(serverip[1]), true);
                            }
                            if (objAsyncSocketClient.ObjSocket.Connected)
                            {
                                objAsyncSocketClient.Connected = true;

                                if (objAsyncSocketClient.Connected)
                                {

                                    NoInternetConnection.Invoke(false);

                                    objAsyncSocketClient.OnCommandReceived += async obj => await ObjAsyncSocketClient_CommandReceivedAsync(obj);
                                    objAsyncSocketClient.OnDisconnected += ObjAsyncSocketClient_Disconnected;
                                    objAsyncSocketClient.OnConnected += ObjAsyncSocketClient_OnConnected;

                                    if (GameID == "1" || GameID == "13" || GameID == "2" || GameID == "14" || GameID == "3" || GameID == "6" || GameID == "18" || GameID == "19" || GameID == "20" || GameID == "21" || GameID == "23" || GameID == "24" || GameID == "25" || GameID == "26")
                                        objAsyncSocketClient.SendCommand.Execute(string.Format("JOINTBL\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\n",
                                            App.objMainUserViewModel.UserEmail, GameID, tableid, MoneyType, StakeType,
                                            Maxplayers, MyIPAddress, App.objMainUserViewModel.UserId));
                                    else
                                        objAsyncSocketClient.SendCommand.Execute(string.Format("JOINTBL\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\n",
                               App.objMainUserViewModel.UserEmail, TourneyID, tableid, TourneyIP, MyIPAddress, App.objMainUserViewModel.UserId));
                                }
                            }
                        }
                        // Returning true keeps Device.StartTimer repeating. Returning false would
                        // stop all further reconnect checks.
                        return true;
                    });
                }
                catch (Exception ex)
                {
                    // The rethrow sends any error from scheduling the timer to the outer catch,
                    // which logs it.
                    throw;
                }
            }
            catch (Exception exe)
            {
                // The outer catch logs the message and lets the constructor return normally, so
                // callers get an object that may be only partly set up and possibly without a
                // timer.
                TraceLog("Error GameViewModel Create Socket " + exe.Message);
            }
        }
        #endregion
    }
}
