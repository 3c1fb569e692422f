// Stand-in server: the web API functions of the profile and settings pages (issue 9): the settings
// list, the player's feedback (send and list) and change password. Every answer is computed from the
// server's state and the request.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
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

        static string Failed(string message) =>
            new JObject { ["Status"] = "Failed", ["Message"] = message }.ToString(Formatting.None);
    }
}
