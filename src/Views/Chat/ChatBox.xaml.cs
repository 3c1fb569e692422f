/*
 * A chat popup for a game table that keeps two lists: player chat and a dealer feed of game and
 * chat lines. Typed text is packed into a "SENDCHAT" command array and raised through ChatCommand,
 * while incoming chat arrives in ReceiveChat as sender, text and avatar, goes into the player list
 * and is mirrored into the feed. In this class, feed entries are added only by raising
 * ChatMsgUpdate, whose own handler appends each one and drops the oldest once a screen-height cap
 * is passed. Two tab buttons switch which list shows, and on Android each list scrolls to its
 * newest item whenever it changes.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels.Chat;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace TelviVia.Views.Chat
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatBox : PopupPage, IDisposable
    {
        /// <summary>
        /// Cleared when the page disappears.
        /// </summary>
        public bool IsPageOpen;
        private double MaxScreenHeight;
        /// <summary>
        /// Set only on Android; elsewhere it stays 0, which turns off trimming in
        /// ChatBox_ChatMsgUpdate.
        /// </summary>
        private int MaxMsgCount;
        /// <summary>
        /// Raised with the command array built in OnMessageSend; with no subscriber the text is
        /// still cleared but goes nowhere.
        /// </summary>
        public event ChatCommandDelegate ChatCommand;
        bool disposed = false;
        /// <summary>
        /// The constructor subscribes the class's own handler, so raising this event is what
        /// appends to the feed; outside subscribers, if any, get the same message.
        /// </summary>
        public event ChatAddDelegate ChatMsgUpdate;
        MainChatViewModel vm = new MainChatViewModel();
        string outgoingText = string.Empty;
        private System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);
        public ChatBox()
        {
            vm.ChatFontSize = SettingsImplementationChanges.ChatFontSize;
            vm.PlayerChatColor = SettingsImplementationChanges.PColor;
            BindingContext = vm;
            // Subscribed before any message can arrive, so ReceiveChat and AddMessagesToChat reach
            // the feed from the start.
            ChatMsgUpdate += ChatBox_ChatMsgUpdate;
            InitializeComponent();
            if (Device.RuntimePlatform == "Android")
            {
                vm.Messages.CollectionChanged += (sender, e) =>
                {
                    // CollectionChanged may fire off the UI thread, so scrolling is dispatched to
                    // the main thread; the last item is read at dispatch time, so removals also
                    // trigger a scroll to the current newest item.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            var lastMessage = vm.Messages.LastOrDefault();
                            MessagesListView.ScrollTo(lastMessage, ScrollToPosition.MakeVisible, false);
                        }
                        catch (Exception ex)
                        {
                            ModCommon.TraceLog("Error Messages CollectionChanged " + ex.Message + ex.StackTrace);
                        }

                    });
                };
                vm.AdminMessages.CollectionChanged += (s, e) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            var lastMessage = vm.AdminMessages.LastOrDefault();
                            AdminChatListView.ScrollTo(lastMessage, ScrollToPosition.MakeVisible, false);
                        }
                        catch (Exception ex)
                        {
                            ModCommon.TraceLog("Error ChatBox CollectionChanged " + ex.Message + ex.StackTrace);
                        }
                        
                    });
                };
                this.MaxScreenHeight = App.DisplayScreenHeight / App.DSF;
                // Integer division first, then doubled: a height of 1920 with a divisor of 3 gives
                // 640, 640 / 20 = 32, so the cap is 64 entries.
                this.MaxMsgCount = ((int)this.MaxScreenHeight / 20) * 2;
            }
        }
        /// <summary>
        /// Appends, then removes at most one oldest entry, so once the cap is reached each add is
        /// matched by one removal and the count stays at the cap. The inner try keeps the added
        /// entry even if trimming fails. It returns a completed task because the delegate type
        /// returns Task.
        /// </summary>
        private Task ChatBox_ChatMsgUpdate(AdminMessage aMessage)
        {
            try
            {
                vm.AdminMessages.Add(aMessage);
                try
                {
                    if (this.MaxMsgCount > 0)
                    {
                        if (vm.AdminMessages.Count > this.MaxMsgCount)
                        {
                            vm.AdminMessages.Remove(vm.AdminMessages.ElementAt(0));
                        }
                    }
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error ChatBox ChatBox_ChatMsgUpdate[INNER] " + ex.Message + ex.StackTrace);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatBox ChatBox_ChatMsgUpdate " + ex.Message + ex.StackTrace);
            }
            return Task.CompletedTask;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on the main thread: switches back to the player tab if the dealer tab was
            // showing, then scrolls both lists to their last item.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // The tab background opacity doubles as the record of which tab is active.
                    if (ImgDealerChatTabBG.Opacity == 1)
                    {
                        ImgPlayerChatTabBG.Opacity = 1;
                        ImgDealerChatTabBG.Opacity = 0;
                        MessagesListView.IsVisible = true;
                        AdminChatListView.IsVisible = false;
                    }
                    if(vm.Messages.Count > 0)
                    {
                        var lastMessage = vm.Messages[vm.Messages.Count - 1];
                        MessagesListView.ScrollTo(lastMessage, ScrollToPosition.MakeVisible, false);
                    }
                    if(vm.AdminMessages.Count > 0)
                    {
                        var lastMessage = vm.AdminMessages[vm.AdminMessages.Count - 1];
                        AdminChatListView.ScrollTo(lastMessage, ScrollToPosition.MakeVisible, false);
                    }
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error Chatbox OnAppearing " + ex.Message + ex.StackTrace);
                }

            });
        }
        public void OnMessageSend(object sender, EventArgs args)
        {
            try
            {
                // A text made only of whitespace sends nothing, but is still cleared below.
                if (!string.IsNullOrEmpty(vm.OutGoingText.ToString().Trim()))
                {
                    if (vm.OutGoingText.Contains("\n"))
                    {
                        // Newlines become "//n" before trimming, so "hi\n" is sent as "hi//n"; a
                        // trailing line break is not trimmed away.
                        vm.OutGoingText = vm.OutGoingText.Replace("\n", "//n");
                    }
                    string[] cmdArray = new string[]
                    {
                        "SENDCHAT",
                        vm.OutGoingText.ToString().Trim()
                    };
                    if (ChatCommand != null)
                    {
                        ChatCommand(cmdArray);
                    }
                }
                // Runs whether or not a message was sent, emptying the entry box.
                vm.OutGoingText = String.Empty;

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnMessageSend " + ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// Expects sender in element 0, text in 1 and avatar in 2; an array shorter than three
        /// throws inside the Message initializer, so nothing is added to either list and only the
        /// error is logged.
        /// </summary>
        public void ReceiveChat(string[] cmdArray)
        {
            try
            {
                bool IsIncoming = false;
                string TimeNPlayerName = "";
                // Own messages match the current user's email and show only the time; others show
                // time, three spaces and the sender, such as "14:05   sender".
                if (App.objMainUserViewModel.UserEmail == cmdArray[0].ToString().Trim())
                {
                    IsIncoming = false;
                    TimeNPlayerName = string.Format("{0:HH:mm}", DateTime.Now);
                }
                else
                {
                    IsIncoming = true;
                    TimeNPlayerName = string.Format("{0:HH:mm}   {1}", DateTime.Now, cmdArray[0].Trim());
                }
                var message = new Message()
                {
                    Text = cmdArray[1].ToString(),
                    IsIncoming = IsIncoming,
                    TimeNPlayerName = TimeNPlayerName,
                    PlayerAvatar = cmdArray[2],
                    ChatFontSize = SettingsImplementationChanges.ChatFontSize,
                    PlayerChatColor = SettingsImplementationChanges.PColor
                };
                vm.Messages.Add(message);
                // The same chat line is copied into the dealer feed as "sender : text" in the
                // player colour, marked as not an admin message.
                var adminmessage = new AdminMessage()
                {
                    TimeNPlayerName = cmdArray[0].Trim(),
                    Text = cmdArray[0].Trim().ToString() + " : " + cmdArray[1].ToString(),
                    IsAdminMessage = false,
                    MessageColor = SettingsImplementationChanges.PColor,
                    AdminMessageFontSize = SettingsImplementationChanges.ChatFontSize
                };
                ChatMsgUpdate?.Invoke(adminmessage);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatBox-ReceiveChat " + ex.Message);
            }
        }
        public void AddMessagesToChat(string message)
        {
            try
            {
                AdminMessage adminmessage = new AdminMessage();
                // Checks run in order and are case-sensitive: any line with "shows" gets the
                // dealer colour even if it also says "won", a "Dealing" line with a '*' falls
                // through to the win checks, and "Win" with a capital matches neither and takes
                // the player colour.
                if ((message.Contains("Dealing") && (!message.Contains('*'))) || message.Contains("shows"))
                {
                    adminmessage.MessageColor = SettingsImplementationChanges.DColor;
                }
                else if (message.Contains("win") || message.Contains("won"))
                {
                    adminmessage.MessageColor = SettingsImplementationChanges.WColor;
                }
                else
                {
                    adminmessage.MessageColor = SettingsImplementationChanges.PColor;
                }
                adminmessage.AdminMessageFontSize = SettingsImplementationChanges.ChatFontSize;
                adminmessage.AdminText = message;
                adminmessage.Text = message;
                adminmessage.IsAdminMessage = true;
                ChatMsgUpdate?.Invoke(adminmessage);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatBox-AddMessagesToChat " + ex.Message);
            }
        }
        /// <summary>
        /// Same trimming rule as the update handler, but the cap comes from the feed list's row
        /// height instead of the fixed 20; each call removes at most one entry.
        /// </summary>
        private void RemoveExtraMessages()
        {
            try
            {
                var MaxMessageCount = (int)(App.DisplayScreenHeight / App.DSF) / AdminChatListView.RowHeight * 2;
                if (MaxMessageCount > 0)
                {
                    if (vm.AdminMessages.Count > MaxMessageCount)
                    {
                        vm.AdminMessages.Remove(vm.AdminMessages.ElementAt(0));
                    }
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatBox-RemoveExtraMessages " + ex.Message);
            }
        }
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            if(PopupNavigation.Instance.PopupStack.Count > 0)
            {
                // Pops whichever popup is on top, which is this page only when it is the topmost
                // one; the task is not awaited.
                PopupNavigation.Instance.PopAsync();
            }
        }
        /// <summary>
        /// Closes the chat when it is on the popup stack (the table closing its popups).
        /// </summary>
        public async Task HideChatBox(object obj)
        {
            try
            {
                // Skips removal when the page is already off the stack, so calling this on a
                // closed chat does nothing.
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                {
                    await PopupNavigation.Instance.RemovePageAsync(this);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatBox-HideChatBox " + ex.Message);
            }
        }
        /// <summary>
        /// Shows the player list and marks its tab; OnAppearing reads these opacities to tell which
        /// tab is active.
        /// </summary>
        void PlayerChat_Clicked(object sender, EventArgs e)
        {
            try
            {
                ImgPlayerChatTabBG.Opacity = 1;
                ImgDealerChatTabBG.Opacity = 0;
                MessagesListView.IsVisible = true;
                AdminChatListView.IsVisible = false;
            }
            catch (Exception ex) { }
        }

        void AdminChat_Clicked(object sender, EventArgs e)
        {
            try
            {
                ImgDealerChatTabBG.Opacity = 1;
                ImgPlayerChatTabBG.Opacity = 0;
                MessagesListView.IsVisible = false;
                AdminChatListView.IsVisible = true;
            }
            catch (Exception ex) { }
        }

        private void TxtMessage_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Longer text is cut to its first 65 characters; setting the bound text raises
                // this handler again with 65 characters, which passes the check.
                if (e.NewTextValue != null && e.NewTextValue.Length > 65)
                {
                    vm.OutGoingText = vm.OutGoingText.Remove(65);
                }

            }
            catch (Exception ex) {
                ModCommon.TraceLog("Error ChatBox-TxtMessage_TextChanged " + ex.Message);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false lets the popup library handle the back button, which closes this
            // popup.
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }

        /// <summary>
        /// The finalizer calls the public Dispose, which also suppresses further finalization.
        /// </summary>
        ~ChatBox()
        {
            Dispose();
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only records that disposal happened; later calls return at once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;
            disposed = true;
        }
    }
}
