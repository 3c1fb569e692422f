// Stand-in server: the web API functions of the profile and settings pages: the settings
// list, the player's feedback (send and list) and change password. Every answer is computed from the
// server's state and the request.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    /// <summary>
    /// Answers the profile and settings functions by finding the account from the request's
    /// UserEmail (any letter case of the key), failing with "Unknown player" when none matches; the
    /// constructor first adds the data file's profile accounts whose email is not yet known.
    /// Feedback, pending bind codes and mailed codes live only in this object's memory. Binding
    /// takes SendEmailOTP, which stores a six-digit code for the account and for the address, then
    /// VerifyBindEmail with that same address and code, which clears the pending entry and marks
    /// the email verified; Admin "mailbox" reads the last code mailed to an address.
    /// </summary>
    public class ProfileApi
    {
        public class Feedback
        {
            public int FeedbackID;
            public string UserEmail;
            public string FeedbackTypeDetail;
            public string Message;
        }

        readonly ServerState state;
        readonly List<Feedback> feedbacks = new List<Feedback>();

        public ProfileApi(ServerState state)
        {
            this.state = state;
            lock (state.Sync)
            {
                foreach (Account a in state.Data.ProfileAccounts)
                    if (state.FindAccount(a.Email) == null) state.Accounts.Add(a);
            }
        }

        /// <summary>The answer of one of these functions, or null when the function is not one of them. Called under state.Sync.</summary>
        public string Call(string function, JObject r)
        {
            switch (function)
            {
                case "GetSettingList": return GetSettingList(r);
                case "SendFeedback": return SendFeedback(r);
                case "GetFeedbackList": return GetFeedbackList(r);
                case "ChangePassword": return ChangePassword(r);
                case "SendEmailOTP": return SendEmailOTP(r);
                case "VerifyBindEmail": return VerifyBindEmail(r);
                case "GetProfileData": return GetProfileData(r);
                case "SavePlayerAvatar": return SavePlayerAvatar(r);
                default: return null;
            }
        }

        Account Player(JObject r) => state.FindAccount((string)r.GetValue("UserEmail", StringComparison.OrdinalIgnoreCase) ?? "");

        /// <summary>The settings entries: all of them, bind email only while the player's email is not verified.</summary>
        string GetSettingList(JObject r)
        {
            Account a = Player(r);
            if (a == null) return Failed("Unknown player");
            var names = new List<string[]>
            {
                new[] { "General", "General" }, new[] { "Sound", "Sound" }, new[] { "Theme", "Theme" },
                new[] { "Game", "Game" }, new[] { "Chat", "Chat" }, new[] { "Language", "Language" },
                new[] { "Password", "Change Password" }
            };
            if (!a.IsEmailVerified) names.Add(new[] { "BINDEMAIL", "Bind Email" });
            names.Add(new[] { "SwitchAccount", "Switch Account" });
            names.Add(new[] { "Contact", "Contact" });
            var list = new JArray(names.Select(n => new JObject { ["SMenuName"] = n[0], ["SettingMenuName"] = n[1], ["ImageUrl"] = "SettingArrow" }));
            return new JObject { ["Status"] = "Success", ["SettingsMenuList"] = list }.ToString(Formatting.None);
        }

        string SendFeedback(JObject r)
        {
            Account a = Player(r);
            if (a == null) return Failed("Unknown player");
            string message = ((string)r["Message"] ?? "").Trim();
            if (message.Length == 0) return Failed("Please enter your feedback");
            string type = ((string)r["FeedbackType"] ?? "").Trim();
            feedbacks.Add(new Feedback { FeedbackID = feedbacks.Count + 1, UserEmail = a.Email, FeedbackTypeDetail = type.Length == 0 ? "General" : type, Message = message });
            return new JObject { ["Status"] = "Success", ["Message"] = "Thank you for your feedback" }.ToString(Formatting.None);
        }

        string GetFeedbackList(JObject r)
        {
            Account a = Player(r);
            if (a == null) return Failed("Unknown player");
            var list = new JArray(feedbacks.Where(f => f.UserEmail == a.Email).OrderByDescending(f => f.FeedbackID)
                .Select(f => new JObject { ["FeedbackID"] = f.FeedbackID.ToString(), ["UserEmail"] = f.UserEmail, ["FeedbackTypeDetail"] = f.FeedbackTypeDetail, ["Message"] = f.Message }));
            return new JObject { ["Status"] = "Success", ["ObjFeedBackList"] = list }.ToString(Formatting.None);
        }

        string ChangePassword(JObject r)
        {
            Account a = Player(r);
            if (a == null) return Failed("Unknown player");
            string oldPassword = (string)r["OldPassword"] ?? "";
            string newPassword = (string)r["NewPassword"] ?? "";
            if (a.Password != oldPassword) return Failed("Old password is wrong");
            if (newPassword.Length < 6) return Failed("Password must be at least 6 characters");
            a.Password = newPassword;
            return new JObject { ["Status"] = "Success", ["Message"] = "Password changed" }.ToString(Formatting.None);
        }

        // ---------------------------------------------------------------- bind email

        /// <summary>The codes waiting to be checked: account email → (address to bind, code).</summary>
        readonly Dictionary<string, (string Address, string Code)> pendingBinds = new Dictionary<string, (string, string)>(StringComparer.OrdinalIgnoreCase);
        /// <summary>The stand-in mail box: the last verification code mailed to each address.</summary>
        readonly Dictionary<string, string> mailed = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly Random random = new Random();

        /// <summary>The site root ("http://127.0.0.1:port"), for the avatar pictures' addresses.</summary>
        public string SiteRoot = "";

        string SendEmailOTP(JObject r)
        {
            Account a = Player(r);
            if (a == null) return Failed("Unknown player");
            string address = ((string)r["Email"] ?? "").Trim();
            if (address.Length == 0 || !address.Contains("@") || address.IndexOf('.', address.IndexOf('@')) < 0) return Failed("Please enter a valid e-mail address");
            string code = random.Next(100000, 1000000).ToString();
            pendingBinds[a.Email] = (address, code);
            mailed[address] = code;
            return new JObject { ["Status"] = "Success", ["Message"] = "Verification code sent to " + address }.ToString(Formatting.None);
        }

        string VerifyBindEmail(JObject r)
        {
            Account a = Player(r);
            if (a == null) return Failed("Unknown player");
            string code = ((string)r["OTP"] ?? "").Trim();
            string address = ((string)r["Email"] ?? "").Trim();
            if (!pendingBinds.TryGetValue(a.Email, out var pending)) return Failed("Please ask for a verification code first");
            if (pending.Code != code || !string.Equals(pending.Address, address, StringComparison.OrdinalIgnoreCase)) return Failed("Wrong verification code");
            pendingBinds.Remove(a.Email);
            a.IsEmailVerified = true;
            return new JObject { ["Status"] = "Success", ["Message"] = "Email verified" }.ToString(Formatting.None);
        }

        /// <summary>Admin "mailbox": the last code mailed to {"Email"} (what the player reads in the mail).</summary>
        public string Admin(string action, JObject r)
        {
            if (action != "mailbox") return null;
            lock (state.Sync)
            {
                string address = (string)r["Email"] ?? "";
                if (!mailed.TryGetValue(address, out string code)) return Failed("No mail for " + address);
                return new JObject { ["Status"] = "Success", ["Code"] = code }.ToString(Formatting.None);
            }
        }

        // ---------------------------------------------------------------- profile data and avatar

        string GetProfileData(JObject r)
        {
            Account a = Player(r);
            if (a == null) return Failed("Unknown player");
            return new JObject
            {
                ["Status"] = "Success",
                ["ScreenName"] = a.ScreenName,
                ["UserEmail"] = a.Email,
                ["VIPLevel"] = a.VIPLevel,
                ["MTTRank"] = a.MTTRank,
                ["TotalPoints"] = a.TotalPoints,
                ["PlayerChip"] = a.IsPlayMoney ? a.PlayChips : a.RealChips,
                ["IsEmailVerified"] = a.IsEmailVerified,
                ["ProfileImage"] = a.ProfileImage ?? ""
            }.ToString(Formatting.None);
        }

        static readonly string[] Avatars = { "AvatarPurple", "AvatarSeaGreen", "AvatarBlue", "AvatarRed", "AvatarYellow", "AvatarGreen", "AvatarBlack" };

        /// <summary>Keeps one of the default avatars as the player's picture.</summary>
        string SavePlayerAvatar(JObject r)
        {
            Account a = Player(r);
            if (a == null) return Failed("Unknown player");
            string name = (string)r["AvatarName"] ?? "";
            if (!Avatars.Contains(name)) return Failed("Unknown avatar");
            a.ProfileImage = SiteRoot + "/avatars/" + name + ".png";
            return new JObject { ["Status"] = "Success", ["Message"] = "Avatar saved", ["ProfileImage"] = a.ProfileImage }.ToString(Formatting.None);
        }

        static string Failed(string message) =>
            new JObject { ["Status"] = "Failed", ["Message"] = message }.ToString(Formatting.None);
    }
}
