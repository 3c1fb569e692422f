// Stand-in server: the web API functions of the game table's profile popups. Every
// answer is computed from the server's state and the request.
//   GetProfileDataOnTable {UserId} → the player's figures over the hands the dealer recorded in
//     which the player sat: VPIP (per cent of the hands with a pre-flop call, bet, raise or all-in),
//     TotalHands, TotalGames (sessions: the hands at one table on one day, UTC), Winner and Fish
//     (the sessions ended with a profit / with a loss). An unknown player fails.
//   UploadProfileImage {UserEmail, ImageData (base64)} → keeps the picture as the player's
//     avatar (ProfileImage "{site}/avatars/upload-{UserId}.png"); an empty or broken picture fails.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    public static class TableProfileApi
    {
        /// <summary>The uploaded pictures by their file name under /avatars/ (Downloads serves them).</summary>
        public static readonly Dictionary<string, byte[]> UploadedImages = new Dictionary<string, byte[]>();

        /// <summary>The answer of one of these functions, or null when the function is not one of them. Call with state.Sync held.</summary>
        public static string Call(ServerState state, string siteRoot, string function, JObject r)
        {
            switch (function)
            {
                case "GetProfileDataOnTable": return GetProfileDataOnTable(state, r);
                case "UploadProfileImage": return UploadProfileImage(state, siteRoot, r);
                default: return null;
            }
        }

        static string GetProfileDataOnTable(ServerState state, JObject r)
        {
            Account a = state.FindAccountById((string)r["UserId"]);
            if (a == null) return Failed("Unknown player");
            var mine = state.Hands
                .Select(h => (Hand: h, Me: h.Players.FirstOrDefault(p => p.UserId == a.UserId || string.Equals(p.Email, a.Email, StringComparison.OrdinalIgnoreCase))))
                .Where(x => x.Me != null).ToList();
            int vpip = mine.Count(x => x.Hand.Actions.Any(act => act.Street == "PREFLOP" && act.Seat == x.Me.Seat
                && (act.Action == "Call" || act.Action == "Bet" || act.Action == "Raise" || act.Action == "All-In")));
            var games = mine.GroupBy(x => (x.Hand.TableId, x.Hand.DateUtc.Date)).Select(g => g.Sum(x => x.Me.Net)).ToList();
            return new JObject
            {
                ["Status"] = "Success",
                ["ScreenName"] = a.ScreenName,
                ["VPIP"] = mine.Count == 0 ? 0 : Math.Round(100.0 * vpip / mine.Count, 2),
                ["TotalHands"] = mine.Count,
                ["TotalGames"] = games.Count,
                ["Winner"] = games.Count(n => n > 0),
                ["Fish"] = games.Count(n => n < 0),
            }.ToString(Formatting.None);
        }

        static string UploadProfileImage(ServerState state, string siteRoot, JObject r)
        {
            Account a = state.FindAccount((string)r["UserEmail"] ?? "");
            if (a == null) return Failed("Unknown player");
            byte[] image;
            try { image = Convert.FromBase64String((string)r["ImageData"] ?? ""); }
            catch (FormatException) { return Failed("Invalid picture"); }
            if (image.Length == 0) return Failed("Invalid picture");
            UploadedImages["upload-" + a.UserId + ".png"] = image;
            a.ProfileImage = siteRoot + "/avatars/upload-" + a.UserId + ".png";
            return new JObject { ["Status"] = "Success", ["Message"] = "Profile picture saved", ["ProfileImage"] = a.ProfileImage }.ToString(Formatting.None);
        }

        static string Failed(string message) =>
            new JObject { ["Status"] = "Failed", ["Message"] = message }.ToString(Formatting.None);
    }
}
