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
        public class SettingMenu
        {
            public string SMenuName { get; set; }
            public string SettingMenuName { get; set; }
            public string ImageUrl { get; set; }
        }

        private class SettingListResult
        {
            public List<SettingMenu> SettingsMenuList { get; set; }
        }

        public List<SettingMenu> SettingsMenuList { get; set; }

        /// <summary>
        /// The settings entries the server lists for this player.
        /// </summary>
        public async Task ShowSettingList()
        {
            try
            {
                string result = await WebServiceCall.GetDataFromAPI("GetSettingList", new { UserEmail = App.objMainUserViewModel.UserEmail, SkinID = App.objMainUserViewModel.SkinID });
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
            return Task.CompletedTask;
        }

        private static AllSoundType Sound(string name, string id, bool selected)
        {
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
                    return (string)answer.Status == "Success";
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePageViewModel-SendFeedBack " + ex.Message);
            }
            return false;
        }

        public string Message { get; set; }

        /// <summary>
        /// Changes the player's password; true when the server took the old one. The server's message goes to Message.
        /// </summary>
        public async Task<bool> ChangePassword(string oldPassword, string newPassword)
        {
            try
            {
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
    }
}
