/*
 * The constructor connects synchronously, then starts a receive loop that keeps one read
 * outstanding at a time. Each completed read is decoded and appended to PendingText. Every
 * complete line gathered so far goes to OnCommandReceived, the partial tail is kept, and the next
 * read is posted. Outgoing text goes through SendCommand. A failed send, a failed read or a closed
 * connection each raise OnDisconnected at most once. Disconnect closes the socket without raising
 * that event.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Input;
using Xamarin.Forms;

namespace TelviVia.UtilityClasses
{
    /// <summary>
    /// TCP client of the lobby and game servers. Lines are tab-separated fields ending in "\n".
    /// The constructor connects at once; whole lines received are handed to OnCommandReceived,
    /// one chunk a read, each chunk ending in "\n".
    /// </summary>
    public class AsyncSocketClient
    {
        public Socket ObjSocket { get; set; }
        public bool Connected { get; set; }
        public int KeepAliveCounter { get; set; }
        public ICommand SendCommand { get; private set; }

        public event Action<string> OnCommandReceived;
        public event Action<SocketAsyncEventArgs> OnDisconnected;
        public event Action<bool> OnConnected;
        public event Action<int> OnNetworkStateChange;

        /// <summary>
        /// One buffer is reused by every read. This works because the next read is posted only
        /// after the previous one has been processed.
        /// </summary>
        private readonly byte[] ReceiveBuffer = new byte[8192];
        /// <summary>
        /// Holds the text after the last newline until the rest of that line arrives.
        /// </summary>
        private readonly StringBuilder PendingText = new StringBuilder();

        public AsyncSocketClient(IPAddress address, int port, bool isReconnectable)
        {
            SendCommand = new Command<string>(Send);
            try
            {
                ObjSocket = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                // Blocks the calling thread until the connection succeeds or fails. On failure
                // Connected stays false and no receive is started.
                ObjSocket.Connect(new IPEndPoint(address, port));
                Connected = true;
                BeginReceive();
            }
            catch (Exception ex)
            {
                Connected = false;
                ModCommon.TraceLog("Error AsyncSocketClient-Connect " + ex.Message);
            }
        }

        private void Send(string text)
        {
            try
            {
                Socket socket = ObjSocket;
                if (socket == null || !Connected || string.IsNullOrEmpty(text))
                {
                    return;
                }
                // No newline is added here, so the caller's text has to end each line itself.
                socket.Send(Encoding.UTF8.GetBytes(text));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AsyncSocketClient-Send " + ex.Message);
                RaiseDisconnected(null);
            }
        }

        private void BeginReceive()
        {
            SocketAsyncEventArgs args = new SocketAsyncEventArgs();
            args.SetBuffer(ReceiveBuffer, 0, ReceiveBuffer.Length);
            args.Completed += (s, e) => ProcessReceive(e);
            Socket socket = ObjSocket;
            // ReceiveAsync returns false when the read completed at once; Completed then does not
            // fire, so the result is processed here directly.
            if (socket != null && !socket.ReceiveAsync(args))
            {
                ProcessReceive(args);
            }
        }

        private void ProcessReceive(SocketAsyncEventArgs args)
        {
            // A read of zero bytes means the other side closed the connection.
            if (args.SocketError != SocketError.Success || args.BytesTransferred == 0)
            {
                RaiseDisconnected(args);
                return;
            }
            PendingText.Append(Encoding.UTF8.GetString(args.Buffer, 0, args.BytesTransferred));
            string text = PendingText.ToString();
            // Example: pending "A\tB\nC\t" passes "A\tB\n" on and keeps "C\t" for the next read.
            // With no newline at all, nothing is passed on.
            int lastLineEnd = text.LastIndexOf('\n');
            if (lastLineEnd >= 0)
            {
                PendingText.Remove(0, lastLineEnd + 1);
                try
                {
                    // A handler exception is logged and does not stop the receive loop.
                    OnCommandReceived?.Invoke(text.Substring(0, lastLineEnd + 1));
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error AsyncSocketClient-OnCommandReceived " + ex.Message);
                }
            }
            try
            {
                // After Disconnect, ObjSocket is null, so BeginReceive posts nothing and the loop
                // ends.
                BeginReceive();
            }
            catch (Exception)
            {
                RaiseDisconnected(args);
            }
        }

        private void RaiseDisconnected(SocketAsyncEventArgs args)
        {
            // This guard raises the event at most once per connection. Disconnect sets Connected
            // to false first, so a read failure caused by its close raises nothing.
            if (!Connected)
            {
                return;
            }
            Connected = false;
            OnDisconnected?.Invoke(args);
        }

        public void Disconnect()
        {
            try
            {
                Connected = false;
                if (ObjSocket != null)
                {
                    ObjSocket.Shutdown(SocketShutdown.Both);
                    ObjSocket.Close();
                    ObjSocket = null;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AsyncSocketClient-Disconnect " + ex.Message);
            }
        }
    }
}
