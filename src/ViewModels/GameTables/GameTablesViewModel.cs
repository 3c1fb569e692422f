/*
 * Declares the shared state of a partial game-table view model derived from Table. Public delegate
 * fields and events hold callbacks that other code can attach, while counters, flags, a socket
 * client, two timers and private fields keep per-table state. No constructor or method runs here,
 * so each field keeps its initializer or its type's default until other code assigns it.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.CurrentActivity;
using Plugin.SimpleAudioPlayer;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.Views.GameTables;
using SkiaSharp;
using System;
using System.Net.NetworkInformation;
using System.Timers;
using System.Windows.Input;
using Xamarin.Forms;


namespace TelviVia.ViewModels.GameTables
{
    public partial class GameTablesViewModel : Table
    {
        // Public variables
        public Action AnimateCallOut;
        /// <summary>
        /// Each Action field starts as null, so invoking one directly before a handler is assigned
        /// throws a NullReferenceException.
        /// </summary>
        public Action StartProgressBar;
        public Action StartOpenCardAnimation;
        public Action OpenPlayerSeatControlAction;
        public Action SetPlayerSeatControlAction;
        public Action<string[], string> ReserveAction;
        public Action<string[]> MarkReserveAction;
        public Action<int, bool> SetReserveUnReserveAction;
        public Action<string[]> SetPlayerCardsAnimationAction;
        public Action<int, string[]> ShowPlayerCards;
        public Action<int, double> SetPlayerChipsAction;
        public Action SetClearTableAction;
        public Action SetClearTableActionWithAnimation;
        public Action<int, int, int, int> SetTableRoundAction;
        public Action<int, int, int, int> SetRITTableRoundAction;
        public Action<int, int, int, int, int> SetDrawCommunityCards;
        public Action OpenCustomCreditPopup;
        public Action<bool> NoInternetConnection;
        public Action<bool> IsTourneyWatcher;
        public Action<bool> SetDefaultSponserSize;
        public Action<string, string[]> SetAllPlayerAction;
        /// <summary>
        /// The socket client is a public field with no initializer, so it stays null until
        /// assigned.
        /// </summary>
        public AsyncSocketClient objAsyncSocketClient;
        public bool isCloseApplication = false;
        public bool isStandup;
        /// <summary>
        /// Each event is null until a handler subscribes, and raising it then needs a null check.
        /// </summary>
        public event NotifyChildDelegate UpdateGameTable;
        public event NotifyChildDelegate UpdateGameTableMove;
        public event NotifyChildDelegate UpdateGameTableAllCommands;
        public event NotifyChildDelegate UpdateGameTablePlayerCommands;

        public bool IsFocusOnTable;
        public bool IsFold;
        /// <summary>
        /// These counters are doubles that start at 0, whether set explicitly or by default, so a
        /// count of 5 is held as 5.0.
        /// </summary>
        public double TotalHndCount = 0;
        public double BigBlindCount = 0;
        public double SmallBlindCount = 0;
        public double TotalFoldCount;
        public double TotalFlopCount;
        public double TotalWinnerCount;
        public bool IsGameTabActive;

        /// <summary>
        /// Neither timer is created here, so both stay null until assigned.
        /// </summary>
        SharedTimer ReconnectSocketTimer;
        SharedTimer EmojiSendTimer;
        public bool IsAnimating = false;

        bool isrunning = false;
        string _LevelTime;
        /// <summary>
        /// With a protected setter, only this class or a subclass can replace these commands.
        /// </summary>
        public ICommand Animate { protected set; get; }
        public ICommand StartProgress { protected set; get; }
        public ICommand OpenCardAnimation { protected set; get; }
        /// <summary>
        /// These private fields start at false, 0 or null.
        /// </summary>
        private bool _IsPreFlopTable;
        private bool _IsPlayerChipsVisible;
        private bool _IsTourney;
        private int _SeatNoForReserve;
        private string _MyRank;
        private string _TourenyWinnerName;
        public bool IsClearTableWithAnimation = false;

    }
}
