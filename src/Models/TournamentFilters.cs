/*
 * A two-step filter kept entirely in static state shared by every caller. The panel sets the b_
 * flags, and ApplyFilters rebuilds the l_ lists from those flags and from the speed and limit
 * flags of LobbyFilters. Matches then checks each tournament against the lists. It also reads the
 * money, private, late-registration, full and empty flags directly, so those take effect at once.
 * A change to the game, speed, limit or status flags counts only after ApplyFilters runs again.
 */
using System.Collections.Generic;
using System.Linq;

namespace TelviVia.Models
{
    /// <summary>
    /// The tournament lobby's filter panel (TourneyFilters): what it shows. The speed, limit,
    /// private and hide-empty choices are the ones of LobbyFilters. ApplyFilters takes the flags
    /// as they are; the lobby then keeps the tournaments that Matches accepts.
    /// </summary>
    public static class TournamentFilters
    {
        #region Flags
        /// <summary>
        /// All of these start true, so every game type, money kind and status is shown until the
        /// user unticks one.
        /// </summary>
        public static bool b_TexasSng = true;
        public static bool b_OmahaSng = true;
        public static bool b_TexasMtt = true;
        public static bool b_OmahaMtt = true;
        public static bool b_FreeRoll = true;
        public static bool b_GuranantedTour = true;
        public static bool b_NonGauranted = true;
        public static bool b_AnnouncedStatus = true;
        public static bool b_RegisteringStatus = true;
        public static bool b_RunningStatus = true;
        public static bool b_CancelledStatus = true;
        public static bool b_FinishStatus = true;
        /// <summary>
        /// These two start false, because turning either on narrows the list: late registration
        /// keeps only IsLateReg tournaments, and hide-full drops full ones.
        /// </summary>
        public static bool b_LateRegistration = false;
        public static bool b_HideFullTourn = false;
        #endregion

        #region Applied lists
        /// <summary>
        /// The lists start out holding every value, so Matches accepts every game, speed, limit and
        /// status even before ApplyFilters is first called.
        /// </summary>
        public static List<string> l_GameType = new List<string> { "TexasSNG", "OmahaSNG", "TexasMTT", "OmahaMTT" };
        public static List<string> l_GameSpeed = new List<string> { "Normal", "Turbo", "SuperTurbo" };
        public static List<string> l_LimitType = new List<string> { "NL", "PL", "FL" };
        public static List<string> l_Status = new List<string> { "Announced", "Registering", "Late Registration", "Running", "Cancelled", "Finished" };
        #endregion

        /// <summary>
        /// Makes the lists the lobby filters by from the flags.
        /// </summary>
        public static void ApplyFilters()
        {
            // Each list is replaced by a new instance rather than cleared, so a reader still
            // holding the previous list keeps an unchanged copy.
            l_GameType = new List<string>();
            if (b_TexasSng) l_GameType.Add("TexasSNG");
            if (b_OmahaSng) l_GameType.Add("OmahaSNG");
            if (b_TexasMtt) l_GameType.Add("TexasMTT");
            if (b_OmahaMtt) l_GameType.Add("OmahaMTT");

            l_GameSpeed = new List<string>();
            if (LobbyFilters.b_SpeedNormal) l_GameSpeed.Add("Normal");
            if (LobbyFilters.b_SpeedTurbo) l_GameSpeed.Add("Turbo");
            if (LobbyFilters.b_SpeedSuperTurbo) l_GameSpeed.Add("SuperTurbo");

            l_LimitType = new List<string>();
            if (LobbyFilters.b_NoLimit) l_LimitType.Add("NL");
            if (LobbyFilters.b_PotLimit) l_LimitType.Add("PL");
            if (LobbyFilters.b_BetLimit) l_LimitType.Add("FL");

            l_Status = new List<string>();
            if (b_AnnouncedStatus) l_Status.Add("Announced");
            // The one Registering flag adds both Registering and Late Registration, so a
            // tournament in late registration follows that flag.
            if (b_RegisteringStatus) { l_Status.Add("Registering"); l_Status.Add("Late Registration"); }
            if (b_RunningStatus) l_Status.Add("Running");
            if (b_CancelledStatus) l_Status.Add("Cancelled");
            if (b_FinishStatus) l_Status.Add("Finished");
        }

        /// <summary>
        /// Whether the lobby shows a tournament under the applied filters.
        /// </summary>
        public static bool Matches(MTTTables.MTTGameTable t)
        {
            // For example, GameType "Omaha" with IsSTT true gives "OmahaSNG". Any other GameType,
            // null included, counts as Texas.
            string game = (t.GameType == "Omaha" ? "Omaha" : "Texas") + (t.IsSTT ? "SNG" : "MTT");
            // The three money flags combine with OR. With the two guaranteed flags on, every
            // tournament passes, since each one is either guaranteed or not. With both of them
            // off, only freerolls remain, and only if b_FreeRoll is set.
            bool money = (b_FreeRoll && t.IsFreeRoll) || (b_GuranantedTour && t.IsGuaranteed) || (b_NonGauranted && !t.IsGuaranteed);
            // A null Speed or Limit counts as Normal or NL. A null Status becomes an empty string
            // that no list holds, so such a tournament never shows. When the private flag is on,
            // only password tournaments pass.
            return l_GameType.Contains(game)
                && l_GameSpeed.Contains(t.Speed ?? "Normal")
                && l_LimitType.Contains(t.Limit ?? "NL")
                && l_Status.Contains(t.Status ?? "")
                && money
                && (!LobbyFilters.b_PrivateTbl || t.IsPassword)
                && (!b_LateRegistration || t.IsLateReg)
                && (!b_HideFullTourn || t.Players < t.MaxPlayers)
                && (!LobbyFilters.b_HideEmptyTbl || t.Players > 0);
        }
    }
}
