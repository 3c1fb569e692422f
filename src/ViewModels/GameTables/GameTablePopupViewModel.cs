/*
 * Holds the state shown by the game table's popups. It keeps the hand-history header (hand number,
 * start date, blinds, tournament id), the profile popup's player data, six note colours, and the
 * player's career figures. GetProfileDataOnTable fills those figures from the web API. Every
 * property except the six note colours raises change notifications through SetProperty, so the
 * open popup refreshes as values arrive.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.WebCall;
using Xamarin.Forms;

namespace TelviVia.ViewModels.GameTables
{
    /// <summary>
    /// The view model of the table's popups; the hand history shows the hand on view through it,
    /// the profile popups the player, the note colours and the player's figures.
    /// </summary>
    public class GameTablePopupViewModel : ChangePropertyClass
    {
        #region Hand history
        /// <summary>
        /// These hand-history values are set from outside this class and only shown; none of them
        /// is parsed or checked here.
        /// </summary>
        string _HHCurentHandNo;
        string _HHCurentHandStartDate;
        string _HHCurentHandBlinds;
        string _HHTourId;

        public string HHCurentHandNo
        {
            get { return _HHCurentHandNo; }
            set { SetProperty(ref _HHCurentHandNo, value); }
        }

        public string HHCurentHandStartDate
        {
            get { return _HHCurentHandStartDate; }
            set { SetProperty(ref _HHCurentHandStartDate, value); }
        }

        public string HHCurentHandBlinds
        {
            get { return _HHCurentHandBlinds; }
            set { SetProperty(ref _HHCurentHandBlinds, value); }
        }

        public string HHTourId
        {
            get { return _HHTourId; }
            set { SetProperty(ref _HHTourId, value); }
        }
        #endregion

        #region Player profile and note
        string _lblUserName;
        int _lblUserId;
        string _PlayerImageURL;
        /// <summary>
        /// These start as empty strings rather than null, so a binding reads "" before any note is
        /// loaded.
        /// </summary>
        string _NoteColorCode = "";
        string _TagText = "";
        /// <summary>
        /// Stays transparent until a colour is assigned.
        /// </summary>
        Color _PlayerCodeColor = Color.Transparent;
        bool _IsPlayerMute;
        double _Career_VIPI;
        /// <summary>
        /// The career figures start as "0", so the popup shows zeros until GetProfileDataOnTable
        /// brings a successful answer.
        /// </summary>
        string _Career_TotalHands = "0";
        string _Career_TotalGames = "0";
        string _Career_Winner = "0";
        string _Career_Fish = "0";
        string _lblEmojiCount;
        string _lblTimeBankCount;

        /// <summary>
        /// The six note colours are plain auto-properties with no change notification, so a binding
        /// sees only the value present when it reads.
        /// </summary>
        public string FNoteColor { get; set; }
        public string SNoteColor { get; set; }
        public string TNoteColor { get; set; }
        public string FourNoteColor { get; set; }
        public string FifthNoteColor { get; set; }
        public string SixNoteColor { get; set; }

        public string lblUserName { get { return _lblUserName; } set { SetProperty(ref _lblUserName, value); } }
        /// <summary>
        /// The player's id: the key of the player's note in SettingsImplementationChanges.ObjPlayerNote.
        /// </summary>
        public int lblUserId { get { return _lblUserId; } set { SetProperty(ref _lblUserId, value); } }
        public string PlayerImageURL { get { return _PlayerImageURL; } set { SetProperty(ref _PlayerImageURL, value); } }
        public string NoteColorCode { get { return _NoteColorCode; } set { SetProperty(ref _NoteColorCode, value); } }
        public string TagText { get { return _TagText; } set { SetProperty(ref _TagText, value); } }
        public Color PlayerCodeColor { get { return _PlayerCodeColor; } set { SetProperty(ref _PlayerCodeColor, value); } }
        public bool IsPlayerMute { get { return _IsPlayerMute; } set { SetProperty(ref _IsPlayerMute, value); } }
        public double Career_VIPI { get { return _Career_VIPI; } set { SetProperty(ref _Career_VIPI, value); } }
        public string Career_TotalHands { get { return _Career_TotalHands; } set { SetProperty(ref _Career_TotalHands, value); } }
        public string Career_TotalGames { get { return _Career_TotalGames; } set { SetProperty(ref _Career_TotalGames, value); } }
        public string Career_Winner { get { return _Career_Winner; } set { SetProperty(ref _Career_Winner, value); } }
        public string Career_Fish { get { return _Career_Fish; } set { SetProperty(ref _Career_Fish, value); } }
        public string lblEmojiCount { get { return _lblEmojiCount; } set { SetProperty(ref _lblEmojiCount, value); } }
        public string lblTimeBankCount { get { return _lblTimeBankCount; } set { SetProperty(ref _lblTimeBankCount, value); } }

        /// <summary>
        /// The player's figures at the tables (web API GetProfileDataOnTable by user id): VPIP,
        /// hands, games, winning and losing games. Null when the call fails.
        /// </summary>
        public async Task<ProfileDataOnTable> GetProfileDataOnTable(object UserId)
        {
            ProfileDataOnTable data = null;
            try
            {
                // The id is sent as text. Convert.ToString turns a null UserId into an empty
                // string, so the call is still made.
                string result = await WebServiceCall.GetDataFromAPI("GetProfileDataOnTable", new { UserId = Convert.ToString(UserId) });
                // A null result from the web call skips deserialization and leaves data null.
                data = result == null ? null : JsonConvert.DeserializeObject<ProfileDataOnTable>(result);
                // The figures are copied only from an answer whose Status is exactly "Success".
                // Any other answer leaves the previous figures, or the "0" defaults, in place.
                if (data != null && data.Status == "Success")
                {
                    Career_VIPI = data.VPIP;
                    Career_TotalHands = data.TotalHands.ToString();
                    Career_TotalGames = data.TotalGames.ToString();
                    Career_Winner = data.Winner.ToString();
                    Career_Fish = data.Fish.ToString();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTablePopupViewModel-GetProfileDataOnTable " + ex.Message);
            }
            // A parsed answer is returned even when its Status isn't "Success", so the caller can
            // read the status itself.
            return data;
        }
        #endregion
    }
}
