/*
 * Backs the profile and settings pages. Some methods call the web API with the logged-in player's
 * email and store the answer: the settings menu, profile data, feedback, password change, avatar
 * and image upload. Others build pick lists from SettingsImplementationChanges, marking the stored
 * choice through an opacity of 1: sounds, chat colours, table felts and card decks. Feedback and
 * password answers leave their text in Message. Avatar changes update the shared
 * App.objMainUserViewModel so the header follows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.WebCall;

namespace TelviVia.ViewModels.Profile
{
    /// <summary>
    /// View model of the profile and settings pages: the settings list, sound choices, language
    /// and the player's feedback.
    /// </summary>
    public class ProfilePageViewModel : ChangePropertyClass
    {
        #region Settings list
        /// <summary>
        /// Deserialized from the server's list by property name.
        /// </summary>
        public class SettingMenu
        {
            public string SMenuName { get; set; }
            public string SettingMenuName { get; set; }
            public string ImageUrl { get; set; }
        }

        /// <summary>
        /// Matches the top-level object of the GetSettingList answer, which wraps the menu list
        /// under SettingsMenuList.
        /// </summary>
        private class SettingListResult
        {
            public List<SettingMenu> SettingsMenuList { get; set; }
        }

        /// <summary>
        /// A plain property that is replaced whole by ShowSettingList, with no change notification.
        /// </summary>
        public List<SettingMenu> SettingsMenuList { get; set; }

        /// <summary>
        /// The settings entries the server lists for this player.
        /// </summary>
        public async Task ShowSettingList()
        {
            try
            {
                string result = await WebServiceCall.GetDataFromAPI("GetSettingList", new { UserEmail = App.objMainUserViewModel.UserEmail, SkinID = App.objMainUserViewModel.SkinID });
                // A null answer keeps the previous list. An answer without SettingsMenuList sets
                // the list to null.
                if (result != null)
                {
                    SettingsMenuList = JsonConvert.DeserializeObject<SettingListResult>(result).SettingsMenuList;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePageViewModel-ShowSettingList " + ex.Message);
            }
        }
        #endregion

        #region Sound
        /// <summary>
        /// Each entry shows two images whose opacities are always opposite: ImageOpacity1 is 1 when
        /// the sound is off and ImageOpacity2 is 1 when it is on.
        /// </summary>
        public class AllSoundType : ChangePropertyClass
        {
            public string SoundName { get; set; }
            public string SoundID { get; set; }
            private double _ImageOpacity1; public double ImageOpacity1 { get { return _ImageOpacity1; } set { SetProperty(ref _ImageOpacity1, value); } }
            private double _ImageOpacity2; public double ImageOpacity2 { get { return _ImageOpacity2; } set { SetProperty(ref _ImageOpacity2, value); } }
        }

        public ObservableCollection<AllSoundType> SoundList { get; set; }
        public string lblVolume { get; set; }
        public bool IsMuteAll { get; set; }
        public bool IsTurnEnd { get; set; }
        public bool IsCardShuffle { get; set; }
        public bool IsYourTurn { get; set; }
        public bool IsPlayerFold { get; set; }
        public bool IsPlayerBet { get; set; }
        public bool IsPlayerCheck { get; set; }
        public bool IsPlayerAllIn { get; set; }
        public bool IsPlayerRaise { get; set; }
        public bool IsCardDeal { get; set; }
        public bool IsChipMove { get; set; }

        /// <summary>
        /// The table's sounds, each selected as the stored settings say ("Mute All" selects every one).
        /// </summary>
        public Task ShowSoundList()
        {
            // The list order is the display order. SoundID is the code that names each sound; only
            // the names are shown.
            SoundList = new ObservableCollection<AllSoundType>
            {
                Sound("End Turn", "ENDTURN", SettingsImplementationChanges.IsTurnEnd),
                Sound("Card Shuffle", "CARDSHUFF", SettingsImplementationChanges.IsCardShuffle),
                Sound("Your Turn", "YOURTURN", SettingsImplementationChanges.IsYourTurn),
                Sound("Chip Move", "POT", SettingsImplementationChanges.IsChipMove),
                Sound("Card Deal", "DEALCARD", SettingsImplementationChanges.IsCardDeal),
                Sound("Check", "CHECK", SettingsImplementationChanges.IsPlayerCheck),
                Sound("Bet", "BET", SettingsImplementationChanges.IsPlayerBet),
                Sound("Raise", "RAISE", SettingsImplementationChanges.IsPlayerRaise),
                Sound("Fold", "FOLD", SettingsImplementationChanges.IsPlayerFold),
                Sound("All In", "ALLIN", SettingsImplementationChanges.IsPlayerAllIn),
            };
            // The work is synchronous; the completed task only lets callers await it like the
            // web-backed methods.
            return Task.CompletedTask;
        }

        private static AllSoundType Sound(string name, string id, bool selected)
        {
            // Mute All overrides each stored flag. For example, with IsMuteAll true and
            // IsPlayerFold false, Fold still comes out selected: ImageOpacity1 0 and ImageOpacity2
            // 1.
            selected = selected || SettingsImplementationChanges.IsMuteAll;
            return new AllSoundType { SoundName = name, SoundID = id, ImageOpacity1 = selected ? 0 : 1, ImageOpacity2 = selected ? 1 : 0 };
        }
        #endregion

        #region Language
        private string _SelectedLang; public string SelectedLang { get { return _SelectedLang; } set { SetProperty(ref _SelectedLang, value); } }
        #endregion

        #region Feedback
        private string _FeedbackType; public string FeedbackType { get { return _FeedbackType; } set { SetProperty(ref _FeedbackType, value); } }
        private string _FeedbackMessage; public string FeedbackMessage { get { return _FeedbackMessage; } set { SetProperty(ref _FeedbackMessage, value); } }

        /// <summary>
        /// Sends the player's feedback; true when the server took it. The server's message goes to Message.
        /// </summary>
        public async Task<bool> SendFeedBack()
        {
            try
            {
                string result = await WebServiceCall.GetDataFromAPI("SendFeedback", new { UserEmail = App.objMainUserViewModel.UserEmail, FeedbackType, Message = FeedbackMessage });
                if (result != null)
                {
                    dynamic answer = JsonConvert.DeserializeObject(result);
                    Message = (string)answer.Message;
                    // Success needs the Status text to be exactly "Success".
                    return (string)answer.Status == "Success";
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePageViewModel-SendFeedBack " + ex.Message);
            }
            // Reached on a null answer or an exception; Message then keeps its previous text.
            return false;
        }

        /// <summary>
        /// SendFeedBack and ChangePassword share this property, so it holds whichever answer came
        /// last.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Changes the player's password; true when the server took the old one. The server's message goes to Message.
        /// </summary>
        public async Task<bool> ChangePassword(string oldPassword, string newPassword)
        {
            try
            {
                // The old and new passwords are sent as typed; nothing here checks them first.
                string result = await WebServiceCall.GetDataFromAPI("ChangePassword", new { UserEmail = App.objMainUserViewModel.UserEmail, OldPassword = oldPassword, NewPassword = newPassword });
                if (result != null)
                {
                    dynamic answer = JsonConvert.DeserializeObject(result);
                    Message = (string)answer.Message;
                    return (string)answer.Status == "Success";
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePageViewModel-ChangePassword " + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// The feedback this player has sent.
        /// </summary>
        public async Task<FeedBackData> BindFeedBackList()
        {
            try
            {
                string result = await WebServiceCall.GetDataFromAPI("GetFeedbackList", new { UserEmail = App.objMainUserViewModel.UserEmail });
                if (result != null)
                {
                    // Returns the whole deserialized answer; null on a null answer or an error.
                    return JsonConvert.DeserializeObject<FeedBackData>(result);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePageViewModel-BindFeedBackList " + ex.Message);
            }
            return null;
        }
        #endregion

        #region Chat colours
        /// <summary>
        /// For colours, SoundID holds the colour's index in ChatColors as text.
        /// </summary>
        public class ChooseColor : ChangePropertyClass
        {
            public string SoundID { get; set; }
            public string BackColor { get; set; }
            private double _ImageOpacity2; public double ImageOpacity2 { get { return _ImageOpacity2; } set { SetProperty(ref _ImageOpacity2, value); } }
        }

        /// <summary>
        /// The array order is the display order, and each index becomes that entry's SoundID.
        /// </summary>
        private static readonly string[] ChatColors = { "#00ffff", "#FFFFFF", "#FFD700", "#FF6347", "#7CFC00", "#FF69B4", "#1E90FF", "#FFA500", "#C0C0C0" };

        /// <summary>
        /// These public lists are replaced whole by the Show…ColorList methods, with no change
        /// notification.
        /// </summary>
        public ObservableCollection<ChooseColor> _ChooseDealerColor { get; set; }
        public ObservableCollection<ChooseColor> _ChoosePlayerColor { get; set; }
        public ObservableCollection<ChooseColor> _ChooseWinningTextColor { get; set; }

        private string _SelectedDealerColor; public string SelectedDealerColor { get { return _SelectedDealerColor; } set { SetProperty(ref _SelectedDealerColor, value); } }
        private string _SelectedPlayerColor; public string SelectedPlayerColor { get { return _SelectedPlayerColor; } set { SetProperty(ref _SelectedPlayerColor, value); } }
        private string _SelectedWinningTextColor; public string SelectedWinningTextColor { get { return _SelectedWinningTextColor; } set { SetProperty(ref _SelectedWinningTextColor, value); } }
        private string _SelectedFontColor; public string SelectedFontColor { get { return _SelectedFontColor; } set { SetProperty(ref _SelectedFontColor, value); } }
        private string _SelectedThemeColor; public string SelectedThemeColor { get { return _SelectedThemeColor; } set { SetProperty(ref _SelectedThemeColor, value); } }
        private string _ChatFontSizeText; public string ChatFontSizeText { get { return _ChatFontSizeText; } set { SetProperty(ref _ChatFontSizeText, value); } }
        private string _ChatFontSize; public string ChatFontSize { get { return _ChatFontSize; } set { SetProperty(ref _ChatFontSize, value); } }
        private bool _DisableEmo; public bool DisableEmo { get { return _DisableEmo; } set { SetProperty(ref _DisableEmo, value); } }

        /// <summary>
        /// The chat colours, the stored one ticked.
        /// </summary>
        private static ObservableCollection<ChooseColor> ColorList(string selected)
        {
            var list = new ObservableCollection<ChooseColor>();
            // For a stored "#ffffff" the second entry, SoundID "1", gets opacity 1, because the
            // match ignores case. A stored value not in the array ticks nothing.
            for (int i = 0; i < ChatColors.Length; i++)
            {
                list.Add(new ChooseColor { SoundID = i.ToString(), BackColor = ChatColors[i], ImageOpacity2 = string.Equals(ChatColors[i], selected, StringComparison.OrdinalIgnoreCase) ? 1 : 0 });
            }
            return list;
        }

        public Task ShowDealerColorList()
        {
            // The dealer, player and winning-text lists each start from their own stored setting:
            // DColor, PColor and WColor.
            _ChooseDealerColor = ColorList(SettingsImplementationChanges.DColor);
            return Task.CompletedTask;
        }

        public Task ShowPlayerColorList()
        {
            _ChoosePlayerColor = ColorList(SettingsImplementationChanges.PColor);
            return Task.CompletedTask;
        }

        public Task ShowWinningTextColorList()
        {
            _ChooseWinningTextColor = ColorList(SettingsImplementationChanges.WColor);
            return Task.CompletedTask;
        }
        #endregion

        #region Theme
        public class TableTheme : ChangePropertyClass
        {
            public string TableName { get; set; }
            public string TableImage { get; set; }
            public string TableDisplayName { get; set; }
            private double _ImageOpacity2; public double ImageOpacity2 { get { return _ImageOpacity2; } set { SetProperty(ref _ImageOpacity2, value); } }
        }

        public class FaceCardTheme : ChangePropertyClass
        {
            public string CardName { get; set; }
            public string FaceCardImage { get; set; }
            public string FaceCardDisplayName { get; set; }
            private double _ImageOpacity2; public double ImageOpacity2 { get { return _ImageOpacity2; } set { SetProperty(ref _ImageOpacity2, value); } }
        }

        public class BackCardTheme : ChangePropertyClass
        {
            public string BackCardName { get; set; }
            public string BackCardImage { get; set; }
            public string BackCardDisplayName { get; set; }
            private double _ImageOpacity2; public double ImageOpacity2 { get { return _ImageOpacity2; } set { SetProperty(ref _ImageOpacity2, value); } }
        }

        public ObservableCollection<TableTheme> TableList { get; set; }
        public ObservableCollection<FaceCardTheme> CardList { get; set; }
        public ObservableCollection<BackCardTheme> BackCardList { get; set; }
        public string SelectedTable { get; set; }
        public string SelectedFaceCard { get; set; }
        public string SelectedBackCard { get; set; }

        /// <summary>
        /// The table felts, the stored one selected.
        /// </summary>
        public Task ShowTableList()
        {
            // The stored felt name is matched exactly and case-sensitively against the built
            // names.
            SelectedTable = SettingsImplementationChanges.TABLENAME;
            TableList = new ObservableCollection<TableTheme>();
            for (int i = 1; i <= 4; i++)
            {
                string name = "GameTable" + i;
                // For i = 2 this builds the name "GameTable2", the image "GameTable2_thumb" and
                // the label "Table 2".
                TableList.Add(new TableTheme { TableName = name, TableImage = name + "_thumb", TableDisplayName = "Table " + i, ImageOpacity2 = name == SelectedTable ? 1 : 0 });
            }
            return Task.CompletedTask;
        }

        public Task ShowFaceCardList()
        {
            // Works like the felt list, with three decks named facecards1 to facecards3.
            SelectedFaceCard = SettingsImplementationChanges.CARDDECK;
            CardList = new ObservableCollection<FaceCardTheme>();
            for (int i = 1; i <= 3; i++)
            {
                string name = "facecards" + i;
                CardList.Add(new FaceCardTheme { CardName = name, FaceCardImage = name + "_thumb", FaceCardDisplayName = "Deck " + i, ImageOpacity2 = name == SelectedFaceCard ? 1 : 0 });
            }
            return Task.CompletedTask;
        }

        public Task ShowBackCardList()
        {
            SelectedBackCard = SettingsImplementationChanges.BACKCARDNAME;
            BackCardList = new ObservableCollection<BackCardTheme>();
            for (int i = 1; i <= 3; i++)
            {
                string name = "backcard" + i;
                // Back cards use their own name as the image, with no "_thumb" suffix.
                BackCardList.Add(new BackCardTheme { BackCardName = name, BackCardImage = name, BackCardDisplayName = "Back " + i, ImageOpacity2 = name == SelectedBackCard ? 1 : 0 });
            }
            return Task.CompletedTask;
        }
        #endregion

        #region Game (bet bar presets)
        /// <summary>
        /// These presets are stored as text; nothing in this class parses or checks them.
        /// </summary>
        private string _PreFlop1; public string PreFlop1 { get { return _PreFlop1; } set { SetProperty(ref _PreFlop1, value); } }
        private string _PreFlop2; public string PreFlop2 { get { return _PreFlop2; } set { SetProperty(ref _PreFlop2, value); } }
        private string _PreFlop3; public string PreFlop3 { get { return _PreFlop3; } set { SetProperty(ref _PreFlop3, value); } }
        private string _PreFlop4; public string PreFlop4 { get { return _PreFlop4; } set { SetProperty(ref _PreFlop4, value); } }
        private string _PostFlopS1; public string PostFlopS1 { get { return _PostFlopS1; } set { SetProperty(ref _PostFlopS1, value); } }
        private string _PostFlopS2; public string PostFlopS2 { get { return _PostFlopS2; } set { SetProperty(ref _PostFlopS2, value); } }
        private string _PostFlopS3; public string PostFlopS3 { get { return _PostFlopS3; } set { SetProperty(ref _PostFlopS3, value); } }
        private string _PostFlopS4; public string PostFlopS4 { get { return _PostFlopS4; } set { SetProperty(ref _PostFlopS4, value); } }
        private string _PreRange1; public string PreRange1 { get { return _PreRange1; } set { SetProperty(ref _PreRange1, value); } }
        private string _PreRange2; public string PreRange2 { get { return _PreRange2; } set { SetProperty(ref _PreRange2, value); } }
        private string _PreRange3; public string PreRange3 { get { return _PreRange3; } set { SetProperty(ref _PreRange3, value); } }
        private string _PreRange4; public string PreRange4 { get { return _PreRange4; } set { SetProperty(ref _PreRange4, value); } }
        private string _PostRange1; public string PostRange1 { get { return _PostRange1; } set { SetProperty(ref _PostRange1, value); } }
        private string _PostRange2; public string PostRange2 { get { return _PostRange2; } set { SetProperty(ref _PostRange2, value); } }
        private string _PostRange3; public string PostRange3 { get { return _PostRange3; } set { SetProperty(ref _PostRange3, value); } }
        private string _PostRange4; public string PostRange4 { get { return _PostRange4; } set { SetProperty(ref _PostRange4, value); } }
        #endregion

        #region Profile data and avatar
        private string _ScreenName; public string ScreenName { get { return _ScreenName; } set { SetProperty(ref _ScreenName, value); } }
        private string _UserEmail; public string UserEmail { get { return _UserEmail; } set { SetProperty(ref _UserEmail, value); } }
        private string _VIPLevel; public string VIPLevel { get { return _VIPLevel; } set { SetProperty(ref _VIPLevel, value); } }
        private string _MTTRank; public string MTTRank { get { return _MTTRank; } set { SetProperty(ref _MTTRank, value); } }
        /// <summary>
        /// TotalPoints is held as text here, though the shared player model holds it as a double.
        /// </summary>
        private string _TotalPoints; public string TotalPoints { get { return _TotalPoints; } set { SetProperty(ref _TotalPoints, value); } }
        private string _PlayerChip; public string PlayerChip { get { return _PlayerChip; } set { SetProperty(ref _PlayerChip, value); } }
        public string AvatarName { get; set; }

        /// <summary>
        /// The player's profile as the server has it now.
        /// </summary>
        public async Task ShowProfileData()
        {
            try
            {
                string result = await WebServiceCall.GetDataFromAPI("GetProfileData", new { UserEmail = App.objMainUserViewModel.UserEmail });
                if (result != null)
                {
                    dynamic data = JsonConvert.DeserializeObject(result);
                    // Any answer other than "Success" leaves the current profile fields as they
                    // are.
                    if ((string)data.Status != "Success") return;
                    ScreenName = (string)data.ScreenName;
                    UserEmail = (string)data.UserEmail;
                    VIPLevel = (string)data.VIPLevel;
                    MTTRank = (string)data.MTTRank;
                    TotalPoints = (string)data.TotalPoints;
                    // The chips are formatted with N2 in the invariant culture, so 2500 shows as
                    // "2,500.00".
                    PlayerChip = ((double)data.PlayerChip).ToString("N2", System.Globalization.CultureInfo.InvariantCulture);
                    SetProfileImage((string)data.ProfileImage);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePageViewModel-ShowProfileData " + ex.Message);
            }
        }

        /// <summary>
        /// Keeps AvatarName as the player's picture; the header and the profile show it.
        /// </summary>
        public async Task SavePlayerAvatar()
        {
            try
            {
                // Only the avatar's name is sent; the server answers with the image address to
                // show.
                string result = await WebServiceCall.GetDataFromAPI("SavePlayerAvatar", new { UserEmail = App.objMainUserViewModel.UserEmail, AvatarName });
                if (result != null)
                {
                    dynamic data = JsonConvert.DeserializeObject(result);
                    // The server's message is toasted whatever the outcome.
                    CustomToast.ShortMessage((string)data.Message);
                    if ((string)data.Status == "Success")
                    {
                        SetProfileImage((string)data.ProfileImage);
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePageViewModel-SavePlayerAvatar " + ex.Message);
            }
        }

        /// <summary>
        /// The picture taken or picked (cropped) for the player's avatar.
        /// </summary>
        public byte[] ImageArray { get; set; }

        /// <summary>
        /// Uploads ImageArray as the player's picture; the header and the profile show it.
        /// </summary>
        public async Task UploadProfileImage()
        {
            try
            {
                // The image is sent as Base64 text. A null ImageArray makes Convert.ToBase64String
                // throw, which is caught and only logged.
                string result = await WebServiceCall.GetDataFromAPI("UploadProfileImage", new { UserEmail = App.objMainUserViewModel.UserEmail, ImageData = Convert.ToBase64String(ImageArray) });
                if (result != null)
                {
                    dynamic data = JsonConvert.DeserializeObject(result);
                    CustomToast.ShortMessage((string)data.Message);
                    if ((string)data.Status == "Success")
                    {
                        SetProfileImage((string)data.ProfileImage);
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePageViewModel-UploadProfileImage " + ex.Message);
            }
        }

        private static void SetProfileImage(string profileImage)
        {
            // A null or empty address keeps the current picture.
            if (!string.IsNullOrEmpty(profileImage))
            {
                // Setting the shared player model raises its change notification, so the header
                // picture follows.
                App.objMainUserViewModel.ProfileImageSource = Xamarin.Forms.ImageSource.FromUri(new Uri(profileImage));
            }
        }
        #endregion
    }
}
