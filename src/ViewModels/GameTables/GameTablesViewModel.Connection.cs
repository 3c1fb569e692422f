/*
 * Keeps a game table connected to its game server and turns server text into queued commands.
 * Every disconnect goes to ReconnectSocket, which either stops retrying once isCloseApplication is
 * set or starts a timer. The timer builds a fresh AsyncSocketClient every five seconds until one
 * connects, then rejoins the table with JOINTBL. Incoming text is split into lines, queued on
 * MessageQueue and handed to ProcessAllCommands. objAsyncSocketClient, ReconnectSocketTimer,
 * MessageQueue and isCloseApplication are shared across these paths.
 */
using TelviVia.UtilityClasses;
using TelviVia.Views.GameTables;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TelviVia.ViewModels.GameTables
{
    public partial class GameTablesViewModel : Models.Table
    {
        /// <summary>
        /// Passes the client's network count on to table listeners as a NETWORKCOUNT command with
        /// one string argument, so 3 becomes "3"; the task is already complete when returned.
        /// </summary>
        Task ObjAsyncSocketClient_OnNetworkStateChange(int NetworkCount)
        {
            UpdateGameTableAllCommands?.Invoke(new CmdEventArgs(0, "NETWORKCOUNT", new string[] { NetworkCount.ToString() }));
            return Task.CompletedTask;
        }

        public void CloseSocketConnection()
        {
            // This is set before teardown so that a disconnect event raised afterwards makes
            // ReconnectSocket stop the retry timer instead of reconnecting.
            isCloseApplication = true;
            try
            {
                if (objAsyncSocketClient != null)
                {
                    // Disconnect(false) leaves the socket unusable, so the whole client is dropped
                    // below rather than reused.
                    objAsyncSocketClient.ObjSocket.Disconnect(false);
                    objAsyncSocketClient.ObjSocket.Close();
                    objAsyncSocketClient.ObjSocket = null;
                    objAsyncSocketClient.Connected = false;
                    objAsyncSocketClient.OnCommandReceived -= async (obj) => await ObjAsyncSocketClient_CommandReceivedAsync(obj);
                    objAsyncSocketClient.OnDisconnected -= ObjAsyncSocketClient_Disconnected;
                    objAsyncSocketClient.OnConnected -= ObjAsyncSocketClient_OnConnected;
                    objAsyncSocketClient = null;
                }
                // Cancellation is signalled even when no client existed.
                TokenSource.Cancel();
            }
            catch (Exception Ex)
            {
            }
        }
        /// <summary>
        /// Attaches the received, disconnected and connected handlers to whichever client is
        /// current when it reports a connection.
        /// </summary>
        private void ObjAsyncSocketClient_OnConnected(bool obj)
        {
            objAsyncSocketClient.OnCommandReceived += async (obj1) => await ObjAsyncSocketClient_CommandReceivedAsync(obj1);
            objAsyncSocketClient.OnDisconnected += ObjAsyncSocketClient_Disconnected;
            objAsyncSocketClient.OnConnected += ObjAsyncSocketClient_OnConnected;
        }
        private void ObjAsyncSocketClient_Disconnected(System.Net.Sockets.SocketAsyncEventArgs obj)
        {
            // Every disconnect goes through ReconnectSocket, which checks isCloseApplication to
            // decide whether to retry.
            ReconnectSocket();
        }
        public void ReconnectSocket()
        {
            if (!isCloseApplication)
            {
                try
                {
                    // KeepAliveCounter is reset to 5 on the lost client before its handlers are
                    // detached. NoInternetConnection is called with true here and with false in
                    // SocketReconnect after a successful reconnect.
                    objAsyncSocketClient.KeepAliveCounter = 5;
                    objAsyncSocketClient.OnCommandReceived -= async (obj) => await ObjAsyncSocketClient_CommandReceivedAsync(obj);
                    objAsyncSocketClient.OnDisconnected -= ObjAsyncSocketClient_Disconnected;
                    objAsyncSocketClient.OnConnected -= ObjAsyncSocketClient_OnConnected;
                    NoInternetConnection(true);
                }
                catch (Exception exNoInternet) { }

                try
                {
                    // Lines still queued from the lost connection are discarded so they are not
                    // processed after the table is rejoined.
                    MessageQueue.Clear();
                }
                catch { }
                try
                {
                    // SocketReconnect sets the timer back to null after a success, so the next
                    // disconnect builds a new timer; an existing timer is only restarted.
                    if (ReconnectSocketTimer == null)
                    {
                        SocketReconnect();
                    }
                    else
                    {
                        ReconnectSocketTimer.Start();
                    }
                }
                catch (Exception ex) { }
            }
            else
            {
                // While closing, any pending retry timer is stopped and nothing reconnects.
                if (ReconnectSocketTimer != null)
                    ReconnectSocketTimer.Stop();
            }
        }
        void clearTableOnDisconnection()
        {
            try
            {
                // A synthetic CLEARTABLE line goes through the same splitting and queueing path as
                // server data.
                ObjAsyncSocketClient_CommandReceivedAsync("CLEARTABLE\n");
            }
            catch (Exception Ex) { }
        }
        /// <summary>
        /// Replaces the connection at once, without the retry timer. It sends JOINTBL once if the
        /// new client connects. isStandup is cleared only in that case.
        /// </summary>
        Task SocketReconnectForStandUp()
        {
            try
            {
                if (objAsyncSocketClient != null)
                {
                    if (objAsyncSocketClient.ObjSocket != null)
                    {
                        objAsyncSocketClient.ObjSocket.Disconnect(false);
                        objAsyncSocketClient.ObjSocket.Close();
                        objAsyncSocketClient.ObjSocket = null;
                    }
                    objAsyncSocketClient.Connected = false;
                    objAsyncSocketClient.OnCommandReceived -= async (Newobj) => await ObjAsyncSocketClient_CommandReceivedAsync(Newobj);
                    objAsyncSocketClient.OnDisconnected -= ObjAsyncSocketClient_Disconnected;
                    objAsyncSocketClient.OnConnected -= ObjAsyncSocketClient_OnConnected;
                }
                // Index 0 holds the IP and index 1 the port. Non-tourney tables look them up from
                // the game type parsed from GameID, and tourney tables use TourneyIP and
                // TourneyPORT.
                string[] ServerIPPort;
                if (!IsTourney)
                {
                    ServerIPPort = ModCommon.GetServerIPPort((GameType)Convert.ToInt32(GameID));
                }
                else
                {
                    ServerIPPort = new string[] { TourneyIP, TourneyPORT };
                }
                // Connected is read right after construction, so a server that is down produces a
                // client with handlers never attached.
                objAsyncSocketClient = new AsyncSocketClient(IPAddress.Parse(ServerIPPort[0]), Convert.ToInt32(ServerIPPort[1]), true);
                if (objAsyncSocketClient.Connected)
                {
                    objAsyncSocketClient.OnCommandReceived += async (obj) => await ObjAsyncSocketClient_CommandReceivedAsync(obj);
                    objAsyncSocketClient.OnDisconnected += ObjAsyncSocketClient_Disconnected;
                    objAsyncSocketClient.OnConnected += ObjAsyncSocketClient_OnConnected;
                    Task.Delay(3000);
                    // These GameIDs send the eight-field JOINTBL with game, money type, stake type
                    // and max players. All others send the six-field form with TourneyID and
                    // TourneyIP. AfterReconnect repeats the same list.
                    if (GameID == "1" || GameID == "13" || GameID == "2" || GameID == "14" || GameID == "3" || GameID == "6" || GameID == "18" || GameID == "19" || GameID == "20" || GameID == "21" || GameID == "23" || GameID == "24" || GameID == "25" || GameID == "26")
                    {
                        objAsyncSocketClient.SendCommand.Execute(string.Format("JOINTBL\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\n", App.objMainUserViewModel.UserEmail, GameID, tableid, MoneyType, StakeType, Maxplayers, ModCommon.MyIPAddress, App.objMainUserViewModel.UserId));
                    }
                    else
                    {
                        objAsyncSocketClient.SendCommand.Execute(string.Format("JOINTBL\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\n", App.objMainUserViewModel.UserEmail, TourneyID, tableid, TourneyIP, ModCommon.MyIPAddress, App.objMainUserViewModel.UserId));
                    }
                    isStandup = false;
                }
                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                return Task.CompletedTask;
            }
        }
        Task SocketReconnect()
        {
            try
            {
                // The callback runs every five seconds and builds a new client on each tick until
                // one connects.
                ReconnectSocketTimer = new SharedTimer(TimeSpan.FromSeconds(5), () =>
                {
                    string[] ServerIPPort;
                    if (!IsTourney)
                    {
                        ServerIPPort = ModCommon.GetServerIPPort((GameType)Convert.ToInt32(GameID));
                    }
                    else
                    {
                        ServerIPPort = new string[] { TourneyIP, TourneyPORT };
                    }
                    objAsyncSocketClient = new AsyncSocketClient(IPAddress.Parse(ServerIPPort[0]), Convert.ToInt32(ServerIPPort[1]), true);
                    objAsyncSocketClient.OnCommandReceived += async (reobj) => await ObjAsyncSocketClient_CommandReceivedAsync(reobj);
                    objAsyncSocketClient.OnDisconnected += ObjAsyncSocketClient_Disconnected;
                    objAsyncSocketClient.OnConnected += ObjAsyncSocketClient_OnConnected;
                    objAsyncSocketClient.OnNetworkStateChange += (obj1) => ObjAsyncSocketClient_OnNetworkStateChange(obj1);

                    // On success the timer is stopped, released and nulled before AfterReconnect
                    // rejoins. A later ReconnectSocket then creates a fresh timer.
                    if (objAsyncSocketClient != null)
                    {
                        if (objAsyncSocketClient.Connected)
                        {
                            ReconnectSocketTimer.Stop();
                            ReconnectSocketTimer.ReleaseMemory();
                            ReconnectSocketTimer = null;
                            AfterReconnect();
                            NoInternetConnection(false);
                        }
                        else
                        {
                            // On failure the handlers are detached and the client is disconnected.
                            // The timer keeps running, so the next tick retries with another new
                            // client.
                            objAsyncSocketClient.OnCommandReceived -= async (reobj) => await ObjAsyncSocketClient_CommandReceivedAsync(reobj);
                            objAsyncSocketClient.OnDisconnected -= ObjAsyncSocketClient_Disconnected;
                            objAsyncSocketClient.OnConnected -= ObjAsyncSocketClient_OnConnected;
                            objAsyncSocketClient.OnNetworkStateChange -= (obj1) => ObjAsyncSocketClient_OnNetworkStateChange(obj1);
                            objAsyncSocketClient.Disconnect();
                        }
                    }
                }, false, "203.0.113.2");
                ReconnectSocketTimer.Start();
            }
            catch (Exception ex)
            {
                // Failures while creating or starting the timer are only traced.
                // ReconnectSocketTimer may then stay null.
                ModCommon.TraceLog("Error GameLobby-UpdateGameLobbyTimer " + ex.Message.ToString());
            }
            return Task.CompletedTask;
        }
        /// <summary>
        /// Rejoins the table with the same JOINTBL choice as SocketReconnectForStandUp, but only
        /// when a client exists and reports a connection.
        /// </summary>
        public void AfterReconnect()
        {
            try
            {
                if (objAsyncSocketClient != null && objAsyncSocketClient.Connected)
                {
                    if (GameID == "1" || GameID == "13" || GameID == "2" || GameID == "14" || GameID == "3" || GameID == "6" || GameID == "18" || GameID == "19" || GameID == "20" || GameID == "21" || GameID == "23" || GameID == "24" || GameID == "25" || GameID == "26")
                    {
                        objAsyncSocketClient.SendCommand.Execute(string.Format("JOINTBL\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\n", App.objMainUserViewModel.UserEmail, GameID, tableid, MoneyType, StakeType, Maxplayers, ModCommon.MyIPAddress, App.objMainUserViewModel.UserId));
                    }
                    else
                    {

                        objAsyncSocketClient.SendCommand.Execute(string.Format("JOINTBL\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\n", App.objMainUserViewModel.UserEmail, TourneyID, tableid, TourneyIP, ModCommon.MyIPAddress, App.objMainUserViewModel.UserId));
                    }
                }
            }
            catch (Exception ex) { }
        }
        public async Task ObjAsyncSocketClient_CommandReceivedAsync(string strcmd)
        {
            // Text with no newline is ignored as a whole rather than buffered.
            if (strcmd.Contains("\n"))
            {
                try
                {
                    strcmd = strcmd.Replace("\r", "");
                    // For example, "A\r\nB\n\n" becomes "A\nB\n\n" after the carriage return is
                    // removed. That splits into "A", "B", "" and "", and only A and B are queued.
                    var messages = strcmd.Split('\n').ToList().ToList();
                    foreach (var message in messages)
                    {
                        if (!string.IsNullOrWhiteSpace(message))
                        {
                            MessageQueue.Enqueue(message);
                        }
                    }
                    // All queued lines, including any left from earlier calls, are processed after
                    // each chunk is queued.
                    await ProcessAllCommands();
                }
                catch (Exception Ex)
                {

                }
            }
        }
    }
}
