/*
 * Holds the chat's bindable state: font size, player chat colour, the message and dealer-log
 * collections, and the outgoing text, each setter routed through SetProperty.
 */
using System.Collections.ObjectModel;
using TelviVia.Models;

namespace TelviVia.ViewModels.Chat
{
    /// <summary>
    /// The table chat: the players' lines, the dealer log and the line being typed.
    /// </summary>
    public class MainChatViewModel : ChangePropertyClass
    {
        string _ChatFontSize;
        string _PlayerChatColor;
        string _OutGoingText = string.Empty;

        public string ChatFontSize { get { return _ChatFontSize; } set { SetProperty(ref _ChatFontSize, value); } }
        public string PlayerChatColor { get { return _PlayerChatColor; } set { SetProperty(ref _PlayerChatColor, value); } }
        /// <summary>
        /// Get-only and created once, so views bound to these collections keep the same instance
        /// while items are added or removed.
        /// </summary>
        public ObservableCollection<Message> Messages { get; } = new ObservableCollection<Message>();
        public ObservableCollection<AdminMessage> AdminMessages { get; } = new ObservableCollection<AdminMessage>();
        /// <summary>
        /// A null assignment is stored as an empty string, so OutGoingText is never null.
        /// </summary>
        public string OutGoingText { get { return _OutGoingText; } set { SetProperty(ref _OutGoingText, value ?? string.Empty); } }
    }
}
